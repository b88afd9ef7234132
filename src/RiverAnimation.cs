/*
 * Animates a river. One image fades out and back in forever on a 2.5 s yoyo, while a coroutine
 * plays the other images as frames, one visible at a time, then hides them all for a pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RiverAnimation : MonoBehaviour {
    public Image myImg;
    public Image[] animationImg;

    void Start () {
        myImg.DOFade(0, 2.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        StartCoroutine(RiverAnimationRoutine());
    }

    IEnumerator RiverAnimationRoutine()
    {
        while (true)
        {
            // With four images the frames run for 1.2 s, then all stay hidden for 3.5 s, a 4.7 s
            // cycle.
            for (int i = 0; i < animationImg.Length; i++)
            {
                for (int a = 0; a < animationImg.Length; a++)
                {
                    if (i == a)
                    {
                        animationImg[a].enabled = true;
                    }
                    else
                    {
                        animationImg[a].enabled = false;
                    }
                }

                yield return new WaitForSeconds(0.3f);
            }

            for (int a = 0; a < animationImg.Length; a++)
            {
                animationImg[a].enabled = false;
            }

            yield return new WaitForSeconds(3.5f);
        }
    }
}
