/*
 * Keeps a UI element drifting: each move picks a random anchored position within 120 units on each
 * axis and a 10 to 15 second duration, rotates while it travels, and chains the next move on
 * completion.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SealedMonsterAnimation : MonoBehaviour
{
    private RectTransform myRect;

    private void OnEnable()
    {
        myRect = this.gameObject.GetComponent<RectTransform>();
        MoveMonster();
    }

    private void MoveMonster()
    {
        // Stops running tweens, so enabling the object again does not stack a second chain of
        // moves.
        myRect.DOKill();
        float randTarget_X = Random.Range(-120.0f, 120.0f);
        float randTarget_Y = Random.Range(-120.0f, 120.0f);
        float randDurNum = Random.Range(10.0f, 15.0f);

        // SetRelative adds the random angle, up to 60 degrees either way, to the current rotation.
        myRect.DORotate(new Vector3(0.0f, 0.0f, Random.Range(60.0f, -60.0f)), randDurNum).SetRelative().SetEase(Ease.Linear);
        myRect.DOAnchorPos(new Vector2(randTarget_X, randTarget_Y), randDurNum).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                MoveMonster();
            });
    }
}
