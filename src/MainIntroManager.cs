/*
 * Steps through the panels in aniObjSet one at a time, advancing on a click or after a 1.5 s
 * timer; both paths share the introFlowNum counter. IntroAniNextStart winds down the previous
 * panel and tweens in the current one, and NextIntroGo schedules the automatic advance. Once a
 * click moves the counter past the last panel, the screen fades to opaque once. Then the object
 * clears the DataBase delegate, calls AdmobOn and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class MainIntroManager : MonoBehaviour
{
    public RectTransform[] aniObjSet;
    public Image fadeImg;
    public GameObject loadingObj;
    private Coroutine introRoutine;
    private int introFlowNum;
    private bool endIntro;

	// Use this for initialization
	void Start ()
    {
        fadeImg.DOFade(0f, 0.5f);
        IntroAniNextStart(introFlowNum);        
	}

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
			// The timer also increments this counter. With three panels, the timer on the last one
			// leaves it at 3, and the next click makes it 4, which starts the fade.
			introFlowNum++;
            if (introRoutine != null)
            {
                StopCoroutine(introRoutine);
				introRoutine = null;
            }
			if (introFlowNum < aniObjSet.Length)
			{
				IntroAniNextStart(introFlowNum);
            }
			else if (introFlowNum >= aniObjSet.Length && !endIntro)
			{
                // Set before the 1 s fade, so extra clicks during it start no second fade.
                endIntro = true;
                fadeImg.DOFade(1f, 1f).OnComplete(
					() => 
                    {
                        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
                        GPGSMng.GetInstance.AdmobOn();
                        this.gameObject.SetActive(false);
                    });
			}
        }
	}

	/// <summary>
	/// Expects flowNum below aniObjSet.Length. For flowNum above 0, the previous panel's child 0
	/// must carry a UISpriteAnimation, which is stopped and disabled before the panel's tween is
	/// killed and it is snapped to zero.
	/// </summary>
	private void IntroAniNextStart(int flowNum)
    {
        if (flowNum > 0)
        {
			aniObjSet[flowNum - 1].GetChild(0).gameObject.GetComponent<UISpriteAnimation>().StopAllCoroutines();
			aniObjSet[flowNum - 1].GetChild(0).gameObject.GetComponent<UISpriteAnimation>().enabled = false;
			aniObjSet[flowNum - 1].DOKill();
			aniObjSet[flowNum - 1].anchoredPosition = new Vector3(0, 0, 0);

        }
        
		aniObjSet[flowNum].gameObject.SetActive(true);
		aniObjSet[flowNum].DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutSine);
        introRoutine = StartCoroutine(NextIntroGo());
    }

    private IEnumerator NextIntroGo()
    {
        // Waits two frames before calling AdmobOff and starting the 1.5 s auto-advance. A click in
        // the meantime stops this coroutine through introRoutine.
        yield return null;
        yield return null;
        GPGSMng.GetInstance.AdmobOff();
		yield return new WaitForSeconds(1.5f);
		introFlowNum++;
		if (introFlowNum < aniObjSet.Length)
		{
			IntroAniNextStart(introFlowNum);
		}
    }

    public void SkipIntroBtn()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        GPGSMng.GetInstance.AdmobOn();
        this.gameObject.SetActive(false);
    }
}
