/*
 * Plays the Game scene's default board by tile drags and checks the printed rows, column clues,
 * lives and the prefs written on a clear. It then swaps DataBase's current stage data and
 * restarts, to check that boards of other sizes are built and that a saved fill string is laid out
 * column by column.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleTests
    {
        /// <summary>The rows of GameManager's test map (top-left 10 x 10 of the normal atlas), top first.</summary>
        static readonly string[] TestMap =
        {
            "..######..", ".########.", "##########", "##########", "##########",
            "##########", "##########", ".########.", "..######..", "..........",
        };

        [Fact]
        public void SolvingTheTestMapByTouchClearsTheStage()
        {
            using var p = new Play("Game");
            p.Do("wait 2");
            // Dragging the empty corner cell costs a life, leaving 8, and marks the cell with X;
            // the row's clue 6 is printed beside it.
            p.Drag(0, 0, 0, 0);
            string afterMiss = p.Do("print");
            Assert.Contains("lives 8", afterMiss);
            Assert.Contains("  0 X.........  6", afterMiss);

            for (int r = 0; r < TestMap.Length; r++)
                if (TestMap[r].Contains('#'))
                    p.Drag(TestMap[r].IndexOf('#'), r, TestMap[r].LastIndexOf('#'), r);
            string screen = p.Do("wait 5", "print");

            // Row 4 is all filled, so its clue 10 reads done. Column 0 is filled in rows 2 to 6,
            // giving its clue 5.
            Assert.Contains("  4 ##########  10 (done)", screen);
            Assert.Contains("col 0: 5 (done)", screen);
            Assert.Contains("success panel shown", screen);
            // A clear stores the stage key "1000" and a ClearCount of 1, and keeps no saved board.
            Assert.Equal(1, PlayerPrefs.GetInt("1000"));
            Assert.Equal(1, PlayerPrefs.GetInt("ClearCount"));
            Assert.False(PlayerPrefs.HasKey("Save_1000"));
        }

        [Fact]
        public void BoardsOfOtherSizesSetUpAndASavedWideBoardLoadsWithLinesOnItsRowsAndColumns()
        {
            using var p = new Play("Game");
            p.Do("wait 2");
            DataBase db = DataBase.GetInstance;
            (db.curStage, db.curStageData) = ("2", new DataBase.MapData(false, "T", "T", "T", 12, 12, 0, 0, 0, null));
            Assert.Contains("board 12x12", p.Do("call GameManager.Restart", "wait 3", "print"));

            // 15 columns of 10 rows, with the top tile of column 2 saved as filled (x * height + y)
            (db.curStage, db.curStageData) = ("1", new DataBase.MapData(false, "T", "T", "T", 15, 10, 0, 0, 0, null));
            // Index 29 = 2 * 10 + 9 is column 2 with y 9, which comes out in the top printed row
            // as "..#".
            PlayerPrefs.SetString("Save_1", new string('0', 29) + "1" + new string('0', 120));
            string s = p.Do("call GameManager.Restart", "wait 3", "print");
            Assert.Contains("  0 ..#............  6", s);
            // The number mark option is toggled through the option menu before the grid lines are
            // counted.
            p.Do("click OptionBtn", "click NumMarkBtn", "click OptionBtn", "wait 1");

            GameManager gm = Object.FindObjectOfType<GameManager>();
            var lines = gm.gameBoard.GetComponentsInChildren<SpriteRenderer>().Where(r => r.sprite?.name == "line").Select(r => r.transform).ToList();
            // Line sprites wider than tall are row lines: 11 for 10 rows and 16 for 15 columns.
            // The outermost lines in each direction must lie one board scale apart, to 3 decimals.
            var rows = lines.Where(l => l.lossyScale.x > l.lossyScale.y).Select(l => l.position.y).ToList();
            var cols = lines.Where(l => l.lossyScale.x < l.lossyScale.y).Select(l => l.position.x).ToList();
            float size = gm.gameBoard.transform.lossyScale.x;
            Assert.Equal((11, 16), (rows.Count, cols.Count));
            Assert.Equal(size, rows.Max() - rows.Min(), 3);
            Assert.Equal(size, cols.Max() - cols.Min(), 3);
        }
    }
}
