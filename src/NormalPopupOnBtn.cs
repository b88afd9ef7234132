/*
 * Drives one part button on a chapter map. It forwards clicks with the button's part number and
 * switches the button between locked, uncleared and cleared looks. The cleared look cuts the
 * part's picture out of a shared atlas, using rectangle data that DataBase looks up by key.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalPopupOnBtn : MonoBehaviour {
    private Image myImg;
    private Button myBtn;
    private int myPartNum;
    public int MyPartNum { set { myPartNum = value; } }

    public System.Action<int> onClickAction;


    void Awake() {
        myImg = this.gameObject.GetComponent<Image>();
        myBtn = this.gameObject.GetComponent<Button>();

        // Removing all listeners first leaves OnClick as the only listener, even if others were
        // set in the editor.
        myBtn.onClick.RemoveAllListeners();
        myBtn.onClick.AddListener(() => { OnClick(); });
    }

    public void NotUnlockButtonSetting() {
        myImg.color = new Color(1, 1, 1, 0.4f);
        myBtn.interactable = false;
    }

    public void NotClearButtonSetting() {
        this.gameObject.transform.localScale = Vector3.one;
        myImg.color = Color.white;
        myBtn.interactable = true;
    }

    public void ClearButtonSetting(string mainKey) {
        if(myImg == null) {
            Debug.Log("버튼 이미지 초기화 실패");
            return;
        }

        DataBase.MapData mapData;
        // If the key is missing, the button is left as it was.
        if (Singleton<DataBase>.GetInstance.mapData.TryGetValue(mainKey, out mapData)) {
            myImg.color = Color.white;
            myBtn.interactable = true;

            int atlasHeight = Singleton<DataBase>.GetInstance.normalMapAtlas.height;
            // Here yPos counts from the top of the atlas, but texture rects start at the bottom.
            // With atlas height 1024, yPos 100 and height 50, the rect starts at y 874.
            Rect spriteRect = new Rect(new Vector2(mapData.xPos, atlasHeight - mapData.yPos - mapData.height), new Vector2(mapData.width, mapData.height));

            myImg.sprite = Sprite.Create(Singleton<DataBase>.GetInstance.normalMapAtlas, spriteRect, new Vector2(0.5f, 0.5f), 1f);

            // Chapter 0 uses 40 by 40 buttons and every other chapter uses 50 by 50.
            if(Singleton<DataBase>.GetInstance.curChapter == 0) {
                this.gameObject.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
            }
            else {
                this.gameObject.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            }
        }
    }

    public void OnClick() {
        if (onClickAction != null) {
            onClickAction(myPartNum);
        }
    }
}
