/*
 * Builds the title scene in code: a camera and canvas, the animated scenery, then the menu under
 * five anchor holders, and a single MainManager that receives every rect, image and object the
 * menu uses. Chapter buttons call MainManager.StartBtnClickEvent with their chapter number, the
 * first book calls StartBtnClickEventQuick(12) directly, and the second goes through a BookLock.
 * Intro, loading, start panel and several effects are built and then hidden, and the MainManager
 * is filled last, after its fields are set.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The title screen. The menu's rectangles sit under anchors (screen corners and centre) so that
        /// MainManager's off-screen start points, relative to those anchors, are off the screen; the
        /// builder places them at their resting positions, which MainManager captures in Start.
        /// </summary>
        public static void MainScene()
        {
            Camera(0, 0, 5);
            Transform canvas = Canvas();
            GameObject stash = Ui("(scene references)", canvas);
            MainManager mm = Add<MainManager>(Ui("MainManager", canvas));
            // Takes the first EventSystem among EngineHost.AllObjects; First throws
            // InvalidOperationException when there is none, so an EventSystem must already exist.
            mm.eventSystem = EngineHost.AllObjects.Select(g => g.GetComponent<EventSystem>()).First(e => e != null);

            // The scenery is built before the menu.
            Scenery(canvas);

            // Anchors on a 1080 x 1920 canvas: centre, top centre, bottom centre and the two
            // bottom corners.
            Transform centre = Ui("Centre", canvas, 540, 960).transform;
            Transform top = Ui("Top", canvas, 540, 1920).transform;
            Transform bottom = Ui("Bottom", canvas, 540, 0).transform;
            Transform bottomLeft = Ui("BottomLeft", canvas, 0, 0).transform;
            Transform bottomRight = Ui("BottomRight", canvas, 1080, 0).transform;

            mm.titleRect = (RectTransform)UiImage("Title", centre, 0, 300, 800, 300).transform;

            // the hand holds the items given by cleared chapters
            Image hand = UiImage("Hand", centre, 0, 250, 300, 300);
            mm.handRect = hand.rectTransform; mm.handImg = hand;
            // The glove effect is a child of the hand and starts hidden, like the ring and
            // bracelet.
            mm.GrovesEftObj = Inactive(Ui("GrovesEft", hand.transform));
            Fill(Add<ItemEft>(mm.GrovesEftObj), mm.GrovesEftObj.transform, 4);
            mm.ringItem = Inactive(UiImage("RingItem", hand.transform, -60, 0, 80, 80).gameObject);
            mm.braceletItem = Inactive(UiImage("BraceletItem", hand.transform, 60, 0, 80, 80).gameObject);
            mm.GrovesItemImg = new Sprite("GrovesItem");

            // chapter buttons: normal chapters 0-2 on the left, big maps 8-10 on the right
            int[] normal = { 0, 1, 2 }, bigmap = { 8, 9, 10 };
            // The two button columns sit 220 px either side of the top anchor, 1100 px below it.
            RectTransform normalParent = (RectTransform)Ui("NormalBtnSet", top, -220, -1100).transform;
            RectTransform bigmapParent = (RectTransform)Ui("BigmapBtnSet", top, 220, -1100).transform;
            // Select hands each chapter c to its own lambda, so ChapterBtn8 calls
            // StartBtnClickEvent(8); buttons stack at y = 250, 0 and -250.
            Button[] normalBtns = normal.Select((c, i) => Btn("ChapterBtn" + c, normalParent, 0, 250 - 250 * i, 380, 200, () => mm.StartBtnClickEvent(c))).ToArray();
            Button[] bigmapBtns = bigmap.Select((c, i) => Btn("ChapterBtn" + c, bigmapParent, 0, 250 - 250 * i, 380, 200, () => mm.StartBtnClickEvent(c))).ToArray();
            mm.normalBtnParentRect = normalParent; mm.bigmapBtnParentRect = bigmapParent;
            // The rect and image arrays keep the same order as the chapter lists above.
            mm.normalBtnSetRect = normalBtns.Select(b => (RectTransform)b.transform).ToArray();
            mm.bigmapBtnSetRect = bigmapBtns.Select(b => (RectTransform)b.transform).ToArray();
            mm.normalBtnImgSet = normalBtns.Select(b => b.image).ToArray();
            mm.bigmapBtnImgSet = bigmapBtns.Select(b => b.image).ToArray();
            // The touch hint effect and finger are children of chapter 0's button and start
            // hidden.
            mm.firstStartTouchEftObj = Inactive(UiImage("TouchHintEft", normalBtns[0].transform, 0, 0, 0, 0).gameObject);
            mm.firstStartTouchFingerObj = Inactive(UiImage("TouchHintFinger", normalBtns[0].transform, 100, -60, 0, 0).gameObject);

            // book buttons: the first book is always open; each next one opens once the one before
            // it has been entered ("12_Ch")
            Btn("BookBtn12", bottom, -150, 280, 200, 200, () => mm.StartBtnClickEventQuick(12));
            Button book13 = Btn("BookBtn13", bottom, 150, 280, 200, 200);
            // Book 13's lock is told its own chapter and the chapter it waits on, plus its image
            // and button.
            BookLock lock13 = Add<BookLock>(book13.gameObject, l => { l.targetChapter = 12; l.myChapter = 13; l.mainManager = mm; l.myImg = book13.image; l.myBtn = book13; });
            // The glow animation starts disabled.
            lock13.sprAnimation = Add<UISpriteAnimation>(book13.gameObject, a => { a.sprites = Sprites("bookGlow", 3); a.enabled = false; });
            Fill(lock13, stash.transform);
            // Touches on book 13 go to the lock rather than to MainManager.
            book13.onClick.AddPersistentListener(lock13.TouchBtn);

            RectTransform option = (RectTransform)Ui("OptionSet", bottomLeft, 120, 120).transform;
            mm.optionRect = option;
            Btn("AchievementBtn", option, 0, 0, 160, 160, mm.OpenAchievementPanel);
            Btn("HowToBtn", option, 0, 180, 160, 160, mm.GoTutorial);
            Button noAds = Btn("NoAdsBtn", bottomRight, -120, 120, 160, 160, mm.BuyNoAdsItem);
            mm.noAdRect = (RectTransform)noAds.transform;
            // The no-ads component sits on the same button that calls mm.BuyNoAdsItem.
            mm.noAdsCheckFunc = Add<BuyNoAdsItem>(noAds.gameObject);

            // caught monsters float above the title, one per SealedMonsterGetMapCode key
            Transform monsters = Ui("MonsterSet", canvas, 540, 1500).transform;
            // Six slots at x = -375 to 375 in 150 px steps, all hidden at start.
            mm.sealedMonsterRectSet = new RectTransform[6];
            for (int i = 0; i < 6; i++)
            {
                Image m = UiImage("SealedMonster" + i, monsters, -375 + 150 * i, 0, 120, 120);
                Add<SealedMonsterAnimation>(m.gameObject);
                mm.sealedMonsterRectSet[i] = m.rectTransform;
                m.gameObject.SetActive(false);
            }
            // The get-monster effect is made from a prefab and given an Image and eight frames.
            GameObject getMonster = EngineHost.CreatePrefab("GetMonsterEft", true);
            Add<GetMonsterEft>(getMonster, e => { e.myImg = getMonster.AddComponent<Image>(); e.mySprSet = Sprites("getMonster", 8); });
            mm.getMonsterAnimationObj = getMonster;

            GameObject bead = Ui("Bead", canvas, 540, 1200);
            // Three beads at x = -100, 0 and 100.
            for (int i = 0; i < 3; i++) Add<BeadEft>(UiImage("BeadImg" + i, bead.transform, -100 + 100 * i, 0, 0, 0).gameObject, b => b.myImg = b.GetComponent<Image>());
            mm.beadImgObj = bead;

            mm.startPanelObj = Inactive(UiImage("StartPanel", canvas, 540, 960, 0, 0).gameObject);
            mm.introPanelObj = Intro(canvas, mm, stash.transform);
            mm.loadingImgSet = Loading(canvas);
            mm.finishObj = UiImage("FinishBanner", bottom, 0, -800, 1080, 200).gameObject;
            // Filled last, after every MainManager field above has been assigned.
            Fill(mm, stash.transform);
        }

        /// <summary>
        /// Hides g and returns it, so an object can be created and hidden in one expression.
        /// </summary>
        static GameObject Inactive(GameObject g)
        {
            g.SetActive(false);
            return g;
        }

        /// <summary>The intro story: three scenes with a skip button, and the story's picture pages.</summary>
        static GameObject Intro(Transform canvas, MainManager mm, Transform stash)
        {
            GameObject panel = UiImage("IntroPanel", canvas, 540, 960, 1080, 1920).gameObject;
            // The intro keeps its three scenes and fade-out, and points back to MainManager.
            IntroManager intro = Add<IntroManager>(panel, m => m.mainManager = mm);
            intro.scene1Obj = Ui("IntroScene1", panel.transform);
            intro.scene1Rect = (RectTransform)intro.scene1Obj.transform;
            intro.scene2Obj = Ui("IntroScene2", panel.transform);
            intro.scene3Obj = Ui("IntroScene3", panel.transform);
            intro.scene3Rect = (RectTransform)intro.scene3Obj.transform;
            intro.fadeOutObj = Ui("IntroFadeOut", panel.transform);
            intro.fadeOutImg = intro.fadeOutObj.AddComponent<Image>();
            Fill(intro, stash);

            GameObject pages = Ui("IntroPages", panel.transform);
            MainIntroManager story = Add<MainIntroManager>(pages);
            story.aniObjSet = new RectTransform[3];
            for (int i = 0; i < 3; i++)
            {
                // Each picture page sits 200 px below centre, hidden, with a three-frame
                // animation.
                GameObject page = Inactive(Ui("IntroPage" + i, pages.transform, 0, -200));
                Add<UISpriteAnimation>(Ui("IntroPageAni" + i, page.transform).AddComponent<Image>().gameObject, a => a.sprites = Sprites("introPage" + i + "_", 3));
                story.aniObjSet[i] = (RectTransform)page.transform;
            }
            Fill(story, stash);
            // Skip runs both the page story's SkipIntroBtn and IntroManager.ExitIntroScene.
            Btn("IntroSkipBtn", panel.transform, 400, 850, 200, 100, story.SkipIntroBtn, intro.ExitIntroScene);
            // The whole intro starts hidden; MainManager holds the returned panel.
            panel.SetActive(false);
            return panel;
        }

        static GameObject Loading(Transform canvas)
        {
            GameObject g = Ui("Loading", canvas, 540, 960, 600, 200);
            LoadingObj l = Add<LoadingObj>(g);
            // Letters are 50 px apart from x = -250: L at -250, G at 50, and the three dots at
            // 100, 150 and 200.
            RectTransform Letter(string n, int i) => (RectTransform)UiImage("Loading" + n, g.transform, -250 + 50 * i, 0, 0, 0).transform;
            l.img_L = Letter("L", 0); l.img_O = Letter("O", 1); l.img_A = Letter("A", 2); l.img_D = Letter("D", 3);
            l.img_I = Letter("I", 4); l.img_N = Letter("N", 5); l.img_G = Letter("G", 6);
            l.img_comma1 = Letter(".1", 7); l.img_comma2 = Letter(".2", 8); l.img_comma3 = Letter(".3", 9);
            g.SetActive(false);
            return g;
        }

        /// <summary>The title's living background: the creatures, the river, the flag and the clouds.</summary>
        static void Scenery(Transform canvas)
        {
            Transform bg = Ui("Scenery", canvas, 540, 960).transform;
            // Every scenery piece is placed relative to the Scenery holder at the canvas centre.
            GameObject Place(string name, float x, float y) => Ui(name, bg, x, y);

            Fill(Add<BatAnimation>(Place("Bat", -400, 700)), bg, 4);
            Fill(Add<CrocodileAnimation>(Place("Crocodile", 300, -500)), bg, 4);
            GameObject devil = Place("Devil", 400, 600);
            Fill(Add<DevilAnimation>(devil, d => d.myRect = (RectTransform)devil.transform), bg, 4);
            GameObject flag = Place("Flag", -300, 400);
            // The flag's animationTime is 0.2.
            Fill(Add<FlagAnimation>(flag, f => f.animationTime = 0.2f), bg, 4);
            GameObject ghost = Place("Ghost", 350, 200);
            Fill(Add<GhostAnimation>(ghost, g => g.myImg = ghost.AddComponent<Image>()), bg, 4);
            GameObject goblin = Place("Goblin", -350, -400);
            Fill(Add<GoblinAnimation>(goblin, g => { g.myRect = (RectTransform)goblin.transform; g.animationName = "Idle"; g.isMoving = true; }), bg, 4);
            Fill(Add<LeftRabbitAnimation>(Place("LeftRabbit", -450, -700)), bg, 4);
            Fill(Add<RightRabbitAnimation>(Place("RightRabbit", 450, -700)), bg, 4);
            GameObject mirra = Place("Mirra", 0, -650);
            Fill(Add<MirraAnimation>(mirra, m => m.myRect = (RectTransform)mirra.transform), bg, 4);
            Fill(Add<RiverAnimation>(Place("River", 0, -800)), bg, 4);
            Fill(Add<SatanAnimation>(Place("Satan", 0, 800)), bg, 4);
            Fill(Add<TextBoxAnimation>(Place("TextBox", -200, -550), t => t.disc_kr = "..."), bg);
            Fill(Add<WindowAnimation>(Place("Window", 250, 450)), bg, 4);
            // The walker moves between -200 and 200 with a time of 4.
            Add<CharactorAni>(Place("Walker", 0, -750), c => { c.minPos = -200; c.maxPos = 200; c.time = 4; });

            // the character: three poses, the third one played from a 30-frame sheet (its loop
            // starts at frame 25); touching it changes the pose
            Button character = Btn("Character", bg, 0, -300, 200, 300);
            CharactorAniSet set = Add<CharactorAniSet>(character.gameObject, c => { c.aniSet3Img = character.image; c.aniSet3SprSet = Sprites("charAni", 30); });
            // The three pose holders are children of the character button.
            set.aniSet = new[] { Ui("CharPose0", character.transform), Ui("CharPose1", character.transform), Ui("CharPose2", character.transform) };
            character.onClick.AddPersistentListener(set.AniChange);

            GameObject bigmapAni = Inactive(Place("BigmapAnimation", -300, 400));
            // ChangeBgImages is given the flag and the hidden big-map animation object.
            Fill(Add<ChangeBgImages>(Place("BgImages", 0, 0), c => { c.normalFlagAnimationObj = flag; c.bigmapAnimationObj = bigmapAni; }), bg, 3);

            GameObject cloud = Place("Cloud", -600, 500);
            GameObjAni cloudAni = Add<GameObjAni>(cloud);
            Add<DOTweenAnimation>(cloud, a =>
            {
                // The cloud moves in local space to (1200, 500) over 30 s at constant speed;
                // autoplay is off, and on completion it calls RestartAni.
                a.animationType = DOTweenAnimationType.LocalMove; a.endValueV3 = new Vector3(1200, 500, 0);
                a.duration = 30; a.easeType = Ease.Linear; a.autoPlay = false;
                a.onComplete.AddPersistentListener(cloudAni.RestartAni);
            });
            GameObject bird = Place("Bird", -600, 300);
            gameObjectAni birdAni = Add<gameObjectAni>(bird);
            Add<DOTweenPath>(bird, p =>
            {
                // The bird follows three local waypoints over 12 s at constant speed, without
                // autoplay, and calls PathReset when the path ends.
                p.wps = new List<Vector3> { new Vector3(0, 100, 0), new Vector3(600, 0, 0), new Vector3(1200, 150, 0) };
                p.isLocal = true; p.duration = 12; p.easeType = Ease.Linear; p.autoPlay = false;
                p.onComplete.AddPersistentListener(birdAni.PathReset);
            });
        }
    }
}
