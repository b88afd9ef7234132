/*
 * Builds and animates a picture-puzzle map panel: a background cropped from a shared atlas is
 * split into numbered region buttons, and each button is tinted, marked or locked according to
 * PlayerPrefs progress. Opening goes through OpenBigMapPanel for the pop-in animation and through
 * BigMapSettingStart, which first resets every button and the illustration state in MapObjReset
 * and then chooses the cleared or the unfinished layout. On an unfinished map, solving the last
 * region triggers MapClearEvent, which stores the map's clear key and crossfades from the map to
 * its illustration. OnClick hands the chosen region to the game scene through the shared DataBase
 * instance. CloseBigMapPanel reverses the opening animation and runs a one-shot part-clear
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BigMapStageSetting : MonoBehaviour {
    /// <summary>
    /// Current map key; also the PlayerPrefs key marking the whole map cleared, and the prefix of
    /// per-region keys such as key + "_3".
    /// </summary>
    string key;
    DataBase.MapData mapData;
    public GameObject[] bigMapBtnSet;
    public Image bigMapBgImg;
    public Text mapName;
    public GameObject mapSetObj;
    public GameObject questionMarkObj;
    public GameObject saveMarkObj;
    public ListManager listManager;
    public RectTransform[] heightLineSet;
    public RectTransform[] widthLineSet;
    public Button illustChangeBtn;
    public Image illustImg;
    /// <summary>
    /// True while the illustration is showing; IllustChangeSpeedSetting flips it, so each call
    /// toggles between map and illustration.
    /// </summary>
    public bool illustOn;
    public GameObject myParentObj;
    /// <summary>
    /// Rect the panel grows out of and shrinks back to; CloseBigMapPanel needs it set first, either
    /// by OpenBigMapPanel or by BigStageBtn.BtnSetting.
    /// </summary>
    public RectTransform callObj;
    public Image levelImg;
    public Sprite[] levelSprSet;
    public GameObject lineObj;
    public GameObject optionObj;
    public GameObject storyBookObj;
    public int mapNum;

    public Image curPartImg;
    public Sprite[] curPartNumSprSet;
    /// <summary>
    /// Invoked once with the current part number when the close animation ends, then cleared.
    /// </summary>
    public System.Action<int> partClearAction;

    public RectTransform nextBtn;

    /// <summary>
    /// Sets the story book object's x and y scale, leaving z at 1.
    /// </summary>
    public void OptionObjScaleSet(float size)
    {
        storyBookObj.transform.localScale = new Vector3(size, size, 1f);
    }

    public void ShowBigMapPanelByCharacter(string _key, RectTransform curRect)
    {
        // The parent is activated before the tweens start so the panel is visible while it
        // animates in.
        myParentObj.SetActive(true);
        OpenBigMapPanel(curRect);
        BigMapSettingStart(_key);
    }
    public void BigMapSettingStart(string _key)
    {
        if (Singleton<DataBase>.GetInstance == null) return;

        // Reset order matters: lines and buttons go back to their default gray, opaque and
        // interactable state, and leftover marks are destroyed, before the cleared or unfinished
        // layout paints over them.
        LineSizeSet();
        MapObjReset();
        // Hidden until the map is cleared; MapClearEvent or EndingIllustOn scales it back in.
        nextBtn.localScale = Vector2.zero;

        // -1 means no part is selected, so the part-number sprite keeps its previous value.
        if (Singleton<DataBase>.GetInstance.curPartNum != -1)
        {
            curPartImg.sprite = curPartNumSprSet[Singleton<DataBase>.GetInstance.curPartNum];
        }

        mapData = Singleton<DataBase>.GetInstance.mapData[_key];
        key = _key;
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            mapName.text = mapData.name_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            mapName.text = mapData.name_ja;
        }
        else
        {
            mapName.text = mapData.name;
        }
        int height = Singleton<DataBase>.GetInstance.bigMapAtlas.height;
        // The map's yPos is counted from the top of the atlas while sprite rects start at the
        // bottom, so y is flipped: for an atlas 2048 high, yPos 100 and height 512 give y = 2048 -
        // 100 - 512 = 1436.
        Rect newRect = new Rect(
            new Vector2(mapData.xPos, height - mapData.yPos - mapData.height),
            new Vector2(mapData.width, mapData.height));
        bigMapBgImg.sprite = Sprite.Create(Singleton<DataBase>.GetInstance.bigMapAtlas, newRect, new Vector2(0.5f, 0.5f), 1f);

        // Number of square regions of side size: a 512 by 512 map with size 128 gives 16 regions,
        // numbered 1 to 16 and mapped to bigMapBtnSet[i - 1].
        int bigMapSize = (mapData.height * mapData.width) / (mapData.size * mapData.size);
        // Lets a global back/close action dismiss this panel; CloseBigMapPanel clears it again. A
        // book's map page is a page, not a panel: BigMapManager registers its own back action.
        if (Singleton<DataBase>.GetInstance.curChapter < 12) Singleton<DataBase>.GetInstance.pupUpDelegate = CloseBigMapPanel;

        // Level sprites start at chapter 8, so chapter 8 uses index 0.
        levelImg.sprite = levelSprSet[Singleton<DataBase>.GetInstance.curChapter - 8];
        // The story book shrinks away and stays unclickable until CloseBigMapPanel restores it;
        // DOKill stops any scale tween still running on it.
        storyBookObj.GetComponent<Button>().interactable = false;
        storyBookObj.transform.DOKill();
        storyBookObj.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
        // The map key itself is written by MapClearEvent once every region is solved.
        if (PlayerPrefs.HasKey(key))
        {
            ClearBigMapSetting(bigMapSize);
        }
        else
        {
            NonClearBigMapSetting(bigMapSize);
        }
    }
    /// <summary>
    /// Picks the illustration whose stageKey matches the current map by linear search; with no
    /// match the previous sprite stays.
    /// </summary>
    void BigMapEndingIllustSetting()
    {
        for (int i = 0; i < listManager.curBigmapChapterInfo.Length; i++)
        {
            if (listManager.curBigmapChapterInfo[i].stageKey == key)
            {
                illustImg.sprite = listManager.curBigmapChapterInfo[i].chapterDiscImg;
                return;
            }
        }
    }
    /// <summary>
    /// Cleared map: every region turns transparent so the whole picture shows. Pre-solved regions
    /// from completeDivision are locked, the others stay clickable for replay, the grid lines fade
    /// out, and the illustration fades in after half a second.
    /// </summary>
    void ClearBigMapSetting(int bigMapSize)
    {
        for (int i = 1; i <= bigMapSize; i++)
        {
            bool isDivision = false;
            for (int j = 0; j < mapData.completeDivision.Count; j++)
            {
                int num = mapData.completeDivision[j];
                if (i == num)
                {
                    bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                    bigMapBtnSet[i - 1].GetComponent<Button>().interactable = false;
                    isDivision = true;
                    break;
                }
            }
            if (isDivision)
            {
                continue;
            }
            bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            bigMapBtnSet[i - 1].GetComponent<Button>().interactable = true;
        }
        for (int j = 0; j < heightLineSet.Length; j++)
        {
            heightLineSet[j].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 1f);
        }
        for (int j = 0; j < widthLineSet.Length; j++)
        {
            widthLineSet[j].GetComponent<Image>().DOColor(new Color(0f, 0f, 0f, 0f), 1f);
        }
        BigMapEndingIllustSetting();
        illustChangeBtn.gameObject.SetActive(true);
        // MapObjReset left illustOn false, so this call shows the illustration rather than hiding
        // it.
        IllustChangeSpeedSetting(2f, 0.5f);
    }

    /// <summary>
    /// Unfinished map: regions listed in completeDivision count as pre-solved and are drawn black.
    /// Cleared regions are transparent, saved-in-progress regions get a save mark, and the rest get
    /// a question mark. solvedNum counts solved plus pre-solved regions.
    /// </summary>
    void NonClearBigMapSetting(int bigMapSize)
    {
        illustChangeBtn.gameObject.SetActive(false);
        int solvedNum = 0;
        // The real name is only revealed by MapClearEvent.
        mapName.text = "?";
        for (int i = 1; i <= bigMapSize; i++)
        {
            bool isDivision = false;
            for (int j = 0; j < mapData.completeDivision.Count; j++)
            {
                int num = mapData.completeDivision[j];
                if (i == num)
                {
                    bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
                    bigMapBtnSet[i - 1].GetComponent<Button>().interactable = false;
                    solvedNum++;
                    isDivision = true;
                    break;
                }
            }
            if (isDivision)
            {
                continue;
            }
            // A region is solved when key_i exists and has an in-progress save when Save_key_i
            // exists; solved is checked first and wins.
            string keyStr = key + "_" + i.ToString();
            if (PlayerPrefs.HasKey(keyStr))
            {
                bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
                solvedNum++;

                // Returning from the game after clearing this very region: the flag is consumed so
                // the effect plays once, and the region flashes white and fades out while the
                // new-picross effect plays at its position.
                if (Singleton<DataBase>.GetInstance.stageClr && key == Singleton<DataBase>.GetInstance.curStage && i == Singleton<DataBase>.GetInstance.bigMapZoneNum)
                {
                    Singleton<DataBase>.GetInstance.stageClr = false;
                    bigMapBtnSet[i - 1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    bigMapBtnSet[i - 1].GetComponent<Image>().DOFade(0f, 0.5f);
                    listManager.newPicrossEftScr.PlayGetNewPicrossEft(bigMapBtnSet[i - 1].gameObject.transform.position);
                }
            }else if (PlayerPrefs.HasKey("Save_" + keyStr))
            {
                // Marks are parented to the button so MapObjReset can destroy them on the next
                // opening.
                var _markObj = Instantiate(saveMarkObj);
                _markObj.transform.SetParent(bigMapBtnSet[i - 1].transform);
                _markObj.transform.localPosition = Vector3.zero;
                _markObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                var _markObj = Instantiate(questionMarkObj);
                _markObj.transform.SetParent(bigMapBtnSet[i - 1].transform);
                _markObj.transform.localPosition = Vector3.zero;
                _markObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        // With 16 regions, 4 pre-solved and 12 solved, solvedNum reaches 16 and the map completes
        // on this opening.
        if (solvedNum == bigMapSize)
        {
            MapClearEvent();
        }
    }
    /// <summary>
    /// Keeps grid lines about one reference pixel thick: on a screen 3840 high, vertical lines get
    /// width 1920 / 3840 = 0.5, and horizontal lines use 1280 over the screen width.
    /// </summary>
    void LineSizeSet()
    {
        float lineThickness = 1920f / Screen.height;

        for (int i = 0; i < heightLineSet.Length; i++)
        {
            heightLineSet[i].GetComponent<Image>().color = new Color32(125, 125, 125, 255);
            heightLineSet[i].sizeDelta = new Vector2(lineThickness, heightLineSet[i].sizeDelta.y);
        }
        lineThickness = 1280f / Screen.width;
        for (int i = 0; i < widthLineSet.Length; i++)
        {
            widthLineSet[i].GetComponent<Image>().color = new Color32(125, 125, 125, 255);
            widthLineSet[i].sizeDelta = new Vector2(widthLineSet[i].sizeDelta.x, lineThickness);
        }
    }
    void MapClearEvent()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            mapName.text = mapData.name_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            mapName.text = mapData.name_ja;
        }
        else
        {
            mapName.text = mapData.name;
        }
        // The localized name is copied, cleared and then typed back in over one second.
        string str = mapName.text;
        mapName.text = string.Empty;
        mapName.DOText(str, 1f);
        illustChangeBtn.gameObject.SetActive(true);
        // Storing the map key makes later openings take the cleared layout.
        PlayerPrefs.SetInt(key, 1);
        for (int i = 0; i < mapData.completeDivision.Count; i++)
        {
            int num = mapData.completeDivision[i];
            // Pre-solved regions were drawn opaque black; fading them to transparent white
            // uncovers the picture beneath.
            bigMapBtnSet[num - 1].GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1f);
        }
        for (int j = 0; j < heightLineSet.Length; j++)
        {
            heightLineSet[j].GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1f);
        }
        for (int j = 0; j < widthLineSet.Length; j++)
        {
            widthLineSet[j].GetComponent<Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1f);
        }
        BigMapEndingIllustSetting();

        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_List_ChangeIIlust);
        // The illustration crossfade starts one second later through IllustChangeBtnClick.
        Invoke("IllustChangeBtnClick", 1f);

        // Part 14 gets its next button from EndingIllustOn instead, after the ending illustration.
        if (Singleton<DataBase>.GetInstance.curPartNum != 14)
        {
            nextBtn.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetDelay(3f);
        }

        // A book's maps are the big-map chapters' own; their chapter progress is not the book's.
        if (Singleton<DataBase>.GetInstance.curChapter < 12) listManager.BigMapPartClearCheck(Singleton<DataBase>.GetInstance.curChapter);
    }
    /// <summary>
    /// Crossfades between map background and illustration over speed seconds after delay, toggling
    /// illustOn. Running tweens on both images are killed first so a toggle during a fade does not
    /// compete with the previous one, and the hidden image is deactivated only when its fade
    /// completes.
    /// </summary>
    void IllustChangeSpeedSetting(float speed, float delay)
    {
        bigMapBgImg.DOKill();
        illustImg.DOKill();
        if (!illustOn)
        {
            illustOn = true;
            BigMapEndingIllustSetting();
            illustImg.gameObject.SetActive(true);
            illustImg.DOColor(new Color(1f, 1f, 1f, 1f), speed).SetDelay(delay);
            bigMapBgImg.DOColor(new Color(1f, 1f, 1f, 0f), speed).SetDelay(delay).OnComplete(delegate ()
            {
                // Last part with the chapter's "_Clr" key present: the ending illustration
                // follows.
                if (Singleton<DataBase>.GetInstance.curPartNum == 14 && PlayerPrefs.HasKey(Singleton<DataBase>.GetInstance.curChapter.ToString() + "_Clr"))
                {
                    EndingIllustOn();
                }
                bigMapBgImg.gameObject.SetActive(false);
            });
        }
        else
        {
            illustOn = false;
            bigMapBgImg.gameObject.SetActive(true);
            bigMapBgImg.DOColor(new Color(1f, 1f, 1f, 1f), speed).SetDelay(delay);
            illustImg.DOColor(new Color(1f, 1f, 1f, 0f), speed).SetDelay(delay).OnComplete(delegate ()
            {
                illustImg.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Fades the illustration out, swaps in the chapter's ending sprite at index curChapter - 8,
    /// fades it back in and then shows the next button.
    /// </summary>
    void EndingIllustOn()
    {
        illustImg.DOFade(0f, 0.7f).SetDelay(0.7f).OnComplete(delegate ()
        {
            illustImg.sprite = listManager.bigmapEndingSprSet[Singleton<DataBase>.GetInstance.curChapter - 8];
            illustImg.DOFade(1f, 0.7f);

            nextBtn.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(1f);
        });
    }
    public void IllustChangeBtnClick()
    {
        IllustChangeSpeedSetting(2f, 0f);
    }
    /// <summary>
    /// Resets every button in bigMapBtnSet, not only the current map's regions, so a smaller map
    /// reuses the array without leftovers.
    /// </summary>
    void MapObjReset()
    {
        for (int i = 0; i < bigMapBtnSet.Length; i++)
        {
            bigMapBtnSet[i].GetComponent<Button>().interactable = true;
            bigMapBtnSet[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            if (bigMapBtnSet[i].transform.childCount != 0)
            {
                var curChilds = bigMapBtnSet[i].GetComponentsInChildren<Transform>();
                // GetComponentsInChildren returns the button's own Transform first, so starting at
                // 1 keeps the button and destroys only its marks.
                for (int j = 1; j < curChilds.Length; j++)
                {
                    Destroy(curChilds[j].gameObject);
                }
            }
        }
        // Ends with the illustration hidden and transparent and the background visible and opaque,
        // the state IllustChangeSpeedSetting expects when illustOn is false.
        bigMapBgImg.DOKill();
        illustImg.DOKill();
        illustOn = false;
        illustImg.gameObject.SetActive(false);
        bigMapBgImg.gameObject.SetActive(true);
        illustImg.color = new Color(1f, 1f, 1f, 0f);
        bigMapBgImg.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Stores the chosen region as bigMapZoneNum, which NonClearBigMapSetting later compares to
    /// spot the region just cleared.
    /// </summary>
    public void OnClick(int num)
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        int stageNum;

        // A non-numeric key leaves stageNum at 0.
        int.TryParse(key, out stageNum);
        Singleton<DataBase>.GetInstance.curStage = key;
        Singleton<DataBase>.GetInstance.curStageData = mapData;
        if (Singleton<DataBase>.GetInstance.curChapter < 12) Singleton<DataBase>.GetInstance.curStageNum = stageNum;
        Singleton<DataBase>.GetInstance.bigMapZoneNum = num;

        listManager.GoGameScene();
    }


    /// <summary>
    /// Starts at scale zero on the caller's position, then moves to anchored position (0, 80) and
    /// scales to 1 together over 0.4 seconds, since the scale tween is inserted at time 0.
    /// </summary>
    public void OpenBigMapPanel(RectTransform _callObj)
    {
        callObj = _callObj;
        RectTransform myRect = this.gameObject.GetComponent<RectTransform>();
        myRect.localScale = Vector2.zero;
        myRect.position = callObj.position;
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(myRect.DOAnchorPos(new Vector2(0f, 80f), 0.4f, false).SetEase(Ease.InQuad));
        mySeq.Insert(0f, myRect.DOScale(1f, 0.4f).SetEase(Ease.Linear));
    }

    public void CloseBigMapPanel()
    {
        // Removes the back action registered in BigMapSettingStart so it is not left pointing at a
        // closed panel.
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        storyBookObj.GetComponent<Button>().interactable = true;
        storyBookObj.transform.DOKill();
        storyBookObj.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        RectTransform myRect = this.gameObject.GetComponent<RectTransform>();
        Sequence mySeq = DOTween.Sequence();
        mySeq.Append(myRect.DOMove(callObj.position, 0.4f, false).SetEase(Ease.OutQuad));
        mySeq.Insert(0f, myRect.DOScale(0f, 0.4f).SetEase(Ease.Linear)).OnComplete(delegate ()
        {
            // The callback fires only after the panel has shrunk, and clearing it keeps a later
            // close from repeating it.
            if (partClearAction != null)
            {
                partClearAction(Singleton<DataBase>.GetInstance.curPartNum);
            }
            partClearAction = null;
            myParentObj.SetActive(false);
        });
    }
}
