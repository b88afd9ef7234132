/*
 * Plays a timed three-scene intro cutscene with DOTween inside a popup, then hands control back to
 * MainManager. OnEnable resets every scene to its starting pose, pops the popup in and starts the
 * timeline coroutine. The coroutine switches scenes and fires tweens at fixed times and calls
 * ExitIntroScene at the end. ExitIntroScene switches the music to the main track, hides the popup
 * and asks MainManager to play its menu entrance.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour {
    public MainManager mainManager;

    [Header("Scene 1")]
    public GameObject scene1Obj;
    public RectTransform scene1Rect;
    public Image blackBgImg;
    public Image satanImg;

    [Header("Scene 2")]
    public GameObject scene2Obj;
    public Image heroImg;
    public RectTransform handRect;
    public Image handLightImg;

    [Header("Scene 3")]
    public GameObject scene3Obj;
    public RectTransform scene3Rect;
    public RectTransform heroBackRect;

    [Header("fadeOut")]
    public GameObject fadeOutObj;
    public Image fadeOutImg;

    /// <summary>
    /// Handle of the running timeline, kept so that a re-enable or exit can stop it first.
    /// </summary>
    private Coroutine myIntroRoutine;


    /// <summary>
    /// Opaque-white colour with zero alpha: the start value for every image that later fades in.
    /// </summary>
    private Color fadeOutColor = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Resetting before the timeline starts makes each showing begin from the same pose, even if an
    /// earlier run was cut short.
    /// </summary>
    private void OnEnable() {
        AllSceneReset();

        if (this.myIntroRoutine != null) {
            StopCoroutine(this.myIntroRoutine);
        }
        this.myIntroRoutine = null;
        this.myIntroRoutine = StartCoroutine(IntroPlayRoutine());

        // Pops the popup from zero scale to full size in 0.5 s with an overshoot.
        this.gameObject.transform.localScale = Vector3.zero;
        this.gameObject.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        SoundManager.GetInstance.playBGM(SoundManager.GetInstance.bgm_Intro);
    }

    private void AllSceneReset() {
        Scene1Reset();
        Scene2Reset();
        Scene3Reset();
        FadeOutObjReset();
    }

    /// <summary>
    /// Timeline from the start: scene 1 at 0 s, its slide at 1 s, black fade at 4 s, figure fade at
    /// 5 s, scene 2 at 7.5 s, hand rise at 9.5 s, glow at 10.5 s, scene 3 at 13.5 s, white fade at
    /// 16 s, exit at 18 s.
    /// </summary>
    private IEnumerator IntroPlayRoutine() {
        scene1Obj.SetActive(true);
        yield return new WaitForSeconds(1f);
        scene1Rect.DOAnchorPosY(0f, 3f, false).SetEase(Ease.Linear);

        yield return new WaitForSeconds(3f);
        blackBgImg.DOFade(1f, 1f);

        yield return new WaitForSeconds(1f);
        satanImg.DOFade(1f, 1f);

        yield return new WaitForSeconds(2.5f);
        scene1Obj.SetActive(false);
        scene2Obj.SetActive(true);

        yield return new WaitForSeconds(2f);
        heroImg.DOFade(0f, 0.5f);
        handRect.DOAnchorPosY(0f, 1f, false);

        yield return new WaitForSeconds(1f);
        // Five yoyo loops of 0.5 s take 2.5 s, and an odd count leaves the glow at full alpha.
        handLightImg.DOFade(1f, 0.5f).SetLoops(5, LoopType.Yoyo).SetEase(Ease.OutQuad);

        yield return new WaitForSeconds(3f);
        scene2Obj.SetActive(false);
        scene3Obj.SetActive(true);
        heroBackRect.DOAnchorPosX(-100f, 2f, false).SetEase(Ease.OutQuad);

        yield return new WaitForSeconds(2.5f);
        scene3Rect.DOAnchorPosY(-55f, 2f, false);
        fadeOutObj.SetActive(true);
        // The white overlay reaches full alpha after 2 s, just as the exit call hides the popup.
        fadeOutImg.DOFade(1f, 2f);

        yield return new WaitForSeconds(2f);

        ExitIntroScene();
    }

    /// <summary>
    /// Public, so it can be called directly as well as at the end of the timeline. Hiding the
    /// GameObject ends its coroutines, and CloseIntroPopup then runs the menu entrance.
    /// </summary>
    public void ExitIntroScene() {
        if (this.myIntroRoutine != null) {
            StopCoroutine(this.myIntroRoutine);
        }
        this.myIntroRoutine = null;
        this.myIntroRoutine = StartCoroutine(IntroPlayRoutine());
        SoundManager.GetInstance.playBGM(SoundManager.GetInstance.bgm_Main);

        this.gameObject.SetActive(false);
        this.mainManager.CloseIntroPopup();
    }


    private void Scene1Reset() {
        // Tweens are killed before the values are written so that a tween left from an earlier run
        // cannot overwrite the reset pose.
        scene1Rect.DOKill();
        blackBgImg.DOKill();
        satanImg.DOKill();
        scene1Obj.SetActive(false);
        scene1Rect.anchoredPosition = new Vector3(0f, 555f, 0f);
        blackBgImg.color = fadeOutColor;
        satanImg.color = fadeOutColor;
    }
    private void Scene2Reset() {
        heroImg.DOKill();
        handRect.DOKill();
        handLightImg.DOKill();
        scene2Obj.SetActive(false);
        heroImg.color = Color.white;
        handRect.anchoredPosition = new Vector2(0f, -550f);
        handLightImg.color = fadeOutColor;
    }
    private void Scene3Reset() {
        scene3Rect.DOKill();
        heroBackRect.DOKill();
        scene3Obj.SetActive(false);
        scene3Rect.anchoredPosition = new Vector2(0f, 205f);
        heroBackRect.anchoredPosition = new Vector2(-535f, -305f);
    }
    private void FadeOutObjReset() {
        fadeOutImg.DOKill();
        fadeOutObj.SetActive(false);
        fadeOutImg.color = fadeOutColor;
    }
}
