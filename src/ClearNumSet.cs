/*
 * Shows a "solved / total" counter for a big map using digit sprites; NumSettingStart counts
 * regions from PlayerPrefs and NumSetting lays out up to two digits for each number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClearNumSet : MonoBehaviour
{
    public Image curClearNum10;
    public Image curClearNum1;
    public Image oper;
    public Image maxClearNum10;
    public Image maxClearNum1;

    public Sprite[] numSet;

    /// <summary>
    /// The total skips pre-solved regions from completeDivision, unlike the panel's solvedNum: 16
    /// regions with 4 pre-solved give a maximum of 12, and 5 key_i entries then show 5/12.
    /// </summary>
    public void NumSettingStart(string bigMapKey)
    {
        DataBase.MapData curMap = Singleton<DataBase>.GetInstance.mapData[bigMapKey];
        int completeNum = 0;
        int curClearNum = 0;
        int bigMapSize = (curMap.height * curMap.width) / (curMap.size * curMap.size);
        for (int i = 1; i <= bigMapSize; i++)
        {
            bool isDivision = false;
            for (int j = 0; j < curMap.completeDivision.Count; j++)
            {
                int num = curMap.completeDivision[j];
                if (i == num)
                {
                    isDivision = true;
                    break;
                }
            }
            if (isDivision)
            {
                continue;
            }
            completeNum++;
            string keyStr = bigMapKey + "_" + i.ToString();
            if (PlayerPrefs.HasKey(keyStr))
            {
                curClearNum++;
            }
        }
        NumSetting(completeNum, curClearNum);
    }
    
    public void ActiveSetting(bool on)
    {
        curClearNum1.enabled = on;
        curClearNum10.enabled = on;
        oper.enabled = on;
        maxClearNum1.enabled = on;
        maxClearNum10.enabled = on;
    }
    /// <summary>
    /// numSet is indexed by digit value. A one-digit number hides its tens image and shifts its
    /// ones image, e.g. a current count of 7 puts the ones digit at x -26.5 rather than -19.8,
    /// while a maximum of 12 shows numSet[1] and numSet[2].
    /// </summary>
    void NumSetting(int maxNum, int curClearNum)
    {
        if ((curClearNum / 10) == 0)
        {
            curClearNum10.enabled = false;
            curClearNum1.rectTransform.anchoredPosition = new Vector2(-26.5f, -22.8f);
        }
        else
        {
            curClearNum10.enabled = true;
            curClearNum1.rectTransform.anchoredPosition = new Vector2(-19.8f, -22.8f);
            curClearNum10.sprite = numSet[(curClearNum / 10)];
        }

        if ((maxNum / 10) == 0)
        {
            maxClearNum10.enabled = false;
            maxClearNum1.rectTransform.anchoredPosition = new Vector2(26.5f, -23.5f);
        }
        else
        {
            maxClearNum1.rectTransform.anchoredPosition = new Vector2(34.8f, -23.5f);
            maxClearNum10.enabled = true;
            maxClearNum10.sprite = numSet[(maxNum / 10)];
        }

        curClearNum1.sprite = numSet[(curClearNum % 10)];
        maxClearNum1.sprite = numSet[(maxNum % 10)];
    }
}
