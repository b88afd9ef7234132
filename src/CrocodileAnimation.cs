/*
 * Runs two independent endless loops for a crocodile: the eye object appears briefly at random
 * intervals, and the tail flicks through a few frames between random pauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrocodileAnimation : MonoBehaviour
{
    public UnityEngine.UI.Image myTailImg;
    public Sprite[] tailSprSet;

    public GameObject myEyeObj;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(EyeAnimationRoutine());
        StartCoroutine(TailAnimationRoutine());
    }

    IEnumerator TailAnimationRoutine()
    {
        while (true)
        {
            // Integer Range excludes its max, so 1 to 4 frames play. The modulo wraps short sets:
            // with three sprites and four frames, the order is 0, 1, 2, 0.
            int randNum = UnityEngine.Random.Range(1, 5);
            for (int i = 0; i < randNum; i++)
            {
                myTailImg.sprite = tailSprSet[i % tailSprSet.Length];
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.0f, 5.0f));
        }
        
    }

        IEnumerator EyeAnimationRoutine()
    {
        while (true)
        {
            myEyeObj.SetActive(true);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
            myEyeObj.SetActive(false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(3.5f, 7f));
        }

    }

}
