using UnityEngine;
using UnityEngine.UI;

using DG;
using DG.Tweening;
public class BookLock : MonoBehaviour
{
	public int targetChapter;				// 맨 윗줄이 0 2번째줄이 1
	public int myChapter;					// 내 책이 완결났는지
	public MainManager mainManager;

	public Image myImg;						// 내 이미지
	public Button myBtn;                    // 내 버튼
	public UISpriteAnimation sprAnimation;	// 스프라이트 애니메이션

	public Sprite lockImg;                  // 잠긴 이미지
	public Sprite lockTouchImg;             // 터치 시 잠긴 이미지
	public Sprite unlockImg;                // 잠금 해제된 이미지
	public Sprite unlockTouchImg;           // 잠금 해제된 이미지 터치 시

	public bool lockBtn;					// 잠금 여부

	// 초기화 (버튼 상황 로딩)
	void Start()
	{
		BookLockCheck();
	}

	// 버튼 상황 로딩
	public void BookLockCheckDelayStart()
	{
		// Runs the check 0.2 seconds later, likely after the chapter keys are saved.
		this.Invoke("BookLockCheck", 0.2f);
	}

	// 버튼 상황 로딩
	public void BookLockCheck()
	{
		// A book opens once the key for targetChapter, such as "2_Ch", exists; its value is never
		// read.
		if (!PlayerPrefs.HasKey(targetChapter.ToString() + "_Ch"))
		{
			lockBtn = true;
			myImg.sprite = lockImg;
			SpriteState spSt = myBtn.spriteState;
			spSt.pressedSprite = lockTouchImg;
			myBtn.spriteState = spSt;
		}

		else
		{
			lockBtn = false;
			myImg.sprite = unlockImg;
			SpriteState spSt = myBtn.spriteState;
			spSt.pressedSprite = unlockTouchImg;
			myBtn.spriteState = spSt;

			// An unlocked book whose own chapter key is not yet saved plays its sprite animation.
			if (!PlayerPrefs.HasKey(myChapter.ToString() + "_Ch"))
			{
				sprAnimation.enabled = true;
			}
		}
	}

	// 버튼을 습득했으나 이펙트를 보지 않은 경우, 클릭 시
	public void TouchBtn()
	{
		// Touching a locked book does nothing.
		if (lockBtn)
		{
		}

		else
		{
			mainManager.StartBtnClickEventQuick(myChapter);
		}
	}
}
