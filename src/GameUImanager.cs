/*
 * Drives the in-game HUD of a puzzle board: it fits the camera to the screen's aspect ratio,
 * applies saved options from PlayerPrefs at startup, and animates the button and pad controller
 * sets between layouts. Settings are toggled through PlayerPrefs keys, and each toggle pushes its
 * result to GameManager or SoundManager. The layout is driven by two keys: ControlMode (0, 1 or 2)
 * picks the controller, and UIMode (1 or 2) picks the side. Separate coroutines handle entry
 * animation, relayout and pen mode, and their handles are stopped before a new one starts. The
 * file also shows the win and lose panels, places the selection-count bubble, fades buttons that
 * overlap the board, and counts play seconds for interstitial ads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class GameUImanager : MonoBehaviour
{
    public GameManager gameManager;
    public GameObject gameBoardObj;
    public Transform cameraPos;
    public Camera mainCamera;


    public RectTransform selectBtnSet;
    public RectTransform selectBtn;
    public RectTransform checkBtn;
    public RectTransform dragBtn;
    public RectTransform padControllerSet;
    public RectTransform penControllerSet;

    public Image padUpBtnImg;
    public Image padDownBtnImg;
    public Image padRightBtnImg;
    public Image padLeftBtnImg;
    public GameObject bigJoystick;


    public bool optionOn;
    public Image selectBtnImg;
    public Image checkBtnImg;
    public Sprite selectBtnSelectSpr;
    public Sprite selectBtnUnselectSpr;
    public Sprite checkBtnSelectSpr;
    public Sprite checkBtnUnselectSpr;
    /// <summary>
    /// Plays the option bar's open and close animations and shows or hides the pad controller set.
    /// </summary>
    public OptionOnOffAni optionOnOffAni;
    public GameObject optionBar;
    public GameObject optionBarBackBoard;
    public GameObject backBtn;
    public Image optionBtnImg;
    public Sprite optionOnSpr;
    public Sprite optionOffSpr;

    public Image bgmBtnImg;
    public Image soundBtnImg;
    public Image controlPadBtnImg;
    public Image penPadBtnImg;
    public Image lifeBtnImg;
    public Image autoCheckBtnImg;
    public Image autoFillBtnImg;
    public Image uiChangeLeftBtnImg;
    public Image uiChangeRightBtnImg;

    public Sprite bgmOnSpr;
    public Sprite bgmOffSpr;
    public Sprite soundOnSpr;
    public Sprite soundOffSpr;
    public Sprite controlPadOnSpr;
    public Sprite controlPadOffSpr;
    public Sprite penPadOnSpr;
    public Sprite penPadOffSpr;
    public Sprite lifeOnSpr;
    public Sprite lifeOffSpr;
    public Sprite autoCheckOnSpr;
    public Sprite autoCheckOffSpr;
    public Sprite autoFillOnSpr;
    public Sprite autoFillOffSpr;
    public Sprite leftOnUISpr;
    public Sprite leftOffUISpr;
    public Sprite CenterUISpr;
    public Sprite rightOnUISpr;
    public Sprite rightOffUISpr;

    public GameObject padSpeedController;
    /// <summary>
    /// One parent per pad speed index; the speed marker is reparented under the entry chosen, so
    /// the array needs at least as many entries as the largest stored speed plus one.
    /// </summary>
    public Transform[] padSpeedBtnSet;
    public Transform speedSelectObj;
    public Image padDragObj;
    public Sprite padDragOnSpr;
    public Sprite padDragOffSpr;
    public GameObject backGroundObj;


    /// <summary>
    /// Handle of the running layout coroutine (entry animation or relayout); UIModeSetting stops it
    /// before starting another so two coroutines never tween the same RectTransforms at once.
    /// </summary>
    private Coroutine UIBtnMove;
    /// <summary>
    /// Handle of PenModeStart; every path that shows the button sets again stops it first, because
    /// it would otherwise deactivate them half a second later.
    /// </summary>
    private Coroutine PenStart;

    public GameObject selectNumViewObj;
    public Image selectNumViewImg;
    public Text selectNumText;


    public GameObject noTouchPanel;
    public GameObject failObj;
    public GameObject SuccessObj;

    public Text clueText;
    public Image clueImage;

    public GameObject cancelTipObj;
    public RectTransform btnSetPos;
    /// <summary>
    /// True while the select, check and drag images are faded to 0.3 alpha because the board
    /// reaches below the button row; it keeps BtnSetFadeFunc from restarting the same fade each
    /// call.
    /// </summary>
    private bool fadeOn = false;
    /// <summary>
    /// Stays false until AllOptionSetting has applied every option, so the first ControlModeSetting
    /// call does not start a relayout while the entry animation is still running.
    /// </summary>
    private bool gameStart;

    public SpriteRenderer fadeObjRenderer;
    /// <summary>
    /// Handle of the seconds counter for ads, kept so ShowAds can stop it.
    /// </summary>
    private Coroutine AdCountFunc;

    public CancelObj cancelObj;
    /// <summary>
    /// Background transform that is scaled up on the tallest screens in ViewSizeCheck.
    /// </summary>
    public Transform bgSizeObj;

    // Start is called before the first frame update
    void Start()
    {
        // Camera framing is set before any UI animation starts, so board-to-button comparisons in
        // BtnSetFadeFunc use the final camera.
        ViewSizeCheck();
        StartCoroutine(AllOptionSetting());
        AdCountFunc = StartCoroutine(AdViewCount());
    }

    private void Update()
    {
        // Escape first closes whatever popup registered a callback (on the win and lose screens
        // that is the way back to the list), and only toggles the option bar when no popup is open
        // and the no-touch panel is down.
        if (Application.platform == RuntimePlatform.Android &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<DataBase>.GetInstance.pupUpDelegate != null)
            {
                Singleton<DataBase>.GetInstance.pupUpDelegate();
                // The delegate is cleared after it runs, so one key press closes one popup; a
                // delegate assigned inside the callback itself is discarded by this line.
                Singleton<DataBase>.GetInstance.pupUpDelegate = null;
            }
            else if (!noTouchPanel.activeSelf)
            {
                OptionBarOn();
            }
        }
    }

    private void ViewSizeCheck()
    {
        // Picks camera position, orthographic size and background scale from the height-to-width
        // ratio, and the thresholds are checked from tallest down so the first match wins. For
        // example, 1080x2340 gives about 2.17 and takes the first branch (size 6.5, background
        // 1.2x), while 1080x1920 gives about 1.78, fails the first test and takes the second (size
        // 5.5).
        float width = Screen.width;
        float height = Screen.height;
        if (height / width > 1.7877778f)
        {
            mainCamera.transform.position = new Vector3(2f, 0.85f, -20);
            mainCamera.orthographicSize = 6.5f;
            bgSizeObj.localScale = new Vector3(1.2f, 1.2f, 1);
        }
        else if (height / width > 1.61f)
        {
            mainCamera.transform.position = new Vector3(2.1f, 1.3f, -20);
            mainCamera.orthographicSize = 5.5f;
            bgSizeObj.localScale = Vector3.one;
        }
        else if (height / width > 1.51f)
        {
            mainCamera.transform.position = new Vector3(2.1f, 1.3f, -20);
            mainCamera.orthographicSize = 4.8f;
            bgSizeObj.localScale = Vector3.one;
        }
        else if (height / width > 1.34333333f)
        {
            mainCamera.transform.position = new Vector3(2.1f, 1.2f, -20);
            mainCamera.orthographicSize = 4.8f;
            bgSizeObj.localScale = Vector3.one;
        }
        else
        {
            mainCamera.transform.position = new Vector3(2.1f, 1.35f, -20);
            mainCamera.orthographicSize = 4.8f;
            bgSizeObj.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Counts whole seconds of play into the shared adTimeCount by restarting itself each second;
    /// the test allows counting while the value is 600 or less, so counting stops once it reaches
    /// 601.
    /// </summary>
    IEnumerator AdViewCount()
    {
        yield return new WaitForSeconds(1f);
        if (Singleton<DataBase>.GetInstance.adTimeCount <= 600)
        {
            Singleton<DataBase>.GetInstance.adTimeCount++;
            AdCountFunc = null;
            AdCountFunc = StartCoroutine(AdViewCount());
        }
        else
        {
            yield break;
        }
    }


    /// <summary>
    /// Applies saved options in a fixed order. The settings that only touch sound and GameManager's
    /// auto-fill run at once, the entry animation and pad speed start next, and auto-check and life
    /// wait two frames. Because Unity runs every Start before the first Update, those two frames
    /// put the later calls after all other scripts' Start methods.
    /// </summary>
    IEnumerator AllOptionSetting()
    {
        BgmModeSetting(false);
        SoundModeSetting(false);
        AutoFillModeSetting(false);

        UIBtnMove = StartCoroutine(StartUIModeSetting());

        // A missing PadSpeed key defaults to the middle speed (index 1).
        if (!PlayerPrefs.HasKey("PadSpeed"))
        {
            PlayerPrefs.SetInt("PadSpeed", 1);
        }
        StartPadSpeedChange(PlayerPrefs.GetInt("PadSpeed"));
        yield return null;
        yield return null;
        AutoCheckModeSetting(false);
        LifeModeSetting(false);

        // A missing ControlMode key reads as 0. Since gameStart is still false, this call does not
        // trigger a relayout, and StartUIModeSetting's animation handles the layout instead.
        ControlModeSetting(false, PlayerPrefs.GetInt("ControlMode"));

        
        gameStart = true;

        // Registers this HUD as the current UI object in the shared DataBase before game music
        // starts.
        Singleton<DataBase>.GetInstance.curUiObj = gameObject;
        Singleton<SoundManager>.GetInstance.playBGM(Singleton<SoundManager>.GetInstance.bgm_Game);
        yield return new WaitForSeconds(1.5f);
        // Runs 1.5 seconds after the options are applied so the tip appears after the entry
        // animation.
        FirstTutorialOn();
    }

    
    /// <summary>
    /// Reveals the scene by fading the full-screen fade sprite to transparent and then deactivating
    /// it; _SuccessPanelOn reactivates the same sprite to fade back in.
    /// </summary>
    IEnumerator BgAniPlay()
    {
        yield return new WaitForSeconds(0.5f);
        fadeObjRenderer.DOFade(0,0.5f).OnComplete(() => { 
            fadeObjRenderer.gameObject.SetActive(false); });
    }

    /// <summary>
    /// Entry animation. An unset UIMode (0) is stored as 1, so later code only sees 1 or 2. Each
    /// control mode first places its sets at y -800, waits 0.5 s and then slides or scales them in
    /// over 1.5 s.
    /// </summary>
    IEnumerator StartUIModeSetting()
    {
        if (PlayerPrefs.GetInt("UIMode") == 0)
        {
            PlayerPrefs.SetInt("UIMode", 1);
        }

        StartCoroutine(BgAniPlay());


        float delayTime = 0.5f;
        float aniPlayTime = 1.5f;

        // Pen mode hides both button sets, lets PenModeStart move them away, and grows the pen
        // controller from zero scale instead of sliding anything in.
        if (PlayerPrefs.GetInt("ControlMode") == 2)
        {
            penControllerSet.gameObject.SetActive(false);
            selectBtnSet.gameObject.SetActive(false);
            padControllerSet.gameObject.SetActive(false);
            yield return new WaitForSeconds(delayTime);
            if (PenStart != null)
            {
                StopCoroutine(PenStart);
                PenStart = null;
            }
            PenStart = StartCoroutine(PenModeStart());
            penControllerSet.gameObject.SetActive(true);
            // Kills earlier scale tweens on the pen set so a shrink started by ControlModeSetting
            // cannot fight this grow.
            penControllerSet.DOKill();
            penControllerSet.localScale = Vector3.zero;
            penControllerSet.DOScale(new Vector3(1, 1, 1), aniPlayTime);
            yield break;
            
        }
        else if (PlayerPrefs.GetInt("ControlMode") == 0)
        {
            if (PlayerPrefs.GetInt("UIMode") == 1)
            {
                uiChangeRightBtnImg.sprite = rightOnUISpr;
                uiChangeLeftBtnImg.sprite = leftOffUISpr;
            }
            else if (PlayerPrefs.GetInt("UIMode") == 2)
            {
                uiChangeRightBtnImg.sprite = rightOffUISpr;
                uiChangeLeftBtnImg.sprite = leftOnUISpr;
            }

            // Mode 0 keeps the pad set off screen at y -800 and slides only the select set up to
            // -215.
            selectBtnSet.anchoredPosition = new Vector3(0, -800, 0);
            padControllerSet.anchoredPosition = new Vector3(0, -800, 0);
            selectBtn.anchoredPosition = new Vector3(125, 50, 0);
            checkBtn.anchoredPosition = new Vector3(-125, 50, 0);
            yield return new WaitForSeconds(delayTime);

            selectBtnSet.DOAnchorPosY(-215, aniPlayTime, true);

        }
        else if (PlayerPrefs.GetInt("ControlMode") == 1)
        {

            if (PlayerPrefs.GetInt("UIMode") == 1)
            {
                uiChangeRightBtnImg.sprite = rightOnUISpr;
                uiChangeLeftBtnImg.sprite = leftOffUISpr;
                selectBtnSet.anchoredPosition = new Vector3(0, -800f, 0f);
                // Mode 1 puts the pad set on the opposite side from the buttons: UIMode 1 uses pad
                // x -180 with the buttons at positive x, and UIMode 2 mirrors both.
                padControllerSet.anchoredPosition = new Vector3(-180f, -800f, 0f);
                selectBtn.anchoredPosition = new Vector3(230f, 0f, 0f);
                checkBtn.anchoredPosition = new Vector3(60, 0f, 0f);
                yield return new WaitForSeconds(delayTime);
                selectBtnSet.DOAnchorPosY(-215, aniPlayTime, false);
                padControllerSet.DOAnchorPosY(-215, aniPlayTime, false);

            }
            else if (PlayerPrefs.GetInt("UIMode") == 2)
            {
                uiChangeRightBtnImg.sprite = rightOffUISpr;
                uiChangeLeftBtnImg.sprite = leftOnUISpr;
                selectBtnSet.anchoredPosition = new Vector3(0, -800f, 0f);
                padControllerSet.anchoredPosition = new Vector3(180f, -800f, 0f);
                selectBtn.anchoredPosition = new Vector3(-60f, 0f, 0f);
                checkBtn.anchoredPosition = new Vector3(-230f, 0f, 0f);
                yield return new WaitForSeconds(delayTime);
                selectBtnSet.DOAnchorPosY(-215, aniPlayTime, false);
                padControllerSet.DOAnchorPosY(-215, aniPlayTime, false);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Toggles the option bar. The backboard, the button sprite and the open or close animation all
    /// follow the new optionOn value.
    /// </summary>
    public void OptionBarOn()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        optionOn = !optionOn;
       
        optionBarBackBoard.SetActive(optionOn);
        if (optionBtnImg != null)
        {
            if (optionOn)
            {
                optionBtnImg.sprite = optionOnSpr;
            }
            else
            {
                optionBtnImg.sprite = optionOffSpr;
            }
        }


        if (optionOn)
        {
            optionOnOffAni.OptionOn();
        }
        else
        {
            optionOnOffAni.OptionOff();
        }
    }

    /// <summary>
    /// Forces the bar closed whatever its state, for the backboard and back-button paths.
    /// </summary>
    public void OptionBarOff()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        optionOn = false;
        
        optionOnOffAni.OptionOff();
        optionBarBackBoard.SetActive(false);
        if (optionBtnImg != null)
        {
            optionBtnImg.sprite = optionOffSpr;
        }
    }

    /// <summary>
    /// Shared pattern for the option toggles below: when change is true it plays a click and flips
    /// the stored mode between 0 and 1, with any nonzero value becoming 0. Then it applies the
    /// stored value. Stored 0 means on, and a missing key reads as 0, so each option starts
    /// enabled.
    /// </summary>
    public void BgmModeSetting(bool change)
    {
        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("BgmMode") == 0)
            {
                PlayerPrefs.SetInt("BgmMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BgmMode", 0);
            }
        }


        if (PlayerPrefs.GetInt("BgmMode") == 0)
        {
            bgmBtnImg.sprite = bgmOnSpr;
            // Writes the volume flag before asking SoundManager to reapply its volume.
            PlayerPrefs.SetInt("BgmVolume", 1);
        }
        else
        {
            bgmBtnImg.sprite = bgmOffSpr;
            PlayerPrefs.SetInt("BgmVolume", 0);
        }
        Singleton<SoundManager>.GetInstance.bgmVolumeSetting();
    }

    public void SoundModeSetting(bool change)
    {
        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("SoundMode") == 0)
            {
                PlayerPrefs.SetInt("SoundMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SoundMode", 0);
            }
        }

        // Same toggle as BGM; 0 keeps effects on and writes EftVolume 1.
        if (PlayerPrefs.GetInt("SoundMode") == 0)
        {
            soundBtnImg.sprite = soundOnSpr;
            PlayerPrefs.SetInt("EftVolume", 1);
        }
        else
        {
            soundBtnImg.sprite = soundOffSpr;
            PlayerPrefs.SetInt("EftVolume", 0);
        }
        Singleton<SoundManager>.GetInstance.eftVolumeSetting();

    }

    public void LifeModeSetting(bool change)
    {
        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("LifeMode") == 0)
            {
                PlayerPrefs.SetInt("LifeMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("LifeMode", 0);
            }
        }



        // 0 shows GameManager's HP bar and 1 hides it.
        if (PlayerPrefs.GetInt("LifeMode") == 0)
        {
            lifeBtnImg.sprite = lifeOnSpr;
            gameManager.hpBarOnMode(true);
        }
        else
        {
            lifeBtnImg.sprite = lifeOffSpr;
            gameManager.hpBarOnMode(false);
        }
    }

    public void AutoCheckModeSetting(bool change)
    {
        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("AutoCheckMode") == 0)
            {
                PlayerPrefs.SetInt("AutoCheckMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AutoCheckMode", 0);
            }
        }



        // 0 turns on GameManager's number marks and 1 turns them off.
        if (PlayerPrefs.GetInt("AutoCheckMode") == 0)
        {
            autoCheckBtnImg.sprite = autoCheckOnSpr;
            gameManager.ChangeNumMark(true);
        }
        else
        {
            autoCheckBtnImg.sprite = autoCheckOffSpr;
            gameManager.ChangeNumMark(false);
        }
    }



    public void AutoFillModeSetting(bool change)
    {
        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (PlayerPrefs.GetInt("AutoFillMode") == 0)
            {
                PlayerPrefs.SetInt("AutoFillMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AutoFillMode", 0);
            }
        }



        // 0 enables GameManager's auto-fill mode and 1 disables it.
        if (PlayerPrefs.GetInt("AutoFillMode") == 0)
        {
            autoFillBtnImg.sprite = autoFillOnSpr;
            gameManager.AutoFillClossMode(true);
        }
        else
        {
            autoFillBtnImg.sprite = autoFillOffSpr;
            gameManager.AutoFillClossMode(false);
        }
    }

    /// <summary>
    /// Relayout entry point. change true cycles between the left and right layouts, and false
    /// reapplies the current layout after a control mode change.
    /// </summary>
    public void UIModeSetting(bool change)
    {
        if(UIBtnMove != null)
        {
            StopCoroutine(UIBtnMove);
            UIBtnMove = null;
        }
        UIBtnMove = StartCoroutine(SelectBtnSetMoveStart(change));
    }

    /// <summary>
    /// Button handler: plays the click, then treats the chosen mode as a toggle through
    /// ControlModeSetting.
    /// </summary>
    public void ControlModeChange(int mode)
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        ControlModeSetting(true, mode);
    }
    /// <summary>
    /// With change true, picking the mode already stored switches back to 0. For example, stored 1
    /// and a tap on 1 stores 0, and GameManager receives 0. Stored 0 and a tap on 2 stores 2 and
    /// starts PenModeStart. With change false, the stored mode is only applied.
    /// </summary>
    private void ControlModeSetting(bool change, int mode)
    {
        // The drag image always returns to its off sprite on a mode change.
        padDragObj.sprite = padDragOffSpr;
        if (change)
        {
            // PenModeStart is started only when entering pen mode from another mode, so tapping
            // pen while in pen mode, which leads back to 0, does not hide the sets again.
            if (mode == 2 && PlayerPrefs.GetInt("ControlMode") != mode)
            {
                if (PenStart != null)
                {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                PenStart = StartCoroutine(PenModeStart());
            }

            if (PlayerPrefs.GetInt("ControlMode") == mode)
            {
                PlayerPrefs.SetInt("ControlMode", 0);
                mode = 0;
            }
            else
            {
                PlayerPrefs.SetInt("ControlMode", mode);
            }
        }

        if (PlayerPrefs.GetInt("ControlMode") == 0)
        {
            controlPadBtnImg.sprite = controlPadOffSpr;
            penPadBtnImg.sprite = penPadOffSpr;
            // Mode 0 hides the pad controller and shrinks both the drag image and the pen set.
            optionOnOffAni.PadControllerSetOff();


            padDragObj.transform.DOScale(0, 0.5f);
            penControllerSet.DOKill();
            penControllerSet.DOScale(0, 0.3f);
        }
        else if (PlayerPrefs.GetInt("ControlMode") == 1)    //패드모드
        {
            controlPadBtnImg.sprite = controlPadOnSpr;
            penPadBtnImg.sprite = penPadOffSpr;
            // The pad controller's show animation runs only on a user change; at startup
            // StartUIModeSetting slides the pad set in itself.
            if (change)
            {
                optionOnOffAni.PadControllerSetOn();
            }

            padDragObj.transform.DOScale(1, 0.5f);
            penControllerSet.DOKill();
            penControllerSet.DOScale(0, 0.3f);
        }
        else
        {
            
            // Any stored value other than 0 or 1 is treated as pen mode here.
            penControllerSet.DOScale(1, 0.3f);
            controlPadBtnImg.sprite = controlPadOffSpr;
            penPadBtnImg.sprite = penPadOnSpr;
            optionOnOffAni.PadControllerSetOff();
        }

        // Leaving pen mode needs a relayout to bring the button sets back, but only after startup
        // has finished.
        if (PlayerPrefs.GetInt("ControlMode") != 2)
        {

            if (gameStart)
            {
                UIModeSetting(false);
            }
        }
        // The result reaches GameManager as the local mode, which already holds 0 when a repeat
        // tap turned the mode off.
        gameManager.SelectControllerType(mode);
    }

    /// <summary>
    /// Stores the speed index, moves the highlight marker onto that button, and maps the index to a
    /// value for GameManager: 0 gives 0.3, 1 gives 0.2 and 2 gives 0.1. Any other index still moves
    /// the marker but leaves GameManager's speed unchanged.
    /// </summary>
    public void PadSpeedChange(int speed)
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        PlayerPrefs.SetInt("PadSpeed", speed);
        speedSelectObj.SetParent(padSpeedBtnSet[speed]);
        speedSelectObj.localPosition = Vector3.zero;
        speedSelectObj.localScale = new Vector3(1, 1, 1);
        if (speed == 0)
        {
            gameManager.PadSpeedControl(0.3f);
        }
        else if (speed == 1)
        {
            gameManager.PadSpeedControl(0.2f);
        }
        else if (speed == 2)
        {
            gameManager.PadSpeedControl(0.1f);
        }
    }

    /// <summary>
    /// Startup version of PadSpeedChange with the same mapping and marker placement but no click
    /// sound.
    /// </summary>
    public void StartPadSpeedChange(int speed)
    {
        PlayerPrefs.SetInt("PadSpeed", speed);
        speedSelectObj.SetParent(padSpeedBtnSet[speed]);
        speedSelectObj.localPosition = Vector3.zero;
        speedSelectObj.localScale = new Vector3(1, 1, 1);
        if (speed == 0)
        {
            gameManager.PadSpeedControl(0.3f);
        }
        else if (speed == 1)
        {
            gameManager.PadSpeedControl(0.2f);
        }
        else if (speed == 2)
        {
            gameManager.PadSpeedControl(0.1f);
        }
    }

    /// <summary>
    /// Highlights the select button when tile fill mode is on and the check button otherwise, so
    /// exactly one of the two looks selected.
    /// </summary>
    public void tileFillImgChange(bool tileFillMode)
    {
        if (tileFillMode)
        {
            selectBtnImg.sprite = selectBtnSelectSpr;
            checkBtnImg.sprite = checkBtnUnselectSpr;
        }
        else
        {
            selectBtnImg.sprite = selectBtnUnselectSpr;
            checkBtnImg.sprite = checkBtnSelectSpr;
        }
    }

    /// <summary>
    /// Shows both buttons unselected.
    /// </summary>
    public void PadModeSelect()
    {
        selectBtnImg.sprite = selectBtnUnselectSpr;
        checkBtnImg.sprite = checkBtnUnselectSpr;
    }

    /// <summary>
    /// Relayout coroutine. It first updates UIMode and snaps positions when change is true, then
    /// slides the pad set down 800, waits 0.5 s and brings the sets back for the current UIMode and
    /// ControlMode.
    /// </summary>
    IEnumerator SelectBtnSetMoveStart(bool change)
    {

        if (change)
        {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            // Cycles the layout: 2 goes to 1, 0 goes to 1, and 1 goes to 2 through the increment.
            if (PlayerPrefs.GetInt("UIMode") == 2)
            {
                PlayerPrefs.SetInt("UIMode", 1);
            }
            else if (PlayerPrefs.GetInt("UIMode") == 0)
            {
                PlayerPrefs.SetInt("UIMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("UIMode", PlayerPrefs.GetInt("UIMode") + 1);
            }

            if (PlayerPrefs.GetInt("UIMode") == 1)
            {
                if (PlayerPrefs.GetInt("ControlMode") == 0)
                {
                    // These snapped positions set the start point; the tweens further down move
                    // the buttons and sets to their final places.
                    padDragObj.transform.localScale = Vector3.zero;
                    selectBtnSet.anchoredPosition = new Vector3(0, -215, 0);
                    padControllerSet.anchoredPosition = new Vector3(180, -800, 0);


                    selectBtn.anchoredPosition = new Vector3(125, 50, 0);
                    checkBtn.anchoredPosition = new Vector3(-125, 50, 0);
                }
                else
                {
                    padDragObj.transform.localScale = new Vector3(1, 1, 1);
                    selectBtnSet.anchoredPosition = new Vector3(0, -215, 0);
                    padControllerSet.anchoredPosition = new Vector3(180, -215, 0);


                    selectBtn.anchoredPosition = new Vector3(-60, 0, 0);
                    checkBtn.anchoredPosition = new Vector3(-230, 0, 0);
                    bigJoystick.SetActive(true);
                }
            }
            else if (PlayerPrefs.GetInt("UIMode") == 2)
            {
                if (PlayerPrefs.GetInt("ControlMode") == 0)
                {
                    padDragObj.transform.localScale = Vector3.zero;
                    selectBtnSet.anchoredPosition = new Vector3(0, -215, 0);
                    padControllerSet.anchoredPosition = new Vector3(-180, -800, 0);

                    selectBtn.anchoredPosition = new Vector3(125, 50, 0);
                    checkBtn.anchoredPosition = new Vector3(-125, 50, 0);
                    Color color = new Color(1, 1, 1, 1);
                    selectBtnImg.color = color;
                    checkBtnImg.color = color;
                    padDragObj.color = color;

                }
                else
                {
                    padDragObj.transform.localScale = new Vector3(1, 1, 1);
                    selectBtnSet.anchoredPosition = new Vector3(0, -215, 0);
                    padControllerSet.anchoredPosition = new Vector3(-180, -215, 0);


                    selectBtn.anchoredPosition = new Vector3(230f, 0, 0);
                    checkBtn.anchoredPosition = new Vector3(60, 0, 0);
                    bigJoystick.SetActive(true);
                }
            }
        }
        else
        {
            // A reapply outside pen mode must reactivate the sets and cancel a pending
            // PenModeStart, or the sets would stay hidden and could not be seen moving.
            if (PlayerPrefs.GetInt("ControlMode") != 2)
            {
                
                if (PenStart != null)
                {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }
        }


        if (PlayerPrefs.GetInt("UIMode") == 1)
        {
            uiChangeRightBtnImg.sprite = rightOnUISpr;
            uiChangeLeftBtnImg.sprite = leftOffUISpr;
            if (PlayerPrefs.GetInt("ControlMode") == 0)
            {
                selectBtn.DOAnchorPos(new Vector2(125, 50), 0.5f);
                checkBtn.DOAnchorPos(new Vector2(-125, 50), 0.5f);
            }
            else
            {
                selectBtn.DOAnchorPos(new Vector2(230, 0), 0.5f);
                checkBtn.DOAnchorPos(new Vector2(60, 0), 0.5f);
            }
            // Slides the pad set 800 units below its current position so it can come back in from
            // off screen.
            padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800), 0.5f, true);
            yield return new WaitForSeconds(0.5f);
            float aniPlayTime = 0.5f;
            if (PlayerPrefs.GetInt("ControlMode") != 2)
            {
                if (PenStart != null)
                {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }

            if (PlayerPrefs.GetInt("ControlMode") == 0)
            {
                // When the slide finishes, the fade state is reset and recomputed against the
                // board's lowest point, since the button row has just moved.
                selectBtnSet.DOAnchorPos(new Vector2(0, -215), aniPlayTime, true).OnComplete(() => { fadeOn = false;
                    BtnSetFadeFunc(gameManager.minPos.position.y);
                }); ;
                padControllerSet.anchoredPosition = new Vector3(0, -800, 0);
                // All colours return to opaque white, undoing any earlier 0.3 alpha fade before
                // BtnSetFadeFunc decides again.
                Color color = new Color(1, 1, 1, 1);
                padUpBtnImg.color = color;
                padDownBtnImg.color = color;
                padRightBtnImg.color = color;
                padLeftBtnImg.color = color;
                selectBtnImg.DOColor(color, 1);
                checkBtnImg.DOColor(color, 1);
                padDragObj.DOColor(color, 1);
            }
            else
            {
                selectBtnSet.DOAnchorPos(new Vector2(0, -215), aniPlayTime, true).OnComplete(() => { fadeOn = false;
                    BtnSetFadeFunc(gameManager.minPos.position.y);
                }); ;
                // In the final UIMode 1 layout the pad set sits at x -180; the UIMode 2 branch
                // below uses x 180.
                padControllerSet.anchoredPosition = new Vector3(-180, -800, 0);
                padControllerSet.DOAnchorPosY(-215, aniPlayTime, true);
                bigJoystick.SetActive(true);

                Color color = new Color(1, 1, 1, 1);
                padUpBtnImg.DOColor(color, 1);
                padDownBtnImg.DOColor(color, 1);
                padRightBtnImg.DOColor(color, 1);
                padLeftBtnImg.DOColor(color, 1);
                selectBtnImg.DOColor(color, 1);
                checkBtnImg.DOColor(color, 1);
                padDragObj.DOColor(color, 1);
            }
        }
        else if (PlayerPrefs.GetInt("UIMode") == 2)
        {
            uiChangeRightBtnImg.sprite = rightOffUISpr;
            uiChangeLeftBtnImg.sprite = leftOnUISpr;
            padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800), 0.5f, true);
            if (PlayerPrefs.GetInt("ControlMode") == 0)
            {
                selectBtn.DOAnchorPos(new Vector2(125, 50), 0.5f);
                checkBtn.DOAnchorPos(new Vector2(-125, 50), 0.5f);
            }
            else
            {
                selectBtn.DOAnchorPos(new Vector2(-60, 0), 0.5f);
                checkBtn.DOAnchorPos(new Vector2(-230, 0), 0.5f);
            }
            yield return new WaitForSeconds(0.5f);
            if (PlayerPrefs.GetInt("ControlMode") != 2)
            {
                if (PenStart != null)
                {
                    StopCoroutine(PenStart);
                    PenStart = null;
                }
                padControllerSet.gameObject.SetActive(true);
                selectBtnSet.gameObject.SetActive(true);
            }
            float aniPlayTime = 0.5f;

            if (PlayerPrefs.GetInt("ControlMode") == 0)
            {

                selectBtnSet.DOAnchorPos(new Vector2(0, -215), aniPlayTime, true).OnComplete(() => { fadeOn = false;
                    BtnSetFadeFunc(gameManager.minPos.position.y);
                }); ;
                padControllerSet.anchoredPosition = new Vector3(0, -800, 0);
                Color color = new Color(1, 1, 1, 1);
                selectBtnImg.DOColor(color, 1);
                checkBtnImg.DOColor(color, 1);
                padDragObj.DOColor(color, 1);
            }
            else
            {
                selectBtnSet.DOAnchorPos(new Vector2(0, -215), aniPlayTime, true).OnComplete(() => {
                    fadeOn = false;
                    BtnSetFadeFunc(gameManager.minPos.position.y);
                });
                selectBtnSet.DOAnchorPosX(0, aniPlayTime, true);
                padControllerSet.anchoredPosition = new Vector3(180, -800, 0);
                padControllerSet.DOAnchorPosY(-215, aniPlayTime, true);
                bigJoystick.SetActive(true);

                Color color = new Color(1, 1, 1, 1);
                padUpBtnImg.DOColor(color, 1);
                padDownBtnImg.DOColor(color, 1);
                padRightBtnImg.DOColor(color, 1);
                padLeftBtnImg.DOColor(color, 1);
                selectBtnImg.DOColor(color, 1);
                checkBtnImg.DOColor(color, 1);
                padDragObj.DOColor(color, 1);
            }
        }

        // If pen mode is active after the relayout, the sets are sent away again.
        if (PlayerPrefs.GetInt("ControlMode") == 2)
        {
            if (PenStart != null)
            {
                StopCoroutine(PenStart);
                PenStart = null;
            }
            PenStart = StartCoroutine(PenModeStart());
        }


        yield return null;
    }

    /// <summary>
    /// Pushes the select set 800 units sideways, right unless UIMode is 2, and the pad set 800
    /// down. After 0.5 s it deactivates both, so stopping this coroutine within that half second
    /// leaves them active.
    /// </summary>
    IEnumerator PenModeStart()
    {
        optionOnOffAni.PadControllerSetOff();
        if (PlayerPrefs.GetInt("UIMode") != 2)
        {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x + 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        }
        else
        {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x - 800, selectBtnSet.anchoredPosition.y), 0.5f, true);
        }
        padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 800), 0.5f, true);
        yield return new WaitForSeconds(0.5f);
        padControllerSet.gameObject.SetActive(false);
        selectBtnSet.gameObject.SetActive(false);

    }

    /// <summary>
    /// The count bubble appears only for two or more selected cells. The cancel button is shown in
    /// touch mode (CONTROLLERTYPE.TOUCH) when at least one cell is selected and the board is
    /// scaled below 1.1. A count of 0 outside touch mode hides it.
    /// </summary>
    public void SelectNumViewOn(int num, Vector2 lastPos)
    {
        if (num < 2)
        {
            if (selectNumViewObj.activeSelf)
            {
                selectNumViewObj.SetActive(false);
            }

            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.TOUCH && num >= 1)
            {
                if(gameManager.gameBoard.transform.localScale.x < 1.1f)
                {
                    cancelObj.CancelOn();
                }
                
            }
            else
            {
                if (num < 1)
                    cancelObj.CancelOff();
            }
        }
        else
        {
            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.TOUCH && num >= 1)
            {
                if (gameManager.gameBoard.transform.localScale.x < 1.1f)
                {
                    cancelObj.CancelOn();
                }
            }
            if (!selectNumViewObj.activeSelf)
            {
                selectNumViewObj.SetActive(true);
            }

            int controllMode = PlayerPrefs.GetInt("ControlMode");
            selectNumText.text = num.ToString();
            Vector3 newPos = Vector3.zero;

            // Mode 0 places the bubble at the pointer, offset 150 left and 150 up. On Android and
            // iPhone it uses the mouse position while button 0 is held and the first touch
            // otherwise.
            if (controllMode == 0)
            {
                selectNumViewObj.transform.localScale = new Vector3(1f, 1f, 1f);
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (Input.GetMouseButton(0))
                    {
                        newPos = Input.mousePosition;
                    }
                    else
                    {
                        newPos = Input.GetTouch(0).position;
                    }
                }
                else if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    newPos = Input.mousePosition;
                }
                newPos += new Vector3(-150, 150, 0);
                
            }
            else if (controllMode == 1)
            {
                // Pad mode puts the bubble at the caller's position at 70% scale.
                newPos = lastPos;
                selectNumViewObj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            }
            else if (controllMode == 2)
            {
                selectNumViewObj.transform.localScale = new Vector3(1f, 1f, 1f);
                // Pen mode puts the bubble 70 units above the pen controller.
                newPos = penControllerSet.transform.position;
                newPos += new Vector3(0, 70, 0);
            }

            selectNumViewObj.transform.position = newPos;

        }
        
    }

    /// <summary>
    /// Shows the cancel tip once: only when FirstStart is exactly 5. It then stores 6, so the tip
    /// does not appear again.
    /// </summary>
    private void FirstTutorialOn()
    {
        if (PlayerPrefs.GetInt("FirstStart") == 5)
        {
            GameObject tipObj = Instantiate(cancelTipObj);
            tipObj.transform.SetParent(gameObject.transform);
            tipObj.transform.localPosition = Vector2.zero;
            // The tip is parented without keeping its world transform and then reset to the
            // centre, size (1,1) and unit scale under this object.
            tipObj.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
            tipObj.transform.localScale = new Vector2(1, 1);
            PlayerPrefs.SetInt("FirstStart", 6);
        }
    }

    public void FailPanelOn()
    {
        StartCoroutine(_FailPanelOn());
    }

    IEnumerator _FailPanelOn()
    {
        // The panel blocks input and fades from clear to black at 200/255 alpha over one second.
        // It also keeps the Escape key in Update from opening the option bar.
        noTouchPanel.SetActive(true);
        noTouchPanel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        noTouchPanel.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 200), 1f);
        failObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Game music stops only after the one-second fade, just before the fail sound plays.
        Singleton<SoundManager>.GetInstance.playBGM(null);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_Fail);
    }

    public void SuccessPanelOn()
    {
        StartCoroutine(_SuccessPanelOn());
    }

    /// <summary>
    /// Blocks input, fades the full-screen sprite in after a 0.5 s delay, and after one second
    /// plays the clear sound and dims the panel. At that point it also moves both button sets 400
    /// down, slides the option button to x -50 and shrinks the pen set.
    /// </summary>
    IEnumerator _SuccessPanelOn()
    {
        noTouchPanel.SetActive(true);

        GoogleAchievementsBeginnerSetting();
        // The sprite was deactivated by BgAniPlay, so it must be reactivated before it can fade
        // in.
        fadeObjRenderer.gameObject.SetActive(true);
        fadeObjRenderer.DOFade(1, 1f).SetDelay(0.5f);
        yield return new WaitForSeconds(1f);
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_Clear);
        noTouchPanel.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 200), 1f);
        if (PlayerPrefs.GetInt("UIMode") != 2)
        {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x, selectBtnSet.anchoredPosition.y - 400), 0.5f, true);
        }
        else
        {
            selectBtnSet.DOAnchorPos(new Vector2(selectBtnSet.anchoredPosition.x, selectBtnSet.anchoredPosition.y - 400), 0.5f, true);
        }
        padControllerSet.DOAnchorPos(new Vector2(padControllerSet.anchoredPosition.x, padControllerSet.anchoredPosition.y - 400), 0.5f, true);
        optionBtnImg.gameObject.GetComponent<RectTransform>().DOAnchorPosX(-50f, 0.5f);

        // Kills running scale tweens so an earlier grow cannot override the shrink.
        penControllerSet.DOKill();
        penControllerSet.DOScale(new Vector3(0, 0, 0), 0.5f);
        SuccessObj.SetActive(true);
    }

    public void ShowAds()
    {
        // Stops the play-seconds counter before deciding on an ad.
        StopCoroutine(AdCountFunc);
        StartCoroutine(ShowAd());
    }

    /// <summary>
    /// Counts one more clear, then shows an interstitial only if at least 60 seconds were counted
    /// and either four or more clears have happened or the counter has reached 600. For example, 45
    /// seconds and 5 clears shows nothing, and 120 seconds and 4 clears shows an ad. Neither
    /// counter is reset here.
    /// </summary>
    IEnumerator ShowAd()
    {
                yield return null;
        Singleton<DataBase>.GetInstance.adClearCount++;

        if(Singleton<DataBase>.GetInstance.adTimeCount < 60)
        {
            yield break;
        }

        if (Singleton<DataBase>.GetInstance.adClearCount >= 4)
        {
            Singleton<GPGSMng>.GetInstance.ShowInterstitialAd();
            yield break;
        }
        if (Singleton<DataBase>.GetInstance.adTimeCount >= 600)
        {
            Singleton<GPGSMng>.GetInstance.ShowInterstitialAd();
            yield break;
        }
    }


    private void GoogleAchievementsBeginnerSetting()
    {
    }

    /// <summary>
    /// Fades the select, check and drag images to 0.3 alpha when the board's lowest world y is
    /// below the button row, and back to full alpha when it rises above. The row's position is
    /// converted to world space through the main camera. For example, with the row at y -3, a board
    /// reaching -4 fades the buttons. Equal values, or a state that already matches fadeOn, change
    /// nothing.
    /// </summary>
    public void BtnSetFadeFunc(float gameBoardMinYPos)
    {
        float curY = Camera.main.ScreenToWorldPoint(btnSetPos.position).y;
        if (!fadeOn && gameBoardMinYPos < curY)
        {
            // Killing tweens first stops the one-second colour tweens from the relayout, which
            // would otherwise overwrite this alpha.
            selectBtnImg.DOKill();
            checkBtnImg.DOKill();
            padDragObj.DOKill();
            selectBtnImg.DOFade(0.3f, 0.5f);
            checkBtnImg.DOFade(0.3f, 0.5f);
            padDragObj.DOFade(0.3f, 0.5f);
            fadeOn = true;
        }
        else if (fadeOn && gameBoardMinYPos > curY)
        {
            selectBtnImg.DOKill();
            checkBtnImg.DOKill();
            padDragObj.DOKill();
            selectBtnImg.DOFade(1f, 0.5f);
            checkBtnImg.DOFade(1f, 0.5f);
            padDragObj.DOFade(1f, 0.5f);
            fadeOn = false;
        }
    }
}
