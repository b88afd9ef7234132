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
            var p = new Play("List");
            foreach (string k in cleared) PlayerPrefs.SetInt(k, 1);
            DataBase.GetInstance.curChapter = chapter;
            EngineHost.LoadScene("List");
            p.Do("wait 1");
            return p;
        }

        /// <summary>Fills every answer tile of the board, row by row, and waits for the success panel.</summary>
        static void Solve(Play p)
        {
            p.Do("wait 2");
            bool[,] a = Object.FindObjectOfType<LineSetting>().answer;
            int w = a.GetLength(0), h = a.GetLength(1);
            for (int r = 0; r < h; r++)
                for (int x = 0, y = h - 1 - r; x < w; x++)
                    if (a[x, y])
                    {
                        int s = x;
                        while (x + 1 < w && a[x + 1, y]) x++;
                        p.Drag(s, r, x, r);
                    }
            Assert.Contains("success panel shown", p.Do("wait 5", "print"));
        }

        static T Get<T>(string name) where T : Component => GameHost.Find(name).GetComponent<T>();

        [Fact]
        public void ChapterMapOpensAStageAndShowsItsClearOnReturn()
        {
            using var p = List(0, "1");
            Assert.False(Get<Button>("Part0_1").interactable);
            Assert.Equal(Get<Button>("Part0_0").transform.position, GameHost.Find("Character").transform.position);
            p.Do("click Part0_0", "wait 1");
            Assert.Equal("Heart", Get<StageBtn>("StageBtn1").imageName.text);
            Assert.True(Get<StageBtn>("StageBtn1").clrImg.enabled);
            Assert.False(Get<StageBtn>("StageBtn2").clrImg.enabled);

            // a move saves the stage; the list marks it
            p.Do("click StageBtn2", "wait 2", "tile down 0 0", "tile up 0 0", "call GameManager.GoList", "wait 1");
            Assert.True(GameHost.Find("NormalStagePopup").activeSelf);
            Assert.True(Get<StageBtn>("StageBtn2").saveImg.enabled);
            Assert.False(Get<StageBtn>("StageBtn3").saveImg.enabled);

            p.Do("click StageBtn3");
            Assert.Contains("stage \"3\"", p.Do("wait 1", "print"));
            Solve(p);
            p.Do("click SuccessListBtn", "wait 1");
            Assert.Equal("List", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("Fish", Get<StageBtn>("StageBtn3").imageName.text);
            Assert.True(Get<StageBtn>("StageBtn3").clrImg.enabled);

            // next stage wraps to the part's first uncleared stage; the part done, the character walks on
            p.Do("click StageBtn3");
            Solve(p);
            p.Do("click SuccessNextBtn");
            Assert.Contains("stage \"2\"", p.Do("wait 1", "print"));
            Solve(p);
            p.Do("click SuccessListBtn", "wait 1");
            Assert.Equal(Get<Button>("Part0_0").transform.position, GameHost.Find("Character").transform.position);
            p.Do("click PopupNextBtn", "wait 3");
            Assert.Equal(Get<Button>("Part0_1").transform.position, GameHost.Find("Character").transform.position);
            Assert.True(Get<Button>("Part0_1").interactable);
            Assert.True(PlayerPrefs.HasKey("0_0_Clr"));
        }
    }
}
