/*
 * Plays a one-shot reward popup each time the object is enabled. The gift box flies in from a
 * chapter-dependent start point, shakes and opens, lights flare behind the chapter's item, and the
 * item then flies into the character marker. OnEnable resets every animated part and starts the
 * sequence. The sequence ends by clearing the shared popup delegate, asking ListManager to check
 * for the ending, and deactivating itself, so the next enable replays it from scratch. The current
 * chapter from the DataBase singleton indexes both startPosRect and ItemSet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetNewItem : MonoBehaviour
{
    public ListManager listManager;
    public RectTransform characterRect;
    public RectTransform myRect;
    public Image myImg;

    public RectTransform giftBoxRect;
    public Image giftBoxImg;
    public Sprite[] giftBoxAnimationSprSet;

    public Image whiteLightImg;
    public RectTransform whiteLightRect;
    public Image yellowLightImg;
    public RectTransform yellowLightRect;
    public Sprite[] ItemSet;
    public Image newObjImg;
    public RectTransform newObjRect;

    public RectTransform[] startPosRect;

    private void OnEnable()
    {
        // Kills leftover tweens first, including the endless light loops from a previous run, so
        // old tweens cannot overwrite the fresh start values set here.
        myRect.DOKill();
        myImg.DOKill();
        myImg.color = new Color(0, 0, 0, 0);
        giftBoxRect.DOKill();
        giftBoxRect.localScale = Vector3.zero;
        giftBoxRect.position = startPosRect[Singleton<DataBase>.GetInstance.curChapter].position;
        giftBoxImg.color = Color.white;
        giftBoxImg.sprite = giftBoxAnimationSprSet[0];
        whiteLightImg.DOKill();
        whiteLightImg.color = Color.white;
        whiteLightRect.DOKill();
        whiteLightRect.localScale = Vector2.zero;
        yellowLightImg.DOKill();
        yellowLightImg.color = Color.white;
        yellowLightRect.DOKill();
        yellowLightRect.localScale = Vector2.zero;
        yellowLightRect.localRotation = Quaternion.Euler(0, 0, 0);
        newObjRect.DOKill();
        newObjRect.anchoredPosition = new Vector2(0, 0);
        newObjRect.localScale = Vector2.zero;

        // Replaces whatever handlers the shared delegate held with ClosePopup alone while this
        // popup plays.
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        Singleton<DataBase>.GetInstance.pupUpDelegate += ClosePopup;
        StartCoroutine(GetNewItemAnimation());
    }

    IEnumerator GetNewItemAnimation()
    {
        yield return null;
        myImg.DOFade(0.3f, 0.5f);
        giftBoxRect.DOAnchorPosX(0, 1.0f).SetEase(Ease.Linear);
        // X and Y are tweened separately: the box moves linearly sideways, while the InBack ease
        // with overshoot 4 makes it dip before rising, giving an arc over 1 s.
        giftBoxRect.DOAnchorPosY(1.0f, 1.0f).SetEase(Ease.InBack, 4.0f);
        giftBoxRect.DOScale(1.0f, 1.0f).SetEase(Ease.Linear);

        newObjImg.sprite = ItemSet[Singleton<DataBase>.GetInstance.curChapter];
        newObjImg.SetNativeSize();

        yield return new WaitForSeconds(1.0f);
        giftBoxRect.DOPunchRotation(new Vector3(0, 0, 10), 5.0f, 10, 0.5f).SetEase(Ease.Linear);
        // Stops one short of the last frame, which is kept for the opened box below; with five
        // frames, frames 0 to 3 play over 0.8 s.
        for (int i = 0; i < giftBoxAnimationSprSet.Length - 1; i++)
        {
            giftBoxImg.sprite = giftBoxAnimationSprSet[i];
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.7f);
        // Ends the punch rotation early and squares the box before it bursts outward and fades.
        giftBoxRect.DOKill();
        giftBoxRect.localRotation = Quaternion.Euler(0, 0, 0);
        giftBoxImg.sprite = giftBoxAnimationSprSet[giftBoxAnimationSprSet.Length - 1];
        giftBoxRect.localScale = new Vector3(1.2f, 1.2f, 1);
        giftBoxRect.DOScale(3.5f, 1.0f);
        giftBoxImg.DOFade(0.0f, 1.0f);
        yellowLightRect.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
        whiteLightRect.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
        whiteLightImg.DOFade(0.7f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        // The rotation lives on the rect, so it keeps spinning through the later fade; only the
        // next OnEnable kills it.
        yellowLightRect.DORotate(new Vector3(0, 0, -360), 3.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        newObjRect.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(2.5f);
        myImg.DOFade(0.0f, 0.5f);
        newObjRect.DOMove(characterRect.position, 1.0f).SetEase(Ease.Linear);
        newObjRect.DOScale(0.0f, 0.9f);

        whiteLightImg.DOKill();
        yellowLightImg.DOKill();
        whiteLightImg.DOFade(0.0f, 0.5f);
        yellowLightImg.DOFade(0.0f, 0.5f);
        yield return new WaitForSeconds(1.0f);
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        listManager.AllClearEndingCheck();
        gameObject.SetActive(false);
    }

    public void ClosePopup()
    {
        return;
    }
}
