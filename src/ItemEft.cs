/*
 * Flashes a sweep across a set of images in pairs, repeating forever after random pauses of one to
 * three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemEft : MonoBehaviour
{
    public Image[] myEftImgSet;

    // Start is called before the first frame update
    void Start()
    {
        // All images start hidden, and only the sweep shows them.
        for(int i=0; i<myEftImgSet.Length; i++)
        {
            myEftImgSet[i].enabled = false;
        }

        StartCoroutine(AnimationRoutine());
    }

    IEnumerator AnimationRoutine()
    {
        while(true)
        {
            yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));

            // Each step shows images i and i+1 and hides the rest, so six images give three
            // 0.1-second steps (0-1, 2-3, 4-5), and with five images the last step lights image 4
            // alone.
            for (int i = 0; i < myEftImgSet.Length; i += 2)
            {
                for (int j = 0; j < myEftImgSet.Length; j++)
                {
                    if (i == j || i + 1 == j)
                    {
                        myEftImgSet[j].enabled = true;
                    }
                    else
                    {
                        myEftImgSet[j].enabled = false;
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }

            // Hides everything so that nothing stays lit during the pause.
            for (int i = 0; i < myEftImgSet.Length; i++)
            {
                myEftImgSet[i].enabled = false;
            }
        }
    }
}
