/*
 * Runs the story book popup: a chapter-select panel with three difficulty buttons, and a story
 * panel that pages through one difficulty's chapters. DataBase.GetInstance.pupUpDelegate holds
 * exactly one handler that stands for the current close or back action. OnEnable sets it to
 * CloseStoryBook, opening a story panel swaps it to OpenChapterSelectPanel, and going back
 * restores CloseStoryBook one frame later. The guards compare this delegate against a method to
 * tell which panel is active. Open and close transitions are DOTween scale tweens, each killed
 * before a new one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryBookManager : MonoBehaviour
{
    public GameObject bookBtn;
    public RectTransform bgImage;
    public RectTransform chapterSelectPanelRect;
    public RectTransform storySelectPanelRect;

    public ListManager listManager;

    [HideInInspector]
    public ListManager.BigmapChapterInfo[] curMapChaterInfoSet;

    //난이도 클리어
    public GameObject level10NotClearBtn;
    public GameObject level15NotClearBtn;
    public GameObject level20NotClearBtn;

    public Image level10CurClearNumImg;
    public Image level15CurClearNumImg;
    public Image level20CurClearNumImg;

    public Sprite[] clearNumSprSet;


    //스토리 패널
    public Image illustSetImg;
    public Text DiscText;
    public Sprite nonClearIllustSpr;
    public DataBase.MapData curMapData;

    //다음 스토리 버튼
    public GameObject nextbtnObj;
    public GameObject beforeBtnObj;

    /// <summary>
    /// Index into curMapChaterInfoSet for the shown story; kept within 0 to 14 by the paging
    /// buttons.
    /// </summary>
    private int curStoryNum;
    
    private void OnEnable()
    {
        bookBtn.SetActive(false);

        // Killing any running tween first stops a half-finished close tween from fighting the
        // pop-in.
        bgImage.DOKill();
        bgImage.localScale = Vector2.zero;
        bgImage.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        
        chapterSelectPanelRect.DOKill();
        storySelectPanelRect.DOKill();

        chapterSelectPanelRect.localScale = Vector2.one;
        storySelectPanelRect.localScale = Vector2.zero;
        
        // Cleared before adding, so the delegate holds only CloseStoryBook and the equality checks
        // in the guards work.
        DataBase.GetInstance.pupUpDelegate = null;
        DataBase.GetInstance.pupUpDelegate += CloseStoryBook;
    }

    private void Start()
    {
        // Start runs only once, so these clear counts are not refreshed when the book is enabled
        // again. Each call also overwrites curMapChaterInfoSet, leaving it on the hard set until
        // OpenStoryPanel picks one.
        ChapterInfoLoad(listManager.easyBigmapChapterInfoSet, level10CurClearNumImg, level10NotClearBtn);
        ChapterInfoLoad(listManager.normalBigmapChapterInfoSet, level15CurClearNumImg, level15NotClearBtn);
        ChapterInfoLoad(listManager.hardBigmapChapterInfoSet, level20CurClearNumImg, level20NotClearBtn);
    }

    /// <summary>
    /// Shows how many leading chapters are cleared: at the first uncleared chapter i, sprite i is
    /// shown (e.g. chapters 0-2 cleared gives clearNumSprSet[3]). disableObj is hidden only when
    /// every chapter has its key. clearNumSprSet needs at least as many sprites as chapters.
    /// </summary>
    private void ChapterInfoLoad(ListManager.BigmapChapterInfo[] _curMapChapterInfoSet, Image changeNumImg, GameObject disableObj)
    {
        curMapChaterInfoSet = _curMapChapterInfoSet;

        for (int i = 0; i < curMapChaterInfoSet.Length; i++)
        {
            if (!PlayerPrefs.HasKey(curMapChaterInfoSet[i].stageKey))
            {
                changeNumImg.sprite = clearNumSprSet[i];
                return;
            }
        }
        
        disableObj.SetActive(false);
    }

    public void CloseStoryBook()
    {
        // A null delegate means a close is already under way, so repeated calls are ignored.
        if (DataBase.GetInstance.pupUpDelegate == null)
            return;
        
        DataBase.GetInstance.pupUpDelegate = null;
        
        bgImage.DOKill();
        // The button comes back and the object deactivates only after the 0.3 s shrink finishes.
        bgImage.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            bookBtn.SetActive(true);
            gameObject.SetActive(false);
        });
    }

    public void OpenStoryPanel(int num)
    {
        // Blocks a second open while a story panel is already showing. This includes the frame
        // after going back, when the delegate has not yet been restored.
        if (DataBase.GetInstance.pupUpDelegate == OpenChapterSelectPanel)
            return;

        DataBase.GetInstance.pupUpDelegate = null;
        DataBase.GetInstance.pupUpDelegate += OpenChapterSelectPanel;
        
        // Any other num keeps whichever set was last assigned.
        if (num == 0)
        {
            curMapChaterInfoSet = listManager.easyBigmapChapterInfoSet;
        }
        else if (num == 1)
        {
            curMapChaterInfoSet = listManager.normalBigmapChapterInfoSet;
        }
        else if (num == 2)
        {
            curMapChaterInfoSet = listManager.hardBigmapChapterInfoSet;
        }

        curStoryNum = 0;
        StoryPanelSetting(curStoryNum);

        chapterSelectPanelRect.DOKill();
        storySelectPanelRect.DOKill();
        
        chapterSelectPanelRect.DOScale(0f, 0.3f).SetEase(Ease.InBack);
        // The 0.3 s delay lets the chapter panel finish shrinking before the story panel grows.
        storySelectPanelRect.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
    }

    /// <summary>
    /// storyNum indexes curMapChaterInfoSet; paging assumes indices 0-14, so a set needs 15
    /// entries.
    /// </summary>
    private void StoryPanelSetting(int storyNum)
    {
        //데이터 베이스 대입
        if (!DataBase.GetInstance.mapData.TryGetValue(curMapChaterInfoSet[storyNum].stageKey, out curMapData))
        {
            Debug.Log("맵 정보가 잘못되었습니다.");
            return;
        }
        
        // A saved stage key means the chapter is cleared. Otherwise its name and illustration stay
        // hidden.
        if (PlayerPrefs.HasKey(curMapChaterInfoSet[storyNum].stageKey))
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                DiscText.text = curMapData.name_kr;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                DiscText.text = curMapData.name_ja;
            }
            else
            {
                DiscText.text = curMapData.name;
            }

            illustSetImg.sprite = curMapChaterInfoSet[storyNum].chapterDiscImg;
        }
        else
        {
            // Shows a one-based number, so storyNum 2 reads "3. ?".
            DiscText.text = (storyNum + 1) + ". ?";
            illustSetImg.sprite = nonClearIllustSpr;
        }
        
        
        
        // At either end, one button is hidden and the scales are set straight to full size without
        // animation.
        if (storyNum == 0)
        {
            beforeBtnObj.SetActive(false);
            nextbtnObj.SetActive(true);

            beforeBtnObj.transform.localScale = Vector3.one;
            nextbtnObj.transform.localScale = Vector3.one;
        }
        else if (storyNum == 14)
        {
            beforeBtnObj.SetActive(true);
            nextbtnObj.SetActive(false);
            
            beforeBtnObj.transform.localScale = Vector3.one;
            nextbtnObj.transform.localScale = Vector3.one;
        }
        else
        {
            // A button pops in with a tween only when it was hidden. One that is already visible
            // is left alone, so it doesn't replay the tween on every page turn.
            if(!beforeBtnObj.activeSelf)
            {
                beforeBtnObj.SetActive(true);
                beforeBtnObj.transform.localScale = Vector3.zero;
                beforeBtnObj.transform.DOKill();
                beforeBtnObj.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
            }
            
            if(!nextbtnObj.activeSelf)
            {
                nextbtnObj.SetActive(true);
                nextbtnObj.transform.localScale = Vector3.zero;
                nextbtnObj.transform.DOKill();
                nextbtnObj.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
            }
        
        }
        
    }

    public void NextStoryBtn()
    {
        // Matches the last index that StoryPanelSetting expects.
        if (curStoryNum >= 14)
            return;
        
        curStoryNum++;
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);
        StoryPanelSetting(curStoryNum);
    }

    public void BeforeStoryBtn()
    {
        if (curStoryNum <= 0)
            return;
        
        curStoryNum--;
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_PageMove);
        StoryPanelSetting(curStoryNum);
    }

    public void OpenChapterSelectPanel()
    {
        // Ignored when the book is already at chapter select, since the delegate there is
        // CloseStoryBook.
        if (DataBase.GetInstance.pupUpDelegate == CloseStoryBook)
            return;

        // Restoring CloseStoryBook is put off by one frame through this coroutine, while the panel
        // swap below starts at once.
        StartCoroutine(DataBasePopupDelegateSet());
        
        chapterSelectPanelRect.DOKill();
        storySelectPanelRect.DOKill();

        storySelectPanelRect.DOScale(0f, 0.3f).SetEase(Ease.InBack);
        chapterSelectPanelRect.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(0.3f);
    }

    private IEnumerator DataBasePopupDelegateSet()
    {
        // Waits one frame before swapping the delegate back to CloseStoryBook.
        yield return null;
        
        DataBase.GetInstance.pupUpDelegate = null;
        DataBase.GetInstance.pupUpDelegate += CloseStoryBook;
    }

}
