/*
 * Runs a chapter's picture-book pages: a cover at page 0, one map page per stage key, and a
 * closing ending page. Start marks the chapter as opened, builds the stage keys from the current
 * chapter, picks the cover sprites, and then chooses the first page from the clear keys stored in
 * PlayerPrefs. Every page change goes through PageSelect, which starts a flip coroutine that swaps
 * the visible page object and the two-digit page number mid-animation. Swipes, the buttons and the
 * back delegate all lead to PageSelect, and DataBase.curStageNum records the last page shown so
 * reopening the book returns to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BigMapManager : MonoBehaviour {
    public ListManager listManager;
    public BigMapListManager bigMapListManager;
    public BigMapStageSetting bigMapStageSetting;

    /// <summary>
    /// Number of stage keys built per chapter, and so the number of map pages.
    /// </summary>
    private int bigMapKeyMaxNum = 15;

    public string[] bigMapKeySet;
    public int curPageNum = 0;                  //0~표지, 1~빅맵 페이지, (1+bigMapKeySet.Length)~엔딩 페이지

    public GameObject startCoverObj;
    public GameObject listObj;
    public GameObject bigMapObj;
    public GameObject endingObj;

    public Image listLevelTextImg;
    public Image bigMapLevelTextImg;
    public Image endingLevelTextImg;
    public Sprite[] levelTextSprSet;

    public Image listFlipEftImg;
    public Image bigMapFlipEftImg;
    public Image endingFlipEftImg;
    public Sprite[] pageFlipEftSprSet;
    /// <summary>
    /// Running flip animation, kept so that a new PageSelect can stop it before starting another.
    /// </summary>
    private Coroutine pageFlipCoroutine = null;

    public Image listCoverImg;
    public Image bigMapCoverImg;
    public Image endingCoverImg;
    public Image endingLowCoverImg;
    public Image startCoverImg;
    public Sprite[] listCoverSprSet;
    public Sprite[] bigMapCoverSprSet;
    public Sprite[] endingCoverSprSet;
    public Sprite[] endingLowCoverSprSet;
    public Sprite[] startCoverSprSet;

    public GameObject prevBtn;
    public GameObject nextBtn;

    private Vector2 touchStartPos;                      //드래그 체크용 터치 시작점
    private Vector2 touchEndPos;                        //드래그 체크용 터치 종료점

    public GameObject noTouchPanel;

    /// <summary>
    /// Number of reachable pages; the last valid index is maxPageNum - 1. StartPageSet replaces
    /// this starting value: 16 hides the ending page, 17 includes it.
    /// </summary>
    private int maxPageNum = 18;

    public Image[] num10ImgSet;
    public Image[] num1ImgSet;
    public Sprite[] numSet;

    void Start() {
        string curChapterKey = Singleton<DataBase>.GetInstance.curChapter.ToString();
        string chapterOpenKey = curChapterKey + "_Ch";
        bool curChapterStatus = PlayerPrefs.HasKey(chapterOpenKey);

        //해당 월드 오픈 체크
        if (!curChapterStatus) PlayerPrefs.SetInt(chapterOpenKey, 1);

        // GetBigMapKeySet has to run before StartPageSet, which reads bigMapKeySet to count and
        // check stages.
        GetBigMapKeySet();
        BookCoverChange();
        StartPageSet();
    }

    void Update() {
        if (noTouchPanel.activeSelf == false) {
            //드래그 체크
            if (Input.GetMouseButtonDown(0)) touchStartPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonUp(0)) {
                touchEndPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // The drag is measured in world units: a leftward move of more than 0.3 turns
                // forward, a rightward one turns back, and anything shorter counts as a tap.
                if (touchEndPos.x - touchStartPos.x < -0.3f) PageMoveBtnClick(true);
                else if (touchEndPos.x - touchStartPos.x > 0.3f) PageMoveBtnClick(false);
            }
        }
    }

    private void BookCoverChange() {
        // Sprite arrays are indexed by curChapter minus 12, so chapter 12 uses element 0 and each
        // array needs an entry for every chapter that opens this book.
        int curBookNum = Singleton<DataBase>.GetInstance.curChapter - 12;

        listCoverImg.sprite = listCoverSprSet[curBookNum];
        bigMapCoverImg.sprite = bigMapCoverSprSet[curBookNum];
        endingCoverImg.sprite = endingCoverSprSet[curBookNum];
        endingLowCoverImg.sprite = endingLowCoverSprSet[curBookNum];
        startCoverImg.sprite = startCoverSprSet[curBookNum];

        //세계관의 ~부터 ~까지
        listLevelTextImg.sprite = levelTextSprSet[curBookNum];
        bigMapLevelTextImg.sprite = levelTextSprSet[curBookNum];
        endingLevelTextImg.sprite = levelTextSprSet[curBookNum];
    }

    #region 시작 페이지 설정
    private void GetBigMapKeySet() {
        int curIndex = Singleton<DataBase>.GetInstance.curChapter - 4;
        bigMapKeySet = new string[bigMapKeyMaxNum];
        // Keys are curIndex * 100 + i + 1; for curChapter 5, curIndex is 1, giving "101" through
        // "115".
        for (int i = 0; i < bigMapKeyMaxNum; i++) bigMapKeySet[i] = (curIndex * 100 + i + 1).ToString();
    }

    public void StartPageSet() {
        int curIndex = Singleton<DataBase>.GetInstance.curChapter - 4;
        string chapterClearKey = curIndex.ToString() + "_Clr";
        bool chapterEndStatus = PlayerPrefs.HasKey(chapterClearKey);

        //첫 엔딩 여부 판단
        if (chapterEndStatus) {
            // The ending was seen before, so the page count is cover + 15 maps + ending = 17.
            maxPageNum = 1 + bigMapKeySet.Length + 1;

            //빅맵 애니메이션 재생 또는 최후 빅맵으로 이동
            if (Singleton<DataBase>.GetInstance.curStageNum != 0) PageSelect(Singleton<DataBase>.GetInstance.curStageNum);
            else StartCoroutine(StartAniPlay());

            return;
        }

        //챕터 클리어에 따라 시작 페이지 결정(첫 클리어라면 끝 페이지로 분기)
        for (int i = 0; i < bigMapKeySet.Length; i++) {
            //미클리어 스테이지 있을 경우
            if (!PlayerPrefs.HasKey(bigMapKeySet[i])) {
                // With an uncleared stage the ending page is left out: 1 + 15 = 16 pages.
                maxPageNum = 1 + bigMapKeySet.Length;

                //빅맵 애니메이션 재생 또는 최후 빅맵으로 이동
                if (Singleton<DataBase>.GetInstance.curStageNum != 0) PageSelect(Singleton<DataBase>.GetInstance.curStageNum);
                else StartCoroutine(StartAniPlay());

                return;
            }
        }

        //모든 스테이지를 첫 클리어했을 경우
        PlayerPrefs.SetInt(chapterClearKey, 1);
        StartCoroutine(StartChapterEnding());
    }

    IEnumerator StartAniPlay() {
        startCoverObj.SetActive(true);
        // curStageNum is 0 on this path, so this is PageSelect(0) with no flip; PageSetting then
        // hides and shows the cover again.
        PageSelect(Singleton<DataBase>.GetInstance.curStageNum);
        yield return null;
    }

    public void EndingStartCheck() {
        int curIndex = Singleton<DataBase>.GetInstance.curChapter - 4;
        string chapterClearKey = curIndex.ToString() + "_Clr";
        bool chapterEndStatus = PlayerPrefs.HasKey(chapterClearKey);

        //엔딩을 보지 않았을 때
        if (!chapterEndStatus) {
            //미클리어 스테이지 판별
            for (int i = 0; i < bigMapKeySet.Length; i++) {
                //하나라도 미클리어 시
                if (!PlayerPrefs.HasKey(bigMapKeySet[i])) return;
            }

            //모든 스테이지가 첫 클리어 상태라면
            PlayerPrefs.SetInt(chapterClearKey, 1);

            //엔딩 페이지 보여주기
            StartCoroutine(StartChapterEnding());
        }
    }

    IEnumerator StartChapterEnding() {
        PageSelect(0);
        // The panel switches off the swipe check in Update while the cover is held for two
        // seconds.
        noTouchPanel.SetActive(true);

        yield return new WaitForSeconds(2f);

        // The count is widened before selecting so that index 16 passes PageSelect's range check.
        maxPageNum = 1 + bigMapKeySet.Length + 1;
        PageSelect(maxPageNum - 1);

        noTouchPanel.SetActive(false);
    }
    #endregion

    #region 페이지 처리
    public void PageSelect(int nextPageNum) {
        //최대 및 최소 페이지 숫자 체크
        if (nextPageNum < 0 || nextPageNum > maxPageNum - 1) return;

        if (pageFlipCoroutine != null) {
            // Stopping an unfinished flip lets a fast second turn take over; the new coroutine
            // disables all flip images again at its start.
            StopCoroutine(pageFlipCoroutine);
            pageFlipCoroutine = null;
        }

        //넘버 0->0 시 페이지 넘기는 효과 없음
        if (nextPageNum == 0 && curPageNum == 0) {
            curPageNum = nextPageNum;
            PageSetting(0);
        }
        else if (nextPageNum < curPageNum) {
            curPageNum = nextPageNum;
            pageFlipCoroutine = StartCoroutine(_pageFlipCoroutine(false, nextPageNum));
        }
        else {
            curPageNum = nextPageNum;
            pageFlipCoroutine = StartCoroutine(_pageFlipCoroutine(true, nextPageNum));
        }

        //버튼 교체
        if (curPageNum == maxPageNum - 1) {
            nextBtn.SetActive(false);
            prevBtn.SetActive(true);
        }
        else if (curPageNum == 0) {
            prevBtn.SetActive(false);
            nextBtn.SetActive(true);
        }
        else {
            nextBtn.SetActive(true);
            prevBtn.SetActive(true);
        }

        // The back key on a map or ending page returns to the cover; on the cover it leaves the book.
        Singleton<DataBase>.GetInstance.pupUpDelegate = curPageNum < 1 ? null : (System.Action)ReturnMenu;
    }

    private void PageSetting(int nextNum) {
        startCoverObj.SetActive(false);
        listObj.SetActive(false);
        bigMapObj.SetActive(false);
        endingObj.SetActive(false);

        //월드 이동을 위한 curStageNum 설정
        Singleton<DataBase>.GetInstance.curStageNum = nextNum;

        if (nextNum < 1) startCoverObj.SetActive(true);
        else if (nextNum < 1 + bigMapKeySet.Length) {
            bigMapObj.SetActive(true);
            // Page n shows key n - 1, so page 1 maps to "x01" and page 15 to "x15"; pages from 16
            // on are the ending.
            bigMapStageSetting.BigMapSettingStart(bigMapKeySet[nextNum - 1]);
        }
        else endingObj.SetActive(true);
    }

    public void PageMoveBtnClick(bool next) {
        //페이지 이동
        if (next && curPageNum < maxPageNum - 1) PageSelect(curPageNum + 1);
        else if (!next && curPageNum > 0) PageSelect(curPageNum - 1);
    }

    IEnumerator _pageFlipCoroutine(bool forward, int nextNum) {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_list_PageFlip);

        listFlipEftImg.enabled = false;
        bigMapFlipEftImg.enabled = false;
        endingFlipEftImg.enabled = false;

        Image flipImg;

        //오른쪽으로 넘기기
        if (forward) {
            //리스트 && 엔딩 여부 판단
            if (nextNum < 0) flipImg = listFlipEftImg;
            else if (nextNum < 1 + bigMapKeySet.Length) flipImg = bigMapFlipEftImg;
            else flipImg = endingFlipEftImg;

            flipImg.enabled = true;
            // The new page and number appear at once and the frames play over them, 0.1 seconds
            // per frame.
            PageSetting(nextNum);
            NumberSetting(nextNum);

            for (int i = 0; i < pageFlipEftSprSet.Length; i++) {
                flipImg.sprite = pageFlipEftSprSet[i];

                yield return new WaitForSeconds(0.1f);
            }
        } else {
            //리스트 && 엔딩 여부 판단
            if (nextNum < 0) flipImg = listFlipEftImg;
            else if (nextNum < bigMapKeySet.Length) flipImg = bigMapFlipEftImg;
            else flipImg = endingFlipEftImg;

            flipImg.enabled = true;

            //넘버 설정은 페이지 이동 전에
            NumberSetting(nextNum + 1);

            for (int i = pageFlipEftSprSet.Length - 1; i >= 0; i--) {
                //페이지 애니메이션마다 타이밍 다르게
                if (i != 0) {
                    flipImg.sprite = pageFlipEftSprSet[i];
                    yield return new WaitForSeconds(0.1f);
                } else {
                    flipImg.sprite = pageFlipEftSprSet[i];
                    // The page content swaps only on the last reverse frame, so the old page stays
                    // visible under the flip until then.
                    PageSetting(nextNum);
                    yield return new WaitForSeconds(0.1f);
                }
            }

            NumberSetting(nextNum);
        }

        listFlipEftImg.enabled = false;
        bigMapFlipEftImg.enabled = false;
        endingFlipEftImg.enabled = false;
    }

    public void ReturnMenu() {
        // On the cover the back action leaves the book through ListManager; from any map or ending
        // page it returns to the cover.
        if (curPageNum < 1) listManager.backBtnClick();
        else if (curPageNum < 1 + bigMapKeySet.Length) PageSelect(0);
        //리스트 페이지로 이동하나 별 차이 없음
        else PageSelect(0);
    }

    private void NumberSetting(int pageNum) {
        for (int i = 0; i < num10ImgSet.Length; i++)
            num10ImgSet[i].sprite = numSet[pageNum / 10];

        for (int i = 0; i < num1ImgSet.Length; i++)
            num1ImgSet[i].sprite = numSet[pageNum % 10];
    }
    #endregion
}
