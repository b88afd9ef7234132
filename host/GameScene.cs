using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The puzzle screen. The board is 5 world units wide (gamePanel's scale) with its bottom left at
        /// gameParent; GameUImanager places the camera; clues hang from TextParent at the board's centre.
        /// </summary>
        public static void GameScene()
        {
            Camera cam = Camera(2.1f, 1.3f, 5.5f);
            Transform canvas = Canvas();
            GameObject stash = Ui("(scene references)", canvas);

            GameObject parent = Obj("GameParent", null, 0.1f, -0.9f);
            // The panel's centre is 2.5 right and up of GameParent. At scale 5, the board's
            // -0.5..0.5 square spans 0..5 world units from GameParent.
            GameObject panel = Obj("GamePanel", parent.transform, 2.5f, 2.5f, 0, 5);
            GameObject board = Obj("GameBoard", panel.transform);
            board.tag = "Board";
            SpriteRenderer boardImage = board.AddComponent<SpriteRenderer>();
            // A 1 x 1 collider covers exactly the board's local square, which is 5 x 5 world units
            // after the panel's scale.
            Add<BoxCollider>(board, b => b.size = new Vector3(1, 1, 0.1f));
            // TextParent sits on the board's centre. The clue holders at 2.9 therefore lie 0.4
            // beyond the board's 2.5 half width.
            GameObject textParent = Obj("TextParent", parent.transform, 2.5f, 2.5f);
            // the clue sets rest at their holder's origin: the slide buttons move them 0.55 and back to 0
            GameObject xTextSet = Obj("XTextSet", Obj("XTextHolder", textParent.transform, 0, 2.9f).transform);
            GameObject yTextSet = Obj("YTextSet", Obj("YTextHolder", textParent.transform, -2.9f, 0).transform);
            // At the board's local y of 0.58, scaled by 5, the hp panel sits 2.9 units above the
            // board's centre. That is 0.4 over its top edge, level with the column clues.
            GameObject hpPanel = Obj("HpPanel", board.transform, 0, 0.58f, -1);

            GameObject cancel = Obj("CancelObj", null, 2.6f, -2.6f, -1);
            cancel.tag = "CancelObj";
            Add<BoxCollider>(cancel, b => b.size = new Vector3(2, 0.8f, 0.1f));
            CancelObj cancelObj = Add<CancelObj>(cancel);
            // The cancel object starts inactive.
            cancel.SetActive(false);

            GameObject gmObj = Obj("GameManager");
            GameManager gm = gmObj.AddComponent<GameManager>();
            LineSetting ls = gmObj.AddComponent<LineSetting>();
            GameObject uiObj = Ui("GameUI", canvas);
            GameUImanager ui = uiObj.AddComponent<GameUImanager>();

            // the selection buttons sit at the bottom of the screen
            GameObject bottom = Ui("Bottom", canvas, 540, 600);
            RectTransform selectBtnSet = (RectTransform)Ui("SelectBtnSet", bottom.transform, 0, -215).transform;
            Button fill = Btn("SelectBtn", selectBtnSet, 125, 50, 200, 200);
            Button check = Btn("CheckBtn", selectBtnSet, -125, 50, 200, 200);
            Add<PadTouch>(fill.gameObject, p => { p.gameManager = gm; p.gameUIManager = ui; p.tileFillMode = true; });
            Add<PadTouch>(check.gameObject, p => { p.gameManager = gm; p.gameUIManager = ui; p.tileFillMode = false; });

            GameObject success = Ui("SuccessPanel", canvas, 540, 960, 1080, 1920);
            GameSuccessAnimationManager sam = success.AddComponent<GameSuccessAnimationManager>();
            sam.gameManager = gm; sam.gameUIManager = ui;
            sam.listBtn = Btn("SuccessListBtn", success.transform, -200, -600, 300, 150, gm.GoList).gameObject;
            sam.nextBtn = Btn("SuccessNextBtn", success.transform, 200, -600, 300, 150, gm.GoNextStage).gameObject;
            Fill(sam, success.transform);
            // The success and fail panels start hidden. GameHost prints them as shown or hidden
            // from activeInHierarchy.
            success.SetActive(false);

            GameObject fail = Ui("FailPanel", canvas, 540, 960, 1080, 1920);
            GameFailAnimationManager fam = fail.AddComponent<GameFailAnimationManager>();
            fam.listBtn = Btn("FailListBtn", fail.transform, -200, -600, 300, 150, gm.GoList).gameObject;
            fam.retryBtn = Btn("FailRetryBtn", fail.transform, 200, -600, 300, 150, gm.Restart).gameObject;
            Fill(fam, fail.transform);
            fail.SetActive(false);

            // This full-screen blocker starts off.
            GameObject noTouch = UiImage("NoTouchPanel", canvas, 540, 960, 1080, 1920).gameObject;
            noTouch.SetActive(false);

            OptionOnOffAni option = Add<OptionOnOffAni>(Ui("OptionBar", canvas, 540, 1800, 1080, 200));
            Fill(option, stash.transform);

            gm.gameBoard = board;
            gm.boardImage = boardImage;
            gm.gameUIManager = ui;
            gm.lineSetting = ls;
            gm.hpPanel = hpPanel;
            // These sit on the board's own corners, since the board has the panel's default local
            // frame. PenMove is given them as the pen's limits.
            gm.minPos = Obj("MinPos", panel.transform, -0.5f, -0.5f).transform;
            gm.maxPos = Obj("MaxPos", panel.transform, 0.5f, 0.5f).transform;
            gm.miniMapViewObj = Obj("MiniMapView", null, 7, 0).transform;
            gm.miniMapBgSpr = Add<SpriteRenderer>(Obj("MiniMapBg", null, 7, 0));
            gm.hpImg = Add<SpriteRenderer>(Obj("HpImg", hpPanel.transform));
            gm.hpNumImg = Add<SpriteRenderer>(Obj("HpNum", hpPanel.transform, 0.1f, 0));
            gm.hpNumSet = Sprites("hpNum", 10);
            gm.failImage = XMark();
            gm.checkImage = Prefab<SpriteRenderer>("CheckMark").gameObject;
            gm.dragObj = Prefab<SpriteRenderer>("DragMark").gameObject;
            Fill(gm, stash.transform);

            ls.gameParent = parent; ls.gamePanel = panel; ls.gameBoard = board; ls.mainCamera = cam; ls.gameManager = gm;
            ls.line = Prefab<SpriteRenderer>("Line").gameObject;
            ls.line.GetComponent<SpriteRenderer>().sprite = new Sprite("line");
            ls.xTextSet = xTextSet; ls.yTextSet = yTextSet;
            ls.xTextObj = Clue("XText"); ls.yTextObj = Clue("YText");
            ls.textLineObj = Prefab<SpriteRenderer>("TextLine").gameObject;
            ls.numSpr = Sprites("num", 10);
            ls.midLineColor = new Color(0.4f, 0.4f, 0.4f, 1);
            Fill(ls, stash.transform);

            ui.gameManager = gm; ui.gameBoardObj = board; ui.mainCamera = cam; ui.cameraPos = cam.transform;
            ui.selectBtnSet = selectBtnSet;
            ui.selectBtn = (RectTransform)fill.transform; ui.checkBtn = (RectTransform)check.transform;
            ui.selectBtnImg = fill.image; ui.checkBtnImg = check.image;
            ui.optionOnOffAni = option;
            ui.noTouchPanel = noTouch; ui.failObj = fail; ui.SuccessObj = success;
            ui.cancelObj = cancelObj;
            ui.fadeObjRenderer = Add<SpriteRenderer>(Obj("Fade", null, 2.1f, 1.3f, -5));
            ui.bgSizeObj = Obj("Background", null, 2.1f, 1.3f, 5).transform;
            ui.btnSetPos = (RectTransform)Ui("BtnSetPos", canvas, 540, 535).transform;
            ui.cancelTipObj = CancelTip();

            // edge scroll limits of a drag on a zoomed board: two world points, two screen points
            gm.viewMinObj = Obj("ViewMin", null, 0.4f, 0).transform;
            gm.viewMaxObj_Up = Obj("ViewMaxUp", null, 0, 3.8f).transform;
            gm.viewMaxObj_Right = Ui("ViewMaxRight", canvas, 1010, 0).transform;
            gm.viewMinObj_Down = Ui("ViewMinDown", canvas, 0, 630).transform;

            // clue-panel slide buttons beside the board's top left corner
            Btn("XTextBtn", canvas, 90, 1560, 120, 120, gm.XposChange);
            Btn("YTextBtn", canvas, 90, 1420, 120, 120, gm.YposChange);

            PadSet(gm, ui, bottom.transform, selectBtnSet);
            PenSet(gm, ui, canvas);
            OptionSet(gm, ui, option, canvas);
            BoardTutorial(gm, panel, board, canvas);
            // This comes after PadSet, PenSet and OptionSet, which assign GameUImanager fields.
            Fill(ui, stash.transform);
        }

        /// <summary>The pad: four direction buttons, and the drag toggle beside the fill and check buttons.</summary>
        static void PadSet(GameManager gm, GameUImanager ui, Transform bottom, RectTransform selectBtnSet)
        {
            RectTransform pad = (RectTransform)Ui("PadControllerSet", bottom, 0, -800).transform;
            ui.padControllerSet = pad;
            // The four direction buttons sit 100 units from the pad's centre.
            ui.padUpBtnImg = PadButton("PadUp", pad, 0, 100, GameManager.DIRECTION.UP, gm);
            ui.padDownBtnImg = PadButton("PadDown", pad, 0, -100, GameManager.DIRECTION.DOWN, gm);
            ui.padLeftBtnImg = PadButton("PadLeft", pad, -100, 0, GameManager.DIRECTION.LEFT, gm);
            ui.padRightBtnImg = PadButton("PadRight", pad, 100, 0, GameManager.DIRECTION.RIGHT, gm);
            ui.bigJoystick = Ui("BigJoystick", pad);
            Button drag = Btn("PadDragBtn", selectBtnSet, 145, 190, 150, 150, gm.UsePadDrag);
            // At zero scale the drag toggle is unseen until something scales it up.
            drag.transform.localScale = Vector3.zero;
            ui.padDragObj = drag.image;
            ui.dragBtn = (RectTransform)drag.transform;
        }

        static Image PadButton(string name, Transform pad, float x, float y, GameManager.DIRECTION dir, GameManager gm)
        {
            Image img = UiImage(name, pad, x, y, 80, 80);
            Add<PadController>(img.gameObject, c =>
            {
                c.myImage = img; c.gameManager = gm; c.dir = dir;
                c.touchOnSprSet = Sprites("padOn", 4); c.touchOffSprSet = Sprites("padOff", 4);
            });
            return img;
        }

        /// <summary>
        /// The pen: its root is the cursor whose screen point selects a tile (it starts on the board's
        /// centre); dragging the handle moves it, pressing the pen button also starts a run.
        /// </summary>
        static void PenSet(GameManager gm, GameUImanager ui, Transform canvas)
        {
            RectTransform pen = (RectTransform)Ui("PenControllerSet", canvas, 600, 990).transform;
            ui.penControllerSet = pen;
            gm.penObj = pen.gameObject;
            GameObject handle = UiImage("PenHandle", pen, 130, -130, 140, 140).gameObject;
            Add<PenMove>(handle, m => { m.gameManager = gm; m.penObj = pen.gameObject; m.minPos = gm.minPos; m.maxPos = gm.maxPos; });
            GameObject press = UiImage("PenButton", pen, -130, -130, 140, 140).gameObject;
            // The handle and the pen button share the same limits. Only the button also gets
            // PenDrag.
            Add<PenMove>(press, m => { m.gameManager = gm; m.penObj = pen.gameObject; m.minPos = gm.minPos; m.maxPos = gm.maxPos; });
            Add<PenDrag>(press, d => d.gameManager = gm);
        }

        /// <summary>The option bar: its button opens a panel of option buttons wired to GameUImanager.</summary>
        static void OptionSet(GameManager gm, GameUImanager ui, OptionOnOffAni option, Transform canvas)
        {
            ui.optionBtnImg = Btn("OptionBtn", canvas, 1000, 1840, 120, 120, ui.OptionBarOn).image;
            Button board = Btn("OptionBackBoard", canvas, 540, 960, 1080, 1920, ui.OptionBarOff);
            board.gameObject.SetActive(false);
            ui.optionBarBackBoard = board.gameObject;
            ui.optionBar = option.gameObject;
            RectTransform panel = (RectTransform)Ui("OptionPanel", option.transform, 0, -160).transform;
            // The option panel starts at zero scale. OptionOnOffAni gets it as the rect to
            // animate.
            panel.localScale = Vector3.zero;
            option.myRectTransform = panel;
            ui.bgmBtnImg = Btn("BgmBtn", panel, -420, 0, 110, 110, () => ui.BgmModeSetting(true)).image;
            ui.soundBtnImg = Btn("SoundBtn", panel, -300, 0, 110, 110, () => ui.SoundModeSetting(true)).image;
            ui.lifeBtnImg = Btn("LifeBtn", panel, -180, 0, 110, 110, () => ui.LifeModeSetting(true)).image;
            ui.autoCheckBtnImg = Btn("NumMarkBtn", panel, -60, 0, 110, 110, () => ui.AutoCheckModeSetting(true)).image;
            ui.autoFillBtnImg = Btn("AutoCrossBtn", panel, 60, 0, 110, 110, () => ui.AutoFillModeSetting(true)).image;
            ui.controlPadBtnImg = Btn("PadModeBtn", panel, 180, 0, 110, 110, () => ui.ControlModeChange(1)).image;
            ui.penPadBtnImg = Btn("PenModeBtn", panel, 300, 0, 110, 110, () => ui.ControlModeChange(2)).image;
            Button back = Btn("BackBtn", panel, 420, 0, 110, 110, gm.GoList);
            ui.backBtn = back.gameObject;
            option.backBtn = (RectTransform)back.transform;

            RectTransform layout = (RectTransform)Ui("UILayoutSet", panel, -200, -130).transform;
            option.padUIPositionChangeController = layout;
            ui.uiChangeLeftBtnImg = Btn("UiLeftBtn", layout, -70, 0, 110, 110, () => ui.UIModeSetting(true)).image;
            ui.uiChangeRightBtnImg = Btn("UiRightBtn", layout, 70, 0, 110, 110, () => ui.UIModeSetting(true)).image;
            RectTransform speed = (RectTransform)Ui("PadSpeedSet", panel, 200, -130).transform;
            option.padSpeedController = speed;
            ui.padSpeedController = speed.gameObject;
            ui.padSpeedBtnSet = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                // The copy gives each lambda its own speed index. Capturing the loop variable
                // would leave all three buttons with 3.
                int n = i;
                // The three speed buttons sit at x -120, 0 and 120.
                ui.padSpeedBtnSet[i] = Btn("PadSpeed" + i, speed, -120 + 120 * i, 0, 110, 110, () => ui.PadSpeedChange(n)).transform;
            }
            ui.speedSelectObj = Ui("SpeedSelect", speed).transform;
        }

        /// <summary>The board tutorial (pinch and move hints), inactive until GameManager shows it.</summary>
        static void BoardTutorial(GameManager gm, GameObject panel, GameObject board, Transform canvas)
        {
            GameObject tut = Ui("BoardTutorial", canvas);
            TutorialObj t = Add<TutorialObj>(tut, o => { o.gamePanel = panel; o.gameBoard = board; o.gameManager = gm; });
            t.objSet = (RectTransform)Ui("TutorialObjSet", tut.transform).transform;
            t.handImg = UiImage("Hand", t.objSet, 0, 0, 0, 0);
            t.moveText = UiImage("MoveText", t.objSet, 0, 0, 0, 0);
            Fill(t, tut.transform);
            tut.SetActive(false);
            gm.tutorialObj = tut;
        }

        /// <summary>The cancel tip prefab GameUImanager shows once.</summary>
        static GameObject CancelTip()
        {
            GameObject tip = EngineHost.CreatePrefab("CancelTip", true);
            CancelTutorialObj c = Add<CancelTutorialObj>(tip);
            c.BgImg = Btn("CancelTipBg", tip.transform, 0, 0, 900, 900, c.ExitPanel).gameObject;
            Fill(c, tip.transform);
            return tip;
        }

        /// <summary>The wrong-tile mark: an X with the lost-heart effect under it.</summary>
        static GameObject XMark()
        {
            SpriteRenderer x = Prefab<SpriteRenderer>("XMark");
            GameObject heart = Obj("LostHeart", x.transform);
            LostHeartAni ani = heart.AddComponent<LostHeartAni>();
            ani.myImg = heart.AddComponent<SpriteRenderer>();
            ani.mysprSet = Sprites("heart", 4);
            return x.gameObject;
        }

        /// <summary>A clue: the number text with its highlight strip as child 0.</summary>
        static GameObject Clue(string name)
        {
            TextMesh t = Prefab<TextMesh>(name);
            Add<SpriteRenderer>(Obj("Strip", t.transform));
            return t.gameObject;
        }
    }
}
