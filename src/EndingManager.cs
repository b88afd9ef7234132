/*
 * Plays a timed ending cutscene whenever this object is enabled, then returns to the Main scene.
 * OnEnable stops running tweens, resets the five UI elements, turns ads off and starts the
 * coroutine, which chains fades and moves with waits before resetting stage progress.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour
{
    public Image fadeInOutImg;

    public Image girlImg;
    public RectTransform girlRect;
    public Image titleImg;
    public RectTransform bgImgRect;

    Color fadeOutColor = new Color(1, 1, 1, 0);

    void OnEnable()
    {
        // Killing leftover tweens first keeps a previous run from overwriting the reset values
        // below if the object is re-enabled mid-ending.
        bgImgRect.DOKill();
        girlImg.DOKill();
        girlRect.DOKill();
        fadeInOutImg.DOKill();
        titleImg.DOKill();

        titleImg.color = fadeOutColor;
        girlImg.color = fadeOutColor;
        girlRect.localScale = Vector3.one;
        girlRect.anchoredPosition = Vector3.zero;
        bgImgRect.gameObject.SetActive(false);
        fadeInOutImg.color = fadeOutColor;

        Singleton<GPGSMng>.GetInstance.AdmobOff();

        StartCoroutine(EndingPlayRoutine());
    }

    IEnumerator EndingPlayRoutine ()
    {
        yield return new WaitForSeconds(3.5f);
        fadeInOutImg.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        // The fade-in must stop before the fade-out starts, or both tweens would drive this
        // image's alpha at once.
        fadeInOutImg.DOKill();
        fadeInOutImg.DOFade(0, 1);
        bgImgRect.gameObject.SetActive(true);
        bgImgRect.anchoredPosition = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        girlImg.DOFade(1, 0.5f);
        yield return new WaitForSeconds(1f);

        // Ten yoyo loops of 0.6 s make the girl bob for 6 s while she shrinks over 5 s.
        girlRect.DOAnchorPosY(30, 0.6f).SetEase(Ease.OutQuad).SetLoops(10, LoopType.Yoyo);
        girlRect.DOScale(0.5f, 5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(3f);
        bgImgRect.DOAnchorPosY(-545, 4f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2f);
        fadeInOutImg.DOFade(1, 2f);
        yield return new WaitForSeconds(1.5f);
        titleImg.DOFade(1, 2f);
        yield return new WaitForSeconds(2f);
        titleImg.DOFade(0, 2f);
        yield return new WaitForSeconds(2f);
        Singleton<DataBase>.GetInstance.curStageNum = 1;
        Singleton<DataBase>.GetInstance.curPartNum = -1;
        SceneManager.LoadScene("Main");
    }
}
