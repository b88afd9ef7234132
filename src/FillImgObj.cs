/*
 * Animates a filled Image from empty to full whenever the object is enabled, and can fade it out
 * afterwards. OnEnable resets the colour and fill, FillDelay waits fillDelayTime and may play a
 * sound, and FillStart then grows fillAmount one step per frame by restarting itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FillImgObj : MonoBehaviour
{
    Image myImage;
    public float fillSpeed = 1.0f;
    public float fillDelayTime = 0;
    public float removeDelayTime = 0;

    public bool remove = false;

    private void OnEnable()
    {
        myImage = gameObject.GetComponent<Image>();
        // Killing running tweens first keeps a fade-out left over from an earlier enable from
        // overriding the opaque colour set next.
        myImage.DOKill(false);
        myImage.color = new Color(1, 1, 1, 1);

        // Images that are not Filled are only reset to opaque white, and no fill coroutine runs
        // for them.
        if (myImage.type == Image.Type.Filled)
        {
            myImage.fillAmount = 0;
            StartCoroutine(FillDelay());
        }
    }

    IEnumerator FillDelay()
    {
        yield return new WaitForSeconds(fillDelayTime);

        // The sound plays only for horizontal or vertical fills whose sprite is not named
        // "howto(spacing)", so radial fills stay silent.
        if (myImage.sprite.name != "howto(spacing)")
        {
            if (myImage.fillMethod == Image.FillMethod.Horizontal || myImage.fillMethod == Image.FillMethod.Vertical)
            {
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_HowTo_YelloLine);
            }
        }

        StartCoroutine(FillStart());
    }

    IEnumerator FillStart()
    {
        yield return null;

        // Each frame starts a new FillStart coroutine until the fill is full; Unity clamps
        // fillAmount to 1.
        if (myImage.fillAmount < 1)
        {
            // fillSpeed is in fills per second. At 1.0 and 60 fps each frame adds about 0.0167, so
            // the bar fills in about one second; at 2.0 it takes half a second.
            myImage.fillAmount += Time.deltaTime * fillSpeed;
            StartCoroutine(FillStart());
        }

        // The fade-out runs once, on the frame after the fill reaches 1, and only when remove is set.
        else if (myImage.fillAmount == 1)
        {
            if (remove)
            {
                yield return new WaitForSeconds(removeDelayTime);
                myImage.DOColor(new Color(1, 1, 1, 0), 0.5f);
                yield break;
            }
        }
    }
}
