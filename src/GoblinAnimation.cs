/*
 * Drives a goblin's idle behaviour. At random intervals between animaionMinTime and
 * animationMaxTime, it plays the Animator state named by animationName, and when isMoving is set
 * it first turns and walks a short way. Eye blinks run in parallel only if an eye image is
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GoblinAnimation : MonoBehaviour
{
    public RectTransform myRect;
    public Animator myAnimation;
    public string animationName;

    public float animaionMinTime = 3.0f;
    public float animationMaxTime = 7.0f;

    public UnityEngine.UI.Image eyeImg;

    public bool isMoving;
    bool isLeft;
    void Start()
    {
        StartCoroutine(PlayIdleAnimationRoutine());

        if(eyeImg != null)
        {
            eyeImg.enabled = false;
            StartCoroutine(EyeAnimationRoutine());
        }
    }

    IEnumerator EyeAnimationRoutine()
    {
        while (true)
        {
            // Plays 1 to 3 blinks of 0.2 s on and 0.2 s off, then rests 1 to 5 s.
            int playRandNum = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < playRandNum; i++)
            {
                eyeImg.enabled = true;
                yield return new WaitForSeconds(0.2f);

                eyeImg.enabled = false;
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 5.0f));
        }
    }

    IEnumerator PlayIdleAnimationRoutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(animaionMinTime, animationMaxTime));
            if(isMoving)
            {
                // Steps alternate between 15 units left and 15 units right, 2 s each, flipping the
                // x scale to face the walking direction. The goblin therefore paces back and forth
                // with no net drift.
                if(!isLeft)
                {
                    isLeft = true;
                    myRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                    myRect.DOKill();
                    myRect.DOAnchorPosX(-15.0f, 2.0f).SetEase(Ease.Linear).SetRelative(true);
                }
                else
                {
                    isLeft = false;
                    myRect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    myRect.DOKill();
                    myRect.DOAnchorPosX(15.0f, 2.0f).SetEase(Ease.Linear).SetRelative(true);
                }
            }
            myAnimation.Play(animationName);
        }
    }
}
