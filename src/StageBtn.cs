using UnityEngine;
using UnityEngine.UI;

using DG;
using DG.Tweening;

// 스테이지 버튼
public class StageBtn : MonoBehaviour
{
	public int stageNum;						// 현재 스테이지 번호
	public ListManager listManager;             // 버튼 리스트 매니저

	public GameObject nameBoard;				// 이름 판
	public Text imageName;						// 이미지 이름
	public Image btnImg;						// 버튼 이미지				-> btnImg 알파 0.0F
	public Image saveImg;						// 세이브 이미지
	public Image clrImg;                        // 색깔 이미지				-> clrImg 알파 1.0F

	/// <summary>
	/// Looked up by key in BtnSetting; a key missing from mapData throws there.
	/// </summary>
	public DataBase.MapData mapData;			// 맵 데이터                // 픽셀정보
	private string mapKey;                      // 스테이지 키
	
	// 버튼 초기화 세팅
	public void BtnSetting(string key)
	{
		// 버튼 이미지 알파값 초기화 -> 지우기 쉽도록
		this.gameObject.GetComponent<Image>().color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

		// 클리어 이미지의 크기 초기화 -> 지우기 쉽도록
		clrImg.rectTransform.sizeDelta = new Vector2(55.0F, 55.0F);

		// 맵 데이터 가져오기
		mapData = Singleton<DataBase>.GetInstance.mapData[key];
		// Kept so OnClick can hand the same stage key to the game scene.
		mapKey = key;

		// 오픈 돼 있는 버튼의 경우
		if (PlayerPrefs.HasKey(key) == true)
		{
			// 이름 판 활성화
			nameBoard.SetActive(true);

			// 터치 스테이지 버튼 세팅
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				imageName.text = mapData.name_kr;
			}

			else if (Application.systemLanguage == SystemLanguage.Japanese)
			{
				imageName.text = mapData.name_ja;
			}

			else
			{
				imageName.text = mapData.name;
			}
			saveImg.enabled = false;
			btnImg.enabled = true;
            // The button image stays enabled but fully transparent, so the revealed picture below
            // shows through.
            btnImg.color = new Color(0.0F, 0.0F, 0.0F, 0.0F);

            clrImg.enabled = true;

			int atlasHeight = Singleton<DataBase>.GetInstance.normalMapAtlas.height;			// 현재 아틀라스 높이
			// The atlas rect is measured from the top, but Sprite.Create counts y from the bottom,
			// so y is flipped: with a 1024 atlas, yPos 100 and height 50, the rect starts at y
			// 874.
			Rect dst = new Rect(new Vector2(mapData.xPos, atlasHeight - mapData.yPos - mapData.height), new Vector2(mapData.width, mapData.height));

			// A new sprite is built on every call to BtnSetting for an opened stage.
			clrImg.sprite = Sprite.Create(Singleton<DataBase>.GetInstance.normalMapAtlas, dst, new Vector2(0.5F, 0.5F), 1.0F);
		}

		// 오픈 돼 있지 않은 버튼의 경우
		else
		{
			// Locked stages still show the name board, only with empty text.
			imageName.text = string.Empty;
			nameBoard.SetActive(true);

			// 세이브 키 값의 검색
			string saveKey = "Save_" + key;

			// 세이브 상태라면...
			if (PlayerPrefs.HasKey(saveKey))
			{
				saveImg.enabled = true;
			}

			else
			{
				saveImg.enabled = false;
			}
			btnImg.enabled = true;
			btnImg.color = new Color(1.0F, 1.0F, 1.0F, 1.0F);

			clrImg.enabled = false;
		}
	}

	// 클리어 이벤트
	public void ClearEvent()
	{
		// 1) 이미지 텍스트 날리기 이벤트 추가 (0.5초)
		string curText = imageName.text;											// (이전 정보 백업
		// The name is cleared first so DOText can type it back in over 0.5 seconds.
		imageName.text = string.Empty;

		imageName.DOText(curText, 0.5F);

		// 2) 이펙트 - 픽셀 효과 이벤트 추가 (0.5초)
		clrImg.gameObject.transform.localScale = Vector3.zero;
		clrImg.gameObject.transform.DOScale(1.0F, 0.5F).SetEase(Ease.OutBack);

		// The effect is placed at the picture's world position, which stays the same while the
		// scale tweens from zero.
		listManager.newPicrossEftScr.PlayGetNewPicrossEft(clrImg.gameObject.transform.position);
	}

	// 버튼 클릭 이벤트 메소드
	public void OnClick()
	{
		Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
		// The stage fields are set before the scene change so the game scene can read them; the
		// zone always starts at 0.
		Singleton<DataBase>.GetInstance.curStageNum = stageNum;
		Singleton<DataBase>.GetInstance.curStage = mapKey;      

		Singleton<DataBase>.GetInstance.curStageData = mapData;
		Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;

		listManager.GoGameScene();
	}
}
