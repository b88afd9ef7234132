/*
 * Deactivates its own object once the preference key "AdOff" exists, checking every frame while
 * active.
 */
using UnityEngine;

public class BuyNoAdsItem : MonoBehaviour
{
    void Update()
    {
        NoAdsCheck();
    }

    public void NoAdsCheck()
    {
        if (PlayerPrefs.HasKey("AdOff"))
        {
            gameObject.SetActive(false);
        }
    }
}
