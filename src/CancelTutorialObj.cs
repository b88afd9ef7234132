/*
 * Plays a looping tutorial for the cancel gesture inside a popup that scales in, showing a
 * one-finger pose that changes to a two-finger touch, until the popup is closed. Start registers
 * ExitPanel on DataBase.GetInstance.pupUpDelegate, grows the background, and only then starts the
 * loop coroutine. ExitPanel stops the pass that is running, clears the delegate, shrinks the popup
 * and destroys it. Each pass starts the next one itself and stores it in cancelRoutine, so
 * ExitPanel always has the current pass to stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CancelTutorialObj : MonoBehaviour
{
    public GameObject BgImg;
    public GameObject cancelSecondImgSet;
    public Image cancelChangeFingerImg;
    public Image cancelPointerImg;
    public Image cancelNameImg;
    public Image cancelFillImg1;
    public Image cancelFillImg2;
    public Image touchImg;

    public Sprite oneFingerSpr;
    public Sprite twoFingerSpr;
    Coroutine cancelRoutine;

    // Start is called before the first frame update
    void Start()
    {
        // ExitPanel sets this delegate back to null when the popup closes.
        DataBase.GetInstance.pupUpDelegate = ExitPanel;
        BgImg.transform.localScale = Vector2.zero;
        // The loop starts only after the 0.5 s pop-in finishes, so cancelRoutine stays null until
        // then.
        BgImg.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(()=>
        {
            cancelRoutine = StartCoroutine(LoopCancel());
        });
    }

    public void ExitPanel()
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        // This is null while the pop-in tween is still running.
        if (cancelRoutine != null)
        {
            StopCoroutine(cancelRoutine);
        }
        DataBase.GetInstance.pupUpDelegate = null;
        BgImg.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(()=>
        {
            Destroy(gameObject);
        });
    }
    IEnumerator LoopCancel()
    {
        // Every element goes back to its first-frame state here: the touch mark and name are
        // hidden, and both fill images are opaque at full scale. This way each pass looks the same
        // even though the previous pass faded and shrank them.
        touchImg.color = new Color(1, 1, 1, 0);
        cancelNameImg.color = new Color(1, 1, 1, 0);
        cancelFillImg1.color = new Color(1, 1, 1, 1);
        cancelFillImg2.color = new Color(1, 1, 1, 1);
        cancelFillImg1.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        cancelFillImg2.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
        cancelChangeFingerImg.sprite = oneFingerSpr;
        // One pass lasts about 2.3 s: 1 s with one finger, 0.3 s for the touch punch, then 1 s for
        // the fills to fade and shrink to 0.8.
        yield return new WaitForSeconds(1f);
        cancelChangeFingerImg.sprite = twoFingerSpr;
        touchImg.color = new Color(1, 1, 1, 1);
        touchImg.rectTransform.DOPunchScale(new Vector2(0.1f, 0.1f), 0.3f,10,1);
        yield return new WaitForSeconds(0.3f);
        cancelNameImg.DOColor(new Color(1, 1, 1, 1), 0.2f);
        cancelFillImg1.DOColor(new Color(1, 1, 1, 0), 1);
        cancelFillImg2.DOColor(new Color(1, 1, 1, 0), 1);
        cancelFillImg1.GetComponent<RectTransform>().DOScale(new Vector2(0.8f, 0.8f), 1);
        cancelFillImg2.GetComponent<RectTransform>().DOScale(new Vector2(0.8f, 0.8f), 1);
        yield return new WaitForSeconds(1f);
        cancelRoutine = null;
        // The next pass is stored here, so ExitPanel stops the pass that is running rather than
        // one that has already finished.
        cancelRoutine = StartCoroutine(LoopCancel());
    }
}
