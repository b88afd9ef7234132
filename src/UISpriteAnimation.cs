/*
 * While enabled, cycles its Image through sprites, one every frameTime seconds. Each enabling
 * restarts from the first sprite; disabling stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    public float frameTime = 0.1f;

    private Image myImg;

    void Awake()
    {
        myImg = GetComponent<Image>();
    }

    void OnEnable()
    {
        StartCoroutine(PlayAnimation());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator PlayAnimation()
    {
        int frame = 0;
        // With null or empty sprites the coroutine ends at once. The check repeats before every
        // frame, e.g. three sprites show 0, 1, 2, 0, ...
        while (sprites != null && sprites.Length > 0)
        {
            myImg.sprite = sprites[frame];
            frame = (frame + 1) % sprites.Length;
            yield return new WaitForSeconds(frameTime);
        }
    }
}
