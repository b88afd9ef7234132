/*
 * Runs the title menu scene: the staged entrance of the menu UI, a first-launch flow, unlocked
 * item and monster display, the back-key handling and the jump into the chapter list or the
 * tutorial. Start records the placed UI positions as goals, moves the UI off screen unless the
 * player is returning from another scene, and starts a background load of the List scene that
 * stays held until a chapter button releases it. The first launch branches by platform and
 * network: Android goes straight to the intro, and elsewhere a cloud load is polled with a
 * timeout. Both paths end in the intro popup, whose closing calls back to play the menu entrance.
 * The PlayerPrefs key "FirstStart" holds 1 after the first launch and 3 once the tutorial has been
 * sent.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainManager : MonoBehaviour {
    #region Variable
    [Header("첫 진입 시 Animtion Obj")]
    public RectTransform[] startAniObjSet;
    public GameObject firstStartTouchEftObj;
    public GameObject firstStartTouchFingerObj;

    public GameObject loadingImgSet;
    public GameObject introPanelObj;
    public EventSystem eventSystem;
    /// <summary>
    /// Seconds spent polling the cloud load, raised by 0.1 on each retry.
    /// </summary>
    public float DelayTime = 0;

    /// <summary>
    /// Background load of the List scene, created in Start with activation held back.
    /// </summary>
    private AsyncOperation listSceneAsyncFunc;
    /// <summary>
    /// True while the exit notice is showing. A second back press during that window quits.
    /// </summary>
    private bool exitReady = false;

    [Header("기타 오브젝트")]
    public GameObject finishObj;
    public Image fadeOutObj;
    public BuyNoAdsItem noAdsCheckFunc;

    [Header("Ui Animation")]
    public GameObject startPanelObj;
    public RectTransform titleRect;
    public RectTransform optionRect;
    public RectTransform noAdRect;
    public RectTransform handRect;
    public RectTransform normalBtnParentRect;
    public RectTransform bigmapBtnParentRect;
    public RectTransform[] normalBtnSetRect;
    public RectTransform[] bigmapBtnSetRect;
    public Image[] normalBtnImgSet;
    public Image[] bigmapBtnImgSet;
    /// <summary>
    /// Goal positions read from the scene layout in Start, and the targets for the entrance tweens.
    /// </summary>
    private Vector3 handGoalPosition;
    private Vector3 optionGoalPosition;
    private Vector3 noAdGoalPosition;
    private Vector3 normalBtnParentGoalPosition;
    private Vector3 bigmapBtnParentGoalPosition;
    private Vector3[] normalBtnGoalPosSet;
    private Vector3[] bigmapBtnGoalPosSet;

    public GameObject ringItem;
    public GameObject braceletItem;
    public Sprite GrovesItemImg;
    public GameObject GrovesEftObj;
    public Image handImg;

    [Header("Get Monster Animation")]
    public RectTransform[] sealedMonsterRectSet;
    public GameObject getMonsterAnimationObj;

    public GameObject beadImgObj;

    public bool isReturn = false;
    #endregion

    /// <summary>
    /// The back key first closes whatever popup registered a close delegate and clears it. With no
    /// popup it shows the exit notice, and a second press before the notice ends quits the app.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {//back
            if(DataBase.GetInstance.pupUpDelegate != null) {
                DataBase.GetInstance.pupUpDelegate();
                DataBase.GetInstance.pupUpDelegate = null;
            }
            else {
                if (!exitReady) {
                    exitReady = true;
                    StartCoroutine(FinishAni());
                    return;
                }
                else {
                    Application.Quit();
                }
            }
        }
    }
    /// <summary>
    /// The goals must be captured before AnimationPositionReset moves the UI off screen, or the
    /// tweens would target the off-screen spots.
    /// </summary>
    private IEnumerator Start() {
        AnimationGoalPositionSetting();

        // When returning from another scene the UI keeps its goal positions and no entrance plays.
        if (!DataBase.GetInstance.returnMain) {
            AnimationPositionReset();//Ui가 떠 있는 것 처럼 세팅.
        }
        
        GetItemCheck();

        yield return null;

        GetMonsterCheck();

        SoundManager.GetInstance.playBGM(SoundManager.GetInstance.bgm_Main);
        // Sets the drag threshold to 0.5 cm in pixels: at 320 dpi, 0.5 × 320 / 2.54 ≈ 62.99,
        // truncated to 62. Unity reports a dpi of 0 when it is unknown, which gives a threshold of
        // 0.
        this.eventSystem.pixelDragThreshold = (int)((0.5f * Screen.dpi) / 2.54f);

        StartCoroutine(FirstStartCheck());

        yield return null;

        DataBase.GetInstance.curUiObj = this.gameObject;
        // The List scene loads in the background but only activates when a chapter button sets
        // allowSceneActivation to true.
        listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
        listSceneAsyncFunc.allowSceneActivation = false;
    }
    /// <summary>
    /// With no "FirstStart" key this is the first launch. Otherwise it enables ads and plays the
    /// entrance, unless the flag shows a return from another scene, in which case it only clears
    /// that flag.
    /// </summary>
    private IEnumerator FirstStartCheck() {
        if (!PlayerPrefs.HasKey("FirstStart")) {//처음 켰을 때
            // On Android the flag is saved at once and the intro opens with no cloud check.
            if (Application.platform == RuntimePlatform.Android) {
                PlayerPrefs.SetInt("FirstStart", 1);
                PlayerPrefs.Save();

                GPGSMng.GetInstance.AdmobOn();
                OpenIntroPopup();
                
                yield break;
            }
            else {
                // On other platforms, with a network available, a loading image shows while the
                // cloud load is polled. Offline, the flag is saved and the touch hints shown
                // before the intro.
                if(Application.internetReachability != NetworkReachability.NotReachable) {
                    loadingImgSet.SetActive(true);
                    StartCoroutine(FirstGameDataLoad());
                }
                else {
                    yield return null;
                    PlayerPrefs.SetInt("FirstStart", 1);
                    PlayerPrefs.Save();
                    firstStartTouchEftObj.SetActive(true);
                    firstStartTouchFingerObj.SetActive(true);
                    OpenIntroPopup();
                    yield break;
                }
            }

        }
        else {//이미 플레이 한 경우

            GPGSMng.GetInstance.AdmobOn();

            if (DataBase.GetInstance.returnMain) {
                DataBase.GetInstance.returnMain = false;
            }
            else {
                    AnimationPlay();
                    yield break;

            }

        }
    }
    /// <summary>
    /// Each call asks for a cloud load. If the load has not begun, it waits 0.1 s and starts a
    /// fresh copy of itself.
    /// </summary>
    private IEnumerator FirstGameDataLoad() {//기기간 데이터 공유 체크
        if (GPGSMng.GetInstance.LoadFromCloud()) {
            // GameDataLoadEnd is registered as the completion callback instead of being run here.
            GPGSMng.GetInstance.loadSuccess = GameDataLoadEnd;
        }
        else {
            yield return new WaitForSeconds(0.1f);
            // About 50 retries pass 5 s, after which a failed login ends the wait. About 300
            // retries reach 30 s, which ends the wait regardless.
            DelayTime += 0.1f;

           if(DelayTime < 30) {
                if (DelayTime > 5) {
                    if (!GPGSMng.GetInstance.CheckLogin()) {
                        loadingImgSet.GetComponent<LoadingObj>().CloseLoadingImg();
                        PlayerPrefs.SetInt("FirstStart", 1);
                        firstStartTouchEftObj.SetActive(true);
                        firstStartTouchFingerObj.SetActive(true);
                        OpenIntroPopup();
                        yield break;
                    }
                }
                StartCoroutine(FirstGameDataLoad());
            }
          else {
                loadingImgSet.GetComponent<LoadingObj>().CloseLoadingImg();
                PlayerPrefs.SetInt("FirstStart", 1);
                firstStartTouchEftObj.SetActive(true);
                firstStartTouchFingerObj.SetActive(true);
                OpenIntroPopup();
            }
       
        }
    }
    /// <summary>
    /// Runs when the cloud load reports back. It marks the first start if no flag exists, shows the
    /// touch hints and refreshes the no-ads state, the unlocked items and the monsters from the
    /// current PlayerPrefs before opening the intro.
    /// </summary>
    private void GameDataLoadEnd(bool success) {//기기간 데이터 공유 체크
        loadingImgSet.GetComponent<LoadingObj>().CloseLoadingImg();
        if (!PlayerPrefs.HasKey("FirstStart")) {
            PlayerPrefs.SetInt("FirstStart", 1);
            firstStartTouchEftObj.SetActive(true);
            firstStartTouchFingerObj.SetActive(true);
        }
        noAdsCheckFunc.NoAdsCheck();
        GetItemCheck();
        GetMonsterCheck();
        OpenIntroPopup();
    }

    /// <summary>
    /// Checks the keys "0_Clr", "1_Clr" and "2_Clr". Index 0 swaps in the glove sprite and its
    /// effect, 1 shows the ring and 2 the bracelet. For example, with "1_Clr" present the ring
    /// appears and "1_Get" is written as 1 if missing.
    /// </summary>
    private void GetItemCheck() {
        for (int i = 0; i < 3; i++) {
            string itemValKey = i + "_Clr";
            if (PlayerPrefs.HasKey(itemValKey)) {
                if (i == 0) {
                    handImg.sprite = GrovesItemImg;
                    GrovesEftObj.SetActive(true);
                }
                else if (i == 1) {
                    ringItem.SetActive(true);
                }
                else if (i == 2) {
                    braceletItem.SetActive(true);
                }

                itemValKey = i + "_Get";

                if (!PlayerPrefs.HasKey(itemValKey)) {
                    PlayerPrefs.SetInt(itemValKey, 1);
                }
            }
        }
    }
    /// <summary>
    /// A map code present in PlayerPrefs unlocks the monster at the same index, so
    /// sealedMonsterRectSet needs at least as many entries as SealedMonsterGetMapCode.
    /// </summary>
    private void GetMonsterCheck() {
        for (int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++) {
            if (PlayerPrefs.HasKey(DataBase.GetInstance.SealedMonsterGetMapCode[i])) {
                string monsterValKey = DataBase.GetInstance.SealedMonsterGetMapCode[i] + "_Get";
                // The first time a monster is seen, "<code>_Get" is stored and the monster pops in
                // after 2 s with a spawned effect. Later runs only show it.
                if (!PlayerPrefs.HasKey(monsterValKey)) {
                    PlayerPrefs.SetInt(monsterValKey, 1);
                    // A copy of the index for the OnStart closure, so it refers to this monster.
                    int monsterNum = i;
                    sealedMonsterRectSet[i].gameObject.SetActive(true);
                    sealedMonsterRectSet[i].localScale = Vector3.zero;
                    sealedMonsterRectSet[i].DOScale(1f, 0.8f).SetEase(Ease.OutBack)
                        .SetDelay(2f).OnStart(() => {
                            GameObject temp = Instantiate(getMonsterAnimationObj,
                            sealedMonsterRectSet[monsterNum]);
                            temp.transform.position = sealedMonsterRectSet[monsterNum].position;
                            temp.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                        });
                }
                else {
                    sealedMonsterRectSet[i].gameObject.SetActive(true);
                }
            }
        }
    }

    private void AnimationGoalPositionSetting() {//타이틀 움직이는건 한번만
        titleRect.DOKill();
        titleRect.anchoredPosition = new Vector2(0f, 850f);       
        handGoalPosition = handRect.anchoredPosition;
        optionGoalPosition = optionRect.anchoredPosition;
        noAdGoalPosition = noAdRect.anchoredPosition;
        normalBtnParentGoalPosition = normalBtnParentRect.anchoredPosition;
        bigmapBtnParentGoalPosition = bigmapBtnParentRect.anchoredPosition;
        normalBtnGoalPosSet = new Vector3[this.normalBtnSetRect.Length];
        bigmapBtnGoalPosSet = new Vector3[this.bigmapBtnSetRect.Length];
        for (int i = 0; i < normalBtnGoalPosSet.Length; i++) {
            normalBtnGoalPosSet[i] = normalBtnSetRect[i].anchoredPosition;
        }
        for (int i = 0; i < bigmapBtnGoalPosSet.Length; i++) {
            bigmapBtnGoalPosSet[i] = bigmapBtnSetRect[i].anchoredPosition;
        }
    }
    /// <summary>
    /// Hides the buttons at their parents' origin, transparent and not clickable until their
    /// fade-in ends.
    /// </summary>
    private void AnimationPositionReset() {//화면 밖에 있도록 설정
        handRect.anchoredPosition = new Vector2(0f, 1350f);
        optionRect.anchoredPosition = new Vector2(-150f, -55f);
        noAdRect.anchoredPosition = new Vector2(150f, -55f);
        normalBtnParentRect.anchoredPosition = new Vector2(-220f, 520f);
        bigmapBtnParentRect.anchoredPosition = new Vector2(220f, 520f);
        for(int i = 0; i < normalBtnSetRect.Length; i++) {
            normalBtnSetRect[i].anchoredPosition = Vector2.zero;
            normalBtnImgSet[i].color = new Color(1f, 1f, 1f, 0f);
            this.normalBtnImgSet[i].raycastTarget = false;
        }
        for (int i = 0; i < bigmapBtnSetRect.Length; i++) {
            bigmapBtnSetRect[i].anchoredPosition = Vector2.zero;
            bigmapBtnImgSet[i].color = new Color(1f, 1f, 1f, 0f);
            this.bigmapBtnImgSet[i].raycastTarget = false;
        }
    }
    private void AnimationPlay() {
        StartCoroutine(AnimationPlayFunc());
    }
    /// <summary>
    /// Times are measured from the end of the 1 s white fade: the title drops in over 1 s, holds 1
    /// s and leaves upward. The side panels arrive at 3 s, and the buttons follow one by one from
    /// 3.5 s.
    /// </summary>
    private IEnumerator AnimationPlayFunc() {
        startPanelObj.SetActive(true);
        startPanelObj.GetComponent<Image>().DOKill();
        startPanelObj.GetComponent<Image>().color = Color.white;
        startPanelObj.GetComponent<Image>().DOFade(0f, 1f);
        yield return new WaitForSeconds(1f);
        startPanelObj.SetActive(false);

        titleRect.DOKill();
        titleRect.anchoredPosition = new Vector2(0f, 850f);

        // Both moves are relative local offsets: 800 down from 850 anchored, then 1000 further
        // down with an InBack ease.
        titleRect.DOLocalMoveY(-800f, 1f, false).SetEase(Ease.OutBack).SetRelative(true).OnComplete(() => {
            titleRect.DOLocalMoveY(-1000f, 1f, false).SetEase(Ease.InBack).SetRelative(true).SetDelay(1f);
        });

        optionRect.DOAnchorPos(optionGoalPosition, 0.5f, false).SetEase(Ease.OutBack).SetDelay(3f);
        noAdRect.DOAnchorPos(noAdGoalPosition, 0.5f, false).SetEase(Ease.OutBack).SetDelay(3f);
        normalBtnParentRect.DOAnchorPos(normalBtnParentGoalPosition, 0.5f, false).SetEase(Ease.OutBack).SetDelay(3f);
        bigmapBtnParentRect.DOAnchorPos(bigmapBtnParentGoalPosition, 0.5f, false).SetEase(Ease.OutBack).SetDelay(3f);
        for (int i = 0; i < normalBtnSetRect.Length; i++) {
            int curNum = i;
            // Staggered by 0.2 s per button: button 0 starts at 3.5 s and button 2 at 3.9 s. Each
            // becomes clickable when its fade ends, 0.5 s later.
            normalBtnSetRect[i].DOAnchorPos(normalBtnGoalPosSet[curNum], 0.5f, false).SetEase(Ease.Linear).SetDelay(3.5f + curNum * 0.2f);
            normalBtnImgSet[i].DOFade(1f, 0.5f).SetEase(Ease.OutQuad).SetDelay(3.5f + curNum * 0.2f)
                .OnComplete(() => {
                    this.normalBtnImgSet[curNum].raycastTarget = true;
                });
        }
        for (int i = 0; i < bigmapBtnSetRect.Length; i++) {
            int curNum = i;
            bigmapBtnSetRect[i].DOAnchorPos(bigmapBtnGoalPosSet[curNum], 0.5f, false).SetEase(Ease.Linear).SetDelay(3.5f + curNum * 0.2f);
            bigmapBtnImgSet[i].DOFade(1f, 0.5f).SetEase(Ease.OutQuad).SetDelay(3.5f + curNum * 0.2f)
                .OnComplete(() => {
                    this.bigmapBtnImgSet[curNum].raycastTarget = true;
                });
        }

        // The touch hints appear as the hand starts moving, only while "FirstStart" is exactly 1.
        handRect.DOAnchorPos(handGoalPosition, 1f, false).SetEase(Ease.OutBack).SetDelay(4f).OnStart(() => {
            if (PlayerPrefs.GetInt("FirstStart") == 1) {
                firstStartTouchEftObj.SetActive(true);
                firstStartTouchFingerObj.SetActive(true);
            }
        });
    }

    /// <summary>
    /// Moves the UI off screen before replaying the entrance, because it may already sit at its
    /// goals.
    /// </summary>
    public void CloseIntroPopup() {
        AnimationPositionReset();
        AnimationPlay();
    }
    public void OpenIntroPopup() {
        introPanelObj.SetActive(true);
    }
    public void OpenAchievementPanel() {
        GPGSMng.GetInstance.ShowAchievementPanel();
    }
    public void BuyNoAdsItem() {
        Purchaser.GetInstance.NoAdsBuy();
    }

    /// <summary>
    /// Punches the button 40 degrees about z over 0.8 s, with 10 vibrations and elasticity 1.
    /// </summary>
    public void ShakeBtn(RectTransform btnObj) {
        btnObj.DOPunchRotation(new Vector3(0, 0, 40f), 0.8f, 10, 1f);
    }
    /// <summary>
    /// Opens the List scene for the chapter straight away, with no frame wait and no tutorial
    /// check. It relies on the load started in Start already existing.
    /// </summary>
    public void StartBtnClickEventQuick(int num) {
        firstStartTouchEftObj.SetActive(false);
        firstStartTouchFingerObj.SetActive(false);
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        DataBase.GetInstance.curChapter = num;
        DataBase.GetInstance.curStageNum = 0;
        DataBase.GetInstance.pupUpDelegate = null;
        listSceneAsyncFunc.allowSceneActivation = true;
    }
    public void StartBtnClickEvent(int num) {
        firstStartTouchEftObj.SetActive(false);
        firstStartTouchFingerObj.SetActive(false);
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        StartCoroutine(_StartBtnClickEvent(num));
    }
    /// <summary>
    /// Waits one frame before changing the shared chapter state and the scene.
    /// </summary>
    private IEnumerator _StartBtnClickEvent(int num) {
        yield return null;

        DataBase.GetInstance.curChapter = num;
        DataBase.GetInstance.curStageNum = 0;
        DataBase.GetInstance.pupUpDelegate = null;

        if (num == 0) {//챕터 1
            // A missing key reads as 0, so chapter 1 sends the player to the tutorial until the
            // flag becomes 3.
            if (PlayerPrefs.GetInt("FirstStart") <= 2) {
                DataBase.GetInstance.mainTutorialOn = false;
                PlayerPrefs.SetInt("FirstStart", 3);
                SceneManager.LoadScene("Tutorial");
            }
            else {
                listSceneAsyncFunc.allowSceneActivation = true;
            }
        }
        else {//챕터 2,3,4
            listSceneAsyncFunc.allowSceneActivation = true;
        }
    }
    public void GoTutorial() {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        StartCoroutine(_GoTutorial());
    }
    private IEnumerator _GoTutorial() {
        yield return null;

        DataBase.GetInstance.pupUpDelegate = null;
        SceneManager.LoadScene("Tutorial");
    }
    private IEnumerator FinishAni() {
        finishObj.GetComponent<RectTransform>().DOKill();
        finishObj.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f, false);
        
        // The 2.5 s wait includes the 0.5 s slide-in. A second back press within this time quits
        // the app.
        yield return new WaitForSeconds(2.5f);
        
        finishObj.GetComponent<RectTransform>().DOAnchorPosY(-800, 0.5f, false);

        exitReady = false;
    }
}
