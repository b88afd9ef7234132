/*
 * Alternates a rabbit between two poses on each pass of one endless loop, resting 1 to 6 s after
 * each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RightRabbitAnimation : MonoBehaviour
{
    bool isRight;
    public UnityEngine.UI.Image myImg;
    public Sprite[] rightAnimationSprSet;
    public Sprite leftAnimationSpr;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        int blinkRandNum = 0;
        while (true)
        {
            // isRight starts false, so the first pass takes this branch. It shows the second
            // right-facing sprite for 0.5 to 3 s, then plays the whole set 0 to 3 times at 0.3 s
            // per frame; the set needs at least two sprites.
            if(isRight == false)
            {
                isRight = true;
                blinkRandNum = UnityEngine.Random.Range(0, 4);
                myImg.sprite = rightAnimationSprSet[1];
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 3.0f));
                for (int i = 0; i < blinkRandNum; i++)
                {
                    for (int j = 0; j < rightAnimationSprSet.Length; j++)
                    {
                        myImg.sprite = rightAnimationSprSet[j];
                        yield return new WaitForSeconds(0.3f);
                    }
                }
            }
            else
            {
                isRight = false;
                myImg.sprite = leftAnimationSpr;
            }
            
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 6.0f));
        }
    }
}
