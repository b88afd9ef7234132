/*
 * Drives the List scene through a Play host. Each test seeds PlayerPrefs keys, sets DataBase's
 * current chapter and loads the scene, then sends click, key, touch, tile and wait commands and
 * checks buttons, images, prefs and the active scene. Solve reads the answer grid from the live
 * LineSetting and drags each filled run, so a test can clear whatever stage is open without
 * knowing its picture. Every Play is disposed by using, which deletes its own prefs file. Play's
 * Do fails the test whenever the output holds "exception:" or "error:".
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ListTests
    {
        /// <summary>The List scene of a chapter, over the given cleared keys (as the title opens it).</summary>
        static Play List(int chapter, params string[] cleared)
        {
            // The host already boots into List here, before any key or chapter is set, so the
            // second load at the end is the one that starts over the seeded state.
            var p = new Play("List");
            // Every seeded key is stored as 1; the tests only read keys back through HasKey or
            // GetInt.
            foreach (string k in cleared) PlayerPrefs.SetInt(k, 1);
            // Set before the load so the scene opens on this chapter.
            DataBase.GetInstance.curChapter = chapter;
            EngineHost.LoadScene("List");
            p.Do("wait 1");
            return p;
        }

        /// <summary>Fills every answer tile of the board, row by row, and waits for the success panel.</summary>
        static void Solve(Play p)
        {
            // The board must be built before LineSetting is looked up.
            p.Do("wait 2");
            // answer is indexed [x, y] with y counting up from the bottom row, while drag rows
            // count down from the top, hence y = h - 1 - r: with h = 10, drag row 0 reads y = 9.
            bool[,] a = Object.FindObjectOfType<LineSetting>().answer;
            int w = a.GetLength(0), h = a.GetLength(1);
            for (int r = 0; r < h; r++)
                for (int x = 0, y = h - 1 - r; x < w; x++)
                    if (a[x, y])
                    {
                        // s keeps the run's first column and the while moves x to its last filled
                        // cell; the for's x++ then lands past the run. For a row "..###." this
                        // gives s = 2, x = 4, Drag(2, r, 4, r), and checking resumes at x = 5.
                        int s = x;
                        while (x + 1 < w && a[x + 1, y]) x++;
                        // One drag per run, so no empty answer cell is ever touched.
                        p.Drag(s, r, x, r);
                    }
            // The solve only counts if the printed screen reports the success panel within five
            // seconds.
            Assert.Contains("success panel shown", p.Do("wait 5", "print"));
        }

        /// <summary>
        /// Looks the object up by name through GameHost and takes its component of type T.
        /// </summary>
        static T Get<T>(string name) where T : Component => GameHost.Find(name).GetComponent<T>();

        [Fact]
        public void ChapterMapOpensAStageAndShowsItsClearOnReturn()
        {
            // Only key "1" is seeded. Part0_1 stays locked, and the character stands on Part0_0.
            using var p = List(0, "1");
            Assert.False(Get<Button>("Part0_1").interactable);
            Assert.Equal(Get<Button>("Part0_0").transform.position, GameHost.Find("Character").transform.position);
            p.Do("click Part0_0", "wait 1");
            // With "1" set, StageBtn1 shows its name and clear mark, while StageBtn2 has no clear
            // mark.
            Assert.Equal("Heart", Get<StageBtn>("StageBtn1").imageName.text);
            Assert.True(Get<StageBtn>("StageBtn1").clrImg.enabled);
            Assert.False(Get<StageBtn>("StageBtn2").clrImg.enabled);

            // a move saves the stage; the list marks it
            p.Do("click StageBtn2", "wait 2", "tile down 0 0", "tile up 0 0", "call GameManager.GoList", "wait 1");
            // GoList lands back on the List scene with the stage popup still open.
            Assert.True(GameHost.Find("NormalStagePopup").activeSelf);
            Assert.True(Get<StageBtn>("StageBtn2").saveImg.enabled);
            Assert.False(Get<StageBtn>("StageBtn3").saveImg.enabled);

            p.Do("click StageBtn3");
            // The printed status names the opened stage as "3".
            Assert.Contains("stage \"3\"", p.Do("wait 1", "print"));
            Solve(p);
            p.Do("click SuccessListBtn", "wait 1");
            Assert.Equal("List", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Back on the list, the cleared stage now shows its name and clear mark.
            Assert.Equal("Fish", Get<StageBtn>("StageBtn3").imageName.text);
            Assert.True(Get<StageBtn>("StageBtn3").clrImg.enabled);

            // next stage wraps to the part's first uncleared stage; the part done, the character walks on
            p.Do("click StageBtn3");
            Solve(p);
            // With "1" seeded and stage 3 cleared twice, stage "2" is the only uncleared stage in
            // the part, so Next goes there.
            p.Do("click SuccessNextBtn");
            Assert.Contains("stage \"2\"", p.Do("wait 1", "print"));
            Solve(p);
            p.Do("click SuccessListBtn", "wait 1");
            // After the last stage the character still waits on Part0_0; it only walks once the
            // popup's Next is clicked.
            Assert.Equal(Get<Button>("Part0_0").transform.position, GameHost.Find("Character").transform.position);
            p.Do("click PopupNextBtn", "wait 3");
            Assert.Equal(Get<Button>("Part0_1").transform.position, GameHost.Find("Character").transform.position);
            Assert.True(Get<Button>("Part0_1").interactable);
            // The finished part is stored under its own clear key.
            Assert.True(PlayerPrefs.HasKey("0_0_Clr"));
        }

        /// <summary>
        /// Builds prefix + i for every i from from to to inclusive, leaving out the skip values.
        /// Keys("815_", 1, 25, 1, 3, 5, 6, 10, 11, 15, 16, 20, 21, 25) gives 14 keys, "815_2",
        /// "815_4" and so on. A to below from - 1 makes Range throw.
        /// </summary>
        static string[] Keys(string prefix, int from, int to, params int[] skip) =>
            Enumerable.Range(from, to - from + 1).Where(i => !skip.Contains(i)).Select(i => prefix + i).ToArray();

        /// <summary>
        /// Uses activeInHierarchy, so an object also reads as inactive when one of its parents is
        /// off.
        /// </summary>
        static bool Active(string name) => GameHost.Find(name).activeInHierarchy;

        [Fact]
        public void ClearingAChaptersLastPartOpensTheBoxOnceAndGivesItsItem()
        {
            // The first part is seeded as cleared, along with stages "11" and "12" of the second.
            // StageBtn3 of Part0_1 is what each round solves.
            using var p = List(0, "1", "2", "3", "11", "12", "0_0_Clr");
            // The second round replays a stage that is already cleared, to show the item panel
            // opens only the first time.
            for (int round = 0; round < 2; round++)
            {
                p.Do("click Part0_1", "wait 1", "click StageBtn3");
                Solve(p);
                p.Do("click SuccessListBtn", "wait 2");
                // The panel shows on the first return only, with the ItemSet0 sprite, and it has
                // closed by itself after eight more seconds.
                Assert.Equal(round == 0, Active("GetNewItemPanel"));
                if (round == 0) Assert.Equal("ItemSet0", Get<GetNewItem>("GetNewItemPanel").newObjImg.sprite.name);
                p.Do("wait 8");
                Assert.False(Active("GetNewItemPanel"));
            }
            Assert.True(PlayerPrefs.HasKey("0_Clr"));
            // This chapter's clear stores "0_Clr" without bringing up the game's ending.
            Assert.False(Active("EndingPanel"));
        }

        [Fact]
        public void RatePopupOpensAtThirteenClearsAndItsButtonsCloseIt()
        {
            using var p = List(0);
            // Each round closes the popup a different way: the later button, the back key or the
            // rate button.
            foreach (string close in new[] { "click RateLaterBtn", "key escape", "click RateBtn" })
            {
                // ClearCount is set to 13 before every reload. The second and third rounds open
                // the popup again, so closing it by later or by escape does not stop it from
                // reopening.
                PlayerPrefs.SetInt("ClearCount", 13);
                EngineHost.LoadScene("List");
                p.Do("wait 2");
                Assert.True(Active("RatePopup"));
                p.Do(close, "wait 1");
                Assert.False(Active("RatePopup"));
                Assert.Equal("List", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            // After the three rounds RatePopupOn is 1, and a further reload shows no popup.
            Assert.Equal(1, PlayerPrefs.GetInt("RatePopupOn"));
            EngineHost.LoadScene("List");
            p.Do("wait 2");
            Assert.False(Active("RatePopup"));
        }

        [Fact]
        public void SolvingABigMapsLastZoneFreesItsMonsterAndLeadsToTheNextChapter()
        {
            // Seeds maps "801" to "814" and 14 of map 815's 25 zone keys. Zones 1 and 3 are among
            // the 11 left unset.
            var cleared = Enumerable.Range(801, 14).Select(k => k.ToString()).Concat(Keys("815_", 1, 25, 1, 3, 5, 6, 10, 11, 15, 16, 20, 21, 25));
            using var p = List(8, cleared.ToArray());
            DataBase.MapData m = DataBase.GetInstance.mapData["815"];
            Assert.Equal(Get<Button>("Map815").transform.position, GameHost.Find("Character").transform.position);
            ClearNumSet count = Get<BigStageBtn>("Map815").clearNumSet;
            // The map button's counter reads 14 cleared of 15 as tens and units digit sprites:
            // numSet1 and numSet4 over numSet1 and numSet5.
            Assert.Equal(new[] { "numSet1", "numSet4", "numSet1", "numSet5" }, new[] { count.curClearNum10, count.curClearNum1, count.maxClearNum10, count.maxClearNum1 }.Select(i => i.sprite.name));

            p.Do("click Map815", "wait 1");
            // Zone1, whose key is unset, is opaque black, while Zone4, whose key is set, is fully
            // transparent.
            Assert.Equal(new Color(0, 0, 0, 1), Get<Image>("Zone1").color);
            Assert.Equal(new Color(0, 0, 0, 0), Get<Image>("Zone4").color);
            Assert.NotNull(GameHost.Find("Zone3").transform.Find("QuestionMark(Clone)"));
            p.Do("click Zone3", "wait 2");
            // zone 3 is the top row's third square of the picture
            bool[,] a = Object.FindObjectOfType<LineSetting>().answer;
            Texture2D atlas = DataBase.GetInstance.bigMapAtlas;
            // Texture2D's GetPixel counts y up from the bottom, so a square whose top edge lies
            // yPos below the atlas top has its bottom row at height - yPos - size. Columns start 2
            // * size to the right for the third square. A cell must be filled exactly when its
            // pixel isn't white.
            for (int x = 0; x < m.size; x++)
                for (int y = 0; y < m.size; y++)
                    Assert.Equal(atlas.GetPixel(m.xPos + 2 * m.size + x, atlas.height - m.yPos - m.size + y) != Color.white, a[x, y]);
            Solve(p);
            // Returning shows the big map's ending picture, and chapter 8 is stored as cleared.
            p.Do("click SuccessListBtn", "wait 6");
            Assert.Equal("bigmapEndingSprSet0", Get<Image>("BigMapIllust").sprite.name);
            Assert.True(PlayerPrefs.HasKey("8_Clr"));
            p.Do("click BigMapNextBtn", "wait 3");
            // Next opens the seal event. After twelve seconds the first sealed monster shows its
            // Die child instead of Live, and the list has moved to chapter 9 with the character on
            // Map901.
            Assert.True(Active("SealEventPanel"));
            p.Do("wait 12");
            Assert.False(GameHost.Find("SealMonster1").transform.Find("Live").gameObject.activeSelf);
            Assert.True(GameHost.Find("SealMonster1").transform.Find("Die").gameObject.activeSelf);
            Assert.Equal(9, DataBase.GetInstance.curChapter);
            Assert.True(Active("Chapter9"));
            Assert.Equal(Get<Button>("Map901").transform.position, GameHost.Find("Character").transform.position);
        }

        /// <summary>
        /// Name of the scene that is active now.
        /// </summary>
        static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        [Fact]
        public void StoryBookShowsLevelProgressAndClearedMapsPages()
        {
            // Chapter 8 with maps "801" and "802" cleared.
            using var p = List(8, "801", "802");
            p.Do("click StoryBookBtn", "wait 1");
            StoryBookManager book = Get<StoryBookManager>("StoryBook");
            // The level counters show two cleared for one level and none for the other.
            Assert.Equal("clearNumSprSet2", book.level10CurClearNumImg.sprite.name);
            Assert.Equal("clearNumSprSet0", book.level15CurClearNumImg.sprite.name);
            p.Do("click StoryLevel0", "wait 1");
            Assert.Equal(("Sprout", "illust801"), (book.DiscText.text, book.illustSetImg.sprite.name));
            p.Do("click StoryNextBtn", "click StoryNextBtn");
            // Two pages on, the page for an uncleared map shows "3. ?" and the placeholder
            // picture.
            Assert.Equal(("3. ?", "nonClearIllustSpr"), (book.DiscText.text, book.illustSetImg.sprite.name));
            // A rightward drag from x 300 to 700 turns back, to the page whose text is "Heart".
            p.Do("pointer drag StoryDrag 300 900", "pointer enddrag StoryDrag 700 900");
            Assert.Equal("Heart", book.DiscText.text);
            // The first back key returns to the chapter select panel at full scale, and the second
            // closes the book and shows its button again.
            p.Do("key escape", "wait 1");
            Assert.Equal(1, book.chapterSelectPanelRect.localScale.x);
            p.Do("key escape", "wait 1");
            Assert.False(Active("StoryBook"));
            Assert.True(Active("StoryBookBtn"));
        }

        [Fact]
        public void BookTurnsPagesOfItsChaptersMapsListsThemAndOpensTheEndingOnceAllAreCleared()
        {
            // book 12 holds chapter 8's fifteen maps: all cleared but 802, and 802 all but its zone 3
            using var p = List(12, Keys("80", 1, 9, 2).Concat(Keys("8", 10, 15)).Concat(Keys("802_", 1, 19, 3, 16)).ToArray());
            Assert.True(Active("BookIntro"));
            p.Do("click SkipIntroBtn", "wait 1");
            Assert.False(Active("BookIntro"));
            Assert.True(Active("Cover"));

            p.Do("click BookListBtn");
            // The slot shows its unlock button and no move button.
            Assert.True(Active("SlotUnlockBtn0") && !Active("SlotMoveBtn0"));
            // a slot's unlock is paid for, and nothing here can pay: it stays locked
            p.Do("click SlotUnlockBtn0");
            Assert.True(Active("SlotUnlockBtn0") && !Active("SlotMoveBtn0"));
            p.Do("click ListPageBtn2");
            // The list's second page holds Slot4.
            Assert.True(Active("Slot4"));
            p.Do("click ListCloseBtn");

            p.Do("click BookNextBtn", "wait 1", "click BookNextBtn", "wait 1");
            Assert.Equal(2, Get<BigMapManager>("Book").curPageNum);
            // Page 2 shows "?" for map 802, which is not cleared. A leftward swipe, touching down
            // at x 800 and up at 300, turns forward to page 3 and "Fish".
            Assert.Equal("?", Get<Text>("mapName").text);
            p.Do("touch down 800 900", "touch up 300 900", "wait 1");
            Assert.Equal(3, Get<BigMapManager>("Book").curPageNum);
            Assert.Equal("Fish", Get<Text>("mapName").text);
            p.Do("click BookPrevBtn", "wait 1", "click Zone3");
            Solve(p);
            p.Do("click SuccessListBtn", "wait 5");
            // After the zone's solve the book reopens on the same page with its map page shown,
            // and map "802" is now stored.
            Assert.Equal(2, Get<BigMapManager>("Book").curPageNum);
            Assert.True(Active("MapPage"));
            Assert.True(PlayerPrefs.HasKey("802"));
            p.Do("click BookMapNextBtn", "wait 3");
            // Next from that map page opens the book's ending page and its text.
            Assert.True(Active("EndingPage"));
            Assert.Equal("The small book is complete.", Get<Text>("EndingText").text);
        }

        [Fact]
        public void OnABooksMapPageTheBackKeyTurnsToTheCoverWhoseMenuThenLeavesTheBook()
        {
            using var p = List(12, "12_Ch");
            // Two pages on, one back and the back key land on the Cover.
            p.Do("click BookNextBtn", "wait 1", "click BookNextBtn", "wait 1", "click BookPrevBtn", "wait 1", "key escape", "wait 1");
            Assert.True(Active("Cover"));
            p.Do("click BookNextBtn", "wait 1");
            // Turning from the cover brings BookStage to full scale. The menu button pressed twice
            // leaves for the Main scene.
            Assert.Equal(1f, GameHost.Find("BookStage").transform.localScale.x);
            p.Do("click BookMenuBtn", "wait 1", "click BookMenuBtn", "wait 1");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void ABooksMapClearLeavesTheBigMapChaptersProgressAlone()
        {
            // every zone of 801 is cleared but not the map itself: its page runs the map's clear
            using var p = List(12, Enumerable.Range(1001, 15).Select(k => k.ToString()).Concat(new[] { "10_Clr", "12_Ch", "801_13", "801_18" }).ToArray());
            p.Do("click BookNextBtn", "wait 6");
            // The page's clear stores map "801" but not the book's "12_Clr".
            Assert.True(PlayerPrefs.HasKey("801"));
            Assert.False(PlayerPrefs.HasKey("12_Clr"));
        }

        [Fact]
        public void AllChaptersClearedPlaysTheEndingAndReturnsToTheTitle()
        {
            // Chapters 1, 2, 8, 9 and 10 and the first part of chapter 0 are seeded as cleared, so
            // solving Part0_1's stage 3 finishes the last open chapter.
            using var p = List(0, "1_Clr", "2_Clr", "8_Clr", "9_Clr", "10_Clr", "0_0_Clr", "1", "2", "3", "11", "12");
            p.Do("click TrophyBtn0", "wait 4");
            Assert.True(Active("TrophyPanel"));
            p.Do("click TrophyCloseBtn", "wait 1");
            // Closing the trophy panel brings up no chapter ending.
            Assert.False(Active("ChapterEndingPanel"));

            p.Do("click Part0_1", "wait 1", "click StageBtn3");
            Solve(p);
            p.Do("click SuccessListBtn", "wait 10");
            // The game's ending panel is up ten seconds after the return. The back key then leads
            // to the title within twenty seconds.
            Assert.True(Active("EndingPanel"));
            p.Do("key escape", "wait 20");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void BackKeyClosesThePopupThenReturnsToTheTitle()
        {
            using var p = List(0);
            // The first back key only closes the stage popup and keeps the List scene. The second
            // goes to Main.
            p.Do("click Part0_0", "wait 1", "key escape", "wait 1");
            Assert.False(Active("NormalStagePopup"));
            Assert.Equal("List", Scene);
            p.Do("key escape", "wait 1");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void CharacterStandsOnTheFirstUnclearedPartOrTheLast()
        {
            // Only stages of chapter 1's second part are seeded, so the character stays on
            // Part1_0, and Part1_1 shows an atlas sprite.
            using (var p = List(1, "111", "112", "113"))
            {
                Assert.Equal(Get<Button>("Part1_0").transform.position, GameHost.Find("Character").transform.position);
                Assert.StartsWith("NormalMapAtlas", Get<Image>("Part1_1").sprite.name);
            }
            // Each Play boots on its own prefs file, so this case starts without the first case's
            // keys. With "1_0_Clr" added, the character stands on Part1_1.
            using (var p = List(1, "101", "102", "103", "111", "112", "113", "1_0_Clr"))
                Assert.Equal(Get<Button>("Part1_1").transform.position, GameHost.Find("Character").transform.position);
        }

        [Fact]
        public void NextStageWithEveryStageOfThePartClearedReturnsToTheList()
        {
            // Keys "1" and "2" leave stage 3 as the part's only uncleared stage. Once it is
            // cleared, Next finds nothing left and goes back to the List scene.
            using var p = List(0, "1", "2");
            p.Do("click Part0_0", "wait 1", "click StageBtn3");
            Solve(p);
            p.Do("click SuccessNextBtn", "wait 1");
            Assert.Equal("List", Scene);
        }
    }
}
