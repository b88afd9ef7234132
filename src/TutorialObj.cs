/*
 * Shows an animated gesture hint over the game panel that first teaches zooming and, once the
 * board is zoomed in, teaches dragging. Two coroutine loops run side by side. myRoutine plays the
 * zoom or move animation on repeat, while ChangeTutorial polls the board, swaps myRoutine between
 * the two animations, and closes the hint once the board is moved. Each loop restarts itself at
 * its end and stores the new coroutine, so the current cycle can be stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialObj : MonoBehaviour
{
    public GameObject gamePanel;
	public GameObject gameBoard;
	public GameManager gameManager;
    public RectTransform objSet;
    public Vector2 movePos;

	public Image handImg;
	public Sprite zoomOutHand;
	public Sprite zoomInHand;
	public Image zoomOutImg1;
	public Image zoomOutImg2;
	public Image zoomInImg1;
	public Image zoomInImg2;
	public Image movePointerImg;
	public Image zoomText;
	public Image moveText;

    private Coroutine myRoutine;
    private Coroutine changeTutorialRoutine;

    private int tutorialNum;

	private void OnEnable()
	{
        // Pops the hint in from zero scale to full size over 1 s with an overshoot.
        gameObject.transform.localScale = new Vector3(0, 0, 0);
		gameObject.transform.DOScale(new Vector3(1,1,1), 1f).SetEase(Ease.OutBack);
        myRoutine = StartCoroutine(ZoomTutorialStart());
		changeTutorialRoutine = StartCoroutine(ChangeTutorial());
	}

	/// <summary>
	/// State 0 is the zoom hint and state 1 the move hint. A board scale above 1.05 switches to
	/// move, and only a scale of 1.01 or less returns to zoom, so values in between keep the
	/// current hint. Each pass also places the hint over the game panel's screen position and hides
	/// it when the controller type is not TOUCH.
	/// </summary>
	private IEnumerator ChangeTutorial()
    {
        yield return null;
		this.gameObject.transform.position = Camera.main.WorldToScreenPoint(gamePanel.transform.position);
        if (gameManager.controllerType != GameManager.CONTROLLERTYPE.TOUCH)
        {
            this.gameObject.SetActive(false);
        }
        if (tutorialNum == 0)
        {
			if (gameBoard.transform.localScale.x > 1.05f)
            {
                tutorialNum = 1;
                if (myRoutine != null)
                {
                    StopCoroutine(myRoutine);
                }
                myRoutine = null;
                myRoutine = StartCoroutine(MoveTutorialStart());
                yield return new WaitForSeconds(3f);
                // The baseline is sampled only after the 3 s wait, and later passes compare the
                // board against it.
                movePos = gameBoard.transform.localPosition;
            }
		}
		else if (tutorialNum == 1)
        {
            Vector3 movePosRes = gameBoard.transform.localPosition;
            // Moving more than 0.05 from the baseline on either axis ends the tutorial. For
            // example, a baseline of (0, 0) and a position of (0.07, 0) closes it.
            if(movePosRes.x > movePos.x + 0.05f || movePosRes.x < movePos.x - 0.05f
               || movePosRes.y > movePos.y + 0.05f || movePosRes.y < movePos.y - 0.05f)
            {
                this.StopAllCoroutines();
                TutorialClose();
                yield break;
            }
            if (gameBoard.transform.localScale.x <= 1.01f)
            {
                tutorialNum = 0;
                if (myRoutine != null)
                {
                    StopCoroutine(myRoutine);
                }
                myRoutine = null;
                myRoutine = StartCoroutine(ZoomTutorialStart());
            }
        }	
        // Polling carries on only while the object is active.
        if (this.gameObject.activeSelf)
        {
            changeTutorialRoutine = null;
            changeTutorialRoutine = StartCoroutine(ChangeTutorial());
        }
    }

    /// <summary>
    /// Fades each child Image or Text to transparent white over 0.5 s. Deactivation happens when an
    /// Image fade finishes, so closing relies on at least one Image child.
    /// </summary>
    private void TutorialClose()
    {
        for (int i = 0; i < objSet.transform.childCount; i++)
		{
			Image spImg = objSet.transform.GetChild(i).GetComponent<Image>();
			Text textImg = objSet.transform.GetChild(i).GetComponent<Text>();
			if (spImg != null)
			{
				spImg.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() => { this.gameObject.SetActive(false); });
			}
			else if (textImg != null)
			{
				textImg.DOColor(new Color(1, 1, 1, 0), 0.5f);
			}
		}
    }

	/// <summary>
	/// One cycle lasts 3.6 s. The hand and zoom-out marks appear in 0.5 s steps, then objSet slides
	/// toward (-80, 80) over 2 s and snaps back before the loop restarts.
	/// </summary>
	private IEnumerator MoveTutorialStart()
	{
		handImg.enabled = true;
		handImg.sprite = zoomOutHand;
		zoomOutImg1.enabled = false;
		zoomOutImg2.enabled = false;
		zoomInImg1.enabled = false;
		zoomInImg2.enabled = false;
		movePointerImg.enabled = false;
		zoomText.enabled = false;
		moveText.enabled = false;

		yield return new WaitForSeconds(0.5f);
        zoomOutImg1.enabled = true;
		zoomOutImg2.enabled = false;
		zoomInImg1.enabled = false;
        zoomInImg2.enabled = false;
		yield return new WaitForSeconds(0.5f);
		zoomOutImg2.enabled = true;
		yield return new WaitForSeconds(0.5f);

		moveText.enabled = true;
		movePointerImg.enabled = true;
		objSet.DOLocalMove(new Vector2(-80, 80), 2f);
		yield return new WaitForSeconds(2.1f);
		objSet.DOKill();
		objSet.anchoredPosition = new Vector2(0, 0);

        myRoutine = null;
		myRoutine = StartCoroutine(MoveTutorialStart());
	}

    /// <summary>
    /// One cycle lasts 2.5 s. Three 0.5 s steps show the zoom-out hand and marks, then the zoom-in
    /// hand, marks and text hold for 1 s.
    /// </summary>
    private IEnumerator ZoomTutorialStart()
	{
		handImg.enabled = true;
        handImg.sprite = zoomOutHand;
		zoomOutImg1.enabled = false;
		zoomOutImg2.enabled = false;
		zoomInImg1.enabled = false;
		zoomInImg2.enabled = false;
		movePointerImg.enabled = false;
		zoomText.enabled = false;
		moveText.enabled = false;

		yield return new WaitForSeconds(0.5f);
		zoomOutImg1.enabled = true;
		zoomOutImg2.enabled = false;
		zoomInImg1.enabled = false;
        zoomInImg2.enabled = false;
		yield return new WaitForSeconds(0.5f);
		zoomOutImg2.enabled = true;
		yield return new WaitForSeconds(0.5f);

		handImg.sprite = zoomInHand;
        zoomOutImg1.enabled = false;
        zoomOutImg2.enabled = false;
		zoomInImg1.enabled = true;
		zoomInImg2.enabled = true;
		zoomText.enabled = true;
		yield return new WaitForSeconds(1f);

        myRoutine = null;
        myRoutine = StartCoroutine(ZoomTutorialStart());
    }
}
