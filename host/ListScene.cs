/*
 * Builds the chapter-list scene in code: a camera and canvas, one ListManager, and under it every
 * panel, popup and button that ListManager and its helper components use, with fields and click
 * handlers wired directly. The shared pieces come first (character, reward panel, trophy panel,
 * big-map zone panel) because the per-chapter builders receive them or read them back from the
 * ListManager. Each chapter builder registers its panel in lm.stagePanelSet by chapter number and
 * returns that chapter's part or map infos. Panels are created active, filled and then hidden, and
 * the ListManager is filled last, after all its fields are assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The chapter screens: the normal chapters 0-2 (two parts of three stages each), the big-map
        /// chapters 8-10 (fifteen maps of 5 x 5 zones) and, for the books (chapter 12 on), the book of
        /// big maps. One scene holds every chapter's panel; ListManager shows the one of
        /// DataBase.curChapter, which the title sets before it activates this scene. The book panel
        /// starts shown when curChapter is a book, as ListManager has no branch for it.
        /// </summary>
        public static void ListScene()
        {
            Camera(0, 0, 5);
            Transform canvas = Canvas();
            GameObject stash = Ui("(scene references)", canvas);
            // Read once, before anything is built; only the book branch near the end depends on
            // it, so the scene's layout follows the value curChapter has at this moment.
            int chapter = DataBase.GetInstance.curChapter;

            ListManager lm = Add<ListManager>(Ui("ListManager", canvas));
            lm.eventSystem = Object.FindObjectOfType<EventSystem>();
            // Both current-chapter arrays start empty rather than null.
            lm.curNormalChapterInfo = new ListManager.NormalChapterInfo[0];
            lm.curBigmapChapterInfo = new ListManager.BigmapChapterInfo[0];
            // Twelve slots indexed by chapter number: the builders below fill 0-2 and 8-10, so
            // slots 3-7 and 11 stay null.
            lm.stagePanelSet = new GameObject[12];
            Transform map = Ui("Map", canvas).transform;

            // Kept as a GameObject because the big-map zone setting and the story book both take
            // it, and the book branch hides it.
            GameObject storyBtn = Btn("StoryBookBtn", canvas, 980, 1800, 150, 150, lm.OpenStoryBook).gameObject;
            lm.storyBookBtnObj = storyBtn;
            Btn("BackBtn", canvas, 100, 1800, 150, 150, lm.backBtnClick);
            Add<BuyNoAdsItem>(Btn("NoAdsBtn", canvas, 980, 1620, 150, 150, lm.BuyNoAdsItem).gameObject);

            CharacterMove character = Add<CharacterMove>(Btn("Character", canvas, 0, 0, 80, 80).gameObject, c =>
            {
                c.listManager = lm;
                // Each walk direction gets a four-frame sprite set; the character also holds the
                // ListManager.
                c.rightAniSprSet = Sprites("walkRight", 4); c.leftAniSprSet = Sprites("walkLeft", 4); c.upAniSprSet = Sprites("walkUp", 4);
            });
            Fill(character, stash.transform, 6);
            lm.myCharacter = character;
            // Taken once here because the reward panel and the seal panel both use the character's
            // rect as their target.
            RectTransform characterRect = (RectTransform)character.transform;

            GetNewPicrossEft eft = Add<GetNewPicrossEft>(Ui("NewPicrossEft", canvas), e => e.myImg = e.gameObject.AddComponent<Image>());
            Fill(eft, stash.transform, 5);
            lm.newPicrossEftScr = eft;

            // the chapter-clear reward: the item flies to the character
            GameObject itemPanel = Ui("GetNewItemPanel", canvas, 540, 960, 1080, 1920);
            // The reward panel shares the ListManager and the character's rect, and uses its own
            // rect and a new Image as its display.
            GetNewItem item = Add<GetNewItem>(itemPanel, g => { g.listManager = lm; g.characterRect = characterRect; g.myRect = (RectTransform)itemPanel.transform; g.myImg = itemPanel.AddComponent<Image>(); });
            Fill(item, itemPanel.transform, 12);
            // Hidden until needed; the same panel object is handed to each NormalChapter for its
            // ClearBoxEvent.
            itemPanel.SetActive(false);
            lm.getNewItemPanel = itemPanel;

            // a chapter's ending panel with its trophy and its own touch blocker, opened from the chapter's trophy button
            GameObject noTouch = UiImage("NoTouchPanel", canvas, 540, 960, 1080, 1920).gameObject;
            noTouch.SetActive(false);
            // A scene-wide touch blocker, stored on the ListManager and hidden at start.
            lm.noTouchPanel = noTouch;
            GameObject trophyPanel = Ui("ChapterEndingPanel", canvas, 540, 960, 1080, 1920);
            // The trophy panel owns a second touch blocker and the inner TrophyPanel; the close
            // button on the next line reads t.getTrophyPanel, so it relies on this setup having
            // already run.
            EndingEventOn trophy = Add<EndingEventOn>(trophyPanel, t => { t.noTouchPanel = UiImage("TrophyNoTouchPanel", trophyPanel.transform, 0, 0, 1080, 1920).gameObject; t.getTrophyPanel = Ui("TrophyPanel", trophyPanel.transform); });
            Btn("TrophyCloseBtn", trophy.getTrophyPanel.transform, 0, -600, 300, 150, trophy.ClosePanel);
            trophy.getTrophyPanel.SetActive(false);
            Fill(trophy, trophyPanel.transform, 4);
            // Every object in the four arrays starts hidden.
            foreach (GameObject[] set in new[] { trophy.stageBGObj, trophy.stageBossObj, trophy.TrophyEftObj, trophy.TrophyObj })
                foreach (GameObject g in set) g.SetActive(false);
            trophyPanel.SetActive(false);

            // Must exist before NormalChapter runs, which stores each chapter's box at index
            // chapter; with three slots only chapters 0-2 can go through NormalChapter, and
            // chapter 3 would throw IndexOutOfRangeException.
            lm.clearBoxEventSet = new ClearBoxEvent[3];
            // Normal chapters 0, 1 and 2 are stored as easy, normal and hard.
            lm.easyChapterInfoSet = NormalChapter(lm, map, 0, itemPanel, trophyPanel);
            lm.normalChapterInfoSet = NormalChapter(lm, map, 1, itemPanel, trophyPanel);
            lm.hardChapterInfoSet = NormalChapter(lm, map, 2, itemPanel, trophyPanel);

            // One popup is shared by the part buttons of all normal chapters.
            lm.normalStagePopup = StagePopup(lm, canvas);

            // the big map of a chapter 8-10 map: 25 zones over the picture
            GameObject bigPanel = Ui("BigMapPanel", canvas, 540, 880);
            // Built before the big-map chapters because each of their map buttons is given this
            // setting.
            BigMapStageSetting setting = ZoneSetting(lm, bigPanel, "BigMap", storyBtn);
            Btn("BigMapCloseBtn", setting.transform, 450, 700, 120, 120, setting.CloseBigMapPanel);
            // The next button also closes the panel; its rect is kept on the setting.
            setting.nextBtn = (RectTransform)Btn("BigMapNextBtn", setting.transform, 0, -700, 300, 150, setting.CloseBigMapPanel).transform;
            bigPanel.SetActive(false);
            // Set before the BigChapter calls: their map buttons copy lm.bigMapStagePanel while
            // being built, so assigning it later would leave them holding the earlier value.
            lm.bigMapStagePanel = bigPanel;
            lm.bigMapStageSetting = setting;

            // Big-map chapters 8, 9 and 10 are stored as easy, normal and hard.
            lm.easyBigmapChapterInfoSet = BigChapter(lm, map, 8, setting, trophyPanel);
            lm.normalBigmapChapterInfoSet = BigChapter(lm, map, 9, setting, trophyPanel);
            lm.hardBigmapChapterInfoSet = BigChapter(lm, map, 10, setting, trophyPanel);

            // the sealed monsters of the maps in DataBase.SealedMonsterGetMapCode
            int monsters = DataBase.GetInstance.SealedMonsterGetMapCode.Length;
            lm.bigmapMonsterHeadImgSet = new RectTransform[monsters];
            lm.sealMonsterEventSet = new SealMonsterEvent[monsters];
            for (int i = 0; i < monsters; i++)
            {
                // Heads sit in a row 160 px apart from x = 140: with six entries the last one is
                // at x = 940; the seal event sits 150 px below its head.
                lm.bigmapMonsterHeadImgSet[i] = UiImage("MonsterHead" + i, canvas, 140 + i * 160, 1650, 100, 100).rectTransform;
                GameObject m = Ui("SealMonster" + i, canvas, 140 + i * 160, 1500);
                SealMonsterEvent s = Add<SealMonsterEvent>(m, e => { e.liveObj = UiImage("Live", m.transform, 0, 0, 100, 100).rectTransform; e.dieObj = UiImage("Die", m.transform, 0, 0, 100, 100).rectTransform; });
                Fill(s, m.transform, 4);
                lm.sealMonsterEventSet[i] = s;
            }

            GameObject sealPanel = Ui("SealEventPanel", canvas, 540, 960, 1080, 1920);
            // The seal panel shares the ListManager, the character component and its rect, and
            // uses a new Image on itself.
            SealEventPanel seal = Add<SealEventPanel>(sealPanel, s => { s.listManager = lm; s.characterMove = character; s.characterRect = characterRect; s.myImg = sealPanel.AddComponent<Image>(); });
            Fill(seal, sealPanel.transform);
            sealPanel.SetActive(false);
            lm.sealEventPanel = seal;

            // The story book is attached to the ListManager and starts hidden.
            StoryBook(lm, canvas, storyBtn);

            GameObject rate = Ui("RatePopup", canvas, 540, 960, 800, 600);
            // The popup keeps its own object plus a rate button and a later button, placed 150 px
            // right and left of centre.
            RatePopUP r = Add<RatePopUP>(rate, p => { p.rateObj = rate; p.rateBtn = Btn("RateBtn", rate.transform, 150, -200, 250, 120); p.nextTimeBtn = Btn("RateLaterBtn", rate.transform, -150, -200, 250, 120); });
            Fill(r, rate.transform, 3);
            rate.SetActive(false);
            lm.ratePupupObj = rate;

            GameObject ending = Ui("EndingPanel", canvas, 540, 960, 1080, 1920);
            Fill(Add<EndingManager>(ending), ending.transform);
            ending.SetActive(false);
            lm.endingPanel = ending;

            // Only book chapters (12 and up) get the book panel, built after every other panel.
            if (chapter >= 12) Book(lm, canvas, chapter, storyBtn);
            // Filled last, after every ListManager field has been assigned above.
            Fill(lm, stash.transform, 4);
        }

        /// <summary>
        /// Packs chapter, part and stage into one decimal key: chapter 1, part 0, stage 2 gives
        /// "102", while chapter 0, part 0, stage 1 gives "1" with no leading zeros. Part and stage
        /// must stay below 10 or keys of different stages would collide.
        /// </summary>
        static string StageKey(int chapter, int part, int stage) => (chapter * 100 + part * 10 + stage).ToString();

        /// <summary>A normal chapter's panel: its two part buttons (part 1 reached over one waypoint), clear box and trophy button.</summary>
        static ListManager.NormalChapterInfo[] NormalChapter(ListManager lm, Transform map, int chapter, GameObject itemPanel, GameObject trophyPanel)
        {
            // Each chapter panel is a child of the shared Map object.
            GameObject panel = Ui("Chapter" + chapter, map);
            var parts = new ListManager.NormalChapterInfo[2];
            for (int p = 0; p < parts.Length; p++)
            {
                // Two part buttons on one row, at x = 300 and x = 780.
                Button b = Btn($"Part{chapter}_{p}", panel.transform, 300 + p * 480, 900, 120, 120);
                parts[p] = new ListManager.NormalChapterInfo
                {
                    characterPos = p == 0 ? ListManager.NormalChapterInfo.CHARACTERPOS.Up : ListManager.NormalChapterInfo.CHARACTERPOS.Right,
                    myBtn = b.gameObject.AddComponent<NormalPopupOnBtn>(),
                    movePosSet = p == 0 ? new RectTransform[0] : new[] { (RectTransform)Ui($"Path{chapter}_{p}", panel.transform, 540, 700).transform },
                    chapterDiscImg = new Sprite($"part{chapter}_{p}"),
                    chapterDiscStr = $"제{chapter}장 {p}부",
                    chapterDiscStr_en = $"Chapter {chapter}, part {p}",
                    chapterDiscStr_ja = $"第{chapter}章 {p}部",
                    chapterStageSet = new[] { StageKey(chapter, p, 1), StageKey(chapter, p, 2), StageKey(chapter, p, 3) },
                };
            }
            GameObject box = UiImage("ClearBox" + chapter, panel.transform, 900, 1300, 150, 150).gameObject;
            // The box stores the chapter number as a string, uses the Image created with it,
            // shares the reward panel and gets a four-frame box animation.
            ClearBoxEvent cb = Add<ClearBoxEvent>(box, c => { c.chapterNum = chapter.ToString(); c.boxImg = box.GetComponent<Image>(); c.getNewItemPanel = itemPanel; c.boxAnimationSprSet = Sprites("box", 4); });
            Fill(cb, box.transform, 3);
            // Depends on clearBoxEventSet having been created by the caller before this runs.
            lm.clearBoxEventSet[chapter] = cb;
            // Every chapter's trophy button opens the same shared ending panel.
            Btn("TrophyBtn" + chapter, panel.transform, 900, 1500, 120, 120, () => trophyPanel.SetActive(true));
            panel.SetActive(false);
            // Registers the hidden panel under its chapter number for ListManager.
            lm.stagePanelSet[chapter] = panel;
            return parts;
        }

        /// <summary>The popup of a part: its three stage buttons.</summary>
        static NormalStagePopup StagePopup(ListManager lm, Transform canvas)
        {
            // The popup sits inside a centre holder at (540, 880), raised 80 px, 900 px square.
            GameObject g = Ui("NormalStagePopup", Ui("PopupCentre", canvas, 540, 880).transform, 0, 80, 900, 900);
            NormalStagePopup popup = Add<NormalStagePopup>(g, p => { p.myRect = (RectTransform)g.transform; p.stageBtnSet = new StageBtn[3]; });
            for (int i = 0; i < 3; i++)
            {
                // Stage buttons at x = -280, 0 and 280, numbered 1 to 3.
                Button b = Btn("StageBtn" + (i + 1), g.transform, -280 + i * 280, 0, 240, 240);
                StageBtn s = Add<StageBtn>(b.gameObject, x => { x.listManager = lm; x.btnImg = b.image; x.stageNum = i + 1; });
                // The click goes to the StageBtn just added to the same button, so each one
                // reports its own stage number.
                b.onClick.AddPersistentListener(s.OnClick);
                Fill(s, b.transform);
                popup.stageBtnSet[i] = s;
            }
            Btn("PopupCloseBtn", g.transform, 400, 400, 100, 100, popup.CloseNormalStagePopup);
            // The next button closes the popup as the close button does; its rect is kept on the
            // popup.
            popup.nextBtnRect = (RectTransform)Btn("PopupNextBtn", g.transform, 0, -350, 300, 120, popup.CloseNormalStagePopup).transform;
            Fill(popup, g.transform, 3);
            g.SetActive(false);
            return popup;
        }

        /// <summary>A big-map chapter's panel: its fifteen map buttons with their clear counts, and its trophy button.</summary>
        static ListManager.BigmapChapterInfo[] BigChapter(ListManager lm, Transform map, int chapter, BigMapStageSetting setting, GameObject trophyPanel)
        {
            GameObject panel = Ui("Chapter" + chapter, map);
            // Fifteen maps laid out in three rows of five.
            var maps = new ListManager.BigmapChapterInfo[15];
            for (int i = 0; i < maps.Length; i++)
            {
                // Map key is chapter * 100 + map number: chapter 9 with i = 14 gives "915".
                string key = (chapter * 100 + i + 1).ToString();
                // Column is i % 5 and row is i / 5: i = 7 sits at (540, 800).
                Button b = Btn("Map" + key, panel.transform, 140 + (i % 5) * 200, 500 + (i / 5) * 300, 150, 150);
                GameObject num = Ui("ClearNum", b.transform, 0, -60);
                ClearNumSet count = Add<ClearNumSet>(num);
                Fill(count, num.transform);
                BigStageBtn s = Add<BigStageBtn>(b.gameObject, x =>
                {
                    x.stageNum = i + 1; x.chapterNum = chapter; x.mapNum = i + 1; x.listManager = lm;
                    // Reads lm.bigMapStagePanel, which the caller sets before calling this.
                    x.bigMapStagePopUp = lm.bigMapStagePanel; x.bigMapStageSetting = setting; x.myBtn = b; x.clearNumSet = count;
                    // The face image covers the button with raycastTarget off, so touches still
                    // reach the button beneath it.
                    x.btnImg = UiImage("Face", b.transform, 0, 0, 150, 150); x.btnImg.raycastTarget = false;
                });
                // Each button's click goes to its own BigStageBtn.
                b.onClick.AddPersistentListener(s.OnClick);
                Fill(s, b.transform);
                maps[i] = new ListManager.BigmapChapterInfo
                {
                    characterPos = i % 5 == 4 ? ListManager.NormalChapterInfo.CHARACTERPOS.Up : ListManager.NormalChapterInfo.CHARACTERPOS.Right,
                    myBtn = s, chapterDiscImg = new Sprite("illust" + key), stageKey = key,
                };
            }
            // Opens the same trophy panel as the normal chapters.
            Btn("TrophyBtn" + chapter, panel.transform, 900, 1500, 120, 120, () => trophyPanel.SetActive(true));
            panel.SetActive(false);
            lm.stagePanelSet[chapter] = panel;
            return maps;
        }

        /// <summary>A big map's panel: the picture under 25 zone buttons (zone 1 top left, five a row) and the grid lines.</summary>
        static BigMapStageSetting ZoneSetting(ListManager lm, GameObject parent, string name, GameObject storyBtn)
        {
            // A 1000 px square raised 80 px inside its parent; name prefixes every child so the
            // big map and the book can each build one.
            GameObject g = Ui(name + "Stage", parent.transform, 0, 80, 1000, 1000);
            BigMapStageSetting s = Add<BigMapStageSetting>(g, x =>
            {
                x.listManager = lm; x.myParentObj = parent; x.storyBookObj = storyBtn;
                x.bigMapBgImg = UiImage(name + "Picture", g.transform, 0, 0, 1000, 1000);
                x.illustImg = UiImage(name + "Illust", g.transform, 0, 0, 1000, 1000);
                // The question and save marks come from prefabs rather than being built here.
                x.questionMarkObj = Prefab<Image>("QuestionMark").gameObject;
                x.saveMarkObj = Prefab<Image>("SaveMark").gameObject;
                // Array sizes match the loops below: 25 zones and four lines each way.
                x.bigMapBtnSet = new GameObject[25];
                x.heightLineSet = new RectTransform[4];
                x.widthLineSet = new RectTransform[4];
            });
            for (int i = 0; i < 25; i++)
            {
                // Copied per iteration because the click lambda runs later; capturing the loop
                // variable itself would give every button the value left after the loop.
                int zone = i + 1;
                // Zones are 200 px squares from (-400, 400) at the top left: zone 7 (i = 6) is at
                // (-200, 200).
                s.bigMapBtnSet[i] = Btn("Zone" + zone, g.transform, -400 + (i % 5) * 200, 400 - (i / 5) * 200, 200, 200, () => s.OnClick(zone)).gameObject;
            }
            for (int i = 0; i < 4; i++)
            {
                // Lines at ±100 and ±300 fall exactly on the borders between the five 200 px
                // columns and rows.
                s.heightLineSet[i] = UiImage(name + "VLine" + i, g.transform, -300 + i * 200, 0, 1, 1000).rectTransform;
                s.widthLineSet[i] = UiImage(name + "HLine" + i, g.transform, 0, 300 - i * 200, 1000, 1).rectTransform;
            }
            // The illustration toggle sits at the top left, opposite the big map's close button.
            s.illustChangeBtn = Btn(name + "IllustBtn", g.transform, -450, 700, 120, 120, s.IllustChangeBtnClick);
            Fill(s, g.transform, 25);
            return s;
        }

        /// <summary>The story book: the level choice (10, 15, 20 tile zones) and the pages of a level's maps.</summary>
        static void StoryBook(ListManager lm, Transform canvas, GameObject storyBtn)
        {
            // A 1000 x 1600 book centred on the canvas, with a choice page and a story page as
            // children.
            GameObject g = Ui("StoryBook", canvas, 540, 960, 1000, 1600);
            StoryBookManager sb = Add<StoryBookManager>(g, s => { s.listManager = lm; s.bookBtn = storyBtn; });
            sb.bgImage = (RectTransform)g.transform;
            GameObject choice = Ui("ChapterSelect", g.transform);
            GameObject story = Ui("StorySelect", g.transform);
            sb.chapterSelectPanelRect = (RectTransform)choice.transform;
            sb.storySelectPanelRect = (RectTransform)story.transform;
            for (int i = 0; i < 3; i++)
            {
                // Copied so each button's lambda keeps its own index after the loop ends.
                int level = i;
                // Three level buttons at y = 400, 0 and -400, passing 0, 1 or 2 to OpenStoryPanel.
                Btn("StoryLevel" + i, choice.transform, 0, 400 - i * 400, 600, 300, () => sb.OpenStoryPanel(level));
            }
            // One holder per level, under the choice page.
            sb.level10NotClearBtn = Ui("Level10NotClear", choice.transform); sb.level15NotClearBtn = Ui("Level15NotClear", choice.transform); sb.level20NotClearBtn = Ui("Level20NotClear", choice.transform);
            Btn("StoryCloseBtn", choice.transform, 400, 700, 120, 120, sb.CloseStoryBook);
            sb.illustSetImg = UiImage("StoryIllust", story.transform, 0, 200, 800, 800);
            sb.DiscText = Add<Text>(Ui("StoryText", story.transform, 0, -400, 800, 200));
            sb.nextbtnObj = Btn("StoryNextBtn", story.transform, 400, -700, 150, 150, sb.NextStoryBtn).gameObject;
            sb.beforeBtnObj = Btn("StoryPrevBtn", story.transform, -400, -700, 150, 150, sb.BeforeStoryBtn).gameObject;
            // The back button returns from the story page to the level choice.
            Btn("StoryBackBtn", story.transform, 400, 700, 120, 120, sb.OpenChapterSelectPanel);
            // A drag area covering most of the story page, linked back to the manager.
            Add<StoryBookDragManager>(UiImage("StoryDrag", story.transform, 0, 0, 1000, 1200).gameObject, d => d.storyBookManager = sb);
            Fill(sb, g.transform, 16);
            // Hidden until opened; the ListManager keeps the object.
            g.SetActive(false);
            lm.StoryBookObj = g;
        }

        /// <summary>A book chapter: cover, the list page of its maps, one page per map and the ending page.</summary>
        static void Book(ListManager lm, Transform canvas, int chapter, GameObject storyBtn)
        {
            GameObject g = Ui("Book", canvas, 540, 960, 1080, 1920);
            // The book has four page holders: cover, list, map and ending.
            BigMapManager bm = Add<BigMapManager>(g, b => b.listManager = lm);
            bm.startCoverObj = Ui("Cover", g.transform);
            bm.listObj = Ui("ListPage", g.transform);
            bm.bigMapObj = Ui("MapPage", g.transform, 0, -80);
            bm.endingObj = Ui("EndingPage", g.transform);

            BigMapListManager list = Add<BigMapListManager>(bm.listObj, l =>
            {
                l.bigMapManager = bm;
                // Every slot array holds five entries, one per row of the list page.
                l.listObj = new GameObject[5]; l.stageMoveBtn = new GameObject[5]; l.moveBtnImg = new Image[5]; l.unlockBtn = new GameObject[5];
                l.QuestionMark = new Image[5]; l.clueImg = new Image[5]; l.clueText = new Text[5]; l.clearNumSetBox = new ClearNumSet[5];
            });
            for (int i = 0; i < 5; i++)
            {
                // Copied so the move and unlock lambdas each keep their own slot.
                int slot = i;
                // Slots at y = 600 down to -600 in 300 px steps.
                GameObject s = Ui("Slot" + i, bm.listObj.transform, 0, 600 - i * 300, 900, 250);
                list.listObj[i] = s;
                // The whole slot acts as the move button; the unlock button sits on its right at x
                // = 350.
                Button move = Btn("SlotMoveBtn" + i, s.transform, 0, 0, 900, 250, () => list.StageMoveBtnClick(slot));
                list.stageMoveBtn[i] = move.gameObject; list.moveBtnImg[i] = move.image;
                list.unlockBtn[i] = Btn("SlotUnlockBtn" + i, s.transform, 350, 0, 150, 150, () => list.UnlockBtnClick(slot)).gameObject;
                list.QuestionMark[i] = UiImage("SlotQuestion" + i, s.transform, -350, 0, 100, 100);
                list.clueImg[i] = UiImage("SlotPicture" + i, s.transform, -200, 0, 200, 200);
                list.clueText[i] = Add<Text>(Ui("SlotName" + i, s.transform, 100, 0, 400, 100));
                list.clearNumSetBox[i] = Add<ClearNumSet>(Ui("SlotClearNum" + i, s.transform, 250, 0));
                Fill(list.clearNumSetBox[i], s.transform);
            }
            Fill(list, bm.listObj.transform);
            // Opening the list both shows it and loads page 0.
            Btn("BookListBtn", bm.startCoverObj.transform, 0, -600, 300, 150, () => bm.listObj.SetActive(true), () => list.ListSettingStart(0));
            Btn("ListCloseBtn", bm.listObj.transform, 400, 800, 120, 120, () => bm.listObj.SetActive(false));
            for (int n = 0; n < 3; n++)
            {
                int listNum = n;
                // Three page buttons at x = -200, 0 and 200 load list pages 0 to 2.
                Btn("ListPageBtn" + n, bm.listObj.transform, -200 + n * 200, -850, 150, 120, () => list.ListSettingStart(listNum));
            }

            // The book's zone setting gets its own 1 x 1 button under the map page as its
            // story-book object, since the scene's story button is hidden at the end of this
            // method.
            BigMapStageSetting setting = ZoneSetting(lm, bm.bigMapObj, "Book", Btn("BookStoryBtn", bm.bigMapObj.transform, 980, 1800, 1, 1).gameObject);
            setting.callObj = (RectTransform)bm.bigMapObj.transform;
            // The map page's next button both pages forward and runs EndingStartCheck.
            setting.nextBtn = (RectTransform)Btn("BookMapNextBtn", setting.transform, 0, -700, 300, 150, () => bm.PageMoveBtnClick(true), bm.EndingStartCheck).transform;
            bm.bigMapStageSetting = setting;
            bm.bigMapListManager = list;

            BigMapEndingManager end = Add<BigMapEndingManager>(bm.endingObj, e =>
            {
                e.myAniImg = UiImage("EndingPicture", bm.endingObj.transform, 0, 0, 900, 900);
                e.endingText = Add<Text>(Ui("EndingText", bm.endingObj.transform, 0, -600, 900, 200));
                // English ending lines for the four book sizes.
                e.S_Ending_en = "The small book is complete."; e.M_Ending_en = "The middle book is complete.";
                e.L_Ending_en = "The large book is complete."; e.XL_Ending_en = "The last book is complete.";
            });
            Btn("EndingReplayBtn", bm.endingObj.transform, 0, -800, 300, 120, end.RestartEndingBtnClick);
            Fill(end, bm.endingObj.transform, 3);

            // Page buttons sit at the bottom corners of the whole book, outside the page holders.
            bm.prevBtn = Btn("BookPrevBtn", g.transform, -450, -850, 150, 150, () => bm.PageMoveBtnClick(false)).gameObject;
            bm.nextBtn = Btn("BookNextBtn", g.transform, 450, -850, 150, 150, () => bm.PageMoveBtnClick(true)).gameObject;
            Btn("BookMenuBtn", g.transform, -450, 850, 150, 150, bm.ReturnMenu);
            bm.noTouchPanel = UiImage("BookNoTouch", g.transform, 0, 0, 1080, 1920).gameObject;
            // The book's blocker starts hidden.
            bm.noTouchPanel.SetActive(false);
            Fill(bm, g.transform);
            // Only the cover stays active; list, map and ending pages start hidden.
            foreach (GameObject page in new[] { bm.listObj, bm.bigMapObj, bm.endingObj }) page.SetActive(false);

            // the book's intro plays the first time the book opens (BigMapManager then writes "<chapter>_Ch")
            GameObject intro = Ui("BookIntro", canvas, 540, 960, 1080, 1920);
            // The fade-in object is created on the canvas itself, outside the intro, and hidden
            // after filling.
            ListIntroManager im = Add<ListIntroManager>(intro, i => i.globalFadeInObj = Ui("BookFadeIn", canvas));
            Btn("SkipIntroBtn", intro.transform, 450, 850, 150, 150, im.SkipIntroBtn);
            Fill(im, intro.transform);
            im.globalFadeInObj.SetActive(false);
            // Shown only when the key is absent: for chapter 12 the scene checks "12_Ch".
            intro.SetActive(!PlayerPrefs.HasKey(chapter + "_Ch"));
            // Book chapters use their own button, so the scene's story button is hidden.
            storyBtn.SetActive(false);
        }
    }
}
