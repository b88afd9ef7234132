/*
 * Drives the Main and Tutorial scenes, either on a new prefs file or on one written before boot.
 * It checks the host's printed status and "show" lines: panel states, screen positions, music, the
 * banner, quitting and stored prefs. Stroke converts tutorial grid cells into touch coordinates,
 * and Play's Drag works the tutorial's puzzle board.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>The title screen, the tutorial, the no-ads purchase and sign-in, through the Main and Tutorial scenes.</summary>
    public class TitleTests
    {
        /// <summary>
        /// Spaces become tabs and commas line breaks, so "FirstStart 3,0_Clr 1" becomes two key,
        /// tab, value lines. The file is written in Play's before hook, so the boot reads it.
        /// </summary>
        static Play WithPrefs(string prefs) => new Play(null, p => File.WriteAllText(p.Prefs, prefs.Replace(' ', '\t').Replace(',', '\n')));

        /// <summary>Drags over tiles of the tutorial's 5 x 5 grid (column, row), then lifts.</summary>
        static void Stroke(Play p, params (int c, int r)[] tiles)
        {
            // Column c lies at x = 340 + TutorialTile * c, and row r at y = 1160 - TutorialTile *
            // r, so rows run down the screen.
            string At((int c, int r) t) => $"{340 + Host.Scenes.TutorialTile * t.c} {1160 - Host.Scenes.TutorialTile * t.r}";
            p.Do("touch down " + At(tiles[0]));
            foreach (var t in tiles.Skip(1)) p.Do("touch move " + At(t));
            // Lifts on the last tile. An empty tiles array would throw at tiles[0].
            p.Do("touch up " + At(tiles[^1]), "wait 3");
        }

        [Fact]
        public void FreshStartPlaysTheIntroStoryThenTheMenuSlidesInWithTheTouchHint()
        {
            using var p = new Play();
            string s = p.Do("wait 1", "print", "show IntroPanel", "show ChapterBtn0");
            Assert.Contains("music: bgm_Intro", s);
            Assert.Contains("IntroPanel: active", s);
            // At first the chapter button sits off screen at y 2440. The fresh start has already
            // set FirstStart to 1.
            Assert.Contains("ChapterBtn0: active  position (320.0, 2440.0", s);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));

            s = p.Do("wait 19", "show IntroPanel", "wait 6", "show ChapterBtn0", "show TouchHintFinger", "print");
            Assert.Contains("IntroPanel: inactive", s);
            // Twenty-five seconds later the intro has closed, the button has slid to y 1070, the
            // hint finger shows and the main music plays.
            Assert.Contains("ChapterBtn0: active  position (320.0, 1070.0", s);
            Assert.Contains("TouchHintFinger: active", s);
            Assert.Contains("music: bgm_Main", s);
        }

        [Fact]
        public void FirstStartStepsShowTheIntroOnceTheHintUntilTheTutorialAndTheTutorialOnce()
        {
            using var p = new Play();
            string s = p.Do("wait 1", "click IntroSkipBtn", "wait 6", "show TouchHintFinger", "print");
            Assert.Contains("TouchHintFinger: active", s);
            Assert.Contains("banner shown", s);

            // Rebooting on the same prefs file skips the intro but still shows the hint.
            p.Host.Boot(p.Prefs);
            s = p.Do("wait 1", "show IntroPanel", "wait 5", "show ChapterBtn0", "show TouchHintFinger");
            Assert.Contains("IntroPanel: inactive", s);
            Assert.Contains("ChapterBtn0: active  position (320.0, 1070.0", s);
            Assert.Contains("TouchHintFinger: active", s);

            s = p.Do("click ChapterBtn0", "wait 1", "print");
            Assert.Contains("scene: Tutorial", s);
            Assert.Contains("effects: eft_BtnClick", s);
            // Opening the tutorial from the title moves FirstStart to 3.
            Assert.Equal(3, PlayerPrefs.GetInt("FirstStart"));

            s = p.Do("wait 1", "key escape", "wait 6", "print", "show TouchHintFinger");
            Assert.Contains("scene: Main", s);
            // Back in Main the hint is gone, and the chapter button now goes straight to List.
            Assert.Contains("TouchHintFinger: inactive", s);

            s = p.Do("click ChapterBtn0", "wait 1", "print");
            Assert.Contains("scene: List", s);
        }

        [Fact]
        public void TutorialStepsThenItsPuzzleThenTheChapterList()
        {
            // FirstStart 1 skips the intro, and the chapter button opens the tutorial.
            using var p = WithPrefs("FirstStart 1");
            p.Do("wait 6", "click ChapterBtn0", "wait 2");
            Assert.Contains("TutorialStep0: active", p.Do("show TutorialStep0"));
            Stroke(p, (0, 0), (1, 0), (2, 0), (3, 0), (4, 0));
            Assert.Contains("TutorialStep1: active", p.Do("show TutorialStep1"));
            Stroke(p, (0, 0), (1, 0));
            // After the two-cell stroke TutorialTile1 is plain white.
            Assert.Contains("colour RGBA(1.000, 1.000, 1.000, 1.000)", p.Do("show TutorialTile1"));
            Stroke(p, (3, 0), (4, 0));
            Stroke(p, (0, 0), (0, 1), (0, 2), (0, 3), (0, 4));
            string s = p.Do("show TutorialStep3", "wait 3");
            Assert.Contains("TutorialStep3: active", s);
            // the pictures' lines are full by now, so their fill coroutines have all ended
            var routines = typeof(MonoBehaviour).GetField("routines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.All(Object.FindObjectsOfType<FillImgObj>(), f => Assert.Empty((System.Collections.IList)routines.GetValue(f)));
            s = p.Do("click TutorialNextBtn", "wait 4", "print");
            Assert.Contains("board 10x10", s);
            Assert.Contains("music: bgm_Game", s);

            // The same picture as the test map without its blank last row.
            string[] map = { "..######..", ".########.", "##########", "##########", "##########", "##########", "##########", ".########.", "..######.." };
            for (int r = 0; r < map.Length; r++)
                p.Drag(map[r].IndexOf('#'), r, map[r].LastIndexOf('#'), r);
            s = p.Do("wait 5", "print");
            Assert.Contains("success panel shown", s);
            // The clear tries an achievement and is answered that no one is signed in.
            Assert.Contains("not signed in, achievement", s);

            s = p.Do("click SuccessListBtn", "wait 1", "print");
            Assert.Contains("scene: List", s);
            Assert.Contains("chapter 0  stage \"1000\"  part ", s);
            Assert.Contains("Part0_0: active", p.Do("show Part0_0"));
        }

        [Fact]
        public void ClearedChaptersGiveItemsAndCaughtMonstersShow()
        {
            // Chapters 0 and 2 and map "805" are cleared without Get keys, while "915" already has
            // one.
            using var p = WithPrefs("FirstStart 3,0_Clr 1,2_Clr 1,805 1,915 1,915_Get 1");
            string s = p.Do("wait 2.2", "show Hand", "show RingItem", "show BraceletItem", "show SealedMonster0", "show SealedMonster1", "show SealedMonster3", "ls GetMonsterEft");
            Assert.Contains("image GrovesItem", s);
            Assert.Contains("RingItem: inactive", s);
            Assert.Contains("BraceletItem: active", s);
            Assert.Contains("SealedMonster0: active", s);
            Assert.Contains("SealedMonster1: inactive", s);
            Assert.Contains("SealedMonster3: active", s);
            Assert.Contains("SealedMonster0/GetMonsterEft(Clone)", s);
            // The title adds Get keys for each cleared entry that lacked one.
            Assert.True(PlayerPrefs.HasKey("0_Get") && PlayerPrefs.HasKey("2_Get") && PlayerPrefs.HasKey("805_Get"));
            // Two seconds later the monster has reached full scale.
            Assert.Contains("scale (1.0, 1.0, 1.0)", p.Do("wait 2", "show SealedMonster0"));
        }

        [Fact]
        public void BackKeyShowsTheExitBannerAndASecondPressWithinItsTimeQuits()
        {
            using var p = WithPrefs("FirstStart 3");
            string s = p.Do("wait 6", "key escape", "wait 1", "show FinishBanner", "wait 2.5", "show FinishBanner");
            // One second after the back key the banner is on screen at y 0. After 2.5 more seconds
            // it has moved off to y -800.
            Assert.Contains("FinishBanner: active  position (540.0, 0.0", s);
            Assert.Contains("FinishBanner: active  position (540.0, -800.0", s);

            // A press 3.5 seconds after the first does not quit but restarts the banner. A press 2
            // seconds after that one quits, so the window is longer than 2 seconds.
            p.Do("key escape");
            Assert.False(p.Host.Quit);
            p.Do("wait 2", "key escape");
            Assert.True(p.Host.Quit);
        }

        [Fact]
        public void PaidNoAdsPurchaseStoresAdOffTurnsTheBannerOffAndHidesTheButton()
        {
            using var p = WithPrefs("FirstStart 3");
            p.Do("wait 6");
            // Approves only the next purchase. Without it the purchase fails, as in the next test.
            UnityPurchasing.ApproveNextPurchase();
            string s = p.Do("click NoAdsBtn", "print", "show NoAdsBtn");
            Assert.Contains("AdOff=1", s);
            Assert.Contains("banner hidden", s);
            Assert.Contains("NoAdsBtn: inactive", s);
        }

        [Fact]
        public void UnpaidNoAdsPurchaseChangesNothing()
        {
            using var p = WithPrefs("FirstStart 3");
            string s = p.Do("wait 6", "click NoAdsBtn", "wait 1", "print", "show NoAdsBtn");
            Assert.Contains("OnPurchaseFailed", s);
            Assert.DoesNotContain("AdOff", s);
            Assert.Contains("banner shown", s);
            Assert.Contains("NoAdsBtn: active", s);
        }

        [Fact]
        public void AchievementsAnswerNotSignedInAndTheFirstStartCloudWaitGivesUp()
        {
            using (var p = WithPrefs("FirstStart 3"))
                Assert.Contains("not signed in, achievements panel not shown", p.Do("wait 1", "click AchievementBtn", "print"));

            // On iPhone the first start waits on a cloud load, which fails because no one is
            // signed in. FirstStart stays unset while the loading screen shows.
            using (var p = new Play(platform: RuntimePlatform.IPhonePlayer))
            {
                string s = p.Do("wait 1", "show Loading", "show IntroPanel", "print");
                Assert.Contains("Loading: active", s);
                Assert.Contains("IntroPanel: inactive", s);
                Assert.Contains("not signed in, cloud load failed", s);
                Assert.False(PlayerPrefs.HasKey("FirstStart"));

                s = p.Do("wait 5.5", "show Loading", "show IntroPanel", "show TouchHintFinger");
                // After the wait gives up, the loading screen closes, the intro and hint show, and
                // FirstStart becomes 1.
                Assert.Contains("Loading: inactive", s);
                Assert.Contains("IntroPanel: active", s);
                Assert.Contains("TouchHintFinger: active", s);
                Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));
            }
        }
    }
}
