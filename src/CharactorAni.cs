/*
 * Walks the object back and forth along local X forever, between minPos and maxPos, and flips it
 * horizontally at each end by tweening the X scale. RightAniStart and LeftAniStart call each other
 * from tween completion callbacks. Each walk lasts time seconds.
 */
using UnityEngine;
using DG.Tweening;

public class CharactorAni : MonoBehaviour
{
    public float minPos;
    public float maxPos;
    public float time;
    Transform myTransform;
    // Start is called before the first frame update
    void Start()
    {
        myTransform = gameObject.transform;
        RightAniStart();
    }

    void RightAniStart()
    {
        // The 0.5 s flip is skipped when the object already faces right (scale x is -1).
        // LeftAniStart leaves the scale at 1, so the skip can happen only on the first call.
        if (myTransform.localScale.x != -1)
        {
            myTransform.DOScaleX(-1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                myTransform.DOLocalMoveX(maxPos, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    LeftAniStart();
                });
            });
        }
        else
        {
            myTransform.DOLocalMoveX(maxPos, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                LeftAniStart();
            });
        }
    }

    void LeftAniStart()
    {
        myTransform.DOScaleX(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            myTransform.DOLocalMoveX(minPos, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                RightAniStart();
            });
        });
    }
}
