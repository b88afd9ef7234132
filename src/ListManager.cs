/*
 * Drives the chapter map screen. On start it reads the current chapter from the shared DataBase
 * singleton and progress keys from PlayerPrefs, shows the matching stage panel, and marks each
 * part button as cleared, next to play or locked. Chapters 0 to 3 use NormalChapterInfo parts
 * opened through a stage popup; 8 to 11 use BigmapChapterInfo parts with one stage key each; 4 to
 * 7 show nothing here. After a clear, the check methods store a one-time "_Clr" key and register
 * an event method as the popup's or panel's clear callback, which animates the character to the
 * next part. DataBase.curPartNum carries the selected part between these steps and is read again
 * when the screen starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using DG.Tweening;

public class ListManager : MonoBehaviour
{


	public UnityEngine.EventSystems.EventSystem eventSystem;	

	public CharacterMove myCharacter;

	public SealEventPanel sealEventPanel;

	/// <summary>
	/// Indexed by chapter number: PanelSelect activates only the entry equal to the current chapter
	/// and skips null slots.
	/// </summary>
	public GameObject[] stagePanelSet;

	public GameObject ratePupupObj;

	int normalStageMaxNum = 70;

	public GameObject getNewItemPanel;


	public GameObject bigMapStagePanel;
	public BigMapStageSetting bigMapStageSetting;

	public NormalStagePopup normalStagePopup;

	public GameObject storyBookBtnObj;
	public GameObject StoryBookObj;

	public GameObject noTouchPanel;


	public GetNewPicrossEft newPicrossEftScr;
	public ClearBoxEvent[] clearBoxEventSet;

	/// <summary>
	/// Parallel to DataBase.SealedMonsterGetMapCode and sealMonsterEventSet: index i of each refers
	/// to the same monster, so both arrays must be at least as long as the map code array.
	/// </summary>
	public RectTransform[] bigmapMonsterHeadImgSet;
	public RectTransform monsterHeadGoalRect;
	public SealMonsterEvent[] sealMonsterEventSet;

	public Sprite[] bigmapEndingSprSet;

	public GameObject endingPanel;


	public GameObject touchObj;


	/// <summary>
	/// Runs as a coroutine so it can wait frames; if DataBase is not ready yet it waits one frame
	/// before going on.
	/// </summary>
	IEnumerator Start () 
	{
		if(DataBase.GetInstance == null)
		{
			yield return null;
		}

		// Half a centimetre in pixels: dpi / 2.54 gives pixels per centimetre, e.g. 320 dpi gives
		// 125.98, halved to 62.99 and truncated to 62.
		eventSystem.pixelDragThreshold = (int)(0.5f * Screen.dpi / 2.54f);
		DataBase.GetInstance.returnMain = true;
		PanelSelect();

		yield return null;

		DataBase.GetInstance.curUiObj = this.gameObject;
		GPGSMng.GetInstance.AdmobOn();
		yield return null;
		SoundManager.GetInstance.playBGM(SoundManager.GetInstance.bgm_List);

		// The rate popup appears only at exactly 13 or 151 clears, and only while RatePopupOn is
		// 0, which GetInt also returns when the key was never saved.
		int clearCount = PlayerPrefs.GetInt("ClearCount");
		if(clearCount == 13 || clearCount == 151)
		{
			if(PlayerPrefs.GetInt("RatePopupOn")==0)
			{
				ratePupupObj.SetActive(true);
			}
		}
	}






	/// <summary>
	/// Handles the Android back key. It is ignored while the no-touch, ending or new item panel is
	/// active. A pending popup delegate runs once and is cleared; otherwise it acts like the
	/// on-screen back button.
	/// </summary>
	void Update () 
	{
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			if(!noTouchPanel.activeSelf && !endingPanel.activeSelf && !getNewItemPanel.activeSelf)
			{
				if(DataBase.GetInstance.pupUpDelegate != null)
				{					
					DataBase.GetInstance.pupUpDelegate();
					DataBase.GetInstance.pupUpDelegate = null;
				}
				else
				{
					backBtnClick();
				}
			}			
		}
	}



	/// <summary>
	/// A monster counts as collected when its map code exists as a PlayerPrefs key; its head is
	/// hidden and its seal event set to the dead state, while the rest are set alive.
	/// </summary>
	void GetMonsterCheck()
	{
		for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
		{
			if(PlayerPrefs.HasKey(DataBase.GetInstance.SealedMonsterGetMapCode[i]))
			{
				bigmapMonsterHeadImgSet[i].gameObject.SetActive(false);
				sealMonsterEventSet[i].dieSetting();
			}
			else
			{
				sealMonsterEventSet[i].liveSetting();
			}
		}
	}

	/// <summary>
	/// Chooses the layout from DataBase.curChapter: below 4 the normal map, 8 to 11 the big map, 4
	/// to 7 nothing. NoTouchPanelOn calls this again after advancing the chapter.
	/// </summary>
	void PanelSelect()
	{

		GetMonsterCheck();

		int m_curChapter = DataBase.GetInstance.curChapter;



		// 튜토리얼 알림표
		int firstStart = PlayerPrefs.GetInt("FirstStart");
		// Values up to 3 mean the hint was not handled yet; writing 4 makes this block run once,
		// even when the chapter is not 0 and no hint is shown.
		if(firstStart <= 3)
		{
			// 튜토리얼 알림표
			if(m_curChapter == 0)
			{
				touchObj.SetActive(true);
				// Killing the running tween before zeroing the scale makes a repeated call restart
				// the pop-in instead of stacking tweens.
				touchObj.transform.DOKill();
				touchObj.transform.localScale = Vector3.zero;
				touchObj.transform.DOScale(0.7f, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
			}
		
			PlayerPrefs.SetInt("FirstStart", 4);
		}





		// normalMap
		if(m_curChapter < 4)
		{
			for(int i = 0; i < stagePanelSet.Length; ++i)
			{
				if(stagePanelSet[i] != null)
					stagePanelSet[i].SetActive(i==m_curChapter ? true:false);
			}

			NormalMapSettingStart(m_curChapter);

			storyBookBtnObj.SetActive(false);
		}
		// bigMap
		else if(m_curChapter < 8)
		{
		}
		else if(m_curChapter < 12)
		{			
			for(int i = 0; i < stagePanelSet.Length; ++i)
			{
				if(stagePanelSet[i] != null)
					stagePanelSet[i].SetActive(i==m_curChapter ? true:false);
			}

			BigMapSettingStart(m_curChapter);

			storyBookBtnObj.SetActive(true);

			// Reopens the stage panel for DataBase.curStage only when curStageNum and
			// bigMapZoneNum are both nonzero; NoTouchPanelOn sets curStageNum to 0, so a chapter
			// change lands on the plain map and posts achievements instead.
			if(DataBase.GetInstance.curStageNum != 0)
			{
				if(DataBase.GetInstance.bigMapZoneNum != 0)
				{
					bigMapStagePanel.SetActive(true);

					bigMapStageSetting.BigMapSettingStart(DataBase.GetInstance.curStage);
					bigMapStageSetting.OptionObjScaleSet(0);
				}
			}
			else
			{
				AchievementsCheck();
			}
		}
	}



	/// <summary>
	/// Chapter 8 uses the easy set, 9 the normal set, 10 and 11 the hard set.
	/// </summary>
	void BigMapSettingStart(int curNum)
	{
		if(curNum < 8 || curNum > 11)
		{
			return;
		}


		if(curNum == 8)
		{
			curBigmapChapterInfo = easyBigmapChapterInfoSet;
		}
		else if(curNum == 9)
		{
			curBigmapChapterInfo = normalBigmapChapterInfoSet;
		}
		else
		{
			curBigmapChapterInfo = hardBigmapChapterInfoSet;
		}

		int idx = -1;

		// IsPartClearSetting runs for every part because it is evaluated before the && test. idx
		// becomes the first uncleared part, and later parts receive that idx instead of -1 and are
		// shown locked. Example: parts 0 and 1 cleared, 2 not: idx is 2 and parts 3 onward are
		// locked.
		for(int i = 0; i < curBigmapChapterInfo.Length; ++i)
		{
			if(!curBigmapChapterInfo[i].IsPartClearSetting(i, idx) && idx == -1)
			{
				idx = i;
			}
		}

		if(idx != -1)
		{
			DataBase.GetInstance.curPartNum =  idx;
		}
		else
		{
			// With every part cleared, the character rests on the last part.
			DataBase.GetInstance.curPartNum =  curBigmapChapterInfo.Length - 1;
		}

		myCharacter.CharacterPositionSetting(curBigmapChapterInfo[DataBase.GetInstance.curPartNum].myBtn.gameObject.transform.position, curBigmapChapterInfo[DataBase.GetInstance.curPartNum].characterPos);


		// RemoveAllListeners keeps repeated setups from stacking handlers. This handler reads
		// DataBase.curPartNum at click time, not at setup time.
		myCharacter.GetComponent<Button>().onClick.RemoveAllListeners();
		myCharacter.GetComponent<Button>().onClick.AddListener(()=> { bigMapStageSetting.ShowBigMapPanelByCharacter(curBigmapChapterInfo[DataBase.GetInstance.curPartNum].stageKey, curBigmapChapterInfo[DataBase.GetInstance.curPartNum].myBtn.GetComponent<RectTransform>()); } );
	}


	/// <summary>
	/// Chapter 0 uses the easy set, 1 the normal set, 2 and 3 the hard set.
	/// </summary>
	void NormalMapSettingStart(int curNum)
	{
		if(curNum > 3)
		{
			return;
		}


		if(curNum == 0)
		{
			curNormalChapterInfo = easyChapterInfoSet;
		}
		else if(curNum == 1)
		{
			curNormalChapterInfo = normalChapterInfoSet;
		}
		else
		{
			curNormalChapterInfo = hardChapterInfoSet;
		}

		int idx = -1;

		for(int i = 0; i < curNormalChapterInfo.Length; ++i)
		{
			// Same scan as the big map. The first uncleared part gets the not-cleared state and
			// later ones are locked. NormalPopupOn is bound as each button's click action.
			if(!curNormalChapterInfo[i].IsPartClearSetting(i, NormalPopupOn, idx) && idx == -1)
			{
				idx = i;
			}
		}



		// curPartNum still holds its value from before this scan. When it is not -1, the popup for
		// that part is reopened. This must happen before curPartNum is overwritten below.
		if(DataBase.GetInstance.curPartNum != -1) 
		{
			normalStagePopup.ShowNormalStagePopup(curNormalChapterInfo[DataBase.GetInstance.curPartNum], true);

			if(idx == -1)
			{
				// The key is built as chapter + "_Clr", e.g. "2_Clr". It is stored once, so
				// NormalChapterClearEvent fires only the first time the whole chapter is seen
				// cleared.
				string key = DataBase.GetInstance.curChapter + "_Clr";
				if(!PlayerPrefs.HasKey(key))
				{
					PlayerPrefs.SetInt(key, 1);
					NormalChapterClearEvent(DataBase.GetInstance.curChapter);
				}
			}
		}
		else
		{
			AchievementsCheck();
		}




		if(idx != -1)
		{
			DataBase.GetInstance.curPartNum = idx;
		}
		else
		{
			DataBase.GetInstance.curPartNum = curNormalChapterInfo.Length - 1;
		}

		myCharacter.CharacterPositionSetting(curNormalChapterInfo[DataBase.GetInstance.curPartNum].myBtn.gameObject.transform.position, curNormalChapterInfo[DataBase.GetInstance.curPartNum].characterPos);



		// Copied into a local so the click handler opens the part chosen now, whatever curPartNum
		// later becomes.
		int currentPartNum = DataBase.GetInstance.curPartNum;
		myCharacter.GetComponent<Button>().onClick.RemoveAllListeners();
		myCharacter.GetComponent<Button>().onClick.AddListener(()=> {	NormalPopupOn(currentPartNum); } );

		// Runs after curPartNum points at the new frontier part, so it can detect the part just
		// finished.
		NormalPartClearCheck(DataBase.GetInstance.curPartNum);
	}



	/// <summary>
	/// Re-evaluates big map progress with the same scan. Chapter 8 uses the easy set, 9 the normal
	/// set, and any other value the hard set. idx 0 means nothing is cleared, so there is nothing
	/// to animate.
	/// </summary>
	public void BigMapPartClearCheck(int curChapterNum)
	{
		if(curChapterNum == 8)
		{
			curBigmapChapterInfo = easyBigmapChapterInfoSet;
		}
		else if(curChapterNum == 9)
		{
			curBigmapChapterInfo = normalBigmapChapterInfoSet;
		}
		else
		{
			curBigmapChapterInfo = hardBigmapChapterInfoSet;
		}

		int idx = -1;

		for(int i = 0; i < curBigmapChapterInfo.Length; ++i)
		{
			if(!curBigmapChapterInfo[i].IsPartClearSetting(i, idx) && idx == -1)
			{
				idx = i;
			}
		}

		if(idx == 0)
		{
			return;
		}



		if(idx == -1)
		{
			// All parts are cleared. The character goes to the last button with the previous
			// part's facing.
			DataBase.GetInstance.curPartNum = curBigmapChapterInfo.Length - 1;

			myCharacter.CharacterPositionSetting(curBigmapChapterInfo[DataBase.GetInstance.curPartNum].myBtn.gameObject.transform.position, curBigmapChapterInfo[DataBase.GetInstance.curPartNum - 1].characterPos);


			int _currentPartNum = DataBase.GetInstance.curPartNum;
			myCharacter.GetComponent<Button>().onClick.RemoveAllListeners();
			myCharacter.GetComponent<Button>().onClick.AddListener(()=> { bigMapStageSetting.ShowBigMapPanelByCharacter(curBigmapChapterInfo[_currentPartNum].stageKey,curBigmapChapterInfo[_currentPartNum].myBtn.GetComponent<RectTransform>()); } );



			string key = DataBase.GetInstance.curChapter + "_Clr";
			// Runs once per chapter: monsters tied to curStage are shown alive so
			// BigMapAllClearEvent can play their defeat.
			if(!PlayerPrefs.HasKey(key))
			{
				PlayerPrefs.SetInt(key, 1);

				for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
				{
					if(DataBase.GetInstance.SealedMonsterGetMapCode[i] == DataBase.GetInstance.curStage)
					{
						bigmapMonsterHeadImgSet[i].gameObject.SetActive(true);
						sealMonsterEventSet[i].liveSetting();
					}
				}

				bigMapStageSetting.partClearAction = BigMapAllClearEvent;


				if(Application.internetReachability != NetworkReachability.NotReachable)
				{
					GPGSMng.GetInstance.SaveToCloud();
				}
			}
		}
		else
		{
			// The character is parked on the previous part's button so BigMapClearMoveEvent can
			// move it on; e.g. idx 3 starts it at part 2 and later moves it to part 3.
			DataBase.GetInstance.curPartNum = idx;

			myCharacter.CharacterPositionSetting(curBigmapChapterInfo[DataBase.GetInstance.curPartNum - 1].myBtn.gameObject.transform.position, curBigmapChapterInfo[DataBase.GetInstance.curPartNum - 1].characterPos);

			int currentPartNum = DataBase.GetInstance.curPartNum;
			myCharacter.GetComponent<Button>().onClick.RemoveAllListeners();
			myCharacter.GetComponent<Button>().onClick.AddListener(()=> { bigMapStageSetting.ShowBigMapPanelByCharacter(curBigmapChapterInfo[currentPartNum].stageKey,curBigmapChapterInfo[currentPartNum].myBtn.GetComponent<RectTransform>()); } );


			// Heads of monsters whose map code equals curStage are shown alive again so the clear
			// event can play their die animation.
			for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
			{
				if(DataBase.GetInstance.SealedMonsterGetMapCode[i] == DataBase.GetInstance.curStage)
				{
					bigmapMonsterHeadImgSet[i].gameObject.SetActive(true);
					sealMonsterEventSet[i].liveSetting();
				}
			}

			bigMapStageSetting.partClearAction = BigMapPartClearEvent;


			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				GPGSMng.GetInstance.SaveToCloud();
			}
		}
	}


	/// <summary>
	/// Plays the die event of each monster tied to curStage. The seal panel opens with -1 and true
	/// only if at least one was found.
	/// </summary>
	public void BigMapAllClearEvent(int partNum)
	{
		List<RectTransform> sealedRectSet = new List<RectTransform>();

		for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
		{
			if(DataBase.GetInstance.SealedMonsterGetMapCode[i] == DataBase.GetInstance.curStage)
			{
				sealedRectSet.Add(bigmapMonsterHeadImgSet[i]);

				sealMonsterEventSet[i].DieEventPlay();
			}
		}

		if(sealedRectSet.Count != 0)
		{
			sealEventPanel.ShowSealEvent(sealedRectSet, -1, true);
		}
	}

	/// <summary>
	/// AllClearEndingCheck runs before the endingPanel test, so when the ending opens the chapter
	/// move is skipped. Only curPartNum 14 in chapters 8 and 9 starts a move, which hands over to
	/// NoTouchPanelOn.
	/// </summary>
	public void BigMapAllClearMoveEvent()
	{
		AchievementsCheck();
		AllClearEndingCheck();


		if(DataBase.GetInstance.curPartNum == 14)
		{
			if(!endingPanel.activeSelf)
			{
				if(DataBase.GetInstance.curChapter == 8)
				{
					myCharacter.StartBigMapChapter1ClearMove();
					NoTouchPanelOn();
				}
				else if(DataBase.GetInstance.curChapter == 9)
				{
					myCharacter.StartBigMapChapter2ClearMove();
					NoTouchPanelOn();
				}
			}
		}
	}

	/// <summary>
	/// Without a matching monster the character moves on at once; otherwise achievements are posted
	/// and partNum is handed to the seal panel.
	/// </summary>
	public void BigMapPartClearEvent(int partNum)
	{
		List<RectTransform> sealedRectSet = new List<RectTransform>();

		for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
		{
			if(DataBase.GetInstance.SealedMonsterGetMapCode[i] == DataBase.GetInstance.curStage)
			{
				sealedRectSet.Add(bigmapMonsterHeadImgSet[i]);

				sealMonsterEventSet[i].DieEventPlay();
			}
		}

		if(sealedRectSet.Count == 0)
			BigMapClearMoveEvent(partNum);
		else
		{
			AchievementsCheck();
			sealEventPanel.ShowSealEvent(sealedRectSet, partNum, false);
		}
	}

	/// <summary>
	/// partNum must be at least 1 because partNum - 1 indexes the array. Timeline: the character
	/// moves at once. After 0.5 s the previous button pops from zero with the new-picross effect at
	/// its position. After 1.5 s the target image fades to full alpha over 1 s, with a punch scale
	/// as the fade starts.
	/// </summary>
	public void BigMapClearMoveEvent(int partNum)
	{		
		int prevPartNum = partNum - 1;	



		Vector3[] movePos = new Vector3[1];

		movePos[0] = curBigmapChapterInfo[partNum].myBtn.transform.position;

		myCharacter.CharacterMoveNextStage(movePos, curBigmapChapterInfo[partNum].characterPos);


		RectTransform btnEventRect = curBigmapChapterInfo[prevPartNum].myBtn.GetComponent<RectTransform>();

		btnEventRect.DOKill();
		btnEventRect.localScale = Vector2.zero;
		btnEventRect.DOScale(1, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(() => newPicrossEftScr.PlayGetNewPicrossEft(btnEventRect.transform.position) );

		curBigmapChapterInfo[partNum].myBtn.GetComponent<Image>().DOKill();
		curBigmapChapterInfo[partNum].myBtn.GetComponent<Image>().DOFade(1, 1).SetDelay(1.5f).OnStart(() => curBigmapChapterInfo[partNum].myBtn.GetComponent<RectTransform>().DOPunchScale(new Vector3(0.3f,0.3f, 0), 0.5f, 10, 1));
	}









	/// <summary>
	/// Saves to the cloud when a network is reachable, closes the popup and opens the chapter's
	/// clear box. Chapters 0, 1 and 2 post achievements 01 to 03; chapter 3 only opens its box.
	/// </summary>
	void NormalChapterClearEvent(int curChapterNum)
	{	
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			GPGSMng.GetInstance.SaveToCloud();
		}

		normalStagePopup.CloseNormalStagePopup();

		clearBoxEventSet[curChapterNum].ClearBoxOpenEvent();

		// 박스맨 해금
		if(curChapterNum == 0)
		{
			GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_01");
		}
		// 슬라임 해금
		else if(curChapterNum == 1)
		{
			GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_02");
		}
		// 애벌레 해금
		else if(curChapterNum == 2)
		{
			GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_03");
		}
	}

	/// <summary>
	/// Part 0 has no previous part. The key is chapter_prev_Clr, e.g. chapter 1 part 3 gives
	/// "1_2_Clr". It is stored on first detection, so the transition plays once per part.
	/// </summary>
	void NormalPartClearCheck(int partNum)
	{
		if(partNum == 0)
		{
			return;
		}

		int prevPartNum = partNum - 1;	

		string key = DataBase.GetInstance.curChapter + "_" + prevPartNum + "_Clr";

		if(!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt(key, 1);

			// The character is parked on the finished part, and the new part's button is dimmed to
			// alpha 0.5 until NormalPartClearEvent fades it in.
			myCharacter.CharacterPositionSetting(curNormalChapterInfo[prevPartNum].myBtn.gameObject.transform.position, curNormalChapterInfo[prevPartNum].characterPos);

			curNormalChapterInfo[partNum].myBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);

			normalStagePopup.ClearEventAction = NormalPartClearEvent;

			normalStagePopup.nextBtnRect.DOKill();
			normalStagePopup.nextBtnRect.DOScale(1, 0.5f).SetDelay(1f).SetEase(Ease.OutBack);

			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				GPGSMng.GetInstance.SaveToCloud();
			}
		}
	}


	/// <summary>
	/// The character follows the target part's movePos waypoints. Timing matches
	/// BigMapClearMoveEvent, except the fade lasts 0.3 s.
	/// </summary>
	public void NormalPartClearEvent(int partNum)
	{		
		int prevPartNum = partNum - 1;	

		myCharacter.CharacterMoveNextStage(curNormalChapterInfo[partNum].movePos, curNormalChapterInfo[partNum].characterPos);






		RectTransform btnEventRect = curNormalChapterInfo[prevPartNum].myBtn.GetComponent<RectTransform>();

		btnEventRect.DOKill();
		btnEventRect.localScale = Vector2.zero;
		btnEventRect.DOScale(1, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(() => newPicrossEftScr.PlayGetNewPicrossEft(btnEventRect.transform.position) );

		curNormalChapterInfo[partNum].myBtn.GetComponent<Image>().DOKill();
		curNormalChapterInfo[partNum].myBtn.GetComponent<Image>().DOFade(1, 0.3f).SetDelay(1.5f).OnStart(() => curNormalChapterInfo[partNum].myBtn.GetComponent<RectTransform>().DOPunchScale(new Vector3(0.3f,0.3f, 0), 0.5f, 10, 1));
	}





	/// <summary>
	/// Blocks input with a panel fading in over 3 s. At full opacity it advances the chapter:
	/// curPartNum -1 and curStageNum 0 make PanelSelect show a fresh map without reopening a popup
	/// or panel. Then it fades out over 3 s and hides.
	/// </summary>
	public void NoTouchPanelOn()
	{
		noTouchPanel.SetActive(true);
		Image noTouchPanelImg = noTouchPanel.GetComponent<Image>();
		noTouchPanelImg.color = new Color(1,1,1,0);
		noTouchPanelImg.DOFade(1, 3).OnComplete(
			()=>
			{
				DataBase.GetInstance.curPartNum = -1; 
				DataBase.GetInstance.curStageNum = 0; 
				DataBase.GetInstance.curChapter++;
				PanelSelect();

				noTouchPanelImg.DOFade(0, 3).OnComplete(
					()=>
					{
						noTouchPanel.SetActive(false); 
					
					}
				);

			}
		);
	}







	public void OpenStoryBook()
	{
		StoryBookObj.SetActive(true);
	}

	public void BuyNoAdsItem()
	{
		Purchaser.GetInstance.NoAdsBuy();
	}

	/// <summary>
	/// Closes the topmost layer first: pending popup delegate, then big map stage panel, then
	/// normal stage popup. Only when none is open does it load Main, with curStageNum 1 and
	/// curPartNum -1.
	/// </summary>
	public void backBtnClick()
	{
		SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);

		if(DataBase.GetInstance.pupUpDelegate != null)
		{
			DataBase.GetInstance.pupUpDelegate ();
			DataBase.GetInstance.pupUpDelegate = null;
		}
		else if(bigMapStagePanel.activeSelf)
		{
			bigMapStageSetting.CloseBigMapPanel();
		}
		else if(normalStagePopup.gameObject.activeSelf)
		{
			normalStagePopup.CloseNormalStagePopup();
		}
		else
		{			
			DataBase.GetInstance.curStageNum = 1;
			DataBase.GetInstance.curPartNum = -1;
			SceneManager.LoadScene("Main");
		}
	}

	/// <summary>
	/// Recording the part in curPartNum lets NormalMapSettingStart reopen this popup when the
	/// screen starts again.
	/// </summary>
	public void NormalPopupOn(int partNum)
	{
		DataBase.GetInstance.curPartNum = partNum;

		normalStagePopup.ShowNormalStagePopup(curNormalChapterInfo[partNum], false);
	}

	public void GoGameScene()
	{
		// Clears the pending back-key handler before switching to the Game scene.
		DataBase.GetInstance.pupUpDelegate = null;
		SceneManager.LoadScene("Game");
	}




	/// <summary>
	/// Re-posts every earned achievement on each call. Chapter keys "0_Clr" to "2_Clr" map to
	/// achievements 01 to 03.
	/// </summary>
	void AchievementsCheck()
	{
		// 박스맨 1챕터 클리어
		// 슬라임 1챕터 클리어
		// 애벌레 1챕터 클리어
		for(int i = 0; i < 3; ++i)
		{
			string clearKey = i + "_Clr";

			if(PlayerPrefs.HasKey(clearKey))
			{
				if(i == 0)
				{
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_01");
				}
				else if(i == 1)
				{
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_02");
				}
				else if(i == 2)
				{
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_03");
				}
			}
		}

		//몬스터 수집
		for(int i = 0; i < DataBase.GetInstance.SealedMonsterGetMapCode.Length; i++)
		{
			// Sealed monster index to achievement: 0 gives 04, 1 or 2 give 05, 3 gives 06, 4 or 5
			// give 07, 6 gives 08, 7 gives 09, 8 or 9 give 10, 10 gives 11, 11 gives 12. Higher
			// indices post nothing.
			if(PlayerPrefs.HasKey(DataBase.GetInstance.SealedMonsterGetMapCode[i]))
			{
				if(i == 0)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_04");
				else if(i == 1 || i == 2)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_05");
				else if(i == 3)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_06");
				else if(i == 4 || i == 5)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_07");
				else if(i == 6)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_08");
				else if(i == 7)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_09");
				else if(i == 8 || i == 9)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_10");
				else if(i == 10)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_11");
				else if(i == 11)
					GPGSMng.GetInstance.PostAchievement("ACHIEVEMENT_ID_12");
			}
		}
	}










	void BigmapClearCheck(int num, string[] bigmapKeySet)
	{
		for(int i = 0; i < bigmapKeySet.Length; ++i)
		{
			if(!PlayerPrefs.HasKey(bigmapKeySet[i]))
			{
				return;
			}
		}



	}



	/// <summary>
	/// Requires chapter clear keys 0 to 2 and 8 to 10; chapters 3 and 11 are not checked. Saves to
	/// the cloud when a network is reachable, then shows the ending.
	/// </summary>
	public void AllClearEndingCheck()
	{
		for(int i = 0; i < 3; ++i)
		{
			string key = i + "_Clr";
			if(!PlayerPrefs.HasKey(key))
			{
				return;
			}
		}

		for(int i = 8; i < 11; ++i)
		{
			string key = i + "_Clr";
			if(!PlayerPrefs.HasKey(key))
			{
				return;
			}
		}

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			GPGSMng.GetInstance.SaveToCloud();
		}

		endingPanel.SetActive(true);
	}


	/// <summary>
	/// Inspector data for one part of a normal chapter: its button, walking path, localized
	/// description and stage keys.
	/// </summary>
	[System.Serializable]
	public class NormalChapterInfo
	{
		public enum CHARACTERPOS
		{
			Left = 0,
			Right,
			Up
		}
		public CHARACTERPOS characterPos;

		public NormalPopupOnBtn myBtn;
		public RectTransform[] movePosSet;
		[HideInInspector]
		public Vector3[] movePos;

		public Sprite chapterDiscImg;
		public string chapterDiscStr;
		public string chapterDiscStr_en;
		public string chapterDiscStr_ja;
		public string chapterDiscStr_ru;
		public string chapterDiscStr_es;
		public string chapterDiscStr_fr;
		public string chapterDiscStr_de;

		public string[] chapterStageSet;

		/// <summary>
		/// Binds the button's part number and click action, localizes the description, builds the
		/// walking path, and reports cleared only when every stage key is stored.
		/// </summary>
		public bool IsPartClearSetting(int partNum, System.Action<int> _onClickAction, int curPartNum)
		{			
			myBtn.MyPartNum = partNum;
			myBtn.onClickAction = _onClickAction;

			// Korean keeps the inspector value of chapterDiscStr; listed languages overwrite it,
			// and any other language falls back to English.
			if(Application.systemLanguage == SystemLanguage.Korean)
			{				
			}
			else if(Application.systemLanguage == SystemLanguage.Japanese)
			{				
				chapterDiscStr = chapterDiscStr_ja;
			}
			else if(Application.systemLanguage == SystemLanguage.French)
			{				
				chapterDiscStr = chapterDiscStr_fr;
			}
			else if(Application.systemLanguage == SystemLanguage.Spanish)
			{				
				chapterDiscStr = chapterDiscStr_es;
			}
			else if(Application.systemLanguage == SystemLanguage.German)
			{				
				chapterDiscStr = chapterDiscStr_de;
			}
			else if(Application.systemLanguage == SystemLanguage.Russian)
			{				
				chapterDiscStr = chapterDiscStr_ru;
			}
			else
			{				
				chapterDiscStr = chapterDiscStr_en;
			}

			if(movePosSet != null)
			{
				// Waypoint positions come first, then the button's own position as the final
				// point; e.g. 2 waypoints give 3 points ending on the button.
				movePos = new Vector3[movePosSet.Length + 1];

				for(int i = 0; i < movePosSet.Length; ++i)
				{
					movePos[i] = movePosSet[i].position;
				}
				movePos[movePosSet.Length] = myBtn.gameObject.GetComponent<RectTransform>().position;
			}
			else
			{
				movePos = new Vector3[1];
				movePos[0] = myBtn.gameObject.GetComponent<RectTransform>().position;
			}

			// Any missing stage key leaves the part uncleared. With curPartNum -1 it becomes the
			// next playable part; otherwise it is locked.
			for(int i = 0; i < chapterStageSet.Length; i++)
			{
				if(!PlayerPrefs.HasKey(chapterStageSet[i]))
				{
					if(curPartNum == -1)
					{
						myBtn.NotClearButtonSetting();
					}
					else
					{
						myBtn.NotUnlockButtonSetting();
					}
					return false;
				}
			}

			// A cleared part is set up with its first stage key.
			myBtn.ClearButtonSetting(chapterStageSet[0]);



			return true;
		}


	}


	/// <summary>
	/// Inspector data for one big map part, cleared by a single stage key.
	/// </summary>
	[System.Serializable]
	public class BigmapChapterInfo
	{
		public NormalChapterInfo.CHARACTERPOS characterPos;

		public BigStageBtn myBtn;
		public Sprite chapterDiscImg;
		public string stageKey;

		/// <summary>
		/// BtnSetting is always applied. An uncleared part is locked only when an earlier uncleared
		/// part was already found.
		/// </summary>
		public bool IsPartClearSetting(int newPartNum, int curPartNum)
		{
			myBtn.BtnSetting(stageKey, newPartNum);

			if(PlayerPrefs.HasKey(stageKey))
			{
				return true;
			}

			if(curPartNum != -1)
			{
				myBtn.NotUnlockSetting();
			}

			return false;
		}
	}

	/// <summary>
	/// Per-difficulty part lists; curNormalChapterInfo is chosen by NormalMapSettingStart and used
	/// by the popup and clear events.
	/// </summary>
	public NormalChapterInfo[] easyChapterInfoSet;
	public NormalChapterInfo[] normalChapterInfoSet;
	public NormalChapterInfo[] hardChapterInfoSet;
	[HideInInspector]
	public NormalChapterInfo[] curNormalChapterInfo;

	/// <summary>
	/// curBigmapChapterInfo is chosen by BigMapSettingStart or BigMapPartClearCheck and used by the
	/// move events.
	/// </summary>
	public BigmapChapterInfo[] easyBigmapChapterInfoSet;
	public BigmapChapterInfo[] normalBigmapChapterInfoSet;
	public BigmapChapterInfo[] hardBigmapChapterInfoSet;
	[HideInInspector]
	public BigmapChapterInfo[] curBigmapChapterInfo;
}
