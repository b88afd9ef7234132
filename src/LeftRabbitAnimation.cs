/*
 * Plays a rabbit's full sprite cycle a random 1 to 3 times at 0.4 s per frame, then rests 1 to 5
 * s, forever; with three sprites and two repeats, a burst lasts 2.4 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeftRabbitAnimation : MonoBehaviour
{
    public UnityEngine.UI.Image myImg;
    public Sprite[] animationSprSet;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        while(true)
        {
            int playRandNum = UnityEngine.Random.Range(1, 4);
            for(int i = 0; i < playRandNum; i++)
            {
                for (int j = 0; j < animationSprSet.Length; j++)
                {
                    myImg.sprite = animationSprSet[j];
                    yield return new WaitForSeconds(0.4f);
                }
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 5.0f));
        }
    }
}
