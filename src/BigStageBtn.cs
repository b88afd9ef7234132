/*
 * Represents one big-map entry in a chapter list: BtnSetting shows either a cleared sprite or a
 * solved/total counter from ClearNumSet. OnClick records the stage in the shared DataBase and
 * opens the BigMapStageSetting panel from this button's position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigStageBtn : MonoBehaviour
{
    public int stageNum;
    public int chapterNum = 8;
    public int mapNum;
    public ListManager listManager;
    public GameObject bigMapStagePopUp;
    public BigMapStageSetting bigMapStageSetting;
    public Image btnImg;
    public int myPartNum;
    public Button myBtn;
    public Sprite clearBtnImg;
    public Sprite notClearBtnImg;
    string mapKey;
    public DataBase.MapData mapData;
    public ClearNumSet clearNumSet;

    /// <summary>
    /// Locked entry: unclickable, counter hidden, sprite at half opacity.
    /// </summary>
    public void NotUnlockSetting()
    {
        myBtn.interactable = false;
        clearNumSet.ActiveSetting(false);
        btnImg.color = new Color(1f, 1f, 1f, 0.5f);
    }
    public void BtnSetting(string key, int _newPartNum)
    {
        myPartNum = _newPartNum;
        myBtn.interactable = true;
        gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        mapData = Singleton<DataBase>.GetInstance.mapData[key];
        mapKey = key;

        // For the stage currently in play, the panel is told to close back onto this button.
        if (key == Singleton<DataBase>.GetInstance.curStage)
        {
            bigMapStageSetting.callObj = gameObject.GetComponent<RectTransform>();
            bigMapStageSetting.mapNum = mapNum;
        }

        // The map key exists once MapClearEvent has run for this map.
        if (PlayerPrefs.HasKey(key))
        {
            clearNumSet.ActiveSetting(false);
            btnImg.enabled = true;
            btnImg.color = new Color(1f, 1f, 1f, 1f);
            btnImg.sprite = clearBtnImg;
        }
        else
        {
            btnImg.color = new Color(1f, 1f, 1f, 1f);
            clearNumSet.ActiveSetting(true);
            clearNumSet.NumSettingStart(key);

            btnImg.sprite = notClearBtnImg;
            btnImg.enabled = true;
            btnImg.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void OnClick()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.curStageNum = stageNum;
        Singleton<DataBase>.GetInstance.curPartNum = myPartNum;
        Singleton<DataBase>.GetInstance.curStage = mapKey;
        Singleton<DataBase>.GetInstance.curStageData = mapData;
        
        bigMapStagePopUp.SetActive(true);
        // The panel is filled before its opening animation starts.
        bigMapStageSetting.BigMapSettingStart(mapKey);
        bigMapStageSetting.OpenBigMapPanel(gameObject.GetComponent<RectTransform>());
        bigMapStageSetting.mapNum = mapNum;
        
    }
}
