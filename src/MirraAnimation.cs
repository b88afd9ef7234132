/*
 * Makes a character pace back and forth. After a short random start delay, it turns, slides 15
 * units over 3 s and plays a walk cycle, then repeats this at random intervals between
 * animaionMinTime and animationMaxTime. isLeft tracks the facing so each turn reverses the last
 * one, keeping the net position steady.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MirraAnimation : MonoBehaviour
{
    public RectTransform myRect;
    public UnityEngine.UI.Image myImg;
    public Sprite[] animationSprSet;
    public float animaionMinTime = 3.0f;
    public float animationMaxTime = 7.0f;

    bool isLeft;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PlayIdleAnimationRoutine());
    }

    IEnumerator PlayIdleAnimationRoutine()
    {
        // The first turn comes after 0.5 to 2 s rather than a full interval.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.0f));
        if (!isLeft)
        {
            isLeft = true;
            myRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            // DOKill stops an unfinished slide, so the relative move starts from wherever the rect
            // currently is.
            myRect.DOKill();
            myRect.DOAnchorPosX(-15.0f, 3.0f).SetEase(Ease.Linear).SetRelative(true);
        }
        else
        {
            isLeft = false;
            myRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            myRect.DOKill();
            myRect.DOAnchorPosX(15.0f, 3.0f).SetEase(Ease.Linear).SetRelative(true);
        }
        StartCoroutine(WalkAnimationRoutine());
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(animaionMinTime, animationMaxTime));
            if (!isLeft)
            {
                isLeft = true;
                myRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                myRect.DOKill();
                myRect.DOAnchorPosX(-15.0f, 3.0f).SetEase(Ease.Linear).SetRelative(true);
            }
            else
            {
                isLeft = false;
                myRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                myRect.DOKill();
                myRect.DOAnchorPosX(15.0f, 3.0f).SetEase(Ease.Linear).SetRelative(true);
            }
            StartCoroutine(WalkAnimationRoutine());          
        }
    }

    /// <summary>
    /// Swaps between the second and first sprite every 0.5 s for 3 s, matching the 3 s slide, and
    /// ends on the second sprite; the set needs at least two sprites.
    /// </summary>
    IEnumerator WalkAnimationRoutine()
    {
        myImg.sprite = animationSprSet[1];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[0];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[1];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[0];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[1];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[0];
        yield return new WaitForSeconds(0.5f);
        myImg.sprite = animationSprSet[1];
    }
}
