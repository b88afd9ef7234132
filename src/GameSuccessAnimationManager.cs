/*
 * Plays the stage-clear sequence as soon as the component starts. It first hides or offsets the
 * animated elements and builds the clue picture and caption, then fades, scales and slides them in
 * on a timed coroutine. With a GameManager assigned, the clue sprite is rebuilt from its colour
 * grid and the caption is its image name; otherwise a fixed caption is chosen by system language.
 * Looping tweens and coroutines keep running afterwards: pulsing bead glows, a two-frame character
 * flipbook and a cap that wobbles every few seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GameSuccessAnimationManager : MonoBehaviour {

    [HideInInspector] public Sprite clueImg;
    public string clueStr;

    public GameManager gameManager;
    public GameUImanager gameUIManager;

    public GameObject listBtn, nextBtn;
    public Image bgImg;
    public RectTransform panelObj;
    public Image clueImgObj;
    public Text clueTextObj;

    public Image characterImg;
    public Sprite[] characterSprSet;

    public RectTransform beadRect;
    public Image beadEftImg1, beadEftImg2;

    public Image clearTextImg;
    public RectTransform clearTextRect;

    public RectTransform capRect;

    /// <summary>
    /// Seconds each character sprite stays shown before the flipbook swaps to the other one.
    /// </summary>
    private float aniSpeed = 0.2f;
    private void Start()
    {
        StartCoroutine(SuccessAniStart());
    }
    /// <summary>
    /// Steps are timed with WaitForSeconds rather than tween callbacks, so each later tween starts
    /// on schedule whether or not earlier ones have finished.
    /// </summary>
    private IEnumerator SuccessAniStart()
    {
        listBtn.GetComponent<Button>().interactable = false;
        if(nextBtn != null)
        {
            nextBtn.GetComponent<Button>().interactable = false;
        }

        // Runs before the reveal so that clueImg and clueStr are set before anything uses them.
        SuccessImageSetting();

        bgImg.color = new Vector4(0, 0, 0, 0);
        listBtn.transform.localScale = Vector2.zero;
        if(nextBtn != null)
        {
            nextBtn.transform.localScale = Vector2.zero;
        }

        panelObj.localScale = Vector2.zero;
        beadRect.anchoredPosition = new Vector2(-550, -200);

        characterImg.color = new Vector4(1, 1, 1, 0);

        clearTextImg.color = new Vector4(1, 1, 1, 0);
        clearTextRect.anchoredPosition = new Vector2(-140, 295);

        capRect.anchoredPosition = new Vector2(210, 850);

        yield return null;

        if (gameManager != null)
        {
            clueImgObj.sprite = clueImg;
        }
        // Emptied so that DOText below types the caption in from nothing.
        clueTextObj.text = string.Empty;

        bgImg.DOFade(1, 1);
        yield return new WaitForSeconds(1);
        panelObj.DOScale(1, 0.7f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.5f);
        beadRect.DOAnchorPosX(-285, 1).SetEase(Ease.InQuad);
        // Both glows fade in and out forever (-1 yoyo loops); their different random durations
        // keep them out of step.
        beadEftImg1.DOFade(1, Random.Range(1f, 1.5f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
        beadEftImg2.DOFade(1, Random.Range(2f, 2.5f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
        StartCoroutine(SuccessObjLoopAni());
        yield return new WaitForSeconds(0.7f);

        clearTextImg.DOFade(1, 1);
        clearTextRect.DOAnchorPosX(-100, 1).SetEase(Ease.OutQuad);

        // Zone 0 always shows the clue name; other zones show it only when the current stage
        // already has a saved PlayerPrefs key.
        if(Singleton<DataBase>.GetInstance.bigMapZoneNum == 0)
        {
            clueTextObj.DOText(clueStr, 0.5f);
        }
        else
        {
            if(PlayerPrefs.HasKey(Singleton<DataBase>.GetInstance.curStage))
            {
                clueTextObj.DOText(clueStr, 0.5f);
            }
            else
            {
                DataBase.MapData mapData = Singleton<DataBase>.GetInstance.mapData[Singleton<DataBase>.GetInstance.curStage];
                int completeNum = 0;
                int curClearNum = 0;
                // Number of pieces the big map is cut into, e.g. a 40 by 20 map with size 10 gives
                // 800 / 100 = 8; integer division drops any remainder.
                int bigMapSize = (mapData.height * mapData.width) / (mapData.size * mapData.size);
                // Pieces are numbered from 1; any listed in completeDivision are left out of both
                // counts, and every other piece adds to completeNum, and also to curClearNum when
                // the key "<stage>_<i>" is saved.
                for (int i = 1; i <= bigMapSize; i++)
                {
                    bool isDivision = false;
                    for (int j = 0; j < mapData.completeDivision.Count; j++)
                    {
                        int num = mapData.completeDivision[j];
                        if(i == num)
                        {
                            isDivision = true;
                            break;
                        }
                    }

                    if(!isDivision)
                    {
                        completeNum++;
                        string key = Singleton<DataBase>.GetInstance.curStage + "_" + i;
                        if(PlayerPrefs.HasKey(key))
                        {
                            curClearNum++;
                        }
                    }
                }

                // E.g. 3 saved pieces out of 8 counted gives "3 / 8".
                string clearNumStr = curClearNum.ToString() + " / " + completeNum.ToString();

                clueTextObj.DOText(clearNumStr, 0.5f);
            }
        }

        yield return new WaitForSeconds(0.3f);

        listBtn.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);

        if(nextBtn != null)
        {
            nextBtn.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).SetDelay(0.3f);
        }

        yield return new WaitForSeconds(0.5f);

        // The cap drops in, tilts to -15 degrees, then fades the character in while tilting back,
        // and finally starts its idle wobble; the chain runs on callbacks while the coroutine
        // carries on.
        capRect.DOAnchorPosY(370, 0.6f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            capRect.DORotate(new Vector3(0, 0, -15), 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                characterImg.DOFade(1, 0.5f);
                capRect.DORotate(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.OutQuad).OnComplete(()=>
                {
                    SuccessCapLoopAni();
                });
            });
        });

        // The buttons become usable as soon as the cap drop starts, not when it ends.
        listBtn.GetComponent<Button>().interactable = true;

        if(nextBtn != null)
        {
            nextBtn.GetComponent<Button>().interactable = true;
        }

        if(gameUIManager != null)
        {
            gameUIManager.ShowAds();
        }
    }

    void SuccessCapLoopAni()
    {
        // Two yoyo loops tilt the cap out and back after a random 4 to 6 second delay; OnComplete
        // schedules the next wobble, so it keeps repeating.
        capRect.DORotate(new Vector3(0, 0, -15), 0.5f).SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo).SetDelay(Random.Range(4f, 6f)).OnComplete(() =>
        {
            SuccessCapLoopAni();
        });
    }

    /// <summary>
    /// Each pass shows the two sprites for aniSpeed each and then starts a fresh copy of itself, so
    /// the flipbook never stops; characterSprSet needs at least two entries.
    /// </summary>
    private IEnumerator SuccessObjLoopAni()
    {
        characterImg.sprite = characterSprSet[0];
        yield return new WaitForSeconds(aniSpeed);
        characterImg.sprite = characterSprSet[1];
        yield return new WaitForSeconds(aniSpeed);
        StartCoroutine(SuccessObjLoopAni());
    }

    private void SuccessImageSetting()
    {
        if(gameManager != null)
        {
            // One texel per grid cell; setting pixelsPerUnit to the width makes the sprite one
            // world unit wide.
            Texture2D texture = new Texture2D(gameManager.width, gameManager.height);
            texture.wrapMode = TextureWrapMode.Clamp;
            texture.filterMode = FilterMode.Point;
            Rect rect = new Rect(0, 0, texture.width, texture.height);
            // The sprite is made from the texture before its pixels are written; Apply below
            // uploads them.
            clueImg = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f), texture.width);

            for (int x = 0; x < texture.width; x++)
            {
                for (int y = 0; y < texture.height; y++)
                {
                    texture.SetPixel(x, y, gameManager.colorSet[x, y]);
                    // White cells become fully transparent, so only the coloured parts of the
                    // picture show.
                    if (texture.GetPixel(x, y) == Color.white)
                    {
                        texture.SetPixel(x, y, new Vector4(0, 0, 0, 0));
                    }
                }
            }

            texture.Apply();

            clueStr = gameManager.imageName;
        }
        else
        {
            // Without a GameManager, the caption depends on the system language and falls back to
            // English.
            if(Application.systemLanguage == SystemLanguage.French)
            {
                clueStr = "talon haut";
            }
            else if(Application.systemLanguage == SystemLanguage.German)
            {
                clueStr = "hoher Absatz";
            }
            else if(Application.systemLanguage == SystemLanguage.Spanish)
            {
                clueStr = "tacón alto";
            }
            else if(Application.systemLanguage == SystemLanguage.Japanese)
            {
                clueStr = "ハイヒール";
            }
            else if(Application.systemLanguage == SystemLanguage.Korean)
            {
                clueStr = "하이힐";
            }
            else if(Application.systemLanguage == SystemLanguage.Russian)
            {
                clueStr = "Высокие каблуки";
            }
            else
            {
                clueStr = "high heel";
            }
        }

    }
}
