/*
 * Opens a chapter's stage list as a popup that grows out of the pressed chapter button and shrinks
 * back into it on close. Opening registers the close method as DataBase's popup delegate and
 * stores the chapter info there. It also fills each stage button and replays a stage's clear
 * effect when returning from a cleared stage. Closing clears the delegate and, after the shrink,
 * runs ClearEventAction with the current part number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NormalStagePopup : MonoBehaviour {
    public StageBtn[] stageBtnSet;
    public Image myImg;
    public Text myDiscText;
    public RectTransform myRect;
    public Image myLevelImg;
    public Sprite[] levelDiscSprSet;

    private ListManager.NormalChapterInfo curChapterInfo;

    public RectTransform callObj;

    public System.Action<int> ClearEventAction;

    public GameObject touchObj;

    public RectTransform nextBtnRect;

    public void ShowNormalStagePopup(ListManager.NormalChapterInfo _curChapterInfo, bool isBackList) {
        if (!this.gameObject.activeSelf) {
            this.gameObject.SetActive(true);
        }
        Singleton<DataBase>.GetInstance.pupUpDelegate = CloseNormalStagePopup;
        Singleton<DataBase>.GetInstance.curNormalChapterInfo = _curChapterInfo;
        nextBtnRect.localScale = Vector2.zero;
        callObj = _curChapterInfo.myBtn.gameObject.GetComponent<RectTransform>();

        // When isBackList is set, the sound and grow animation are skipped, so the popup keeps its
        // current position and scale.
        if (!isBackList) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);

            myRect.localScale = Vector3.zero;
            myRect.position = callObj.position;

            Sequence mySeq = DOTween.Sequence();
            // The popup starts on the button at zero scale, then over 0.4 s moves to anchored (0,
            // 80) while scaling to 1.
            mySeq.Append(myRect.DOAnchorPos(new Vector2(0, 80), 0.4f).SetEase(Ease.InQuad));
            mySeq.Insert(0, myRect.DOScale(1f, 0.4f).SetEase(Ease.Linear));
        }

        curChapterInfo = _curChapterInfo;
        myImg.sprite = curChapterInfo.chapterDiscImg;
        myDiscText.text = curChapterInfo.chapterDiscStr;

        // chapterStageSet needs at least as many entries as stageBtnSet. stageClr is reset after
        // the first match, so the clear effect plays on one button per return.
        for (int i = 0; i < stageBtnSet.Length; i++) {
            stageBtnSet[i].BtnSetting(curChapterInfo.chapterStageSet[i]);
            if(isBackList && Singleton<DataBase>.GetInstance.stageClr && Singleton<DataBase>.GetInstance.curStage == curChapterInfo.chapterStageSet[i]) {
                stageBtnSet[i].ClearEvent();
                Singleton<DataBase>.GetInstance.stageClr = false;
            }
        }

        // levelDiscSprSet covers chapters 0 to 2; later chapters keep the current sprite.
        if(Singleton<DataBase>.GetInstance.curChapter < 3) {
            myLevelImg.sprite = levelDiscSprSet[Singleton<DataBase>.GetInstance.curChapter];
        }

        if (Singleton<DataBase>.GetInstance.curChapter < 3) {
            // The counter moves from 4 to 5, so this branch does not run again until the key is
            // back at 4. The touch hint appears only for chapter 0, part 0.
            if (PlayerPrefs.GetInt("FirstStart") == 4) {
                PlayerPrefs.SetInt("FirstStart", 5);
                if (Singleton<DataBase>.GetInstance.curChapter == 0 && Singleton<DataBase>.GetInstance.curPartNum == 0) {
                    touchObj.SetActive(true);
                }
            }
        }
    }

    public void CloseNormalStagePopup() {
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        if (callObj == null) {
            myRect.DOKill();
            myRect.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(() => { this.gameObject.SetActive(false); });
        }
        else {
            Sequence mySeq = DOTween.Sequence();

            mySeq.Append(myRect.DOMove(callObj.position, 0.4f).SetEase(Ease.OutQuad));
            // OnComplete is attached to the whole sequence, so it runs after both 0.4 s tweens.
            // ClearEventAction is cleared, so it fires once per assignment, and only in this
            // branch.
            mySeq.Insert(0, myRect.DOScale(0f, 0.4f).SetEase(Ease.Linear)).OnComplete(() => {
                if (ClearEventAction != null) {
                    ClearEventAction(Singleton<DataBase>.GetInstance.curPartNum);
                }
                ClearEventAction = null;
                this.gameObject.SetActive(false);
            });
        }
    }
}
