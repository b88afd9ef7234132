/*
 * Makes a bead image twinkle forever: it starts fully transparent, and after a random delay a
 * coroutine fades it in, then dips it to a random lower alpha and back, and then starts itself
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BeadEft : MonoBehaviour
{
    public Image myImg;

    public float randMinStartTime = 1.0f;
    public float randMaxStartTime = 2.0f;
    public float maxFadeOutNum = 0.4f;
    public float maxAnimationPlayTime = 0.4f;
    public float minAnimationPlayTime = 0.1f;

    void Start()
    {
        // Alpha zero keeps the bead hidden until the first random delay ends.
        myImg.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        StartCoroutine(AnimationPlayRoutine());
    }

    IEnumerator AnimationPlayRoutine()
    {
        yield return new WaitForSeconds(Random.Range(randMinStartTime, randMaxStartTime));
        myImg.DOFade(1.0f, Random.Range(minAnimationPlayTime, maxAnimationPlayTime)).OnComplete(
            () =>
            {
                myImg.DOKill();
                // With two Yoyo loops the image fades to a random alpha between 0 and
                // maxFadeOutNum and then back up to 1.
                myImg.DOFade(Random.Range(0.0f, maxFadeOutNum), Random.Range(minAnimationPlayTime, maxAnimationPlayTime)).SetEase(Ease.InQuad).SetLoops(2, LoopType.Yoyo).OnComplete(
                    () =>
                    {
                        StartCoroutine(AnimationPlayRoutine());
                    });
            });
    }
}
