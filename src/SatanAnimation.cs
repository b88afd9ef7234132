/*
 * Idles a figure by flapping its two wings in short random bursts and blinking its eye. Each
 * motion runs in its own endless coroutine, so the two rhythms are independent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SatanAnimation : MonoBehaviour {
    public RectTransform leftWing;
    public RectTransform rightWing;
    public Image myEyeImg;

    public float animationSpeed = 1f;

    void Start () {
        myEyeImg.enabled = false;
        
        StartCoroutine(WingAnimationRoutine());
        StartCoroutine(EyeAnimationRoutine());
    }

    IEnumerator WingAnimationRoutine()
    {
        while (true)
        {
            // The int overload of Random.Range excludes the maximum, so a burst has 1 to 3 flaps.
            // Dividing by RandNum keeps a burst about animationSpeed long: speed 1 with 2 flaps
            // gives 0.25 s per leg.
            int RandNum = Random.Range(1, 4);
            float animationTime = (animationSpeed / RandNum) / 2;
            for (int i = 0; i < RandNum; i++) {
                leftWing.DOKill();
                rightWing.DOKill();

                leftWing.DORotate(Vector3.zero, animationTime, RotateMode.Fast).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad);
                rightWing.DORotate(Vector3.zero, animationTime, RotateMode.Fast).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad);

                // Each flap turns both wings to zero rotation and back. The 2.02 factor waits
                // slightly past that two-leg tween, so the next flap's DOKill doesn't cut it
                // short.
                yield return new WaitForSeconds(animationTime * 2.02f);
            }

            yield return new WaitForSeconds(Random.Range(2f, 5f));
        }
    }

    IEnumerator EyeAnimationRoutine()
    {
        while (true)
        {
            // The eye blinks 1 to 3 times at 0.4 s each, then rests 1 to 5 s.
            int playRandNum = Random.Range(1, 4);
            for (int i = 0; i < playRandNum; i++)
            {
                myEyeImg.enabled = true;
                yield return new WaitForSeconds(0.2f);
                myEyeImg.enabled = false;
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(Random.Range(1f, 5f));
        }
    }
}
