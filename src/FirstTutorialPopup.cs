/*
 * Drives a multi-stage tutorial popup in which the player drags across UI tiles to toggle them.
 * Awake picks localized text sprites by system language. Start shows only the first stage object
 * and launches TouchRoutine, which polls the mouse by restarting itself every frame. PrevStage and
 * _NextStage clear the tiles and switch stage objects, while CoroutineStart pauses touch input for
 * 1.95 seconds and then restarts it with a fresh drag state. Step1Scr calls RemoveTileSet and
 * NextStage and reads tileSet, and ClearStage fades everything out before handing control to
 * tutorialManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class FirstTutorialPopup : MonoBehaviour
{
    public TutorialManager tutorialManager;

    public GameObject[] tutorialObjSet;
    public RectTransform prevBtn;
    public RectTransform nextBtn;

    public int curStage = 0;

    public FirstTutorialTile[] tileSet;
    Coroutine touchRoutine;

    /// <summary>
    /// Holds the check state the first tile of the current drag ended in; later tiles in the same
    /// drag are only moved toward this state.
    /// </summary>
    bool isCurCheck = false;

    public Image[] fadeOutImg;

    public GameObject pointerObj;

    public Image[] textImgSet;
    /// <summary>
    /// Chosen in Awake from one of the language arrays below; index i supplies the sprite for
    /// textImgSet[i].
    /// </summary>
    Sprite[] text_set;
    public Sprite[] text_set_de;
    public Sprite[] text_set_en;
    public Sprite[] text_set_es;
    public Sprite[] text_set_fr;
    public Sprite[] text_set_ja;
    public Sprite[] text_set_kr;
    public Sprite[] text_set_ru;

    /// <summary>
    /// Holds the tiles already touched in the current drag, so each tile toggles at most once per
    /// press.
    /// </summary>
    List<Transform> curTransformList = new List<Transform>();

    private void Awake()
    {
        // Any system language other than the six listed falls back to English.
        if (Application.systemLanguage == SystemLanguage.French)
        {
            text_set = text_set_fr;
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            text_set = text_set_es;
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            text_set = text_set_de;
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            text_set = text_set_ru;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            text_set = text_set_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            text_set = text_set_ja;
        }
        else
        {
            text_set = text_set_en;
        }

        // Each language array needs at least textImgSet.Length sprites, or this loop throws.
        for (int i = 0; i < textImgSet.Length; i++)
        {
            textImgSet[i].sprite = text_set[i];
        }
    }

    void Start()
    {
        curTransformList.Clear();

        // With no stage objects nothing is set up, and TouchRoutine is not started here.
        if (tutorialObjSet.Length != 0)
        {
            for (int i = 0; i < tutorialObjSet.Length; i++)
            {
                if (i == 0)
                {
                    tutorialObjSet[i].SetActive(true);
                    this.curStage = i;
                }
                else
                {
                    tutorialObjSet[i].SetActive(false);
                }
            }

            // Both buttons start hidden at zero scale; Step1Scr scales them in when a stage is
            // enabled.
            prevBtn.localScale = Vector3.zero;
            nextBtn.localScale = Vector3.zero;

            RemoveTileSet();

            // Start always leaves curStage at 0 here, so the pointer hint is shown.
            if(curStage == 0 && pointerObj.activeSelf == false)
            {
                pointerObj.SetActive(true);
            }
            else if(curStage != 0 && pointerObj.activeSelf == true)
            {
                pointerObj.SetActive(false);
            }

            touchRoutine = StartCoroutine(TouchRoutine());
        }
    }

    private void OnEnable()
    {
        // Sets the first fade image fully opaque at once, which undoes a fade-out from an earlier
        // ClearStage.
        fadeOutImg[0].DOKill(false);
        fadeOutImg[0].DOFade(1, 0f);
    }

    void Update()
    {
        // Escape is the Android back key, and pressing it returns to the main scene.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                tutorialManager.GoMainScene();
            }
        }
    }

    public void RemoveTileSet()
    {
        for (int i = 0; i < tileSet.Length; i++)
        {
            tileSet[i].RemoveTileQuick();
        }
    }

    public void PrevStage()
    {
        // At stage 0 the call returns at once, so there is no touch pause and no tile reset.
        if (curStage - 1 >= 0)
        {
            curStage -= 1;
        }
        else
        {
            return;
        }

        // Touch input stops right away and resumes after 1.95 seconds, so taps during the switch
        // do not toggle tiles.
        StartCoroutine(CoroutineStart());

        RemoveTileSet();

        for (int i = 0; i < tutorialObjSet.Length; i++)
        {
            tutorialObjSet[i].SetActive(false);
        }

        tutorialObjSet[curStage].SetActive(true);

        if (curStage == 0 && pointerObj.activeSelf == false)
        {
            pointerObj.SetActive(true);
        }
        else if (curStage != 0 && pointerObj.activeSelf == true)
        {
            pointerObj.SetActive(false);
        }
    }

    public void NextStage()
    {
        StartCoroutine(_NextStage());
    }

    public void ClearStage()
    {
        StartCoroutine(TutorialGameStart());
    }

    IEnumerator TutorialGameStart()
    {
        prevBtn.DOKill(false);
        nextBtn.DOKill(false);

        prevBtn.localScale = Vector3.zero;
        nextBtn.localScale = Vector3.zero;

        for (int i = 0; i < fadeOutImg.Length; i++)
        {
            fadeOutImg[i].DOKill(false);
            fadeOutImg[i].DOFade(0, 2f);
        }

        // The wait of 3 seconds outlasts the 2-second fades before the game starts and the popup
        // hides.
        yield return new WaitForSeconds(3.0f);

        tutorialManager.TutorialGameStart();
        this.gameObject.SetActive(false);
    }

    IEnumerator CoroutineStart()
    {
        // Clearing the handle matters because a new TouchRoutine starts after the wait only if
        // touchRoutine is still null.
        if (touchRoutine != null)
        {
            StopCoroutine(touchRoutine);
            touchRoutine = null;
        }

        yield return new WaitForSeconds(1.95f);

        if (touchRoutine == null)
        {
            curTransformList.Clear();
            isCurCheck = false;
            touchRoutine = StartCoroutine(TouchRoutine());
        }
    }

    IEnumerator _NextStage()
    {
        // curStage + 1 is the stage about to be shown, so the pointer stays visible only when that
        // stage is 0.
        if (curStage + 1 == 0 && pointerObj.activeSelf == false)
        {
            pointerObj.SetActive(true);
        }
        else if (curStage + 1 != 0 && pointerObj.activeSelf == true)
        {
            pointerObj.SetActive(false);
        }

        StartCoroutine(CoroutineStart());

        // Tiles and stage objects change only after one second, by which time touch input is
        // already paused.
        yield return new WaitForSeconds(1.0f);

        RemoveTileSet();

        for(int i=0;i<tutorialObjSet.Length;i++)
        {
            tutorialObjSet[i].SetActive(false);
        }

        // On the last stage every stage object is left inactive and curStage does not change.
        if (curStage + 1 < tutorialObjSet.Length)
        {
            tutorialObjSet[curStage + 1].SetActive(true);
            curStage += 1;
        }
    }

    IEnumerator TouchRoutine()
    {
        // GetMouseButton is true on every frame the button is held, so a drag is processed frame
        // by frame; Unity also reports a touch as mouse button 0.
        if (Input.GetMouseButton(0))
        {
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = Input.mousePosition;

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);

            // Only the topmost raycast hit counts, and touches are ignored on stage 3.
            if (raycastResults.Count > 0 && curStage != 3)
            {
                // The hit must be on layer 8 and must be one of the transforms in tileSet.
                if (raycastResults[0].gameObject.layer == 8)
                {
                    for (int i = 0; i < tileSet.Length; i++)
                    {
                        if (raycastResults[0].gameObject.transform == tileSet[i].transform)
                        {
                            // A tile already used in this drag ends the frame early: the routine
                            // waits a frame and restarts without toggling anything.
                            for (int j = 0; j < curTransformList.Count; j++)
                            {
                                if(curTransformList[j] == tileSet[i].transform)
                                {
                                    yield return null;

                                    touchRoutine = null;

                                    touchRoutine = StartCoroutine(TouchRoutine());
                                    yield break;
                                }
                            }

                            curTransformList.Add(tileSet[i].transform);

                            // The first tile of a drag flips its state and sets isCurCheck. For
                            // example, pressing an unchecked tile checks it, so isCurCheck becomes
                            // true.
                            if (curTransformList.Count == 1)
                            {
                                if (tileSet[i].isCheck)
                                {
                                    tileSet[i].RemoveTile();
                                    Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
                                }
                                else
                                {
                                    tileSet[i].CheckTile();
                                    Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
                                }

                                if(pointerObj.activeSelf)
                                {
                                    pointerObj.SetActive(false);
                                }

                                isCurCheck = tileSet[i].isCheck;
                            }
                            else
                            {
                                // Later tiles change only when their state differs from
                                // isCurCheck. Continuing the drag above checks unchecked tiles and
                                // leaves checked ones alone, so one drag paints a single state.
                                if (tileSet[i].isCheck && isCurCheck != tileSet[i].isCheck)
                                {
                                    tileSet[i].RemoveTile();
                                    Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
                                }
                                else if(!tileSet[i].isCheck && isCurCheck != tileSet[i].isCheck)
                                {
                                    tileSet[i].CheckTile();
                                    Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // Releasing the button resets the drag, so the next press starts a new toggle run.
            curTransformList.Clear();
            isCurCheck = false;
        }

        // Waiting a frame and starting a fresh routine gives one input check per frame.
        // touchRoutine is updated so CoroutineStart can stop the running one.
        yield return null;

        touchRoutine = null;

        touchRoutine = StartCoroutine(TouchRoutine());
    }
}
