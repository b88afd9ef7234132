/*
 * Moves a UI character marker along map paths with DOTween while a separate coroutine cycles a
 * directional walk sprite set. MoveRoutine and SpriteAnimationRoutine hold the two running
 * coroutines, and each starter stops the earlier one before it begins. CharacterPositionSetting
 * snaps the marker into place instantly. CharacterMoveNextStage and the chapter-clear methods walk
 * it through points one leg at a time. When a walk ends, the sprite cycle stops and the first
 * sprite of the current set stays as the standing pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CharacterMove : MonoBehaviour
{
    public ListManager listManager;
    private RectTransform myRect;
    private UnityEngine.UI.Image myImg;

    public Sprite[] rightAniSprSet;
    public Sprite[] leftAniSprSet;
    public Sprite[] upAniSprSet;

    public RectTransform[] bigmapChapter1ClearLineSet;
    public RectTransform[] bigmapChapter2ClearLineSet;

    /// <summary>
    /// Direction set shared with CharacterSpriteAnimationRoutine, which reads it on every frame
    /// step. Callers assign it before starting that coroutine, and its first sprite is the standing
    /// pose shown when a move ends.
    /// </summary>
    private Sprite[] curAnimationSprSet;
    /// <summary>
    /// Total seconds for a CharacterMoveNextStage walk, split evenly over its points: with the
    /// default 2.0 and four points, each leg lasts 0.5 s.
    /// </summary>
    private float animationTime = 2.0f;
    /// <summary>
    /// Handles kept so that a new move or a snap can stop the running move and sprite coroutines
    /// before starting others.
    /// </summary>
    Coroutine MoveRoutine;
    Coroutine SpriteAnimationRoutine;
    void Awake()
    {
        myRect = gameObject.GetComponent<RectTransform>();
        myImg = gameObject.GetComponent<UnityEngine.UI.Image>();
    }

    public void CharacterPositionSetting(Vector3 newPosition, ListManager.NormalChapterInfo.CHARACTERPOS pos)
    {
        // Stops any tween and both coroutines first, so an unfinished walk cannot keep moving the
        // marker or swapping frames after the snap. Each direction set needs at least one sprite,
        // since its first entry becomes the standing pose.
        myRect.DOKill();
        if(SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
            SpriteAnimationRoutine = null;
        }
        if(MoveRoutine != null)
        {
            StopCoroutine(MoveRoutine);
            MoveRoutine = null;
        }
        myRect.position = newPosition;
        if(pos == ListManager.NormalChapterInfo.CHARACTERPOS.Left)
        {
            myImg.sprite = leftAniSprSet[0];
        }
        else if(pos == ListManager.NormalChapterInfo.CHARACTERPOS.Right)
        {
            myImg.sprite = rightAniSprSet[0];
        }
        else
        {
            myImg.sprite = upAniSprSet[0];
        }
    }

    public void CharacterMoveNextStage(Vector3[] newPosition, ListManager.NormalChapterInfo.CHARACTERPOS pos)
    {
        if(pos == ListManager.NormalChapterInfo.CHARACTERPOS.Left)
        {
            curAnimationSprSet = leftAniSprSet;
        }
        else if(pos == ListManager.NormalChapterInfo.CHARACTERPOS.Right)
        {
            curAnimationSprSet = rightAniSprSet;
        }
        else
        {
            curAnimationSprSet = upAniSprSet;
        }

        if (MoveRoutine != null)
        {
            StopCoroutine(MoveRoutine);
            MoveRoutine = null;
        }
        // Any earlier sprite coroutine is stopped inside CharacterMoveRoutine, not here.
        MoveRoutine = StartCoroutine(CharacterMoveRoutine(newPosition));
    }

    public void StartBigMapChapter1ClearMove()
    {
        if (MoveRoutine != null)
        {
            StopCoroutine(MoveRoutine);
            MoveRoutine = null;
        }
        MoveRoutine = StartCoroutine(BigmapChapter1ClearAnimationRoutine());
    }

    IEnumerator BigmapChapter1ClearAnimationRoutine()
    {
        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        SpriteAnimationRoutine = null;
        curAnimationSprSet = upAniSprSet;
        SpriteAnimationRoutine = StartCoroutine(CharacterSpriteAnimationRoutine());
        // The clear path always lasts 3 s in total: with six line points, each leg takes 0.5 s.
        float oneStepAnimationTime = 3.0f / bigmapChapter1ClearLineSet.Length;
        for (int i = 0; i < bigmapChapter1ClearLineSet.Length; i++)
        {
            myRect.DOKill();
            // Killing the tween before each DOMove and then waiting exactly the tween duration
            // chains the legs end to end, and the linear ease keeps the speed even within a leg.
            myRect.DOMove(bigmapChapter1ClearLineSet[i].position, oneStepAnimationTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(oneStepAnimationTime);
        }
        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        myImg.sprite = curAnimationSprSet[0];
    }

    public void StartBigMapChapter2ClearMove()
    {
        if (MoveRoutine != null)
        {
            StopCoroutine(MoveRoutine);
            MoveRoutine = null;
        }
        MoveRoutine = StartCoroutine(BigmapChapter2ClearAnimationRoutine());
    }

    IEnumerator BigmapChapter2ClearAnimationRoutine()
    {
        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        SpriteAnimationRoutine = null;
        curAnimationSprSet = leftAniSprSet;
        SpriteAnimationRoutine = StartCoroutine(CharacterSpriteAnimationRoutine());
        float oneStepAnimationTime = 3.0f / bigmapChapter1ClearLineSet.Length;

        myRect.DOKill();
        // The first leg goes to the first line point in 1 s using the left set. The remaining
        // points, from index 1 on, use the up set.
        myRect.DOMove(bigmapChapter2ClearLineSet[0].position, 1.0f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1.0f);

        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        SpriteAnimationRoutine = null;
        curAnimationSprSet = upAniSprSet;
        SpriteAnimationRoutine = StartCoroutine(CharacterSpriteAnimationRoutine());
        for (int i = 1; i < bigmapChapter2ClearLineSet.Length; i++)
        {
            myRect.DOKill();
            myRect.DOMove(bigmapChapter2ClearLineSet[i].position, oneStepAnimationTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(oneStepAnimationTime);
        }
        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        myImg.sprite = curAnimationSprSet[0];
    }

    /// <summary>
    /// Cycles the current set at 0.1 s per frame forever; it ends only when another method stops it
    /// through SpriteAnimationRoutine.
    /// </summary>
    IEnumerator CharacterSpriteAnimationRoutine()
    {
        while(true)
        {
            for(int i = 0; i < curAnimationSprSet.Length; i++)
            {
                myImg.sprite = curAnimationSprSet[i];
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    IEnumerator CharacterMoveRoutine(Vector3[] newPosition)
    {
        if (SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        SpriteAnimationRoutine = StartCoroutine(CharacterSpriteAnimationRoutine());
        // An empty array gives an infinite step time, but the loop then never runs and only the
        // standing pose is set.
        float oneStepAnimationTime = animationTime / newPosition.Length;
        for(int i = 0; i < newPosition.Length; i++)
        {
            myRect.DOKill();
            myRect.DOMove(newPosition[i], oneStepAnimationTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(oneStepAnimationTime);
        }
        if(SpriteAnimationRoutine != null)
        {
            StopCoroutine(SpriteAnimationRoutine);
        }
        myImg.sprite = curAnimationSprSet[0];
    }
}
