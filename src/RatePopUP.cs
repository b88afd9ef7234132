using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.EventSystems;

using DG;
using DG.Tweening;

#if UNITY_IOS || UNITY_IPHONE
using UnityEngine.iOS;
#endif

using Stores;
using UnityEngine.Events;

public class RatePopUP : MonoBehaviour {
	public GameObject rateObj;                                          // 프리팹
	private RectTransform myTransform;                                  // 내 RectTransform

	// 버튼 목록
	public Button rateBtn;
	public Button nextTimeBtn;

	// 텍스트 이미지 및 배경
	public Image textImg;

	// 스프라이트 세트 목록
	public Sprite[] rateBtnSprSet;
	public Sprite[] nextTimeBtnSprSet;
	public Sprite[] textImgSprSet;

	// 현재 디바이스 언어 확인용
	private enum CountryCode
	{
		EN,
		JA,
		KR
	}

	// 초기 설정
	void Start()
	{
		// 버튼 이벤트 추가 전 우선 버튼 종류 지정
		Singleton<DataBase>.GetInstance.pupUpDelegate = () => { NextTimeBtn(); }; 
		// 글자 이미지 및 버튼 팝업 세트 고정
		if (Application.systemLanguage == SystemLanguage.Korean)
		{
			rateBtn.image.sprite = rateBtnSprSet[(int)CountryCode.KR];
			nextTimeBtn.image.sprite = nextTimeBtnSprSet[(int)CountryCode.KR];
			textImg.sprite = textImgSprSet[(int)CountryCode.KR];
		}

		else if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			rateBtn.image.sprite = rateBtnSprSet[(int)CountryCode.JA];
			nextTimeBtn.image.sprite = nextTimeBtnSprSet[(int)CountryCode.JA];
			textImg.sprite = textImgSprSet[(int)CountryCode.JA];
		}

		else
		{
			rateBtn.image.sprite = rateBtnSprSet[(int)CountryCode.EN];
			nextTimeBtn.image.sprite = nextTimeBtnSprSet[(int)CountryCode.EN];
			textImg.sprite = textImgSprSet[(int)CountryCode.EN];
		}

		rateBtn.image.SetNativeSize();
		nextTimeBtn.image.SetNativeSize();
		textImg.SetNativeSize();

		// 버튼 이벤트 연결
		if (nextTimeBtn != null)
		{
			nextTimeBtn.onClick.AddListener(() => { NextTimeBtn(); });
		}

		if (rateBtn != null)
		{
			rateBtn.onClick.AddListener(() => { GoRateBtn(); });
		}

		// 트랜스폼 변경 및 강제 팝업 이벤트 삽입 (스케일)
		myTransform = this.gameObject.GetComponent<RectTransform>();
		myTransform.localScale = new Vector2(0.0F, 0.0F);

		myTransform.DOScale(1.0F, 0.5F).SetDelay(0.5F).SetEase(Ease.OutBack);

		// 게임 카운팅
		int clearCount = PlayerPrefs.GetInt("ClearCount");
		clearCount++;
		PlayerPrefs.SetInt("ClearCount", clearCount);
	}

	// 레이트 버튼
	public void GoRateBtn()
	{
		PlayerPrefs.SetInt("RatePopupOn", 1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.alnodex.picrossmagic");

		// 강제 팝업 이벤트 삽입 (스케일)
		myTransform.DOScale(0.0F, 0.5F).SetEase(Ease.InBack).OnComplete(() => { rateObj.SetActive(false); });
	}

	// 다음엔 하기 버튼
	public void NextTimeBtn()
	{
		PlayerPrefs.SetInt("RatePopupOn", 0);

		// 강제 팝업 이벤트 삽입 (스케일)
		myTransform.DOScale(0.0F, 0.5F).SetEase(Ease.InBack).OnComplete(() => { 
			Singleton<DataBase>.GetInstance.pupUpDelegate = null;
			rateObj.SetActive(false); 
		});
	}
}
