/*
 * Runs one tutorial stage of FirstTutorialPopup each time its object is enabled. OnEnable resets
 * the tiles, shows or hides the prev and next buttons by myStepNum, and fades the stage's images
 * in one after another. For every step except 3, MyRoutine then checks each frame whether the
 * tiles' check states match isSuccess, and calls NextStage once they do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Step1Scr : MonoBehaviour
{
    public FirstTutorialPopup firstTutorialPopup;
    public Image textImg;
    public Image numObj;
    public Image touchObj;
    public Image[] checkImg;

    public bool[] isSuccess;
    public int myStepNum;

    Coroutine myRoutine;

    private void OnEnable()
    {
        firstTutorialPopup.RemoveTileSet();

        // Step 0 has no previous step, so its prev button is hidden instantly.
        if(myStepNum != 0)
        {
            firstTutorialPopup.prevBtn.DOKill(false);
            firstTutorialPopup.prevBtn.DOScale(1, 0.5f);
        }
        else
        {
            firstTutorialPopup.prevBtn.DOKill(false);
            firstTutorialPopup.prevBtn.DOScale(0, 0);
        }

        // Only step 3 shows the next button. It grows in after 1.5 s, then pulses between scale 1
        // and 1.1 forever.
        if(myStepNum != 3)
        {
            firstTutorialPopup.nextBtn.DOKill(false);
            firstTutorialPopup.nextBtn.DOScale(0, 0);
        }
        else
        {
            firstTutorialPopup.nextBtn.DOKill(false);
            firstTutorialPopup.nextBtn.DOScale(1, 0.5f).SetDelay(1.5f).OnComplete(() =>
            {
                firstTutorialPopup.nextBtn.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });
        }

        textImg.DOKill(false);
        numObj.DOKill(false);
        touchObj.DOKill(false);

        // Alpha is zeroed before fading, so a re-entered step animates again from transparent.
        textImg.color = new Color(1, 1, 1, 0);
        numObj.color = new Color(1, 1, 1, 0);
        touchObj.color = new Color(1, 1, 1, 0);

        textImg.DOFade(1, 1f);
        numObj.DOFade(1, 1f).SetDelay(1f);
        touchObj.DOFade(1, 1f).SetDelay(1f);

        if(checkImg.Length != 0)
        {
            for (int i = 0; i < checkImg.Length; i++)
            {
                checkImg[i].DOKill(false);
                checkImg[i].color = new Color(1, 1, 1, 0);
                // Each check image starts one second after the previous one: at 2 s, 3 s, 4 s and
                // so on.
                checkImg[i].DOFade(1, 1f).SetDelay(2f + i);
            }
        }

        if(myStepNum != 3)
        {
            myRoutine = StartCoroutine(MyRoutine());
        }
    }

    IEnumerator MyRoutine()
    {
        yield return null;

        // isSuccess[i] is the required state of tileSet[i]. Tiles beyond isSuccess.Length are not
        // checked, and an empty isSuccess advances on the first check.
        for (int i = 0; i < isSuccess.Length; i++)
        {
            // Any mismatch restarts the check on the next frame.
            if (isSuccess[i] != firstTutorialPopup.tileSet[i].isCheck)
            {
                myRoutine = null;
                myRoutine = StartCoroutine(MyRoutine());
                yield break;
            }
        }

        // NextStage pauses touch input and switches to the next stage object after one second.
        firstTutorialPopup.NextStage();

        StopCoroutine(myRoutine);
        myRoutine = null;
    }

    void Update()
    {
        
    }
}
