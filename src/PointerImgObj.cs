/*
 * Plays a hint movement each time the object is enabled. It snaps to myStartPos, waits delayTime,
 * then moves by myMovePos and repeats loopNum times.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PointerImgObj : MonoBehaviour
{
    RectTransform myPosition;

    public float animTime = 1.0f;
    public float delayTime;
    public int loopNum;

    public Vector2 myStartPos = Vector2.zero;
    public Vector2 myMovePos;

    private void OnEnable()
    {
        myPosition.DOKill(false);

        myPosition = gameObject.GetComponent<RectTransform>();
        myPosition.anchoredPosition = myStartPos;
        // SetRelative makes myMovePos an offset. LoopType.Restart jumps back to the start on each
        // loop, and a loopNum of -1 loops forever.
        myPosition.DOLocalMove(myMovePos, animTime).SetLoops(loopNum, LoopType.Restart).SetDelay(delayTime).SetRelative(true);
    }

    void Update()
    {
        
    }
}
