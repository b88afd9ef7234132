/*
 * Plays a sprite sheet forward and then backward at random intervals: the image stays hidden for 5
 * to 10 seconds, steps through each frame every 0.2 seconds, holds the last frame for 5 to 10
 * seconds, steps back to the first frame, and restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowAnimation : MonoBehaviour
{
    public Image animationImg;
    public Sprite[] animationSheetSet;

    void Start()
    {
        StartCoroutine(PlayAnimationRoutine());
    }

    IEnumerator PlayAnimationRoutine()
    {
        // The image is hidden again at the start of each cycle, so the reverse pass's final frame
        // disappears at once.
        animationImg.enabled = false;
        yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));
        animationImg.enabled = true;
        for (int i = 0; i < animationSheetSet.Length; i++)
        {
            animationImg.sprite = animationSheetSet[i];
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(Random.Range(5.0f, 10.0f));
        for (int i = animationSheetSet.Length - 1; i > -1; i--)
        {
            animationImg.sprite = animationSheetSet[i];
            yield return new WaitForSeconds(0.2f);
        }

        // Starts a fresh coroutine instead of looping, and the current one ends right after.
        StartCoroutine(PlayAnimationRoutine());
    }

}
