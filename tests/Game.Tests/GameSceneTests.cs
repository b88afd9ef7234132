/*
 * Drives the Game scene through a Play harness with text commands (tile, pointer and touch events,
 * clicks, keys, waits and calls). Each test checks the printed screen dump, saved PlayerPrefs
 * keys, or the live GameManager, LineSetting and GameUImanager objects. Most tests start through
 * Game, which can seed the prefs file before the scene loads and then waits three seconds. Line
 * and Row pick a board row out of the dump by its number. Some tests load another map by setting
 * DataBase's current stage and restarting the GameManager, and some reboot the host to check what
 * persists.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The puzzle screen's lives, clues, check mode, saving, zoom, tips, options, pad and pen, with its ads, sound and back key, on GameManager's test map.</summary>
    public class GameSceneTests
    {
        /// <summary>The test map's tiles outside the picture (row 9 is crossed from the start), as (col, row).</summary>
        static readonly (int c, int r)[] Wrong = { (0, 0), (1, 0), (8, 0), (9, 0), (0, 1), (9, 1), (0, 7), (9, 7), (0, 8), (1, 8), (8, 8), (9, 8) };

        /// <summary>
        /// Finds the first dump line starting with the row number right-aligned in three characters
        /// plus a space (for r = 1, "  1 "), and drops those four characters; First throws if no
        /// such line exists.
        /// </summary>
        static string Line(string screen, int r) => screen.Split('\n').First(l => l.StartsWith(r.ToString().PadLeft(3) + " ")).Substring(4);

        /// <summary>
        /// Keeps only the text before the first double space, which is the row's tiles; the
        /// row-clue test reads the clue from the part after it.
        /// </summary>
        static string Row(string screen, int r) => Line(screen, r).Split("  ")[0];

        static Play Game(string prefs = null)
        {
            // Spaces in the prefs text become tabs, so "FirstStart 5\n" is written with a tab
            // between key and value; with no prefs text, no callback is passed.
            var p = new Play("Game", prefs == null ? null : q => File.WriteAllText(q.Prefs, prefs.Replace(' ', '\t')));
            p.Do("wait 3");
            return p;
        }

        /// <summary>
        /// A tap is a down and an up on the same tile, with no move between them.
        /// </summary>
        static void Tap(Play p, int c, int r) => p.Do($"tile down {c} {r}", $"tile up {c} {r}");

        /// <summary>
        /// Searched again on every read, so it finds the new GameManager after a scene reload or
        /// host reboot.
        /// </summary>
        static GameManager Gm => Object.FindObjectOfType<GameManager>();

        [Fact]
        public void WrongTilesCostLivesUntilTheStageFailsThenRestartAndListWork()
        {
            using var p = Game();
            for (int i = 0; i < 2; i++)
            {
                // The drag starts on the wrong tile (0,1), so only that tile is crossed and one
                // life goes, from 9 to 8.
                p.Drag(0, 1, 5, 1);
                string s = p.Do("print");
                Assert.Equal("X.........", Row(s, 1));
                Assert.Contains("lives 8", s);
                // Nine more wrong tiles, leaving out the one already crossed, use up the remaining
                // lives.
                foreach (var (c, r) in Wrong.Where(w => w != (0, 1)).Take(9)) Tap(p, c, r);
                s = p.Do("wait 3", "print");
                Assert.Contains("fail panel shown", s);
                // A failed stage writes no save for the test map.
                Assert.False(PlayerPrefs.HasKey("Save_1000"));
                // The second round stays on the fail panel, so the back key is tried from there.
                if (i == 1) break;
                s = p.Do("click FailRetryBtn", "wait 3", "print");
                Assert.Contains("lives 9", s);
                Assert.Equal("..........", Row(s, 0));
                Assert.Contains("fail panel hidden", s);
            }
            Assert.Contains("scene: List", p.Do("key escape", "wait 1", "print"));
        }

        [Fact]
        public void WithoutLivesFillsUseFakeColoursAndASecondDragEmptiesTheRun()
        {
            using var p = Game();
            // After the life option is toggled, the same drag from a wrong tile fills all six
            // tiles and costs nothing.
            p.Do("click OptionBtn", "click LifeBtn", "click OptionBtn", "wait 1");
            p.Drag(0, 1, 5, 1);
            string s = p.Do("print");
            Assert.Equal("######....", Row(s, 1));
            Assert.Contains("lives 9", s);
            // The wrongly filled tiles still change the board texture away from white.
            Assert.NotEqual(Color.white, Gm.boardImage.sprite.texture.GetPixel(6, 8 * 12 + 6));
            // Dragging over a run that is already filled empties it again.
            p.Drag(0, 1, 5, 1);
            Assert.Equal("..........", Row(p.Do("print"), 1));
        }

        [Fact]
        public void ARowClueMarksEachFinishedRunThenTheWholeLineAndNumberMarksOffHideTheRunMarks()
        {
            using var p = Game();
            // Map "1" is loaded and restarted, so row 1's clue holds two runs of three.
            DataBase.GetInstance.curStage = "1";
            DataBase.GetInstance.curStageData = DataBase.GetInstance.mapData["1"];
            p.Do("call GameManager.Restart", "wait 3");
            string Clue() => Line(p.Do("print"), 1).Split("  ")[1];
            Assert.Equal("3 3", Clue());
            p.Drag(1, 1, 3, 1);
            // Finishing the first run puts a star after its number.
            Assert.Equal("3* 3", Clue());
            p.Do("click OptionBtn", "click NumMarkBtn", "click OptionBtn", "wait 1");
            Assert.Equal("3 3", Clue());
            p.Drag(6, 1, 8, 1);
            // Once both runs are filled, the whole clue reads done, and the tiles outside the runs
            // show as "/".
            Assert.Equal("3 3 (done)", Clue());
            Assert.Equal("/###//###/", Row(p.Do("print"), 1));
        }

        [Fact]
        public void CheckModeMarksAndUnmarksAndADragDroppedOnTheCancelTargetChangesNothing()
        {
            using var p = Game();
            // Pressing CheckBtn makes drags mark tiles with "/" instead of filling them.
            p.Do("pointer down CheckBtn", "pointer up CheckBtn");
            p.Drag(0, 3, 4, 3);
            Assert.Equal("/////.....", Row(p.Do("print"), 3));
            // Repeating the drag over marked tiles clears them.
            p.Drag(0, 3, 4, 3);
            Assert.Equal("..........", Row(p.Do("print"), 3));
            p.Do("pointer down SelectBtn", "pointer up SelectBtn", "tile down 0 5", "tile move 1 5", "tile move 3 5");
            // The run started on row 5 is released at a fixed screen point, which the test name
            // calls the cancel target. No tile changes, and the run count drops to 0.
            string s = p.Do("touch move 627 279", "touch up 627 279", "print");
            Assert.Equal("..........", Row(s, 5));
            Assert.Contains("run 0", s);
            p.Drag(2, 0, 7, 0);
            // After a short wait, the finished line's other tiles are marked "/".
            Assert.Equal("//######//", Row(p.Do("wait 0.2", "print"), 0));
        }

        [Fact]
        public void ProgressIsRestoredOnReloadAndAfterARestartOfTheHost()
        {
            using var p = Game();
            // The fill stops at the wrong tile (8,0), which is crossed for one life, and the tap
            // on (0,1) costs another, leaving 7.
            p.Drag(2, 0, 9, 0);
            Tap(p, 0, 1);
            p.Do("pointer down CheckBtn", "pointer up CheckBtn");
            p.Drag(2, 4, 2, 5);
            string before = p.Do("print");
            Assert.Contains("lives 7", before);
            string save = PlayerPrefs.GetString("Save_1000");
            // one digit a tile, column by column from the bottom: x * height + y
            Assert.Equal("2231", $"{save[0 * 10 + 8]}{save[8 * 10 + 9]}{save[2 * 10 + 5]}{save[2 * 10 + 9]}");
            // Only the dump from its "col 0" line onward is compared between loads.
            string Marks(string s) => s.Substring(s.IndexOf("col 0"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
            string reloaded = p.Do("wait 3", "print");
            Assert.Equal(Marks(before), Marks(reloaded));
            Assert.Contains("lives 7", reloaded);
            p.Host.Shutdown();
            // The host boots again from the same prefs file, so only saved state can carry over.
            p.Host.Boot(p.Prefs, null, "Game");
            string after = p.Do("wait 3", "print");
            Assert.Equal(Marks(before), Marks(after));
            Assert.Contains("lives 7", after);
        }

        [Fact]
        public void NextStageOnABigMapSkipsItsBlankZones()
        {
            using var p = new Play("Main");
            DataBase db = DataBase.GetInstance;
            (db.curChapter, db.curStage, db.curStageData, db.bigMapZoneNum) = (8, "801", db.mapData["801"], 13);
            EngineHost.LoadScene("Game");
            p.Do("wait 3", "call GameManager.GoNextStage");
            Assert.Equal(18, db.bigMapZoneNum);
        }

        [Fact]
        public void TwoFingersZoomBetweenOneAndThreeAndPanWithinBoundsWhileCluesFollow()
        {
            using var p = Game();
            // Spreading the second finger zooms the board in, and the dump shows the scale to two
            // decimals.
            p.Do("touch down 500 1000", "touch2 down 700 1000", "touch2 move 1050 1000");
            Assert.Contains("zoom 1.30", p.Do("print"));
            // Spreading much further stops the scale at 3. The first finger's moves pan the board,
            // which stays within (-1,-1).
            p.Do("touch2 move 1500 1000", "touch2 move 2500 1000", "touch move 100 400", "touch move -900 -600");
            Transform board = Gm.gameBoard.transform, xClues = Object.FindObjectOfType<LineSetting>().xTextSet.transform;
            Assert.Equal(3f, board.localScale.x);
            Assert.Equal((-1f, -1f), (board.localPosition.x, board.localPosition.y));
            // The column clues move sideways with the board.
            Assert.Equal(-5f, xClues.localPosition.x, 3);
            // Pinching back past the start stops the scale at 1 and recentres the board.
            p.Do("touch2 move -800 -600");
            Assert.Equal(1f, board.localScale.x);
            Assert.Equal(Vector3.zero, board.localPosition);
            p.Do("touch2 up -800 -600", "touch up -900 -600", "click XTextBtn", "click YTextBtn", "wait 1");
            Transform yClues = Object.FindObjectOfType<LineSetting>().yTextSet.transform;
            // Each clue button shifts its clue set by 0.55, and a second click puts the set back
            // at 0.
            Assert.Equal((-0.55f, 0.55f), (xClues.localPosition.y, yClues.localPosition.x));
            p.Do("click XTextBtn", "click YTextBtn", "wait 1");
            Assert.Equal((0f, 0f), (xClues.localPosition.y, yClues.localPosition.x));
        }

        [Fact]
        public void BoardTutorialShowsOnceOnWideBoardsAndTheCancelTipAtFirstStartFiveClosesByBackKey()
        {
            // With FirstStart at 5, the cancel tip is shown and the counter moves on to 6, but the
            // test map is too narrow for the board tutorial.
            using var p = Game("FirstStart 5\n");
            Assert.NotNull(GameHost.Find("CancelTip(Clone)"));
            Assert.Equal(6, PlayerPrefs.GetInt("FirstStart"));
            Assert.False(GameHost.Find("BoardTutorial").activeSelf);
            // The first back key only closes the tip, and the second one opens the options.
            p.Do("key escape", "wait 1");
            Assert.DoesNotContain(EngineHost.AllObjects, g => g.name == "CancelTip(Clone)");
            Assert.False(Object.FindObjectOfType<GameUImanager>().optionOn);
            p.Do("key escape");
            Assert.True(Object.FindObjectOfType<GameUImanager>().optionOn);

            DataBase.GetInstance.curStage = "111";
            DataBase.GetInstance.curStageData = DataBase.GetInstance.mapData["111"];
            // The wider map "111" shows the board tutorial on its first restart and not on the
            // next.
            p.Do("call GameManager.Restart", "wait 5");
            Assert.True(GameHost.Find("BoardTutorial").activeSelf);
            p.Do("call GameManager.Restart", "wait 5");
            Assert.False(GameHost.Find("BoardTutorial").activeSelf);
        }

        [Fact]
        public void OptionButtonsToggleTheirKeysAndTheNextLoadStartsWithThem()
        {
            using var p = Game();
            // Every option is flipped in one visit, before a drag is made in touch mode.
            p.Do("click OptionBtn", "click BgmBtn", "click SoundBtn", "click LifeBtn", "click NumMarkBtn", "click AutoCrossBtn",
                 "click UiRightBtn", "click PadSpeed2", "click OptionBtn", "wait 1", "print");
            p.Drag(2, 0, 9, 0);
            string s = p.Do("print");
            Assert.Contains("music: (none)", s);
            Assert.Contains("effects: \n", s);
            Assert.Contains("lives 9", s);
            // With lives and auto crossing off, the drag fills all eight tiles, wrong ones
            // included, and the row gets no "/" marks.
            Assert.Equal("..########", Row(s, 0));
            // Pad mode is switched on only after the drag, so the drag above still used touch.
            p.Do("click OptionBtn", "click PadModeBtn", "click OptionBtn", "wait 1");
            foreach (string key in new[] { "BgmMode", "SoundMode", "LifeMode", "AutoCheckMode", "AutoFillMode", "ControlMode" })
                Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.Equal((2, 2), (PlayerPrefs.GetInt("UIMode"), PlayerPrefs.GetInt("PadSpeed")));

            p.Host.Shutdown();
            p.Host.Boot(p.Prefs, null, "Game");
            s = p.Do("wait 3", "print");
            Assert.Contains("music: (none)", s);
            Assert.Contains("control PAD", s);
            Assert.False(Gm.hpBar || Gm.partNumMark || Gm.autoFillCloss);
            Assert.Equal(0.1f, Gm.padMoveSpeed);
            // After the reboot, the saved layout puts SelectBtn at x = -60.
            Assert.Equal(new Vector2(-60, 0), ((RectTransform)GameHost.Find("SelectBtn").transform).anchoredPosition);
            p.Do("click OptionBtn", "click LifeBtn", "click PadModeBtn", "click OptionBtn");
            p.Host.Shutdown();
            p.Host.Boot(p.Prefs, null, "Game");
            s = p.Do("wait 3", "print");
            Assert.Contains("control TOUCH", s);
            // The two wrong tiles filled while lives were off load as crosses, and with lives back
            // on they cost two lives, leaving 7.
            Assert.Equal("..######XX", Row(s, 0));
            Assert.Contains("lives 7", s);
            Tap(p, 0, 1);
            Assert.Contains("lives 6", p.Do("print"));
        }

        [Fact]
        public void PadModeAndEachLayoutChangePutThePadOppositeTheFillAndCheckButtons()
        {
            using var p = Game();
            float X(string name) => ((RectTransform)GameHost.Find(name).transform).anchoredPosition.x;
            foreach (string button in new[] { "PadModeBtn", "UiRightBtn", "UiLeftBtn" })
            {
                p.Do("click " + button, "wait 2");
                // In each layout, the pad's x has the opposite sign to the fill button's x.
                Assert.Equal(-System.Math.Sign(X("SelectBtn")), System.Math.Sign(X("PadControllerSet")));
            }
        }

        [Fact]
        public void PadMovesTheCursorWrappingOrClampedAndItsButtonsApplyRunsAndPaintLines()
        {
            // Pad control starts the cursor at (0,0) with a run of one tile.
            using var p = Game("ControlMode 1\n");
            Assert.Contains("cursor 0 0  run 1", p.Do("print"));
            // Moving left and up from (0,0) wraps to (9,9).
            p.Do("pointer down PadLeft", "pointer up PadLeft", "pointer down PadUp", "pointer up PadUp");
            Assert.Contains("cursor 9 9", p.Do("print"));
            p.Do("pointer down PadDown", "pointer up PadDown", "pointer down PadRight", "pointer up PadRight", "pointer down PadRight", "pointer up PadRight");
            // Down and right wrap the cursor to (0,0) and then step it to (2,0). With pad drag on,
            // holding right stops at column 9, giving a run of 8.
            p.Do("pointer down PadRight", "pointer up PadRight", "click PadDragBtn", "pointer down PadRight", "wait 2", "pointer up PadRight");
            Assert.Contains("cursor 9 0  run 8  pad drag", p.Do("print"));
            p.Do("pointer down SelectBtn", "pointer up SelectBtn");
            string s = p.Do("wait 0.2", "print");
            // Applying the run fills up to the wrong tile (8,0), which is crossed, and the rest of
            // the row is marked "/".
            Assert.Equal("//######X/", Row(s, 0));
            Assert.Contains("run 1  zoom", s);
            p.Do("pointer down PadDown", "pointer up PadDown", "pointer down PadLeft", "pointer up PadLeft");
            // From (8,1), holding SelectBtn while the pad moves left paints each tile the cursor
            // passes, here columns 3 to 8.
            p.Do("pointer down SelectBtn", "pointer down PadLeft", "wait 0.9", "pointer up PadLeft", "pointer up SelectBtn");
            Assert.Equal("...######.", Row(p.Do("print"), 1));
        }

        [Fact]
        public void PenIsDraggedOverTheBoardAndPressingItDrawsARunAppliedOnRelease()
        {
            using var p = Game("ControlMode 2\n");
            // Pen control starts the cursor at (4,5).
            Assert.Contains("cursor 4 5  run 1", p.Do("print"));
            // Dragging the handle to the right moves the cursor two columns without drawing.
            p.Do("pointer down PenHandle 730 860", "pointer drag PenHandle 904 860", "pointer enddrag PenHandle 904 860", "wait 0.2");
            Assert.Contains("cursor 6 5  run 1", p.Do("print"));
            p.Do("pointer down PenButton 644 860", "pointer drag PenButton 644 780", "pointer drag PenButton 644 600");
            string s = p.Do("print");
            // Dragging the pressed pen button up stretches the run to row 8, but no tile is filled
            // yet.
            Assert.Contains("cursor 6 8  run 4", s);
            Assert.Equal("..........", Row(s, 8));
            s = p.Do("pointer enddrag PenButton 644 600", "wait 0.2", "print");
            // Ending the drag fills column 6 in rows 5 to 8.
            Assert.True(Enumerable.Range(5, 4).All(r => Row(s, r)[6] == '#'));
        }

        [Fact]
        public void AnInterstitialFollowsAClearOnceTheCountersAllowItButNotAfterAdOff()
        {
            foreach (bool adOff in new[] { false, true })
            {
                using var p = Game(adOff ? "AdOff 1\n" : null);
                // These counters are set so that the second and third clears each show an
                // interstitial.
                DataBase.GetInstance.adTimeCount = 60;
                DataBase.GetInstance.adClearCount = 2;
                // the fourth clear shows one and starts both counters again, so the fifth shows none
                for (int i = 0; i < 3; i++)
                {
                    // Each tuple is a row and its first and last picture tile, so the nine drags
                    // complete the test map.
                    foreach (var (r, a, b) in new[] { (0, 2, 7), (1, 1, 8), (2, 0, 9), (3, 0, 9), (4, 0, 9), (5, 0, 9), (6, 0, 9), (7, 1, 8), (8, 2, 7) })
                        p.Drag(a, r, b, r);
                    string s = p.Do("wait 5", "print");
                    Assert.Contains("success panel shown", s);
                    // Without AdOff, the first clear shows none and each later clear shows one
                    // more; with AdOff, none are shown.
                    Assert.Contains($"interstitials {(adOff ? 0 : System.Math.Min(i, 1))}", s);
                    p.Do("call GameManager.Restart", "wait 3");
                }
            }
        }
    }
}
