/*
 * Plays the sealing cutscene over the map: a dim overlay, then a glowing bead and a spinning
 * circle over the character, then the sealed pieces fly out and spiral into a rotating parent.
 * When the sequence ends, it hands control back to ListManager, for one part or for the final
 * clear, and hides the panel. OnEnable kills leftover tweens and resets start values.
 * ShowSealEvent activates the panel before starting the coroutine, so that reset runs first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SealEventPanel : MonoBehaviour {
    public ListManager listManager;

    public CharacterMove characterMove;
    public RectTransform characterRect;

    //둥실둥실 캐릭터 위에 떠있는 빛덩이 관련
    public Image myImg;
    public RectTransform beadRect;
    public RectTransform circleRect;
    public RectTransform getEftRect;

    public Image beadImg;
    public Image circleImg;

    public RectTransform spinParentRect;

    /// <summary>
    /// This is white with zero alpha, so fading to alpha 1 ends at the image's full color.
    /// </summary>
    Color fadeOutColor = new Color(1,1,1,0);


    void OnEnable() {
        myImg.DOKill();
        beadImg.DOKill();
        circleImg.DOKill();
        beadRect.DOKill();
        circleRect.DOKill();
        getEftRect.DOKill();
        spinParentRect.DOKill();

        beadRect.localScale = Vector2.zero;
        myImg.color = new Color(0,0,0,0);
        beadImg.color = fadeOutColor;
        circleImg.color = fadeOutColor;
        getEftRect.localScale = Vector2.zero;
    }

    public void ShowSealEvent(List<RectTransform> sealedRectSet, int partNum, bool isEnd) {
        this.gameObject.SetActive(true);
        StartCoroutine(SealEventRoutine(sealedRectSet, partNum, isEnd));
    }

    IEnumerator SealEventRoutine(List<RectTransform> sealedRectSet, int partNum, bool isEnd) {
        Image characterImg = characterMove.gameObject.GetComponent<Image>();
        // A character showing its first up frame is turned sideways toward the center: left of
        // center faces right, otherwise left.
        if(characterImg.sprite == characterMove.upAniSprSet[0]) {
            float curPosX = characterMove.gameObject.GetComponent<RectTransform>().anchoredPosition.x;
            if(curPosX < 0) {
                characterImg.sprite = characterMove.rightAniSprSet[0];
            }
            else {
                characterImg.sprite = characterMove.leftAniSprSet[0];
            }
        }
        
        yield return null;
        myImg.DOFade(0.3f, 0.5f);

        beadRect.position = characterRect.position;

        yield return new WaitForSeconds(0.5f);
        // SetRelative adds to the current scale, which OnEnable set to zero, so the bead grows to
        // 1.
        beadRect.DOScale(1f, 1f).SetEase(Ease.Linear).SetRelative();

        yield return new WaitForSeconds(0.3f);
        beadImg.DOFade(1f, 0.7f);

        yield return new WaitForSeconds(0.6f);
        circleImg.DOFade(1f, 1f);
        circleRect.DORotate(new Vector3(0, 0, 30), 5f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        yield return new WaitForSeconds(0.5f);
        getEftRect.localScale = Vector2.one;
        getEftRect.DOScale(0, 0.8f).SetEase(Ease.OutQuad).SetLoops(-1, LoopType.Restart);
        // The circle's first rotation is killed, so this one alone spins it on; the other tweens set
        // up before this keep running.
        circleRect.DOKill();
        circleRect.DORotate(new Vector3(0, 0, 30), 5f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        spinParentRect.DORotate(new Vector3(0, 0, 80), 1f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        // Pieces start 0.3 s apart. Each is reparented to the panel, keeping its screen position,
        // then over 1.2 s moves to a random spot within about 100 units and grows to 1.5.
        for (int i = 0; i < sealedRectSet.Count; i++) {
            // A for loop's variable is shared by every closure, so the index is copied before the
            // later OnComplete uses it.
            int num = i;
            sealedRectSet[num].SetParent(this.gameObject.transform);
            sealedRectSet[num].DOKill();
            sealedRectSet[num].DOScale(1.5f, 1.2f);
            sealedRectSet[num].DOAnchorPos(new Vector2(Random.Range(-100, 100),Random.Range(-100, 100)), 1.2f).SetEase(Ease.OutQuad).OnComplete(() => {
                // spinParentRect turns 80 degrees a second, so moving to its center while
                // shrinking makes the piece spiral inward and vanish over 1.8 s.
                sealedRectSet[num].SetParent(spinParentRect);

                sealedRectSet[num].DOAnchorPos(new Vector2(0,0), 1.8f).SetEase(Ease.InQuad);

                sealedRectSet[num].DOScale(0f, 1.8f).SetEase(Ease.InBack);
            });
            yield return new WaitForSeconds(0.3f);
        }

        //개체중심으로 서서히 축소
        yield return new WaitForSeconds(3f);

        circleImg.DOFade(0, 0.5f);
        beadImg.DOFade(0, 0.5f);
        beadRect.DOScale(0, 0.8f);

        getEftRect.DOKill();
        getEftRect.DOScale(0, 0.5f);
        myImg.DOFade(0, 0.5f);

        yield return new WaitForSeconds(1f);

        if(!isEnd)
            listManager.BigMapClearMoveEvent(partNum);
        else
            listManager.BigMapAllClearMoveEvent();

        this.gameObject.SetActive(false);
    }
}
