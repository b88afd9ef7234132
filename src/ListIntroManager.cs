/*
 * Plays a timed intro by swapping witchImg through witchSprSet while DOTween fades a cover image
 * and slides a background back and forth. At the end it activates globalFadeInObj and deactivates
 * itself. Start registers SkipIntroBtn as the DataBase pupUpDelegate so the sequence can be cut
 * short, and both exit paths clear that delegate before the same handoff. CameraPosSetting must
 * run before the slides, because it sets their targets from the screen's aspect ratio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ListIntroManager : MonoBehaviour
{
	public GameObject globalFadeInObj;
	public RectTransform bgObj;
	public Image fadeImg;
	public Image witchImg;
	public Sprite[] witchSprSet;
    private float leftPos;
    private float rightPos;
	private float startPos = -380f;


	private void Start()
	{
		Singleton<DataBase>.GetInstance.pupUpDelegate = SkipIntroBtn;
		StartCoroutine(IntroAniStart());
	}

	/// <summary>
	/// Uses witchSprSet indices 0 to 8, so the array needs at least nine sprites. Each sprite stays
	/// shown for the WaitForSeconds that follows it.
	/// </summary>
	private IEnumerator IntroAniStart()
    {
        // Has to come first, because leftPos and rightPos stay 0 until this runs and the slides
        // below read them.
        CameraPosSetting();
		fadeImg.DOFade(0f, 0.5f);
		witchImg.sprite = witchSprSet[0];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[1];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[0];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[1];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[0];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[1];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[0];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[1];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[0];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[2];
		yield return new WaitForSeconds(1.2f);

		witchImg.sprite = witchSprSet[3];
		yield return new WaitForSeconds(1.2f);
		witchImg.sprite = witchSprSet[4];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[3];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[4];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[3];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[4];
        yield return new WaitForSeconds(1.2f);

		witchImg.sprite = witchSprSet[6];
		yield return new WaitForSeconds(1f);
		witchImg.sprite = witchSprSet[5];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[6];
		yield return new WaitForSeconds(0.2f);

		witchImg.sprite = witchSprSet[5];
		yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[6];
		yield return new WaitForSeconds(0.2f);
    
        // Slides to leftPos in 0.7 s, then after a 0.7 s delay slides back to startPos in 0.7 s,
        // 2.1 s in all. The 2.5 s wait leaves the background back at -380 before the next sprites.
        bgObj.DOAnchorPosX(leftPos, 0.7f).SetEase(Ease.Linear).OnComplete(() => { bgObj.DOAnchorPosX(startPos, 0.7f).SetEase(Ease.Linear).SetDelay(0.7f); });
		yield return new WaitForSeconds(2.5f);

        witchImg.sprite = witchSprSet[7];
        yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[8];
        yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[7];
        yield return new WaitForSeconds(0.2f);
		witchImg.sprite = witchSprSet[8];
        yield return new WaitForSeconds(0.2f);


		bgObj.DOAnchorPosX(rightPos, 0.7f).SetEase(Ease.Linear).OnComplete(() => { bgObj.DOAnchorPosX(startPos, 0.7f).SetEase(Ease.Linear).SetDelay(0.7f); });
		yield return new WaitForSeconds(2.5f);

		witchImg.sprite = witchSprSet[4];
		yield return new WaitForSeconds(1f);
		witchImg.sprite = witchSprSet[3];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[4];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[3];
		yield return new WaitForSeconds(0.1f);
		witchImg.sprite = witchSprSet[4];



		// Fades the cover back to opaque over 1 s and waits for it, so the handoff happens behind
		// a covered screen.
		fadeImg.DOFade(1f, 1f);
		yield return new WaitForSeconds(1f);
		Singleton<DataBase>.GetInstance.pupUpDelegate = null;
		globalFadeInObj.SetActive(true);
		this.gameObject.SetActive(false);
	}

	public void SkipIntroBtn()
	{
		Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
		Singleton<DataBase>.GetInstance.pupUpDelegate = null;
		globalFadeInObj.SetActive(true);
		// Deactivating this GameObject also stops IntroAniStart, since Unity halts coroutines on
		// an object that goes inactive.
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Picks symmetric slide targets from height / width. For 1920x1080 the ratio is 0.5625, under
    /// 0.615, giving ±580. For 1024x768 it is 0.75, so it falls to the last branch, ±730, as does
    /// any portrait screen.
    /// </summary>
    private void CameraPosSetting()
    {
        float width = Screen.width;
        float height = Screen.height;
        if (height / width < 0.615f) //2:1 갤럭시수준
        {
            leftPos = 580f;
            rightPos = -580f;
        }
        else if (height / width < 0.6566667f) // 1.85:1 아이폰8플러스
        {
			leftPos = 640f;
			rightPos = -640f;
        }
        else if (height / width < 0.74f) //16:10,5:3 아이폰
        {
			leftPos = 670f; 
			rightPos = -670f;
        }
        else // 4:3
        {
			leftPos = 730f;
			rightPos = -730f;
        }
    }
}
