/*
 * Plays a chapter-ending sequence: it closes whatever popup registered a back action, fades in
 * from white, shows the chapter's background, boss and trophy objects, and after 3.5 seconds opens
 * the trophy panel. ClosePanel restores the list music and hides everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EndingEventOn : MonoBehaviour
{
    public GameObject endingPanel;
    public GameObject getTrophyPanel;
    public GameObject noTouchPanel;
    public GameObject[] stageBGObj;
    public GameObject[] stageBossObj;
    public GameObject[] TrophyEftObj;
    public GameObject[] TrophyObj;
    public Image fadeImg;
    /// <summary>
    /// Start runs only on the component's first enable, so reactivating the object after ClosePanel
    /// does not replay this sequence.
    /// </summary>
    IEnumerator Start()
    {
        // Whatever back action was registered is run first, then replaced with ClosePanel.
        if (Singleton<DataBase>.GetInstance.pupUpDelegate != null)
        {
            Singleton<DataBase>.GetInstance.pupUpDelegate();
        }
        Singleton<DataBase>.GetInstance.pupUpDelegate = ClosePanel;
        noTouchPanel.SetActive(true);
        fadeImg.color = Color.white;
        fadeImg.DOKill();
        fadeImg.DOFade(0f, 1f);
        ObjectSettingStart();
        yield return new WaitForSeconds(3.5f);

        getTrophyPanel.SetActive(true);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_List_GetTrophy);
    }

    void ObjectSettingStart()
    {
        // Four sets of objects are cycled: chapter 9 uses index 1, chapter 4 uses index 0, and
        // chapters 0 to 3 use their own number.
        int curTrp = Singleton<DataBase>.GetInstance.curChapter;
        if (curTrp > 3)
        {
            curTrp = curTrp % 4;
        }
        stageBGObj[curTrp].SetActive(true);
        stageBossObj[curTrp].SetActive(true);
        TrophyEftObj[curTrp].SetActive(true);
        TrophyObj[curTrp].SetActive(true);
    }

    public void ClosePanel()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        fadeImg.DOKill();
        fadeImg.color = new Color(1f, 1f, 1f, 0f);
        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_List);
        noTouchPanel.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
