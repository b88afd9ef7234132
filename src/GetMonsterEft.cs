/*
 * Plays a one-shot frame animation: each sprite in mySprSet is shown for 0.13 seconds in order,
 * and then the whole object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetMonsterEft : MonoBehaviour
{
    public Image myImg;
    public Sprite[] mySprSet;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PlayAnimationRoutine());
    }

    IEnumerator PlayAnimationRoutine()
    {
        // Waits one frame before showing the first sprite.
        yield return null;

        for (int i = 0; i < mySprSet.Length; i++)
        {
            myImg.sprite = mySprSet[i];
            yield return new WaitForSeconds(0.13f);
        }

        Destroy(this.gameObject);
    }
}
