/*
 * Gives a ghost a looping sprite cycle at animationLoopTime per frame and an endless 20-unit
 * relative bob.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class GhostAnimation : MonoBehaviour
{
    public UnityEngine.UI.Image myImg;
    public Sprite[] animationSprSet;
    public float animationLoopTime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AnimationRoutine());
        // The duration is random between 4 and 5 s, so several ghosts drift out of step with each
        // other.
        gameObject.GetComponent<RectTransform>().DOAnchorPosY(20.0f, UnityEngine.Random.Range(4.0f, 5.0f)).SetEase(Ease.Linear).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
    }

    IEnumerator AnimationRoutine()
    {
        while (true)
        {
            for (int i = 0; i < animationSprSet.Length; i++)
            {
                myImg.sprite = animationSprSet[i];
                yield return new WaitForSeconds(animationLoopTime);
            }
        }
    }
}
