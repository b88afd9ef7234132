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
            GameObject panel = Obj("GamePanel", parent.transform, 2.5f, 2.5f, 0, 5);
            GameObject board = Obj("GameBoard", panel.transform);
            board.tag = "Board";
            SpriteRenderer boardImage = board.AddComponent<SpriteRenderer>();
            Add<BoxCollider>(board, b => b.size = new Vector3(1, 1, 0.1f));
            GameObject textParent = Obj("TextParent", parent.transform, 2.5f, 2.5f);
            GameObject xTextSet = Obj("XTextSet", textParent.transform, 0, 2.9f);
            GameObject yTextSet = Obj("YTextSet", textParent.transform, -2.9f, 0);
            GameObject hpPanel = Obj("HpPanel", board.transform, 0, 0.58f, -1);

            GameObject cancel = Obj("CancelObj", null, 2.6f, -2.6f, -1);
            cancel.tag = "CancelObj";
            Add<BoxCollider>(cancel, b => b.size = new Vector3(2, 0.8f, 0.1f));
            CancelObj cancelObj = Add<CancelObj>(cancel);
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
            success.SetActive(false);

            GameObject fail = Ui("FailPanel", canvas, 540, 960, 1080, 1920);
            GameFailAnimationManager fam = fail.AddComponent<GameFailAnimationManager>();
            fam.listBtn = Btn("FailListBtn", fail.transform, -200, -600, 300, 150, gm.GoList).gameObject;
            fam.retryBtn = Btn("FailRetryBtn", fail.transform, 200, -600, 300, 150, gm.Restart).gameObject;
            Fill(fam, fail.transform);
            fail.SetActive(false);

            GameObject noTouch = UiImage("NoTouchPanel", canvas, 540, 960, 1080, 1920).gameObject;
            noTouch.SetActive(false);

            OptionOnOffAni option = Add<OptionOnOffAni>(Ui("OptionBar", canvas, 540, 1800, 1080, 200));
            Fill(option, stash.transform);

            gm.gameBoard = board;
            gm.boardImage = boardImage;
            gm.gameUIManager = ui;
            gm.lineSetting = ls;
            gm.hpPanel = hpPanel;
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
            gm.tutorialObj = Obj("BoardTutorial");
            gm.tutorialObj.SetActive(false);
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
            Fill(ui, stash.transform);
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
