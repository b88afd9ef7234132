/*
 * Shows a monster alive or defeated, and plays its defeat effect. liveSetting and dieSetting
 * switch which object is shown. DieEventPlay waits, then flashes a power-up effect at the live
 * monster's spot, swaps in the defeated object and ends with a fading burst. The effect needs at
 * least four sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SealMonsterEvent : MonoBehaviour {
    public RectTransform liveObj;
    public RectTransform dieObj;

    public RectTransform myEftObj;
    public Image myEftImg;
    public Sprite[] myEftSprSet;

    public void liveSetting() {
        myEftImg.enabled = false;
        dieObj.gameObject.SetActive(false);
        liveObj.gameObject.SetActive(true);
    }

    public void dieSetting() {
        myEftImg.enabled = false;
        dieObj.gameObject.SetActive(true);
        liveObj.gameObject.SetActive(false);
    }

    public void DieEventPlay() {
        StartCoroutine(DieEventRoutine());
    }

    IEnumerator DieEventRoutine() {
        //포위 타이밍에 맞춰서
        yield return new WaitForSeconds(4.8f);

        dieObj.DOKill();
        myEftObj.DOKill();
        myEftImg.DOKill();

        // The defeated object is active but at zero scale, so it stays hidden until it pops to
        // full size as the live one is hidden.
        dieObj.localScale = Vector2.zero;
		myEftObj.localScale = Vector2.zero;

		dieObj.gameObject.SetActive(true);
        liveObj.gameObject.SetActive(true);

        myEftImg.enabled = true;
        myEftImg.color = new Color(1, 1, 1, 0);
        myEftImg.sprite = myEftSprSet[0];
        // Both the defeated object and the effect are placed on the live monster's anchored
        // position.
        dieObj.anchoredPosition = liveObj.anchoredPosition;
        myEftObj.anchoredPosition = liveObj.anchoredPosition;

        //파워업
        myEftObj.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
        // During this 0.5 s fade-in, frames 0 and 1 alternate every 0.1 s.
        myEftImg.DOFade(1, 0.5f).SetEase(Ease.InQuad);
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[1];
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[0];
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[1];
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[0];
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[1];

        liveObj.gameObject.SetActive(false);
        dieObj.localScale = Vector2.one;
        yield return new WaitForSeconds(0.1f);

        //그림자 폭발
        myEftImg.DOKill();
        myEftImg.DOFade(0, 1f).SetEase(Ease.InQuad);
        myEftObj.DOScale(1.5f, 1f).SetEase(Ease.InQuad);

        myEftImg.sprite = myEftSprSet[2];
        yield return new WaitForSeconds(0.1f);
        myEftImg.sprite = myEftSprSet[3];

        // The whole effect ends about 6.5 s after DieEventPlay: the 4.8 s wait, 0.6 s of power-up
        // and 1.1 s of burst.
        yield return new WaitForSeconds(1f);
        myEftImg.enabled = false;
    }
}
