/*
 * Plays a one-shot frame-by-frame effect at a given world position, showing the image only while
 * the frames run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetNewPicrossEft : MonoBehaviour
{
    public Image myImg;
    public Sprite[] myAnimationSprSet;
    Coroutine myRoutine;

    public void PlayGetNewPicrossEft(Vector3 pos)
    {
        this.gameObject.transform.position = pos;
        // A call during playback stops the old run, so the frames restart from the first one at
        // the new spot.
        if (myRoutine != null)
        {
            StopCoroutine(myRoutine);
        }
        myRoutine = null;
        myRoutine = StartCoroutine(AnimationPlay());
    }

    IEnumerator AnimationPlay()
    {
        myImg.enabled = true;
        for (int i = 0;i < myAnimationSprSet.Length;i++)
        {
            myImg.sprite = myAnimationSprSet[i];
            myImg.SetNativeSize();
            yield return new WaitForSeconds(0.1f);
        }
        myImg.enabled = false;
    }
}
