/*
 * Runs one puzzle board where the player fills or marks grid tiles cut from an atlas picture,
 * judged against lineSetting.answer. Start reads the stage via MapDataLoad, samples the region
 * into colorSet, builds a blank texture with pixelPerUnit texels per tile, restores saved progress
 * and recomputes HP. One self-restarting input coroutine, chosen by SelectControllerType, grows a
 * straight run of tiles in posList through TouchStart and PosChange, mirrored on screen by
 * dragList. TouchEnd commits that run into myNote and the texture, then DataSave and HpSetting
 * run; HpSetting may end the board through GameOver or GameClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Most state is shared between the input paths: posList, dragList, changePosX/Y and the pad cursor
/// are read and written by touch, pad and pen handling alike, so changing one path can move the
/// others.
/// </summary>
public class GameManager : MonoBehaviour {
    // ------------------------ 맵 정보 관련 ------------------------ //
    public int textMapSize = 10;

    /// <summary>
    /// Atlas texture chosen by MapDataLoad, normal or big map; Start samples one pixel per tile
    /// from it into colorSet.
    /// </summary>
    private Texture2D source;                   // 소스 이미지
    /// <summary>
    /// Indexed [x, y] with y = 0 at the bottom row of the region, matching texture coordinates;
    /// Start flips the atlas rows so that yPos can count from the top.
    /// </summary>
    public Color[,] colorSet = null;            // 이미지 픽셀의 색상을 받아옴
    /// <summary>
    /// Color of an empty tile; DrawTile skips the bevel strokes for white, and FailImageDraw paints
    /// this color to wipe a tile.
    /// </summary>
    private Color baseColor = Color.white;      // 기본 색상 : White

    // --------------------- 이미지 및 UI 설정 관련 ---------------------- //

    public GameObject failImage;                // 오답 표시 프리팹
    public GameObject checkImage;               // 체크 표시 프리팹
    public GameObject gameBoard;                // 게임판
    /// <summary>
    /// Stage number; with bigMapZoneNum it forms the save key Save_key or Save_key_zone and the
    /// clear flag key.
    /// </summary>
    public int key = 0;                         // 키 값
    public string imageName;                    // 이미지 이름

    /// <summary>
    /// Top-left tile of this board inside the atlas, one atlas pixel per tile; yPos is counted
    /// downward from the atlas top.
    /// </summary>
    public int xPos = 0;                        // 가로 시작 지점
    public int yPos = 0;                        // 세로 시작 지점
    /// <summary>
    /// Board size in tiles, set by MapDataLoad; every width-by-height array is allocated from these
    /// in Start.
    /// </summary>
    public int width;                           // 만들 이미지의 가로 크기
    public int height;                          // 만들 이미지의 세로 크기

    /// <summary>
    /// Texels per tile edge in image. Tile (x, y) covers texels x*12 to x*12+11, and GetPixelPos
    /// divides texel coordinates by this value to get back to tiles.
    /// </summary>
    private int pixelPerUnit = 12;              // 이미지 반복
    /// <summary>
    /// Generated board texture; boardImage and the minimap show it, and tile drawing ends with
    /// Apply to upload the changes.
    /// </summary>
    private Texture2D image;                    // 만든 이미지
    public SpriteRenderer boardImage;

    /// <summary>
    /// Tiles of the current stroke in order; element 0 is the anchor and PosChange keeps the rest
    /// in one straight line from it. An empty list means no stroke.
    /// </summary>
    public List<PosSet> posList = new List<PosSet>();   // 드래그 영역

    /// <summary>
    /// Fixed when the stroke gains its second tile and kept until it shrinks back to one;
    /// DragDrawTile rotates every stroke sprite by it.
    /// </summary>
    public DIRECTION dir;                       // 이번 드래그 방향

    public GameUImanager gameUIManager;

    /// <summary>
    /// Coordinates of the last tile in posList; PosChange grows or shrinks the stroke one tile at a
    /// time from here.
    /// </summary>
    private int changePosX;                             // 현재 갱신된 X 좌표
    private int changePosY;                             // 현재 갱신된 Y 좌표
    // --------------------- Match UI 관련 ---------------------- //
    public TILEINFO[,] myNote;                                  // 해당 타일 정보

    public LineSetting lineSetting;
    /// <summary>
    /// Check-mark objects by tile, kept so TouchEnd can destroy the mark when a tile is unchecked.
    /// </summary>
    public GameObject[,] checkImageSet;

    /// <summary>
    /// Handle of the running DragOn loop; null means no pan or zoom is active, which DragStart uses
    /// to avoid starting a second loop.
    /// </summary>
    private Coroutine DragFunc;
    /// <summary>
    /// World offset from the touch point to the board captured in DragStart; DragOn keeps the board
    /// at touch point plus this offset.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Finger distance at the last applied zoom step, compared each frame in DragOn.
    /// </summary>
    private float distance = 0f;
    /// <summary>
    /// Board scale at DragStart; DragOn stretches the pan offset by the scale change relative to
    /// this value.
    /// </summary>
    private float oldScale;
    /// <summary>
    /// False until a pinch leaves the dead zone; afterwards every finger-distance change zooms.
    /// DragEnd clears it.
    /// </summary>
    private bool zoomOn = false;
    /// <summary>
    /// Dead zone of the pinch in screen pixels: the finger distance must change by more than this
    /// before zooming starts.
    /// </summary>
    private float zoomSensitivity = 200f;

    /// <summary>
    /// Time since the last LineSizeSetting call during a pan; DragOn calls it at most once per
    /// lineSizeChangeMaxTime seconds.
    /// </summary>
    private float lineSizeChangeTime = 0f;
    private float lineSizeChangeMaxTime = 0.1f;

    /// <summary>
    /// A tile stroke is in progress, set by TouchStart once an anchor tile is found.
    /// </summary>
    private bool touchOn = false;
    /// <summary>
    /// A two-finger pan or zoom is in progress on mobile; DragStart sets it and the controllers
    /// clear it together with DragEnd.
    /// </summary>
    private bool dragOn = false;

    /// <summary>
    /// Filled by FakeColorSetting with five colors picked from non-white tiles of the picture.
    /// </summary>
    public Color[] fakeColorArr = new Color[5];
    /// <summary>
    /// Per-tile fill color used when hpBar is off: same as colorSet, except white tiles get a
    /// random entry from fakeColorArr, so every filled tile shows a picture color.
    /// </summary>
    private Color[,] fakeColorSet = null;

    /// <summary>
    /// Set while two fingers are down; blocks a new tile stroke until every finger has lifted.
    /// </summary>
    private bool multiTouch = false;

    /// <summary>
    /// True fills tiles on commit, false places check marks instead; see TouchEnd.
    /// </summary>
    public bool tileFill = true;
    public bool partNumMark = true;
    /// <summary>
    /// When on, wrong fills cost HP and are shown as X marks; when off, fills use fakeColorSet and
    /// can be toggled off again.
    /// </summary>
    public bool hpBar = true;
    public bool autoFillCloss = true;
    public CONTROLLERTYPE controllerType = CONTROLLERTYPE.TOUCH;

    public SpriteRenderer hpImg;
    public SpriteRenderer xImg;
    public SpriteRenderer hpNumImg;
    public Sprite[] hpNumSet;
    public GameObject hpPanel;
    public GameObject hpImage;
    public GameObject[] hpImageList;
    public Sprite myHpSpr, lostHpSpr, lostHpSpr2;

    /// <summary>
    /// hpNumSet is indexed by HP values from 0 to maxHp, so it needs maxHp + 1 sprites.
    /// </summary>
    public int maxHp = 9;
    /// <summary>
    /// Recomputed by HpSetting as maxHp minus the number of FALSE tiles, so it is derived from the
    /// board rather than counted down.
    /// </summary>
    private int curHp = 9;

    public GameObject dragObj;
    public Sprite dragLeftSpr, dragRightSpr, dragCenterSpr, dragOneSpr;
    /// <summary>
    /// One sprite object per tile of posList; DragDrawTile keeps the two lists the same length by
    /// adding or removing one object per call.
    /// </summary>
    public List<GameObject> dragList = new List<GameObject>();

    /// <summary>
    /// Highlight bars over the column (height viewer) and row (width viewer) of the cursor tile.
    /// </summary>
    public GameObject heightTileSelectViewer;
    public GameObject widthTileSelectViewer;
    /// <summary>
    /// Tile whose column and row clue text is currently highlighted; -1 means none. The pen path
    /// also uses it to notice that the pen moved to a new tile.
    /// </summary>
    private int beforeXpos = -1;
    private int beforeYpos = -1;

    /// <summary>
    /// Handle of whichever controller loop is running, so SelectControllerType can stop it before
    /// starting another.
    /// </summary>
    private Coroutine controllerRoutine;
    public GameObject padSetObj;
    public GameObject selectObjSet;

    private Coroutine padMoveFunc;
    /// <summary>
    /// Cursor tile. The pad moves it directly, while touch and pen copy the pointer's tile into it
    /// so the highlight bars can follow.
    /// </summary>
    private int padCurPosX = 0;
    private int padCurPosY = 0;

    /// <summary>
    /// Seconds between repeated pad steps while a direction is held; read again before each repeat.
    /// </summary>
    public float padMoveSpeed = 0.3f;
    public DIRECTION padMoveDir;

    /// <summary>
    /// Pad mode: false moves a single-tile cursor, true extends a stroke from the cursor instead.
    /// </summary>
    public bool padDragOn = false;
    private Coroutine padTouchFunc;
    /// <summary>
    /// Pad mode: when set, every pad step commits the stroke with TouchEnd.
    /// </summary>
    public bool padClickOn = false;

    public GameObject penObj;
    /// <summary>
    /// Pen mode: armed by UsePenDrag; while set, finger movement extends the stroke and lifting
    /// commits it.
    /// </summary>
    public bool penDragOn = false;

    public SpriteRenderer miniMapBgSpr;
    public Transform miniMapViewObj;

    /// <summary>
    /// Current stage description from DataBase, or a test map built in MapDataLoad; its bigMap flag
    /// chooses the save key format.
    /// </summary>
    private DataBase.MapData mapData;

    /// <summary>
    /// Board corner markers; GetPixelPos clamps the pointer into the screen rectangle between them,
    /// and the lower one's y is passed to the button fade logic.
    /// </summary>
    public Transform minPos;
    public Transform maxPos;
    /// <summary>
    /// View-edge markers for scrolling while zoomed; their positions are sampled into the fields
    /// below when a stroke starts.
    /// </summary>
    public Transform viewMinObj;
    public Transform viewMaxObj_Up;
    public Transform viewMaxObj_Right;
    public Transform viewMinObj_Down;

    /// <summary>
    /// Scroll thresholds in world space captured by TouchStart; GameBoardPosChange moves the board
    /// when the pointer passes one of them.
    /// </summary>
    private Vector2 viewMinPos;
    private Vector2 viewMaxPos_Up;
    private Vector2 viewMaxPos_Right;
    private Vector2 viewMinPos_Down;

    public GameObject adBgImg;
    public GameObject characterMoveImg;

    /// <summary>
    /// The List scene, loaded in the background with activation held back; GoList and GoNextStage
    /// release it.
    /// </summary>
    private AsyncOperation listSceneAsyncFunc;

    public GameObject tutorialObj;

    private Coroutine touchStartRoutine;

    /// <summary>
    /// False until Start finishes, so HpSetting calls made while restoring a save cannot run the
    /// clear flow.
    /// </summary>
    private bool gameStart = false;

    // ------------------------ System 관련 ------------------------ //
    IEnumerator Start () {
        // Sets up the board in a fixed order: stage data first, because width, height and source
        // come from it; then arrays, texture and color samples; then HP mode, saved progress and
        // HP. No controller loop is started here; SelectControllerType starts one. If DataBase has
        // no instance yet, it waits one frame before using it.
        if (Singleton<DataBase>.GetInstance == null) {
            yield return null;
        }

        // Clears any popup callback left over; GameOver and GameClear set it to GoList later.
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;

        // With ads off, hides the ad background and brings the character image forward to z -0.1.
        if (PlayerPrefs.HasKey("AdOff") == true) {
            adBgImg.SetActive(false);
            characterMoveImg.transform.localPosition = new Vector3(characterMoveImg.transform.localPosition.x, characterMoveImg.transform.localPosition.y, -0.1f);
        }

        MapDataLoad();

        int mapSizeHeight = source.height;
        colorSet = new Color[width, height];
        fakeColorSet = new Color[width, height];
        myNote = new TILEINFO[width, height];
        checkImageSet = new GameObject[width, height];

        // Texture size in texels, e.g. a 15-tile board gives 180 by 180.
        int imageSizeWidth = width * pixelPerUnit;
        int imageSizeHeight = height * pixelPerUnit;
        image = new Texture2D(imageSizeWidth, imageSizeHeight);
        image.wrapMode = TextureWrapMode.Clamp;
        image.filterMode = FilterMode.Point;

        Rect rect = new Rect(0, 0, image.width, image.height);
        // pixelsPerUnit equals the texture width, so the sprite is exactly one world unit wide and
        // one tile spans 1/width in the board's local space, which FailImageDraw, CheckImageDraw
        // and DragDrawTile rely on.
        boardImage.sprite = Sprite.Create(image, rect, new Vector2(0.5f, 0.5f), image.width);
        // The minimap reuses this sprite, so every drawn tile shows there too.
        miniMapBgSpr.sprite = boardImage.sprite;
        for (int i = 0; i < image.width; i++) {
            for (int j = 0; j < image.height; j++) {
                image.SetPixel(i, j, baseColor);
            }
        }
        // Apply uploads the white fill; SetPixel changes stay in the CPU copy until then.
        image.Apply();

        // Samples one atlas pixel per tile with rows flipped: texture rows start at the bottom, so
        // row j reads atlas row mapSizeHeight - yPos - height + j. For an atlas 100 high, yPos 10
        // and height 20, j covers atlas rows 70 to 89.
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                colorSet[i, j] = source.GetPixel(xPos + i, mapSizeHeight - yPos - height + j);
            }
        }

        // Cursor starts at the top-left tile, since y counts up from the bottom.
        padCurPosX = 0;
        padCurPosY = height - 1;

        // GetInt returns 0 for a missing key, so this is true only when no LifeMode key exists;
        // any stored LifeMode value turns HP mode off.
        if ((PlayerPrefs.HasKey("LifeMode") == false) && (PlayerPrefs.GetInt("LifeMode") == 0)) {
            hpBar = true;
        } else {
            hpBar = false;
        }

        // Must run after colorSet is sampled, since it copies and recolors it.
        FakeColorSetting();
        // Resets curHp to maxHp so HpSetting can compare the restored board against a full bar.
        StartHpSetting();

        yield return null;
        yield return null;

        // Restores saved tiles; the restore draws according to hpBar, so it runs after HP mode is
        // decided.
        DataLoad();

        yield return null;

        // Derives curHp from restored X marks. gameStart is still false, so a fully solved save
        // does not open the clear flow here.
        HpSetting();

        yield return null;

        // Preloads the List scene once per board.
        if (listSceneAsyncFunc == null) {
            listSceneAsyncFunc = SceneManager.LoadSceneAsync("List");
            listSceneAsyncFunc.allowSceneActivation = false;
        }

        // Shows the tutorial once, three seconds in, on touch boards at least 15 tiles wide; the
        // stored key prevents a repeat.
        if ((width >= 15) && (PlayerPrefs.HasKey("Tutorial") == false) && (controllerType == CONTROLLERTYPE.TOUCH)) {
            PlayerPrefs.SetInt("Tutorial", 1);
            Invoke("TutorialObjOn", 3);
        }

        // From here on GameClear may run.
        gameStart = true;
    }

    /// <summary>
    /// Polls touch input for one frame, then restarts itself. On phones a single finger draws a
    /// stroke, a second finger cancels it and pans or zooms, and lifting all fingers commits or
    /// ends. In the Windows editor the left mouse button draws and the right button pans. A release
    /// over an object tagged CancelObj discards the stroke instead of committing.
    /// </summary>
    private IEnumerator TouchController() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            // 첫 터치 일때
            if (Input.GetMouseButton(0) && Input.touchCount < 2) {
                // Unity reports the first touch as mouse button 0 on mobile, so this branch
                // handles a single finger. A press drops any leftover stroke and its sprites, then
                // tries to anchor a new one.
                if (Input.GetMouseButtonDown(0) && touchOn == false) {
                    posList.Clear();
                    DragDrawTile(0, 0);
                    TouchStart();
                } else if (Input.GetMouseButton(0) && posList.Count > 0 && touchOn == true) {	// 드래그중
                    // Held with a stroke open: follow the finger.
                    PosChange();
                } else if (Input.GetMouseButtonUp(0)) {										// 드래그 끝남
                    // Only a finger that opened a stroke commits on release.
                    if (touchOn == true) {
                        touchOn = false;
                        RaycastHit hit;
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        // A release on a CancelObj throws the stroke away; anywhere else,
                        // including off every collider, commits it.
                        if (Physics.Raycast(ray, out hit)) {
                            if (hit.transform.tag.Equals("CancelObj")) {
                                TouchCancel();
                            } else {
                                TouchEnd();
                            }
                        } else {
                            TouchEnd();
                        }
                    }
                } else if (Input.touchCount > 0 && touchOn == true) {
                    // Reached when touchOn is set but posList is empty; the stroke state is reset.
                    TouchCancel();
                    touchOn = false;
                }
            } else if (Input.touchCount == 0) {
                // Every finger lifted: commit or cancel an open stroke, otherwise end a running
                // pan, and allow new strokes again.
                multiTouch = false;

                if (touchOn == true) {
                    touchOn = false;
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit)) {
                        if (hit.transform.tag.Equals("CancelObj")) {
                            TouchCancel();
                        } else {
                            TouchEnd();
                        }
                    } else {
                        TouchEnd();
                    }
                } else if (dragOn == true) {
                    dragOn = false;
                    DragEnd();
                }
            } else {
                // Handles frames with two fingers or with a touch not reported as mouse button 0.
                // A new single finger first closes any pan; it opens a stroke only once multiTouch
                // has been cleared by lifting every finger.
                if ((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) && touchOn == false) {
                    if (dragOn == true) {
                        dragOn = false;
                        DragEnd();
                    }

                    if (multiTouch == false) {
                        posList.Clear();
                        DragDrawTile(0, 0);
                        TouchStart();
                    }
                } else {
                    if ((Input.touchCount == 1 && touchOn == true) && multiTouch == false) {
                        PosChange();
                    } else {
                        // Two fingers: cancel the stroke so nothing is committed, start one pan or
                        // zoom, and block strokes until all fingers lift.
                        if (Input.touchCount == 2) {
                            if (touchOn == true) {
                                TouchCancel();
                                touchOn = false;
                            }

                            if (dragOn == false) {
                                DragStart();
                            }

                            multiTouch = true;
                        }
                    }
                }
            }
        } else if (Application.platform == RuntimePlatform.WindowsEditor) {
            // 유니티 에디터에서나 있는 에의 마우스 클릭, 또는 드래드 관련
            if (Input.GetMouseButtonDown(0)) {
                // Editor mouse path: unlike the phone path it has no touchOn guard, and right
                // button down and up start and end panning.
                posList.Clear();
                DragDrawTile(0, 0);
                TouchStart();
            } else if (Input.GetMouseButton(0) && posList.Count > 0) {
                PosChange();
            } else if (Input.GetMouseButtonUp(0)) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.transform.tag.Equals("CancelObj")) {
                        TouchCancel();
                    } else {
                        TouchEnd();
                    }
                } else {
                    TouchEnd();
                }
                // Clears gesture flags after any left release, so the next press starts fresh.
                multiTouch = false;

                if (touchOn == true) {
                    touchOn = false;
                }

                if (dragOn == true) {
                    dragOn = false;
                }
            } else if (Input.GetMouseButtonDown(1)) {
                DragStart();
            } else if (Input.GetMouseButtonUp(1)) {
                DragEnd();
                multiTouch = false;

                if (touchOn == true) {
                    touchOn = false;
                }

                if (dragOn == true) {
                    dragOn = false;
                }
            }
        }

        yield return null;
        // Re-creating the coroutine each frame keeps controllerRoutine pointing at the live instance,
        // so SelectControllerType can stop it.
        controllerRoutine = StartCoroutine(TouchController());
    }

    /// <summary>
    /// Pad mode input loop. Cursor moves come from StartPadMove and PadControl; this loop only
    /// resets flags and ends a pan when fingers lift, and lets a new single touch anchor a stroke
    /// through TouchStart.
    /// </summary>
    private IEnumerator PadController() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touchCount == 0) {
                multiTouch = false;

                if (touchOn == true) {
                    touchOn = false;
                }

                if (dragOn == true) {
                    dragOn = false;
                    DragEnd();
                }
            } else if (Input.touchCount == 1) {
                if ((Input.GetTouch(0).phase == TouchPhase.Began) && touchOn == false && multiTouch == false) {
                    TouchStart();
                }
            }
        }

        yield return null;
        controllerRoutine = StartCoroutine(this.PadController());
    }

    /// <summary>
    /// Pen mode input loop: penObj is an on-screen cursor, and strokes are anchored at the tile
    /// under it rather than under the finger. A tap on the board jumps the pen to the tapped tile.
    /// While penDragOn is false, each frame re-anchors at the pen tile; once UsePenDrag arms it,
    /// finger movement extends the stroke and lifting commits it. The else-if order matters: the
    /// second branch catches every frame with penDragOn off.
    /// </summary>
    private IEnumerator PenController() {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) {
            // Starts true so that on other platforms a tap never jumps the pen.
            bool isTouchOverUI = true;
            if (Application.platform == RuntimePlatform.WindowsEditor) {
                isTouchOverUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(-1);
            } else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                isTouchOverUI = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0);
            }
            if (isTouchOverUI == false) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit) && hit.transform.tag.Equals("Board")) {
                    // Switches to TOUCH for the lookup, because GetPixelPos reads penObj's
                    // position in PEN mode and the finger's position otherwise; the type is set
                    // back to PEN right after.
                    controllerType = CONTROLLERTYPE.TOUCH;
                    PosSet firstPosSet = GetPixelPos(boardImage);

                    if (firstPosSet != null) {
                        posList.Clear();
                        DragDrawTile(0, 0);
                        posList.Add(firstPosSet);
                        changePosX = firstPosSet.xPos;
                        changePosY = firstPosSet.yPos;
                        padCurPosX = changePosX;
                        padCurPosY = changePosY;

                        DragDrawTile(changePosX, changePosY);
                        touchOn = true;
                    }
                    controllerType = CONTROLLERTYPE.PEN;
                    // Moves the pen onto the screen position of the newest stroke sprite, which is
                    // the tapped tile.
                    Vector2 temp = dragList[dragList.Count - 1].transform.position;
                    Vector2 objPos = Camera.main.WorldToScreenPoint(temp);

                    penObj.transform.position = objPos;
                }
            }
        } else if (penObj != null && penDragOn == false) {
            // Called every frame; in PEN mode TouchStart rebuilds the stroke only when the pen's
            // tile differs from beforeXpos/beforeYpos.
            TouchStart();
        } else if ((penDragOn == true) && (Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Moved)) {
            PosChange();
        } else if (((penDragOn == true) && (Input.touchCount == 1)) && ((Input.GetTouch(0).phase == TouchPhase.Ended))) {
            TouchEnd();
            penDragOn = false;

            posList.Clear();
            DragDrawTile(0, 0);
        } else if (Input.touchCount > 1) {
            // A second finger cancels the stroke and re-anchors it at the pen tile.
            TouchCancel();
            TouchStart();
            penDragOn = false;
        } else if (Input.touchCount == 0) {
            penDragOn = false;
        }

        yield return null;
        controllerRoutine = StartCoroutine(PenController());
    }

    /// <summary>
    /// One frame of panning and pinch zoom, then restarts itself until DragEnd stops it. The board
    /// follows the touch point plus offset, and zoom stretches that offset so the board grows
    /// around the fingers. Scale is kept between 1 and 3.
    /// </summary>
    IEnumerator DragOn() {
        Vector3 curScreenPoint = Vector3.zero; ;
        float addDistance = 0f;
        float newScale = 0f;
        float plusScale = 0f;

        // z = 10 is the depth at which the screen point is converted to world space.
        curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            // The loop ends by itself once the second finger lifts.
            if (Input.touchCount != 2) {
                DragFunc = null;
                yield break;
            }

            Vector2 firstPos = Input.GetTouch(0).position;
            Vector2 secondPos = Input.GetTouch(1).position;
            float newDistance = Vector2.Distance(firstPos, secondPos);
            float differenceDistance = newDistance - distance;

            // Dead zone: a finger distance change within ±200 pixels does nothing. Past it, only
            // the excess zooms, at 500 pixels per unit of scale: distance 300 at start and 560 now
            // gives a difference of 260, an excess of 60 and +0.12 scale, and zooming turns on.
            if (zoomOn == false) {
                if ((differenceDistance <= zoomSensitivity) && (differenceDistance >= -zoomSensitivity)) {
                    addDistance = 0f;
                } else {
                    if (differenceDistance < -zoomSensitivity) {
                        differenceDistance += zoomSensitivity;
                        addDistance = differenceDistance / 500f;
                        zoomOn = true;
                    } else {
                        differenceDistance -= zoomSensitivity;
                        addDistance = differenceDistance / 500f;
                        zoomOn = true;
                    }
                }
            } else {
				// After the dead zone, the whole change since the last step zooms.
				addDistance = (newDistance - distance)/500f;
            }
			float curScale = gameBoard.transform.localScale.x;
			// Clamps scale to the range 1 to 3.
			newScale = (curScale + addDistance) < 1f ? 1f : curScale + addDistance;
			newScale = newScale > 3 ? 3 : newScale;

            gameBoard.transform.localScale = new Vector3(newScale, newScale, 1);
            lineSetting.TextPosChange();
            // Relative scale change since DragStart; for oldScale 1.5 and newScale 1.62 it is
            // 0.08, and the pan offset is stretched by the same fraction.
            plusScale = (newScale - oldScale) / oldScale;
            // The reference distance advances only while zoomed in past scale 1.
            if (newScale != 1f && zoomOn == true) {
                distance = newDistance;
            }
        }
        Vector3 newOffset = new Vector3(offset.x * plusScale, offset.y * plusScale, 0);
        // In the editor plusScale stays 0, so this is a plain pan.
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset + newOffset;
        gameBoard.transform.position = curPosition;

        // Keeps the board edges from entering the view, then updates the button fade from the new
        // lower board edge.
        MapPosCheck();
        gameUIManager.BtnSetFadeFunc(minPos.position.y);

        # region 성능 저하

        // LineSizeSetting is throttled to once per 0.1 s during a pan; DragEnd makes a final call.
        if (lineSizeChangeTime < lineSizeChangeMaxTime) {
            lineSizeChangeTime += Time.deltaTime;

        } else {
            lineSetting.LineSizeSetting();
            lineSizeChangeTime = 0f;
        }
        #endregion

        yield return null;
        DragFunc = null;
        DragFunc = StartCoroutine(DragOn());
    }

    /// <summary>
    /// Limits the board's local position to ±(scale - 1) / 2 on both axes: at scale 1 it cannot
    /// move, at scale 3 it may shift by up to 1 each way.
    /// </summary>
    public void MapPosCheck() {
        float scale = gameBoard.transform.localScale.x;
        float xPosSize = (scale - 1) / 2f;
        if (gameBoard.transform.localPosition.x > xPosSize) {
            gameBoard.transform.localPosition = new Vector3(xPosSize, gameBoard.transform.localPosition.y, 0);
        }
        if (gameBoard.transform.localPosition.x < -xPosSize) {
            gameBoard.transform.localPosition = new Vector3(-xPosSize, gameBoard.transform.localPosition.y, 0);
        }
        if (gameBoard.transform.localPosition.y > xPosSize) {
            gameBoard.transform.localPosition = new Vector3(gameBoard.transform.localPosition.x, xPosSize, 0);
        }
        if (gameBoard.transform.localPosition.y < -xPosSize) {
            gameBoard.transform.localPosition = new Vector3(gameBoard.transform.localPosition.x, -xPosSize, 0);
        }
    }

    /// <summary>
    /// Begins a pan or pinch if the pointer maps to a tile and no blocking panel is up. On phones
    /// it expects two touches, recording their distance and the current scale as the zoom
    /// reference. The offset between board and touch point is then kept by DragOn.
    /// </summary>
    void DragStart() {
        if (gameUIManager.noTouchPanel.activeSelf) {
            return;
        }

        PosSet firstPosSet = GetPixelPos(boardImage);

        if (firstPosSet != null) {
            Vector3 curScreenPoint = Vector3.zero;
            
            curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                if (dragOn == false) {
                    dragOn = true;
                }
                Vector2 firstPos = Input.GetTouch(0).position;
                Vector2 secondPos = Input.GetTouch(1).position;
                distance = Vector2.Distance(firstPos, secondPos);
                oldScale = gameBoard.transform.localScale.x;
            }

            Vector3 boardPos =
			new Vector3(gameBoard.transform.position.x, gameBoard.transform.position.y, -10);
            Vector3 touchPos
                = Camera.main.ScreenToWorldPoint(curScreenPoint);
            offset = boardPos - touchPos;

            // Only one DragOn loop may run.
            if (DragFunc == null) {
                DragFunc = StartCoroutine(DragOn());
            }
        }
    }

    /// <summary>
    /// Ends a pan or zoom: the next pinch must pass the dead zone again, line sizes get one final
    /// update, and the DragOn loop is stopped.
    /// </summary>
    void DragEnd() {
        zoomOn = false;
        #region 성능 저하

        lineSetting.LineSizeSetting();
        lineSizeChangeTime = 0f;
        #endregion

        if (DragFunc != null) {
            StopCoroutine(DragFunc);
            DragFunc = null;
        }
    }

    /// <summary>
    /// Anchors a new stroke. Touch and pad: ignored when the press is on UI; otherwise, if a ray
    /// within 100 units hits the Board, the stroke restarts with the tile under the pointer as its
    /// only element, and the pad cursor and changePosX/Y move there. Scroll thresholds are captured
    /// either way. Pen: the same anchoring from penObj's position, but only when the pen tile
    /// changed.
    /// </summary>
    void TouchStart() {
        if (controllerType != CONTROLLERTYPE.PEN) {

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                 if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0)) {
                    return;
                }
            }
            if (Application.platform == RuntimePlatform.WindowsEditor) {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0) ||
                   UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(-1)) {
                    return;
                }
            }
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100f) && hit.transform.tag.Equals("Board")) {
                //Point를 스크린 좌표로 변환
                PosSet firstPosSet = GetPixelPos(boardImage);

                if (firstPosSet != null) {
                    posList.Clear();
                    DragDrawTile(0, 0);
                    posList.Add(firstPosSet);
                    changePosX = firstPosSet.xPos;
                    changePosY = firstPosSet.yPos;
                    padCurPosX = changePosX;
                    padCurPosY = changePosY;

                    DragDrawTile(changePosX, changePosY);
                    touchOn = true;
                }
            }

            // viewMinObj and viewMaxObj_Up are read as world positions, while the other two
            // markers are converted from screen positions; GameBoardPosChange compares the pointer
            // against all four.
            viewMinPos = viewMinObj.position;
            viewMaxPos_Up = viewMaxObj_Up.position;
            viewMaxPos_Right = Camera.main.ScreenToWorldPoint(viewMaxObj_Right.position);
            viewMinPos_Down = Camera.main.ScreenToWorldPoint(viewMinObj_Down.position);
        } else {
            if (penObj.activeSelf == false) {
                return;
            }
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(penObj.transform.position);
            if (Physics.Raycast(ray, out hit, 100f) && hit.transform.tag.Equals("Board")) {
                //Point를 스크린 좌표로 변환
                PosSet firstPosSet = GetPixelPos(boardImage);

                if (firstPosSet != null) {
                    // Skips the rebuild when the pen still sits on the highlighted tile, since
                    // this runs every frame.
                    if (firstPosSet.xPos != beforeXpos || firstPosSet.yPos != beforeYpos) {
                        posList.Clear();
                        DragDrawTile(0, 0);
                        posList.Add(firstPosSet);
                        changePosX = firstPosSet.xPos;
                        changePosY = firstPosSet.yPos;
                        padCurPosX = changePosX;
                        padCurPosY = changePosY;

                        DragDrawTile(changePosX, changePosY);
                        touchOn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same anchoring as TouchStart, after a 0.035 s delay, and only if no pan, multi-touch or
    /// stroke began meanwhile and the press is still held. It clears touchStartRoutine on every
    /// exit path.
    /// </summary>
    IEnumerator TouchStartRoutine() {
        yield return new WaitForSeconds(0.035f);
        if (multiTouch == false && dragOn == false && touchOn == false) {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0)) {
                    touchStartRoutine = null;
                    yield break;
                }
                if (Input.GetMouseButton(0) == false) {
                    touchStartRoutine = null;
                    yield break;
                }
                if (Input.touchCount > 1) {
                    touchStartRoutine = null;
                    yield break;
                }
            }
            if (Application.platform == RuntimePlatform.WindowsEditor) {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(0) ||
                   UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(-1)) {
                    touchStartRoutine = null;
                    yield break;
                }
                if (Input.GetMouseButton(0) == false) {
                    touchStartRoutine = null;
                    yield break;
                }
            }
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 100f) && hit.transform.tag.Equals("Board")) {
                //Point를 스크린 좌표로 변환
                PosSet firstPosSet = GetPixelPos(boardImage);

                if (firstPosSet != null) {
                    posList.Clear();
                    DragDrawTile(0, 0);
                    posList.Add(firstPosSet);
                    changePosX = firstPosSet.xPos;
                    changePosY = firstPosSet.yPos;
                    padCurPosX = changePosX;
                    padCurPosY = changePosY;

                    DragDrawTile(changePosX, changePosY);
                    touchOn = true;
                }
            }

            viewMinPos = viewMinObj.position;
            viewMaxPos_Up = viewMaxObj_Up.position;
            viewMaxPos_Right = Camera.main.ScreenToWorldPoint(viewMaxObj_Right.position);
            viewMinPos_Down = Camera.main.ScreenToWorldPoint(viewMinObj_Down.position);
        }
        touchStartRoutine = null;
    }

    /// <summary>
    /// Drops the stroke without committing; with posList empty, DragDrawTile destroys all stroke
    /// sprites and hides the highlight bars.
    /// </summary>
    public void TouchCancel() {
        posList.Clear();
        DragDrawTile(0, 0);
    }

    /// <summary>
    /// Commits posList. Nothing happens while the success or fail panel is shown. Fill with HP:
    /// correct blank tiles take their picture color and the first wrong blank tile gets an X and
    /// stops the walk. Fill without HP and check mode act as toggles: if any tile differs from the
    /// target state, the tiles are set; if all already match, they are cleared. Afterwards the
    /// board is saved and HpSetting judges it.
    /// </summary>
    public void TouchEnd() {
        if (gameUIManager.SuccessObj.activeSelf) {
            return;
        }

        if (gameUIManager.failObj.activeSelf) {
            return;
        }

        if (tileFill) {
            if (hpBar) {
                // expectHp drops by at most one per stroke, because the search stops at the first
                // wrong blank tile; it only goes below 0 when curHp was already 0.
                int expectHp = curHp;
                // 오답 칸 찾기
                for (int i = 0; i < posList.Count; i++) {
                    int x = posList[i].xPos;
                    int y = posList[i].yPos;

                    if ((lineSetting.answer[x, y] == false) && (myNote[x, y] == TILEINFO.NONE)) {
                        expectHp -= 1;
                        break;
                    }
                }

                // Walks the stroke in order. For a five-tile stroke whose third tile is wrong and
                // blank, tiles 1 and 2 are filled, tile 3 gets an X, and tiles 4 and 5 are left
                // alone. Tiles already marked TRUE, FALSE or CHECK are skipped but their clues are
                // rechecked.
                for (int i = 0; i < posList.Count; i++) {
                    int x = posList[i].xPos;
                    int y = posList[i].yPos;

                    if ((lineSetting.answer[x, y] == true) && (myNote[x, y] == TILEINFO.NONE)) {
                        DrawTile(x, y, colorSet[x, y]);
                        myNote[x, y] = TILEINFO.TRUE;

                    } else if ((lineSetting.answer[x, y] == false) && (myNote[x, y] == TILEINFO.NONE)) {
                        FailImageDraw(x, y);

                        lineSetting.AxisXCheck(x);
                        lineSetting.AxisYCheck(y);
                        break;
                    }

                    lineSetting.AxisXCheck(x);
                    lineSetting.AxisYCheck(y);
                }
                // With no HP left, any new mistake ends the board at once. Other HP loss is
                // applied later by HpSetting from the count of X marks.
                if (expectHp < 0) {
                    DamageAniPlay(curHp, 0);
                    GameOver();
                    return;
                }
            } else {
                // count is the number of stroke tiles not yet filled.
                int count = 0;
                // 픽된 칸이 있는지 확인
                for (int i = 0; i < posList.Count; i++) {
                    int x = posList[i].xPos;
                    int y = posList[i].yPos;

                    if (myNote[x, y] != TILEINFO.TRUE) {
                        count += 1;
                    }
                }

                // 픽되지 않은 칸이 있다면
                if (count != 0) {
                    for (int i = 0; i < posList.Count; i++) {
                        int x = posList[i].xPos;
                        int y = posList[i].yPos;
                        Color col = fakeColorSet[x, y];

                        // Filling skips X and check tiles; TRUE tiles are repainted with the same
                        // color.
                        if (myNote[x, y] == TILEINFO.TRUE || myNote[x, y] == TILEINFO.NONE) {
                            DrawTile(x, y, col);
                            myNote[x, y] = TILEINFO.TRUE;
                        }
                    }

                    for (int i = 0; i < posList.Count; i++) {
                        lineSetting.AxisXCheck(posList[i].xPos);
                        lineSetting.AxisYCheck(posList[i].yPos);
                    }
                } else {		// 픽되지 않은 칸이 없다면
                    // Every tile was filled already: the stroke clears them back to blank.
                    for (int i = 0; i < posList.Count; i++) {
                        int x = posList[i].xPos;
                        int y = posList[i].yPos;

                        myNote[x, y] = TILEINFO.NONE;
                        DrawTile(x, y, baseColor);
                    }

                    for (int i = 0; i < posList.Count; i++) {
                        lineSetting.AxisXCheck(posList[i].xPos);
                        lineSetting.AxisYCheck(posList[i].yPos);
                    }
                }
            }
        } else {
            // count is the number of stroke tiles not yet checked.
            int count = 0;
            // 체크된 칸 검색
            for (int i = 0; i < posList.Count; i++) {
                int x = posList[i].xPos;
                int y = posList[i].yPos;

                if (myNote[x, y] != TILEINFO.CHECK) {
                    count += 1;
                }
            }

            if (count != 0) {
                for (int i = 0; i < posList.Count; i++) {
                    int x = posList[i].xPos;
                    int y = posList[i].yPos;

                    // CheckImageDraw only marks blank tiles, so filled and X tiles keep their
                    // state.
                    CheckImageDraw(x, y);
                }
                for (int i = 0; i < posList.Count; i++) {
                    lineSetting.AxisXCheck(posList[i].xPos);
                    lineSetting.AxisYCheck(posList[i].yPos);
                }
            } else {
                // Every tile was checked: remove the marks and their objects.
                for (int i = 0; i < posList.Count; i++) {
                    int x = posList[i].xPos;
                    int y = posList[i].yPos;

                    myNote[x, y] = TILEINFO.NONE;
                    DrawTile(x, y, baseColor);
                    Destroy(checkImageSet[x, y]);
                }
                for (int i = 0; i < posList.Count; i++) {
                    lineSetting.AxisXCheck(posList[i].xPos);
                    lineSetting.AxisYCheck(posList[i].yPos);
                }
            }
        }

        // In touch mode the stroke is cleared after committing. A single tap released before
        // firstViewSetting showed its sprite plays the tap sound here; the sprite is then
        // destroyed, so firstViewSetting stays silent and a tap sounds once. Pad and pen keep or
        // clear their stroke themselves.
        if (controllerType == CONTROLLERTYPE.TOUCH) {
            if (dragList.Count == 1 && dragList[0].activeSelf == false) {
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
            }
            posList.Clear();
            DragDrawTile(0, 0);
        }

        // DataSave runs before HpSetting, so if HpSetting ends the board, the delete in GameOver
        // or GameClear comes after the save and wins.
        SelectViewerPosChange();
        image.Apply();
        DataSave();
		HpSetting();
    }

    /// <summary>
    /// Moves the stroke end toward the target tile: the pointer's tile in touch and pen mode, the
    /// cursor in pad mode. posCheck is true when the tile differs from changePosX/Y. From a single
    /// tile, one tile is added along the first differing axis, x before y, which fixes dir. After
    /// that only the dir axis of the target counts: moving forward adds tiles, moving back removes
    /// them. From anchor (2,5) with target (4,7): dir becomes RIGHT with (3,5), and the next call
    /// adds (4,5).
    /// </summary>
    public void PosChange()
			{
			PosSet pos;

			if (controllerType == CONTROLLERTYPE.TOUCH || controllerType == CONTROLLERTYPE.PEN)
				{
				pos = GetPixelPos(boardImage);
				}
			else
				{
				pos = new PosSet(padCurPosX, padCurPosY);
				}
			if (pos != null && posList.Count == 1 && pos.posCheck(changePosX, changePosY))
				{
				// dir is chosen again each time the stroke is back to a single tile, so shrinking
				// to the anchor lets the player start in another direction.
				dir = DIRECTION.NONE;

				if (pos.xPos > changePosX)
					{
					dir = DIRECTION.RIGHT;

					PosSet first = new PosSet(++changePosX, changePosY);
					posList.Add(first);
					}
				else if (pos.xPos < changePosX)
					{
					dir = DIRECTION.LEFT;

					PosSet first = new PosSet(--changePosX, changePosY);
					posList.Add(first);
					}
				else if (pos.yPos > changePosY)
					{
					dir = DIRECTION.UP;

					PosSet first = new PosSet(changePosX, ++changePosY);
					posList.Add(first);
					}
				else if (pos.yPos < changePosY)
					{
					dir = DIRECTION.DOWN;

					PosSet first = new PosSet(changePosX, --changePosY);
					posList.Add(first);
					}
                DragDrawTile(changePosX, changePosY);
				}
			else if (pos != null && pos.posCheck(changePosX, changePosY))
				{
				if (dir == DIRECTION.RIGHT)
					{
					if (pos.xPos > changePosX)
						{
						while (pos.xPos > changePosX)
							{
							PosSet tempPosSet = new PosSet(++changePosX, changePosY);
							posList.Add(tempPosSet);
                            DragDrawTile(changePosX, changePosY);
							}
						}
					else if (pos.xPos < changePosX)
						{
						while (pos.xPos < changePosX)
							{
							// The anchor is never removed; with only it left the loop stops, so
							// pulling back past it leaves a one-tile stroke.
							if (posList.Count == 1)
								{
								break;
								}

							posList.RemoveAt(posList.Count - 1);
							changePosX -= 1;
                            DragDrawTile(changePosX, changePosY);
							}
						}
					}
				else if (dir == DIRECTION.LEFT)
					{
					if (pos.xPos < changePosX)
						{
						while (pos.xPos < changePosX)
							{
							PosSet tempPosSet = new PosSet(--changePosX, changePosY);
							posList.Add(tempPosSet);
                            DragDrawTile(changePosX, changePosY);
							}
						}
					else if (pos.xPos > changePosX)
						{
						while (pos.xPos > changePosX)
							{
							if (posList.Count == 1)
								{
								break;
								}

							posList.RemoveAt(posList.Count - 1);
							changePosX += 1;
							DragDrawTile(changePosX, changePosY);
							}
						}
					}
				else if (dir == DIRECTION.UP)
					{
					if (pos.yPos > changePosY)
						{
						while (pos.yPos > changePosY)
							{
							PosSet tempPosSet = new PosSet(changePosX, ++changePosY);
							posList.Add(tempPosSet);
                        	DragDrawTile(changePosX, changePosY);
							}
						}
					else if (pos.yPos < changePosY)
						{
						while (pos.yPos < changePosY)
							{
							if (posList.Count == 1)
								{
								break;
								}

							posList.RemoveAt(posList.Count - 1);
							changePosY -= 1;
							DragDrawTile(changePosX, changePosY);
							}
						}
					}
				else if (dir == DIRECTION.DOWN)
					{
					if (pos.yPos < changePosY)
						{
						while (pos.yPos < changePosY)
							{
							PosSet tempPosSet = new PosSet(changePosX, --changePosY);
							posList.Add(tempPosSet);
                            DragDrawTile(changePosX, changePosY);
							}
						}
					else if (pos.yPos > changePosY)
						{
						while (pos.yPos > changePosY)
							{
							if (posList.Count == 1)
								{
								break;
								}

							posList.RemoveAt(posList.Count - 1);
							changePosY += 1;
							DragDrawTile(changePosX, changePosY);
							}
						}
					}
				}

			// Copies the pointer tile into the pad cursor so the highlight bars follow the finger,
			// even off the stroke's axis.
			if (controllerType == CONTROLLERTYPE.TOUCH || controllerType == CONTROLLERTYPE.PEN)
				{
				if (pos != null)
					{
					padCurPosX = pos.xPos;
					padCurPosY = pos.yPos;
					}
				}

			SelectViewerPosChange();
			// Scrolls a zoomed board when the finger nears a view edge.
			GameBoardPosChange();
			}

    /// <summary>
    /// Maps the pointer to a tile, or returns null. Outside pen mode the screen position is first
    /// clamped to the board corners, so a finger beyond the board picks an edge tile. A ray through
    /// that point hits a plane through this object's transform; the hit is converted into the
    /// sprite's local space and then to texels: local x times pixelsPerUnit plus half the texture
    /// width. For a 15-tile board (180 texels, 180 per unit), local x 0.1 gives texel 108 and tile
    /// 108 / 12 = 9.
    /// </summary>
    public PosSet GetPixelPos(SpriteRenderer spriteRenderer) {
        Camera cam = Camera.main;
        Vector2 pos = new Vector2();

        if (controllerType == CONTROLLERTYPE.PEN) {
            pos = penObj.transform.position;
        } else {
            pos = Input.mousePosition;
            Vector3 minPos = Camera.main.WorldToScreenPoint(this.minPos.position);
            Vector3 maxPos = Camera.main.WorldToScreenPoint(this.maxPos.position);
            if (pos.x <= minPos.x) {
                pos = new Vector2(minPos.x, pos.y);
            } else if (pos.x >= maxPos.x) {
                pos = new Vector2(maxPos.x, pos.y);
            }

            if (pos.y <= minPos.y) {
                pos = new Vector2(pos.x, minPos.y);
            } else if (pos.y >= maxPos.y) {
                pos = new Vector2(pos.x, maxPos.y);
            }
        }
        Vector2 n = cam.ScreenToViewportPoint(pos);

        // Check if Point is outside screen area.
        if (n.x < 0f || n.x > 1f || n.y < 0f || n.y > 1f)
            return null;

        Ray ray = cam.ViewportPointToRay(n);

        if (spriteRenderer == null)
            return null;

        Sprite sprite = spriteRenderer.sprite;
        if (sprite == null)
            return null;

        Texture2D texture = sprite.texture;
        if (texture == null)
            return null;

        if (sprite.packed == true && sprite.packingMode == SpritePackingMode.Tight) {
            Debug.LogError("SpritePackingMode.Tight atlas packing is not supported!");
            return null;
        }

        var plane = new Plane(transform.forward, transform.position);
        float rayDistance;

        if (plane.Raycast(ray, out rayDistance) == false)
            return null;

        Vector3 localPos = spriteRenderer.worldToLocalMatrix.MultiplyPoint3x4(ray.origin + ray.direction * rayDistance);

        Rect r = sprite.textureRect;
        float ppu = sprite.pixelsPerUnit;

        float cx = texture.width * 0.5f;
        float cy = texture.height * 0.5f;

        // The int cast truncates toward zero, so a value slightly below 0 becomes texel 0; the
        // bounds checks below reject the rest.
        int x = (int)(localPos.x * ppu + cx);
        int y = (int)(localPos.y * ppu + cy);

        if (x < 0 || x < r.x || x >= Mathf.FloorToInt(r.xMax))
            return null;

        if (y < 0 || y < r.y || y >= Mathf.FloorToInt(r.yMax))
            return null;

        // Integer division turns texels into tiles, e.g. texels 0 to 11 are tile 0.
        return new PosSet(x / pixelPerUnit, y / pixelPerUnit);
    }

    /// <summary>
    /// Wipes the tile to white, then adds an X object and marks the tile FALSE, unless it is
    /// already FALSE or a check. The X is placed at -0.5 + x/width in board units and scaled 0.2 *
    /// 20 / width, i.e. 0.2 on a 20-tile board and 0.4 on a 10-tile board; z -2 puts it in front of
    /// the board.
    /// </summary>
    void FailImageDraw(int x, int y) {
        int xPosInt = x * pixelPerUnit;
        int yPosInt = y * pixelPerUnit;

        for (int x_pos = 0; x_pos < pixelPerUnit; x_pos++) {
            for (int y_pos = 0; y_pos < pixelPerUnit; y_pos++) {
                image.SetPixel(xPosInt + x_pos, yPosInt + y_pos, baseColor);
            }
        }

        image.Apply();

        // X 표시 이미지
        if ((myNote[x, y] != TILEINFO.FALSE) && (myNote[x, y] != TILEINFO.CHECK)) {
            float tileSize = 1f / width;
            GameObject failImageTemp = Instantiate(failImage);
            failImageTemp.transform.SetParent(gameBoard.transform);
            failImageTemp.transform.localPosition = new Vector3(-0.5f + tileSize * (float)x, -0.5f + tileSize * (float)y, -2.0f);
            failImageTemp.transform.localScale = new Vector3(0.2f * (20f/width), 0.2f * (20f/width), 0);
            myNote[x, y] = TILEINFO.FALSE;
        }
    }

    /// <summary>
    /// Adds a check mark only to a blank tile and records its object so TouchEnd can destroy it on
    /// uncheck; placement and scale match FailImageDraw.
    /// </summary>
    public void CheckImageDraw(int x, int y) {
        if (myNote[x, y] == TILEINFO.NONE) {
            float tileSize = 1f / width;
            checkImageSet[x, y] = Instantiate(checkImage);
            checkImageSet[x, y].transform.SetParent(gameBoard.transform);
            checkImageSet[x, y].transform.localPosition = new Vector3(-0.5f + tileSize * (float)x, -0.5f + tileSize * (float)y, -2.0f);
            checkImageSet[x, y].transform.localScale = new Vector3(0.2f * (20f/width), 0.2f * (20f / width), 0);
            myNote[x, y] = TILEINFO.CHECK;
        }
    }

    /// <summary>
    /// Keeps dragList at one sprite per stroke tile, adjusting by one each call: an empty stroke
    /// destroys all sprites; one sprite short restyles the others (start cap, middle pieces) and
    /// adds an end piece at tile (x, y); one sprite too many removes the last and restyles. Other
    /// length gaps change nothing, so callers change posList by one tile per call. All pieces take
    /// the rotation of dir: RIGHT 0, UP 90, LEFT 180, DOWN -90 degrees.
    /// </summary>
    void DragDrawTile(int x, int y) {
        // Sprite scale 2/width and tile step 1/width in board units.
        float size = 2f / width;
        float tileSize = 1f / width;
        float halfTileSize = tileSize * 0.5f;
        float rotZ = 0f;

        if (dir == DIRECTION.NONE) {
            rotZ = 0f;
        } else if (dir == DIRECTION.DOWN) {
            rotZ = -90f;
        } else if (dir == DIRECTION.UP) {
            rotZ = 90f;
        } else if (dir == DIRECTION.LEFT) {
            rotZ = 180f;
        } else if (dir == DIRECTION.RIGHT) {
            rotZ = 0f;
        }

        if (posList.Count == 0) {      // count가 0 이면 다 오브젝트 제거
            for (int i = 0; i < dragList.Count; i++) {
                Destroy(dragList[i]);
            }
            dragList.Clear();

        } else if (posList.Count > 0 &&
                   dragList.Count == posList.Count - 1) {	// 앞 뒤 스프라이트 설정, 끝점에 object 생성
            for (int i = 0; i < dragList.Count; i++) {
                if (i == 0) {	// 시작
                    if (dragList[i].activeSelf == false) {
                        dragList[i].SetActive(true);
                    }
                    dragList[i].GetComponent<SpriteRenderer>().sprite = dragLeftSpr;
                    dragList[i].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
                } else {
                    dragList[i].GetComponent<SpriteRenderer>().sprite = dragCenterSpr;
                    dragList[i].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
                }
            }

            GameObject dragObjTemp = Instantiate(dragObj);
            // The first piece uses the single-tile sprite; in touch mode it stays hidden until
            // firstViewSetting shows it 0.08 s later. Each later piece plays the tap sound at
            // once.
            if (dragList.Count == 0) {
                dragObjTemp.GetComponent<SpriteRenderer>().sprite = dragOneSpr;
                if (controllerType == CONTROLLERTYPE.TOUCH) {
                    dragObjTemp.SetActive(false);
                    StartCoroutine(firstViewSetting());
                }
            } else {
                Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
                dragObjTemp.GetComponent<SpriteRenderer>().sprite = dragRightSpr;
            }
            dragObjTemp.transform.SetParent(gameBoard.transform);
            dragObjTemp.transform.localScale = new Vector3(size, size, 1f);
            // Centers the piece on the tile with the board center at 0: on a 10-tile board, tile 0
            // sits at 0.1 * (0 - 5) + 0.05 = -0.45 and tile 9 at 0.45.
            dragObjTemp.transform.localPosition = new Vector3(tileSize * ((float)x - (float)width * 0.5f) + halfTileSize, tileSize * ((float)y - (float)height * 0.5f) + halfTileSize, -2.1f);
            dragObjTemp.transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
            dragList.Add(dragObjTemp);

        } else if (posList.Count > 0 &&
                   dragList.Count == posList.Count + 1) {	// dragObj 삭제
            for (int i = 0; i < dragList.Count - 1; i++) {				// 마지막 제거
                // Two pieces left means the stroke is back to one tile: the remaining piece
                // becomes the single-tile sprite.
                if (dragList.Count == 2) {
                    dragList[0].GetComponent<SpriteRenderer>().sprite = dragOneSpr;
                    dragList[0].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
                    Destroy(dragList[1]);
                    dragList.RemoveAt(1);
                    break;
                } else if (i == 0) {
                    dragList[i].GetComponent<SpriteRenderer>().sprite = dragLeftSpr;
                    dragList[i].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
                } else if (i == dragList.Count - 2) {
                    dragList[i].GetComponent<SpriteRenderer>().sprite = dragRightSpr;
                    dragList[i].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
                    Destroy(dragList[i + 1]);
                    dragList.RemoveAt(i + 1);
                } else {
                    dragList[i].GetComponent<SpriteRenderer>().sprite = dragCenterSpr;
                    dragList[i].transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);

                }
            }
        }

        SelectViewerPosChange();
    }

    /// <summary>
    /// Shows a single-tile stroke 0.08 s after it started, with the tap sound, if it is still a
    /// single tile.
    /// </summary>
    IEnumerator firstViewSetting() {
        yield return new WaitForSeconds(0.08f);
        if (dragList.Count == 1) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_Game_TileTouch1);
            if (dragList[0].activeSelf == false) {
                dragList[0].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Delayed form of the highlight update used for a one-tile touch stroke: after 0.08 s, if the
    /// stroke is still one tile, the bars and clue highlight move to the cursor tile and the count
    /// view is updated.
    /// </summary>
    IEnumerator firstSelectViewerPosChange() {
        yield return new WaitForSeconds(0.08f);
        if (posList.Count == 1) {
            if (padCurPosX != beforeXpos || padCurPosY != beforeYpos) {
                float size = 2f / width;
                float tileSize = 1f / width;
                float halfTileSize = tileSize * 0.5f;

                heightTileSelectViewer.SetActive(true);
                widthTileSelectViewer.SetActive(true);

                heightTileSelectViewer.transform.localScale = new Vector3(size, heightTileSelectViewer.transform.localScale.y, heightTileSelectViewer.transform.localScale.z);
                heightTileSelectViewer.transform.localPosition = new Vector3(tileSize * ((float)padCurPosX - (float)width * 0.5f) + halfTileSize
                                                                            , heightTileSelectViewer.transform.localPosition.y, heightTileSelectViewer.transform.localPosition.z);

                widthTileSelectViewer.transform.localScale = new Vector3(size, widthTileSelectViewer.transform.localScale.y, widthTileSelectViewer.transform.localScale.z);
                widthTileSelectViewer.transform.localPosition = new Vector3(widthTileSelectViewer.transform.localPosition.x, tileSize * ((float)padCurPosY - (float)height * 0.5f) + halfTileSize
                                                                           , widthTileSelectViewer.transform.localPosition.z);
                if (beforeXpos != -1 && beforeYpos != -1) {
                    lineSetting.SelectTextColorChange(beforeXpos, beforeYpos, false);
                }
                lineSetting.SelectTextColorChange(padCurPosX, padCurPosY, true);

                beforeXpos = padCurPosX;
                beforeYpos = padCurPosY;
            }

            Vector2 objPos = Vector2.zero;
            if (posList.Count > 1) {
                objPos = dragList[dragList.Count - 1].transform.position;
            }
            Vector2 uiPos = Camera.main.WorldToScreenPoint(objPos);
            gameUIManager.SelectNumViewOn(posList.Count, uiPos);
        }
    }

    /// <summary>
    /// Moves the column and row highlight bars to the cursor tile and swaps the highlighted clue
    /// text from the previous tile. An empty stroke hides the bars and clears the highlight. For a
    /// one-tile touch stroke the work is deferred to firstSelectViewerPosChange and returns early.
    /// Only each bar's width and its position along one axis are set, so it keeps its length. The
    /// stroke length is shown next to the newest piece, or at the screen position of world origin
    /// for one tile.
    /// </summary>
    private void SelectViewerPosChange() {
        if (posList.Count == 0) {
            heightTileSelectViewer.SetActive(false);
            widthTileSelectViewer.SetActive(false);

            if (beforeXpos != -1 && beforeYpos != -1) {
                lineSetting.SelectTextColorChange(beforeXpos, beforeYpos, false);
            }
            beforeXpos = -1;
            beforeYpos = -1;
        } else {
            if (padCurPosX != beforeXpos || padCurPosY != beforeYpos) {
                if (posList.Count == 1 && controllerType == CONTROLLERTYPE.TOUCH) {
                    StartCoroutine(firstSelectViewerPosChange());
                    return;
                } else {
                    float size = 2f / width;
                    float tileSize = 1f / width;
                    float halfTileSize = tileSize * 0.5f;

                    heightTileSelectViewer.SetActive(true);
                    widthTileSelectViewer.SetActive(true);

                    heightTileSelectViewer.transform.localScale = new Vector3(size, heightTileSelectViewer.transform.localScale.y, heightTileSelectViewer.transform.localScale.z);
                    heightTileSelectViewer.transform.localPosition = new Vector3(tileSize * ((float)padCurPosX - (float)width * 0.5f) + halfTileSize
                                                                                , heightTileSelectViewer.transform.localPosition.y, heightTileSelectViewer.transform.localPosition.z);

                    widthTileSelectViewer.transform.localScale = new Vector3(size, widthTileSelectViewer.transform.localScale.y, widthTileSelectViewer.transform.localScale.z);
                    widthTileSelectViewer.transform.localPosition = new Vector3(widthTileSelectViewer.transform.localPosition.x, tileSize * ((float)padCurPosY - (float)height * 0.5f) + halfTileSize
                                                                                , widthTileSelectViewer.transform.localPosition.z);
                    if (beforeXpos != -1 && beforeYpos != -1) {
                        lineSetting.SelectTextColorChange(beforeXpos, beforeYpos, false);
                    }
                    lineSetting.SelectTextColorChange(padCurPosX, padCurPosY, true);

                    beforeXpos = padCurPosX;
                    beforeYpos = padCurPosY;
                }
            }
        }
        Vector2 objPos = Vector2.zero;
        if (posList.Count > 1) {
            objPos = dragList[dragList.Count - 1].transform.position;
        }
        Vector2 uiPos = Camera.main.WorldToScreenPoint(objPos);
        gameUIManager.SelectNumViewOn(posList.Count, uiPos);
    }

	/// <summary>
	/// Paints a tile's 12-by-12 texel block and, for any color but white, adds a bevel: a darker
	/// one-texel column at offset 1 spanning rows 1 to 10 and a lighter one-texel row at offset 10
	/// spanning columns 1 to 10. The stroke width is pixelPerUnit / 10 in integer math, so a
	/// pixelPerUnit below 10 would draw no bevel.
	/// </summary>
	private void DrawTile(int x, int y, Color col)
		{
		int xPosInt = x * pixelPerUnit;
		int yPosInt = y * pixelPerUnit;
		int pixelSize = pixelPerUnit / 10;

		int xMaxUpStart = xPosInt + pixelSize;
		int xMaxUpMiddle = xMaxUpStart + pixelSize;
		int xMaxUpEnd = xMaxUpMiddle + pixelSize;

		int yMaxUpStart = yPosInt + pixelPerUnit - pixelSize * 2;
		int yMaxUpMiddle = yMaxUpStart + pixelSize;

		for (int x_pos = xPosInt; x_pos < (xPosInt + pixelPerUnit); x_pos++)
			{
			for (int y_pos = yPosInt; y_pos < (yPosInt + pixelPerUnit); y_pos++)
				{
				image.SetPixel(x_pos, y_pos, col);
				}
			}

		if (col != Color.white)
			{
			// Alpha offsets are 0, so transparency is untouched.
			Color minColor = new Color(-0.1f, -0.1f, -0.1f, 0f);
			Color addColor = new Color(0.2f, 0.2f, 0.2f, 0f);

			for (int x_pos = xMaxUpStart; x_pos < xMaxUpMiddle; x_pos++)
				{
				for (int y_pos = yPosInt + pixelSize; y_pos < (yPosInt + pixelPerUnit - pixelSize); y_pos++)
					{
					image.SetPixel(x_pos, y_pos, image.GetPixel(x_pos, y_pos) + minColor);
					}
				}

			for (int y_pos = yMaxUpStart; y_pos < yMaxUpMiddle; y_pos++)
				{
				for (int x_pos = xPosInt + pixelSize; x_pos < (xPosInt + pixelPerUnit - pixelSize); x_pos++)
					{
					image.SetPixel(x_pos, y_pos, image.GetPixel(x_pos, y_pos) + addColor);
					}
				}
			}

		image.Apply();
		}

    /// <summary>
    /// Picks five random non-white tile colors, repeats allowed, then builds fakeColorSet. The
    /// picture must contain at least one non-white tile for the first loop to finish.
    /// </summary>
    void FakeColorSetting() {
        int count = 0;
        while (count < fakeColorArr.Length) {
            int tileX = Random.Range(0, width);
            int tileY = Random.Range(0, height);

            if (colorSet[tileX, tileY] != Color.white) {
                fakeColorArr[count] = colorSet[tileX, tileY];
                count += 1;
            }
        }

        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                fakeColorSet[i, j] = colorSet[i, j];

                if (fakeColorSet[i, j] == Color.white) {
                    int index = Random.Range(0, fakeColorArr.Length);
                    fakeColorSet[i, j] = fakeColorArr[index];
                }
            }
        }
    }

    /// <summary>
    /// Fills the bar and starts the endless HP panel scale loop.
    /// </summary>
    void StartHpSetting() {
        curHp = maxHp;
        hpNumImg.sprite = hpNumSet[curHp];

        StartCoroutine(HpScaleSet());
    }

    /// <summary>
    /// Every 0.1 s sets hpPanel's scale to the inverse of the board scale, e.g. 0.5 at board scale
    /// 2. It never stops on its own.
    /// </summary>
    IEnumerator HpScaleSet() {
        float scalePos = 1 / gameBoard.transform.localScale.x;
        hpPanel.transform.localScale = new Vector3(scalePos, scalePos, 1f);

        yield return new WaitForSeconds(0.1f);
        StartCoroutine(HpScaleSet());
    }

    /// <summary>
    /// While zoomed and drawing a stroke by touch, nudges the board by 1.5 * deltaTime world units
    /// per call away from the edge the finger is past, revealing tiles beyond it, and clamps with
    /// MapPosCheck. It runs only when PosChange runs.
    /// </summary>
    private void GameBoardPosChange() {
        if (gameBoard.transform.localScale.x > 1) {
            if (controllerType == CONTROLLERTYPE.TOUCH) {
                if (posList.Count > 0) {
                    Vector3 touchPos = Vector3.zero;
                    touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    float speedValue = Time.deltaTime * 1.5f;
                    if (touchPos.x <= viewMinPos.x) {
                        gameBoard.transform.position += new Vector3(speedValue, 0, 0);

                        lineSetting.TextPosChange();
                        MapPosCheck();
                        gameUIManager.BtnSetFadeFunc(minPos.position.y);
                    }

                    if (touchPos.x >= viewMaxPos_Right.x) {
                        gameBoard.transform.position -= new Vector3(speedValue, 0, 0);

                        lineSetting.TextPosChange();
                        MapPosCheck();
                        gameUIManager.BtnSetFadeFunc(minPos.position.y);
                    }

                    if (touchPos.y <= viewMinPos_Down.y) {
                        gameBoard.transform.position += new Vector3(0, speedValue, 0);

                        lineSetting.TextPosChange();
                        MapPosCheck();
                        gameUIManager.BtnSetFadeFunc(minPos.position.y);
                    }

                    if (touchPos.y >= viewMaxPos_Up.y) {
                        gameBoard.transform.position -= new Vector3(0, speedValue, 0);

                        lineSetting.TextPosChange();
                        MapPosCheck();
                        gameUIManager.BtnSetFadeFunc(minPos.position.y);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes myNote as one digit per tile, x outer and y inner, so tile (j, k) is at index j *
    /// height + k, which DataLoad relies on. A board with no marks deletes the key instead.
    /// Appending to a null string is valid in C# and starts from empty.
    /// </summary>
    private void DataSave() {
        string saveData = null;
        int markedCount = 0;
        for (int j = 0; j < width; j++) {
            for (int k = 0; k < height; k++) {

                int temp = (int)myNote[j, k];
                if (temp != 0) {
                    markedCount++;
                }
                saveData += temp.ToString();
            }
        }

        string saveKey = null;
        if (!mapData.bigMap) {
            saveKey = "Save_" + this.key.ToString();
        } else {
            saveKey = "Save_" + this.key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString();
        }

        if (markedCount != 0) {

            PlayerPrefs.SetString(saveKey, saveData);
            PlayerPrefs.Save();
        } else {
            PlayerPrefs.DeleteKey(saveKey);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Restores tiles from the digit string of DataSave. A filled tile is redrawn according to the
    /// current mode: with HP, correct tiles get their picture color and wrong ones become X marks;
    /// without HP they get fakeColorSet.
    /// </summary>
    private void DataLoad() {
        string saveKey = null;
        if (!mapData.bigMap) {
            saveKey = "Save_" + key.ToString();
        } else {
            saveKey = "Save_" + key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString();
        }
        if (PlayerPrefs.HasKey(saveKey)) {
            string saveData = PlayerPrefs.GetString(saveKey);
            for (int j = 0; j < width; j++) {
                for (int k = 0; k < height; k++) {
                    int index = j * height + k;
                    // The string must hold at least width * height digits.
                    char tileState = saveData[index];

                    if (tileState == '1') {
                        if (hpBar == true) {
                            if (lineSetting.answer[j, k] == true) {
                                myNote[j, k] = TILEINFO.TRUE;
                                DrawTile(j, k, colorSet[j, k]);
                            } else {
                                FailImageDraw(j, k);
                            }
                        } else {
                            myNote[j, k] = TILEINFO.TRUE;
                            DrawTile(j, k, fakeColorSet[j, k]);
                        }
                    } else if (tileState == '2') {
                        FailImageDraw(j, k);
                    } else if (tileState == '3') {
                        CheckImageDraw(j, k);
                    }
                }
            }
            // Re-evaluates every column and row clue once, after all tiles are restored.
            for (int i = 0; i < width; i++) {
                lineSetting.AxisXCheck(i);
            }
            for (int i = 0; i < height; i++) {
                lineSetting.AxisYCheck(i);
            }
        }
    }

    /// <summary>
    /// Judges the whole board. A tile counts as solved when an answer tile is filled, or a
    /// non-answer tile is not filled (blank, X or check). FailCount is the number of X marks, and
    /// with HP on curHp becomes maxHp - FailCount: with maxHp 9 and three X marks it is 6, and a
    /// drop from 7 plays the damage animation. With maxHp 9, a tenth mark gives -1 and ends the
    /// board. When every tile is solved the board is cleared, with or without HP.
    /// </summary>
    private void HpSetting() {
        int recentHp = curHp;
        int FailCount = 0;
        int SuccessCount = 0;
        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                if (myNote[i, j] == TILEINFO.TRUE && lineSetting.answer[i, j] == true) {
                    SuccessCount += 1;
                } else if (myNote[i, j] != TILEINFO.TRUE) {
                    if (lineSetting.answer[i, j] == false) {
                        SuccessCount += 1;
                    }
                    if (myNote[i, j] == TILEINFO.FALSE) {
                        FailCount += 1;
                    }
                }
            }
        }

        if (hpBar == true) {
            curHp = maxHp - FailCount;
            if (recentHp > curHp) {
                DamageAniPlay(recentHp, curHp);
            }
            if (curHp < 0) {
                DamageAniPlay(recentHp, 0);
                GameOver();
                return;
            }
        }

        int allCount = width * height;
        if (SuccessCount == allCount) {
            GameClear();
        }
    }

    /// <summary>
    /// Shows the new HP digit, clamped to 0, then plays a lost-heart effect: the sprite changes,
    /// fades out after 0.5 s over 1 s while switching to a second sprite, rises 0.02 over 1.5 s,
    /// and then snaps back and pops in at scale 0.2. Running tweens are killed first so rapid hits
    /// restart the effect.
    /// </summary>
    private void DamageAniPlay(int recentHp, int curHp) {
        if (recentHp <= 0) {
            recentHp = 1;
        }
        if (curHp < 0) {
            curHp = 0;
        }
        hpNumImg.sprite = hpNumSet[curHp];
        
        hpImg.DOKill();
        hpImg.gameObject.transform.DOKill();
        hpImg.gameObject.transform.localPosition = new Vector3(-0.125f, -0.044f, 0);
        hpImg.gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0);
        hpImg.sprite = myHpSpr;
        hpImg.color = Color.white;

        hpImg.sprite = lostHpSpr;
        hpImg.DOFade(0, 1.0f).SetDelay(0.5f).OnStart(() => {
            hpImg.sprite = lostHpSpr2;
        });
        hpImg.gameObject.transform.DOLocalMoveY(0.02f, 1.5f).SetRelative(true).OnComplete(() => {
            hpImg.gameObject.transform.localPosition = new Vector3(-0.125f, -0.044f, 0);
            hpImg.gameObject.transform.localScale = Vector3.zero;
            hpImg.DOKill();
            hpImg.sprite = myHpSpr;
            hpImg.color = Color.white;
            hpImg.gameObject.transform.DOScale(0.2f, 0.5f).SetEase(Ease.OutBack);
        });
    }

    /// <summary>
    /// Clears the stroke, deletes the save so the board restarts blank, and opens the fail panel
    /// whose callback returns to the list.
    /// </summary>
    private void GameOver() {
        posList.Clear();
        DragDrawTile(0, 0);
        string saveKey = null;
        if (!mapData.bigMap) {
            saveKey = "Save_" + key.ToString();
        } else {
            saveKey = "Save_" + key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString();
        }

        PlayerPrefs.DeleteKey(saveKey);
        PlayerPrefs.Save();

        Singleton<DataBase>.GetInstance.pupUpDelegate = this.GoList;
        gameUIManager.FailPanelOn();
    }

    /// <summary>
    /// Finishes the board. Open gestures are closed first; touchOn is cleared before TouchEnd so
    /// that the commit inside does not re-enter this branch. The save is deleted; a first clear
    /// sets the clear flag key, bumps ClearCount and marks stageClr. Then the success panel opens,
    /// the cloud save runs a frame later and an achievement for chapters 0 to 2 is posted.
    /// </summary>
    private void GameClear() {
        if (gameStart == false) {
            return;
        }
        multiTouch = false;
        if (touchOn == true) {
            touchOn = false;
            TouchEnd();
        }
        if (dragOn == true) {
            dragOn = false;
            DragEnd();
        }
        string saveKey = null;
        if (!mapData.bigMap) {
            saveKey = "Save_" + key.ToString();
        } else {
            saveKey = "Save_" + key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString();
        }

        PlayerPrefs.DeleteKey(saveKey);
        PlayerPrefs.Save();

        // Clear flags use the key alone for normal stages and key_zone for big-map zones;
        // GoNextStage reads the same keys.
        if (!mapData.bigMap) {
            if (PlayerPrefs.HasKey(key.ToString()) == false) {
                PlayerPrefs.SetInt(key.ToString(), 1);
                GameClearCount();
                Singleton<DataBase>.GetInstance.stageClr = true;
            }
        } else {
            if (PlayerPrefs.HasKey(key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString()) == false) {
                PlayerPrefs.SetInt(key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString(), 1);
                Debug.Log(key.ToString() + ", " + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString());
                GameClearCount();
                Singleton<DataBase>.GetInstance.stageClr = true;
            }
        }

        Singleton<DataBase>.GetInstance.pupUpDelegate = this.GoList;
        gameUIManager.SuccessPanelOn();
        StartCoroutine(GameDataCloudSave());
        // 챕터 별 타이틀 달성도 확인
        if (Singleton<DataBase>.GetInstance.curChapter == 0) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_CHAPTER_1");
        } else if (Singleton<DataBase>.GetInstance.curChapter == 1) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_CHAPTER_2");
        } else if (Singleton<DataBase>.GetInstance.curChapter == 2) {
            Singleton<GPGSMng>.GetInstance.PostAchievement("ACHIEVEMENT_ID_CHAPTER_3");
        }
    }

    /// <summary>
    /// Waits one frame and skips the save when there is no network.
    /// </summary>
    IEnumerator GameDataCloudSave() {
        yield return null;
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            Singleton<GPGSMng>.GetInstance.SaveToCloud();
        }
    }

    /// <summary>
    /// Stops the repeating pad step and forgets the direction, so the next press of any direction
    /// starts again.
    /// </summary>
    public void StopPadMove() {
        if (padMoveFunc != null) {
            StopCoroutine(padMoveFunc);
            padMoveFunc = null;
        }
        padMoveDir = DIRECTION.NONE;
    }

    /// <summary>
    /// Holding the same direction keeps the running repeat; a new direction restarts it with an
    /// immediate step.
    /// </summary>
    public void StartPadMove(DIRECTION _dir) {
        if (padMoveDir != _dir) {
            padMoveDir = _dir;
            if (padMoveFunc == null) {
                padMoveFunc = StartCoroutine(PadControl(_dir));
            } else {
                StopCoroutine(padMoveFunc);
                padMoveFunc = null;
                padMoveFunc = StartCoroutine(PadControl(_dir));
            }
        }
    }

    /// <summary>
    /// One pad step, repeated every padMoveSpeed seconds until stopped. Without a stroke the cursor
    /// wraps at the edges (moving right from x = width - 1 gives 0) and the single-tile stroke
    /// follows it; with padClickOn each step commits. With a stroke the cursor stops at the edges
    /// and PosChange extends toward it; with padClickOn the stroke is committed and UsePadDrag then
    /// leaves stroke mode. Outside pad mode a step does nothing but keeps repeating.
    /// </summary>
    private IEnumerator PadControl(DIRECTION _dir) {
        if (controllerType == CONTROLLERTYPE.PAD) {

            if (padDragOn == false) {
                if (_dir == DIRECTION.LEFT) {
                    padCurPosX -= 1;
                    padCurPosX = (padCurPosX < 0 ? width - 1 : padCurPosX);
                } else if (_dir == DIRECTION.RIGHT) {
                    padCurPosX += 1;
                    padCurPosX = (padCurPosX >= width ? 0 : padCurPosX);
                } else if (_dir == DIRECTION.UP) {
                    padCurPosY += 1;
                    padCurPosY = (padCurPosY >= height ? 0 : padCurPosY);
                } else if (_dir == DIRECTION.DOWN) {
                    padCurPosY -= 1;
                    padCurPosY = (padCurPosY < 0 ? height - 1 : padCurPosY);
                }

                // Rebuilds the one-tile stroke at the new cursor tile.
                for (int i = 0; i < dragList.Count; i++) {
                    Destroy(dragList[i]);
                }
                dragList.Clear();

                if (padDragOn == false) {
                    if (posList.Count == 0) {
                        posList.Add(new PosSet(padCurPosX, padCurPosY));
                    } else {
                        posList[0] = new PosSet(padCurPosX, padCurPosY);
                    }
                }
                DragDrawTile(padCurPosX, padCurPosY);

                if (padClickOn) {
                    TouchEnd();
                }
            } else {
                if (_dir == DIRECTION.LEFT) {
                    padCurPosX -= 1;
                    padCurPosX = (padCurPosX < 0 ? 0 : padCurPosX);
                } else if (_dir == DIRECTION.RIGHT) {
                    padCurPosX += 1;
                    padCurPosX = (padCurPosX >= width ? width - 1 : padCurPosX);
                } else if (_dir == DIRECTION.UP) {
                    padCurPosY += 1;
                    padCurPosY = (padCurPosY >= height ? height - 1 : padCurPosY);
                } else if (_dir == DIRECTION.DOWN) {
                    padCurPosY -= 1;
                    padCurPosY = (padCurPosY < 0 ? 0 : padCurPosY);
                }

                PosChange();
                if (posList.Count < 2) {
                    PosChange();
                    PosChange();
                }
                if (padClickOn) {
                    TouchEnd();
                    UsePadDrag();
                }
            }
        }

        yield return new WaitForSeconds(padMoveSpeed);
        padMoveFunc = StartCoroutine(PadControl(_dir));
    }

    /// <summary>
    /// Loads board geometry, atlas and name. With no current stage it builds a square test map of
    /// textMapSize at the atlas origin with key 1000 and registers it as the current stage. Big
    /// maps are split into zones of size tiles, five per row, zone numbers starting at 1: zone 7
    /// has index 6, column 1, row 1, so both offsets grow by one zone size. The name follows the
    /// system language: Korean, Japanese or the default.
    /// </summary>
    private void MapDataLoad() {
        if (Singleton<DataBase>.GetInstance.curStageData == null) {
            key = 1000;

            mapData = new DataBase.MapData(false, "Test", "Test", "Test", textMapSize, textMapSize, 0, 0, 0, null);
            Singleton<DataBase>.GetInstance.curStageData = mapData;
            Singleton<DataBase>.GetInstance.curStage = key.ToString();

            xPos = mapData.xPos;
            yPos = mapData.yPos;
            width = mapData.width;
            height = mapData.height;
            source = Singleton<DataBase>.GetInstance.normalMapAtlas;

            if (Application.systemLanguage == SystemLanguage.Korean) {
                imageName = mapData.name_kr;
            } else if (Application.systemLanguage == SystemLanguage.Japanese) {
                imageName = mapData.name_ja;
            } else {
                imageName = mapData.name;
            }
        } else {
            mapData = Singleton<DataBase>.GetInstance.curStageData;
            if (!mapData.bigMap) {
                key = int.Parse(Singleton<DataBase>.GetInstance.curStage);
                xPos = mapData.xPos;
                yPos = mapData.yPos;
                width = mapData.width;
                height = mapData.height;
                source = Singleton<DataBase>.GetInstance.normalMapAtlas;

                if (Application.systemLanguage == SystemLanguage.Korean) {
                    imageName = mapData.name_kr;
                } else if (Application.systemLanguage == SystemLanguage.Japanese) {
                    imageName = mapData.name_ja;
                } else {
                    imageName = mapData.name;
                }
            } else {
                key = int.Parse(Singleton<DataBase>.GetInstance.curStage);
                int index = Singleton<DataBase>.GetInstance.bigMapZoneNum - 1;
                xPos = mapData.xPos + (index % 5) * mapData.size;
                yPos = mapData.yPos + (index / 5) * mapData.size;
                width = mapData.size;
                height = mapData.size;
                source = Singleton<DataBase>.GetInstance.bigMapAtlas;

                if (Application.systemLanguage == SystemLanguage.Korean) {
                    imageName = mapData.name_kr;
                } else if (Application.systemLanguage == SystemLanguage.Japanese) {
                    imageName = mapData.name_ja;
                } else {
                    imageName = mapData.name;
                }
            }
        }
    }

    /// <summary>
    /// Switches input mode; typeNum follows CONTROLLERTYPE order, 0 touch, 1 pad, 2 pen. The old
    /// controller loop is stopped first so only one polls input. Touch clears the stroke, turns
    /// fill mode on and may show the tutorial. Pad seeds a one-tile stroke at the cursor. Pad and
    /// pen call lineSetting.SetMapSize(1) and LineSizeSetting.
    /// </summary>
    public void SelectControllerType(int typeNum) {
        controllerType = (CONTROLLERTYPE)typeNum;

        if (controllerRoutine != null) {
            StopCoroutine(controllerRoutine);
            controllerRoutine = null;
        }

        if (controllerType == CONTROLLERTYPE.TOUCH) {
            touchOn = false;
            TouchCancel();
            controllerRoutine = StartCoroutine(TouchController());
            gameUIManager.tileFillImgChange(true);
            ChangeFillMode(true);

            if ((width >= 15) && (PlayerPrefs.HasKey("Tutorial") == false)) {
                PlayerPrefs.SetInt("Tutorial", 1);
                Invoke("TutorialObjOn", 0.5f);
            }
        } else if (controllerType == CONTROLLERTYPE.PAD) {
            if (posList.Count == 0) {
                posList.Add(new PosSet(padCurPosX, padCurPosY));
            } else {
                posList[0] = new PosSet(padCurPosX, padCurPosY);
            }
            DragDrawTile(padCurPosX, padCurPosY);
            controllerRoutine = StartCoroutine(this.PadController());

            lineSetting.SetMapSize(1);
            lineSetting.LineSizeSetting();
            gameUIManager.PadModeSelect();
        } else if (controllerType == CONTROLLERTYPE.PEN) {
            TouchCancel();
            lineSetting.SetMapSize(1);
            lineSetting.LineSizeSetting();
            controllerRoutine = StartCoroutine(PenController());
        }
    }

    /// <summary>
    /// Toggles pad stroke mode. Turning it on anchors at the cursor tile, which posList already
    /// holds; turning it off discards the stroke and goes back to a single cursor tile. The pad
    /// button sprite follows the state.
    /// </summary>
    public void UsePadDrag() {
        if (controllerType == CONTROLLERTYPE.PAD) {
            Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
            if (padDragOn == false) {
                changePosX = padCurPosX;
                changePosY = padCurPosY;
                padDragOn = true;
                gameUIManager.padDragObj.sprite = gameUIManager.padDragOnSpr;
            } else {
                TouchCancel();
                if (posList.Count == 0) {
                    posList.Add(new PosSet(padCurPosX, padCurPosY));
                } else {
                    posList[0] = new PosSet(padCurPosX, padCurPosY);
                }
                DragDrawTile(padCurPosX, padCurPosY);
                padDragOn = false;
                gameUIManager.padDragObj.sprite = gameUIManager.padDragOffSpr;
            }
        }
    }

    /// <summary>
    /// Arms a pen stroke; PenController clears it on release, on a second finger or when no finger
    /// is down.
    /// </summary>
    public void UsePenDrag() {
        if ((controllerType == CONTROLLERTYPE.PEN) && (penDragOn == false)) {
            penDragOn = true;
        }
    }

    /// <summary>
    /// Takes effect from the next repeat, since PadControl reads the value before each wait.
    /// </summary>
    public void PadSpeedControl(float speed) {
        padMoveSpeed = speed;
    }

    /// <summary>
    /// Refreshes every column and row clue after the flag changes.
    /// </summary>
    public void ChangeNumMark(bool on) {
        partNumMark = on;
        for (int i = 0; i < width; i++) {
            lineSetting.AxisXCheck(i);
        }

        for (int i = 0; i < height; i++) {
            lineSetting.AxisYCheck(i);
        }
    }

    public void ChangeFillMode(bool on) {
        tileFill = on;
    }

    /// <summary>
    /// Turning HP on turns every wrongly filled tile into an X mark and then charges them through
    /// HpSetting, which may end the board. Either way the HP icons scale in or out over 0.3 s.
    /// </summary>
    public void hpBarOnMode(bool on) {
        hpBar = on;
        if (hpBar == true) {

            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    if (myNote[i, j] == TILEINFO.TRUE && lineSetting.answer[i, j] == false) {
                        FailImageDraw(i, j);
                    }
                }
            }
            HpSetting();
        }

        // HP 표시 처리
        if (hpBar == true) {
            hpImg.gameObject.transform.DOKill();
            hpNumImg.gameObject.transform.DOKill();
            xImg.gameObject.transform.DOKill();
            hpImg.gameObject.transform.DOScale(0.2f, 0.3f).SetEase(Ease.OutBack);
            hpNumImg.gameObject.transform.DOScale(0.2f, 0.3f).SetEase(Ease.OutBack);
            xImg.gameObject.transform.DOScale(0.2f, 0.3f).SetEase(Ease.OutBack);
            hpImg.DOKill();
            hpImg.sprite = myHpSpr;
            hpImg.color = Color.white;
        } else {
            hpImg.gameObject.transform.DOKill();
            hpNumImg.gameObject.transform.DOKill();
            xImg.gameObject.transform.DOKill();
            hpImg.gameObject.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack);
            hpNumImg.gameObject.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack);
            xImg.gameObject.transform.DOScale(0.0f, 0.3f).SetEase(Ease.InBack);
            hpImg.DOKill();
            hpImg.sprite = myHpSpr;
            hpImg.color = Color.white;
        }
    }

    public void AutoFillClossMode(bool on) {
        autoFillCloss = on;
    }

    /// <summary>
    /// Deletes this board's save and reloads the Game scene, so Start runs again on a blank board.
    /// </summary>
    public void Restart() {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        string saveKey = null;
        if (!mapData.bigMap) {
            saveKey = "Save_" + key.ToString();
        } else {
            saveKey = "Save_" + key.ToString() + "_" + Singleton<DataBase>.GetInstance.bigMapZoneNum.ToString();
        }

        PlayerPrefs.DeleteKey(saveKey);
        PlayerPrefs.Save();
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Activates the preloaded List scene; listSceneAsyncFunc must still be set from Start, and is
    /// dropped afterwards.
    /// </summary>
    public void GoList() {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        listSceneAsyncFunc.allowSceneActivation = true;
        listSceneAsyncFunc = null;
    }

    /// <summary>
    /// Loads the next unsolved stage, searching forward from the current one and then wrapping to
    /// the start; with nothing left it opens the list. Normal stages (zone 0) scan the chapter's
    /// stage list by clear keys: with stages a, b, c, d, current b and c cleared, d is loaded. Big
    /// maps scan zones after the current one up to 25 and then from 1, skipping zones with a clear
    /// key or listed in completeDivision; only the zone number changes.
    /// </summary>
    public void GoNextStage() {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        if (Singleton<DataBase>.GetInstance.bigMapZoneNum == 0) {
            int curNum = 0;
            // If the current stage appears more than once, the last match is used.
            for (int i = 0; i < Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet.Length; i++) {
                if (Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i] == Singleton<DataBase>.GetInstance.curStage) {
                    curNum = i;
                }
            }
            for (int i = curNum + 1; i < Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet.Length; i++) {
                if (PlayerPrefs.HasKey(Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]) == false) {
                    Singleton<DataBase>.GetInstance.curStageNum = int.Parse(Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]);
                    Singleton<DataBase>.GetInstance.curStage = Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i];
                    Singleton<DataBase>.GetInstance.curStageData = Singleton<DataBase>.GetInstance.mapData[Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]];
                    Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;
                    Singleton<DataBase>.GetInstance.stageClr = false;

                    SceneManager.LoadScene("Game");
                    return;
                }
            }

            for (int i = 0; i < curNum; i++) {
                if (PlayerPrefs.HasKey(Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]) == false) {
                    Singleton<DataBase>.GetInstance.curStageNum = int.Parse(Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]);
                    Singleton<DataBase>.GetInstance.curStage = Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i];
                    Singleton<DataBase>.GetInstance.curStageData = Singleton<DataBase>.GetInstance.mapData[Singleton<DataBase>.GetInstance.curNormalChapterInfo.chapterStageSet[i]];
                    Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;
                    Singleton<DataBase>.GetInstance.stageClr = false;

                    SceneManager.LoadScene("Game");
                    return;
                }
            }
            Singleton<DataBase>.GetInstance.pupUpDelegate = null;

            listSceneAsyncFunc.allowSceneActivation = true;
            listSceneAsyncFunc = null;
        } else {
            string temp = null;
            for (int i = Singleton<DataBase>.GetInstance.bigMapZoneNum + 1; i < 26; i++) {
                temp = Singleton<DataBase>.GetInstance.curStage + "_" + i;
                if (PlayerPrefs.HasKey(temp) == false && !Singleton<DataBase>.GetInstance.curStageData.completeDivision.Contains(i)) {
                    Singleton<DataBase>.GetInstance.stageClr = false;
                    Singleton<DataBase>.GetInstance.bigMapZoneNum = i;
                    SceneManager.LoadScene("Game");
                    return;
                }
            }

            for (int i = 1; i < Singleton<DataBase>.GetInstance.bigMapZoneNum; i++) {
                temp = Singleton<DataBase>.GetInstance.curStage + "_" + i;
                if (PlayerPrefs.HasKey(temp) == false && !Singleton<DataBase>.GetInstance.curStageData.completeDivision.Contains(i)) {
                    Singleton<DataBase>.GetInstance.stageClr = false;
                    Singleton<DataBase>.GetInstance.bigMapZoneNum = i;
                    SceneManager.LoadScene("Game");
                    return;
                }
            }
            Singleton<DataBase>.GetInstance.pupUpDelegate = null;
            listSceneAsyncFunc.allowSceneActivation = true;
            listSceneAsyncFunc = null;
        }
    }

    public void XposChange() {
        lineSetting.XTextSetPosChangeStart();
    }

    public void YposChange() {
        lineSetting.YTextSetPosChangeStart();
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it needs the strings in Start and
    /// SelectControllerType changed too.
    /// </summary>
    private void TutorialObjOn() {
        tutorialObj.SetActive(true);
    }

    /// <summary>
    /// Counts first clears only, since GameClear calls it under the clear-flag check.
    /// </summary>
    private void GameClearCount() {
        if (PlayerPrefs.HasKey("ClearCount") == false) {
            PlayerPrefs.SetInt("ClearCount", 0);
        }

        int clearCount = PlayerPrefs.GetInt("ClearCount");
        clearCount += 1;
        PlayerPrefs.SetInt("ClearCount", clearCount);
    }

    /// <summary>
    /// Tile coordinate pair used for strokes and pointer lookups.
    /// </summary>
    public class PosSet {
        public int xPos;
        public int yPos;
        public PosSet(int x, int y) {
            this.xPos = x;
            this.yPos = y;
        }

        /// <summary>
        /// Returns true when the given tile differs from this one.
        /// </summary>
        public bool posCheck(int x, int y) {
            if (x != xPos || y != yPos) {
                return true;
            } else {
                return false;
            }
        }
    }
    /// <summary>
    /// Order sets the saved digits 0 to 3 read by DataLoad; reordering breaks existing saves.
    /// </summary>
    public enum TILEINFO {
        NONE, TRUE, FALSE, CHECK
    }
    public enum DIRECTION {
        NONE, LEFT, RIGHT, UP, DOWN
    }
    /// <summary>
    /// SelectControllerType casts an int into this enum, so the order decides which number selects
    /// which mode.
    /// </summary>
    public enum CONTROLLERTYPE {
        TOUCH, PAD, PEN
    }
}
