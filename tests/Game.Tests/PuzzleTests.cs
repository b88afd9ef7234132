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
            p.Drag(0, 0, 0, 0);
            string afterMiss = p.Do("print");
            Assert.Contains("lives 8", afterMiss);
            Assert.Contains("  0 X.........  6", afterMiss);

            for (int r = 0; r < TestMap.Length; r++)
                if (TestMap[r].Contains('#'))
                    p.Drag(TestMap[r].IndexOf('#'), r, TestMap[r].LastIndexOf('#'), r);
            string screen = p.Do("wait 5", "print");

            Assert.Contains("  4 ##########  10 (done)", screen);
            Assert.Contains("col 0: 5 (done)", screen);
            Assert.Contains("success panel shown", screen);
            Assert.Equal(1, PlayerPrefs.GetInt("1000"));
            Assert.Equal(1, PlayerPrefs.GetInt("ClearCount"));
            Assert.False(PlayerPrefs.HasKey("Save_1000"));
        }
    }
}
