/*
 * Plays the game-over screen. It picks the fail artwork by map type and resets every element to
 * hidden or off-screen. A coroutine with fixed waits then fades in the background, pops the box,
 * slides the bead, drops the fail text, pops the two buttons and finally drops the cap. When the
 * cap lands, the character fades in and SuccessCapLoopAni starts wobbling the cap at random
 * intervals. FailCharacterLoopAni separately cycles the character sprite in its own endless
 * coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameFailAnimationManager : MonoBehaviour
{
    public GameObject listBtn;
    public GameObject retryBtn;

    public Image bgImg;
    public RectTransform failTextObj;

    public RectTransform capRect;

    public Image failCharacterImg;
    public Sprite[] failCharacterAniSprSet;

    public RectTransform boxObj;
    public Image failArtImg;
    public Sprite normalFailArtSpr;
    public Sprite bigmapFailArtSpr;
    public Sprite[] charactorAniSprSet;

    public RectTransform beadRect;
    public Image beadEftImg1;


    float aniSpeed = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FailAniStart());
    }

    IEnumerator FailAniStart()
    {
        if(DataBase.GetInstance.bigMapZoneNum != 0)
        {
            failArtImg.sprite = bigmapFailArtSpr;
        }
        else
        {
            failArtImg.sprite = normalFailArtSpr;
        }
        failCharacterImg.sprite = failCharacterAniSprSet[0];
        // The character stays invisible until the cap lands at about 4.6 s, although its sprite
        // loop already runs from 1 s.
        failCharacterImg.color = new Color(1, 1, 1, 0);
        boxObj.localScale = Vector2.zero;
        // The text starts high at Y 720 and later drops to 300 with a bounce.
        failTextObj.anchoredPosition = new Vector2(0, 720);
        bgImg.color = new Color(0, 0, 0, 0);
        listBtn.transform.localScale = Vector2.zero;
        retryBtn.transform.localScale = Vector2.zero;
        bgImg.DOFade(1, 1);
        capRect.anchoredPosition = new Vector2(210, 850);
        beadRect.anchoredPosition = new Vector2(-550, -200);
        boxObj.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        // Timeline: the background and box start at 0 s, the bead and sprite loop at 1 s, the text
        // at 1.5 s, the buttons at 2.5 s, and the cap drop at 3.5 s.
        yield return new WaitForSeconds(1);
        beadRect.DOAnchorPosX(-285, 1f).SetEase(Ease.InQuad);
        // The 2 s delay comes after the 1 s wait, so the effect starts fading in at about 3 s.
        beadEftImg1.DOFade(1, 2).SetDelay(2);
        StartCoroutine(FailCharacterLoopAni());
        yield return new WaitForSeconds(0.5f);
        failTextObj.DOAnchorPosY(300, 1f).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(1f);
        listBtn.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        retryBtn.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
        yield return new WaitForSeconds(1f);
        // The cap drops for 0.6 s, tilts for 0.3 s and straightens for 0.2 s, so it settles at
        // about 4.6 s.
        capRect.DOAnchorPosY(370, 0.6f).SetEase(Ease.InQuad).OnComplete(()=>
        {
            capRect.DORotate(new Vector3(0, 0, -15), 0.3f).SetEase(Ease.OutQuad).OnComplete(()=>
            {
                failCharacterImg.DOFade(1,0.5f);
                capRect.DORotate(Vector3.zero, 0.2f).SetEase(Ease.OutQuad).OnComplete(()=>
                {
                    SuccessCapLoopAni();
                });
               
            });

           
        });
        yield return new WaitForSeconds(0.8f);
    }

    /// <summary>
    /// One cycle shows frame 0 for 0.2 s, frame 1 for 3 s (0.2 × 15) and frame 0 for 0.6 s, 3.8 s
    /// in total. Only indices 0 and 1 are read, so the array needs at least two sprites.
    /// </summary>
    IEnumerator FailCharacterLoopAni()
    {
        failCharacterImg.sprite = failCharacterAniSprSet[0];
        yield return new WaitForSeconds(aniSpeed);
        failCharacterImg.sprite = failCharacterAniSprSet[1];
        yield return new WaitForSeconds(aniSpeed * 15);
        failCharacterImg.sprite = failCharacterAniSprSet[0];
        yield return new WaitForSeconds(aniSpeed * 3);
        StartCoroutine(FailCharacterLoopAni());
    }

    void SuccessCapLoopAni()
    {
        // Each wobble waits a random 4–6 s, then tilts to -15° and back over 1 s with a two-loop
        // yoyo. After that it schedules the next wobble.
        capRect.DORotate(new Vector3(0, 0, -15), 0.5f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).SetDelay(Random.Range(4f, 6f)).OnComplete(() =>
        {
            SuccessCapLoopAni();
        });
    }
}
