/*
 * Checks when the game shows and hides its ads by reading the show and hide counters on the banner
 * and full-screen ad objects held by AdModsHelper.Instance. Each test takes its counts after Start
 * and asserts only how far they rise, so ads shown at startup do not matter. The first test fixes
 * UnityEngine.Random.seed before opening the classic level to decide the banner roll, then follows
 * the panels through pause and quit. The second plays three won rounds on a saved board and counts
 * full-screen shows per round.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class AdTests : GameTest
    {

        private static BannerView Banner { get { return AdModsHelper.Instance.adMobShower; } }
        private static InterstitialAd FullScreen { get { return AdModsHelper.Instance.adMobRewarder; } }

        [Fact]
        public void TheGamePanelShowsTheBannerByItsOddsAndHidesItAndPauseShowsTheFullScreenAd()
        {
            Start();
            int shown = Banner.ShowCount;
            int hidden = Banner.HideCount;
            int fullScreen = FullScreen.ShowCount;

            // Seed 0 rolls 72, not under advBannerProbability (30).
            UnityEngine.Random.seed = 0;
            Click(Menu + "ClassicButton");
            Assert.Equal(shown, Banner.ShowCount);
            // Closing the prepare panel hides the banner even on this run, where it was never
            // shown, so the hide count rises while the show count stays put.
            Click("normal_prepare_panel(Clone)/CloseButton");
            Assert.Equal(hidden + 1, Banner.HideCount);

            // Seed 1 rolls 25.
            UnityEngine.Random.seed = 1;
            Click(Menu + "ClassicButton");
            Assert.Equal(shown + 1, Banner.ShowCount);
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            Click(Game + "Pause");
            Assert.Equal(fullScreen + 1, FullScreen.ShowCount);
            Assert.True(Active("classic_pause_panel(Clone)"));
            Click("classic_pause_panel(Clone)/QuitButton");
            Assert.Equal(hidden + 2, Banner.HideCount);
        }

        [Fact]
        public void TheFullScreenAdShowsOnceInEveryThreeFinishedRounds()
        {
            Start();
            // Two reds over a blue: each round is won with 2000 points, enough for levels 1 to 3.
            AccountManager.Instance.SaveClassicMatrix(SavedBoard(new[] { 1, 1, 3 }));
            Click(Menu + "ClassicButton");
            Click("classic_confirm_cancel_panel(Clone)/ConfirmButton");
            List<int> shows = new List<int>();
            for (int round = 1; round <= 3; round++)
            {
                if (round > 1)
                {
                    // Later rounds save the same board again before StartButton, because starting
                    // a level deals the saved board.
                    AccountManager.Instance.SaveClassicMatrix(SavedBoard(new[] { 1, 1, 3 }));
                    Click("normal_prepare_panel(Clone)/StartButton");
                }
                UnityEngine.Engine.Run(3f);
                int before = FullScreen.ShowCount;
                UICamera.Click(ViewOf(Board().Matrix[0][1]));
                UnityEngine.Engine.Run(4f);
                Assert.Equal("[A0FF00]Level[-] " + (round + 1), Text("normal_prepare_panel(Clone)/Title"));
                shows.Add(FullScreen.ShowCount - before);
            }
            // Sorting drops the round order, so the check holds whichever of the three rounds
            // shows the ad; it needs exactly one show among them.
            shows.Sort();
            Assert.Equal(new List<int> { 0, 0, 1 }, shows);
        }
    }
}
