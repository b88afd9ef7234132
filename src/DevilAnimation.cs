/*
 * Animates a floating devil with three parallel effects started once in Start: an endless DOTween
 * bob, a body sprite cycle at 0.5 s per frame, and eye blinks in random bursts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DevilAnimation : MonoBehaviour
{
    public UnityEngine.UI.Image myImg;
    public Sprite[] animationSprSet;

    public RectTransform myRect;

    public UnityEngine.UI.Image eyeImg;
    // Start is called before the first frame update
    void Start()
    {
        // The relative yoyo tween with infinite loops rises 20 units over 5 s and sinks back,
        // forever, from wherever the anchor sits.
        myRect.DOAnchorPosY(20.0f, 5.0f).SetEase(Ease.Linear).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        StartCoroutine(AnimationRoutine());
        StartCoroutine(EyesAnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        while (true)
        {
            for (int i = 0; i < animationSprSet.Length; i++)
            {
                myImg.sprite = animationSprSet[i];
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator EyesAnimationRoutine()
    {
        while (true)
        {
            // Plays 1 to 3 blinks, each 0.2 s on and 0.2 s off, then rests 1 to 5 s.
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
}
