/*
 * Wraps Unity's Social API and the ad calls. Start begins sign-in once, and each achievement or
 * cloud call first checks Social.localUser.authenticated. A cloud load that is signed in answers
 * true at once, then reports through loadSuccess(false) a tenth of a second later. The banner and
 * interstitial are shown only while the "AdOff" preference key is absent. Showing an interstitial
 * also needs a DataBase instance, whose ad counters it resets.
 */
using UnityEngine;

public class GPGSMng : Singleton<GPGSMng>
{
    public System.Action<bool> loadSuccess;

    void Start()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log(success ? "GPGS: signed in" : "GPGS: sign-in failed");
        });
    }

    public bool CheckLogin()
    {
        return Social.localUser.authenticated;
    }

    public void PostAchievement(string achievementId)
    {
        if (!CheckLogin())
        {
            Debug.Log("GPGS: not signed in, achievement " + achievementId + " not posted");
            return;
        }
        // 100.0 reports the achievement as fully complete; the callback only logs the result.
        Social.ReportProgress(achievementId, 100.0, (bool success) =>
        {
            Debug.Log("GPGS: achievement " + achievementId + (success ? " posted" : " not posted"));
        });
    }

    public void ShowAchievementPanel()
    {
        if (CheckLogin())
        {
            Social.ShowAchievementsUI();
            return;
        }
        // When not signed in, it tries to sign in first and opens the panel only if that succeeds.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                Debug.Log("GPGS: not signed in, achievements panel not shown");
            }
        });
    }

    public void SaveToCloud()
    {
        if (!CheckLogin())
        {
            Debug.Log("GPGS: not signed in, cloud save failed");
            return;
        }
        Debug.Log("GPGS: cloud save");
    }

    public bool LoadFromCloud()
    {
        if (!CheckLogin())
        {
            Debug.Log("GPGS: not signed in, cloud load failed");
            return false;
        }
        // Invoke by method name runs LoadEnd after 0.1 seconds, so the caller gets true before
        // loadSuccess fires; a rename of LoadEnd breaks this call silently.
        Invoke("LoadEnd", 0.1f);
        return true;
    }

    void LoadEnd()
    {
        Debug.Log("GPGS: no cloud data");
        // Subscribers are told false, meaning no data was loaded; with no subscriber the result is
        // only logged.
        if (loadSuccess != null)
        {
            loadSuccess(false);
        }
    }

    public void AdmobOn()
    {
        if (!PlayerPrefs.HasKey("AdOff"))
        {
            Ads.Banner.Show();
        }
    }

    public void AdmobOff()
    {
        Ads.Banner.Hide();
    }

    public void ShowInterstitialAd()
    {
        if (!PlayerPrefs.HasKey("AdOff"))
        {
            Ads.Interstitial.Show();
            // Both counters restart only when an ad was actually requested; with "AdOff" set they
            // keep counting.
            Singleton<DataBase>.GetInstance.adClearCount = 0;
            Singleton<DataBase>.GetInstance.adTimeCount = 0;
        }
    }
}
