/*
 * Fills one page of a five-slot list of big maps. ListSettingStart maps the page number to a range
 * of bigMapManager.bigMapKeySet entries. For each key it loads DataBase map data into the shared
 * key and mapData fields and then sets the slot to locked, cleared or uncleared from PlayerPrefs
 * flags. A cleared slot shows the map's name and a sprite cut from
 * DataBase.GetInstance.bigMapAtlas. The move button turns a slot index back into a page number for
 * BigMapManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigMapListManager : MonoBehaviour
{
    public BigMapManager bigMapManager;

    /// <summary>
    /// key and mapData are set per slot in ListSettingStart just before one of the three setting
    /// methods runs. ClearBigMapSetting reads mapData and UnclearBigMapSetting reads key.
    /// </summary>
    private DataBase.MapData mapData;
    
    public GameObject[] listObj;

    public GameObject[] stageMoveBtn;
    public Image[] moveBtnImg;

    public GameObject[] unlockBtn;
    public Image[] unlockPayImg;

    public Image[] QuestionMark;
    public Image[] clueImg;
    public Text[] clueText;

    public ClearNumSet[] clearNumSetBox;
    public RectTransform[] coinObj;
    
    private string key;

    /// <summary>
    /// Kept after setup so StageMoveBtnClick can turn a slot index back into a key index.
    /// </summary>
    public int startNum;
    public int endNum;
    
    public Sprite[] numSet;
    
    
    
    public void ListSettingStart(int listNum)
    {
        // For example, listNum 2 covers keys 10 to 14 in slots 0 to 4. With only 12 keys, slots 2
        // to 4 are hidden.
        startNum = listNum * 5;
        endNum = startNum + 5;

        int gameObjPlace = 0;
        
        for (int i = startNum; i < endNum; i++)
        {
            gameObjPlace = i - startNum;

            if (i < bigMapManager.bigMapKeySet.Length)
            {
                listObj[gameObjPlace].SetActive(true);
                key = bigMapManager.bigMapKeySet[i];
                mapData = DataBase.GetInstance.mapData[key];

                // A missing key_Unlock flag means locked even if key itself exists. An unlocked
                // map counts as cleared only when key is also present.
                if (!PlayerPrefs.HasKey(key+"_Unlock"))
                {
                    LockBigMapSetting(gameObjPlace);
                }
                else if (PlayerPrefs.HasKey(key))
                {
                    ClearBigMapSetting(gameObjPlace);
                }
                else
                {
                    UnclearBigMapSetting(gameObjPlace);
                }
            }
            else
            {
                listObj[gameObjPlace].SetActive(false);
            }
        }
    }

    private void ClearBigMapSetting(int _selectNum)
    {
        QuestionMark[_selectNum].enabled = false;
        clearNumSetBox[_selectNum].ActiveSetting(false);
        unlockBtn[_selectNum].SetActive(false);
        clueImg[_selectNum].enabled = true;
        stageMoveBtn[_selectNum].SetActive(true);
        // The move button stays active and clickable but is fully transparent, so the clue picture
        // shows through. Uncleared slots set alpha back to 1.
        moveBtnImg[_selectNum].color = new Color(1f, 1f, 1f, 0f);
        
        
        // Only Korean and Japanese have their own names; every other language uses name.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            clueText[_selectNum].text = mapData.name_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            clueText[_selectNum].text = mapData.name_ja;
        }
        else
        {
            clueText[_selectNum].text = mapData.name;
        }
        
        
        int texHeight = DataBase.GetInstance.bigMapAtlas.height;

        // mapData gives y from the top of the atlas, while Unity texture rects start at the
        // bottom. For example, with height 1024, yPos 100 and height 200, the rect starts at y =
        // 724.
        Rect clueRect = new Rect(new Vector2(mapData.xPos, texHeight - mapData.yPos - mapData.height), new Vector2(mapData.width, mapData.height));
        
        // A new sprite is created on every call, centred, at one pixel per unit.
        clueImg[_selectNum].sprite = Sprite.Create(DataBase.GetInstance.bigMapAtlas, clueRect, new Vector2(.5f,.5f), 1);
        
        
    }
    
    private void UnclearBigMapSetting(int _selectNum)
    {
        clearNumSetBox[_selectNum].ActiveSetting(true);
        // Receives the current key so the number box can show progress for this map.
        clearNumSetBox[_selectNum].NumSettingStart(key);
        
        QuestionMark[_selectNum].enabled = true;
        unlockBtn[_selectNum].SetActive(false);
        clueImg[_selectNum].enabled = false;
        clueText[_selectNum].text = string.Empty;
        stageMoveBtn[_selectNum].SetActive(true);
        moveBtnImg[_selectNum].color = new Color(1f, 1f, 1f, 1f);
    }
    
    
    private void LockBigMapSetting(int _selectNum)
    {
        clearNumSetBox[_selectNum].ActiveSetting(false);
        
        QuestionMark[_selectNum].enabled = true;
        stageMoveBtn[_selectNum].SetActive(false);
        unlockBtn[_selectNum].SetActive(true);
        clueImg[_selectNum].enabled = false;
        clueText[_selectNum].text = string.Empty;
    }


    public void StageMoveBtnClick(int num)
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        // Page indexes for big maps are offset by 1 from their key index (page 0 is the cover).
        bigMapManager.PageSelect(num + startNum + 1);
    }

    public void UnlockBtnClick(int num)
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
    }
}
