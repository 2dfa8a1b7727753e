/*
 * Plays the step-limited mode through its menus and checks the entry price, the step count, the
 * score and the payout by reading labels and account state. Each test calls Start(), clicks
 * through the prepare panel, and then advances simulated time with Engine.Run so that animations
 * and flying points settle before anything is asserted. The diamond figures chain from test to
 * test: 20 at the start, 15 after the 5 entry, and 5 less for each later entry. The second test
 * rewrites StepLimitLevelConfigs after Start and before the mode button, so the round it builds
 * uses those values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class StepTests : GameTest
    {
        /// <summary>
        /// In step mode the notice label shows the steps left.
        /// </summary>
        private const string Steps = Game + "Notice/NoticeLabel";
        private const string Score = Game + "Score/ScoreLabel";
        /// <summary>
        /// The "(Clone)" suffix is the name Unity gives an instantiated prefab, so these paths find
        /// the panels the game opens at run time.
        /// </summary>
        private const string Prepare = "step_mode_prepare_panel(Clone)/";
        private const string Result = "step_mode_result_panel(Clone)/Result/";
        private const string Pause = "pause_panel(Clone)/";

        [Fact]
        public void StepModeChargesTheEntryEachPopUsesAStepAndTheResultPaysByTheScore()
        {
            Start();
            Click(Menu + "StepButton");
            // The prepare panel shows the step limit and the entry cost inside [FFFF00]…[-] colour
            // tags.
            Assert.Equal("[FFFF00]20[-]", Text(Prepare + "TargetStep"));
            Assert.Equal("[FFFF00]5[-]", Text(Prepare + "TargetCost"));
            Click(Prepare + "StartButton");
            // The entry is charged on the click, before the round's setup time has run: 20 - 5 =
            // 15.
            Assert.Equal(15, AccountManager.Instance.Diamond);
            UnityEngine.Engine.Run(3f);
            Assert.Equal("20", Text(Steps));
            Assert.Equal("move_logo", Find(Game + "Notice/NoticeIcon").GetComponent<UISprite>().spriteName);
            // Step mode has no target score, so its label is hidden.
            Assert.False(Active(Game + "Score/TargetScore"));

            // A lone star does not pop and costs no step.
            ClickStar(FindStar(1, 1));
            // The label check only means something after the time a pop would need to finish.
            UnityEngine.Engine.Run(2f);
            Assert.Equal("20", Text(Steps));

            // This is the expected total: a pop of n stars is worth 5·n·n, so a group of 4 adds
            // 80.
            int score = 0;
            // The loop counts down from 19 because the first real pop leaves 19 of the 20 steps.
            for (int step = 19; step >= 0; step--)
            {
                Star star = FindStar(2, 100);
                // The group size is read before the click, because the pop removes these stars.
                int n = star.Group.Count;
                ClickStar(star);
                score += 5 * n * n;
                // The step label drops at the click itself, before the removal animation runs.
                Assert.Equal(step.ToString(), Text(Steps));
                // A warning reading "5" shows only at the pop that leaves five steps.
                Assert.Equal(step == 5, Warnings().Contains("5"));
                // The wait grows with the group because the removal ripples star by star.
                UnityEngine.Engine.Run(1.5f + 0.1f * n);
                // After the last step the round ends, so the score and board checks are skipped;
                // the result panel checks the score instead.
                if (step > 0)
                {
                    Assert.Equal(score.ToString(), Text(Score));
                    // The board is refilled back to 100 after every pop.
                    Assert.Equal(100, AllStars().Count);
                }
            }
            Assert.DoesNotContain("5", Warnings());

            // The last pop's points land before the round ends.
            UnityEngine.Engine.Run(2f);
            Assert.Equal("[FFFF00]" + score + "[-]", Text(Result + "ScorePoint"));
            // The table's band for the score is checked in the test below.
            int reward = int.Parse(Text(Result + "RewardCount").Substring(1));
            Assert.Equal(15 + reward, AccountManager.Instance.Diamond);
            // The wait grows with the reward, which gives the HUD diamond label time to count up.
            UnityEngine.Engine.Run(2.5f + 0.2f * reward);
            Assert.Equal((15 + reward).ToString(), Text(Game + "Diamond/DiamondLabel"));
            Click(Result + "CloseButton");
            UnityEngine.Engine.Run(0.5f);
            Assert.False(Active("game_panel(Clone)"));
        }

        [Fact]
        public void TheLastPopCountsTheBoardRefillsByTheTableAndARestartPaysAgain()
        {
            // One red board refilled with reds: the only step pops all 100 stars for 50000, 10 diamonds.
            Start();
            // These overrides take effect only because they are set before the mode button builds
            // the round; limitStep 1 makes the first pop the last step.
            StepLimitLevelConfigs.Instance.initialize = "1,100";
            StepLimitLevelConfigs.Instance.difficultParam = "1,1";
            StepLimitLevelConfigs.Instance.limitStep = 1;
            Click(Menu + "StepButton");
            Click(Prepare + "StartButton");
            UnityEngine.Engine.Run(3f);
            ClickStar(AllStars()[0]);
            // The removal ripples star by star through the group: about ten seconds.
            UnityEngine.Engine.Run(12f);
            // 100 stars in one pop: 5 × 100 × 100 = 50000.
            Assert.Equal("[FFFF00]50000[-]", Text(Result + "ScorePoint"));
            Assert.Equal("X10", Text(Result + "RewardCount"));
            // 15 left after the entry, plus the 10 reward, is 25.
            Assert.Equal(25, AccountManager.Instance.Diamond);
            // The board was refilled by the weights of the table before the round ended.
            Assert.Equal(100, AllStars().Count);
            Assert.All(AllStars(), s => Assert.Equal(Star.StarColor.Red, s.Color));

            UnityEngine.Engine.Run(4f);
            Click(Result + "RestartButton");
            UnityEngine.Engine.Run(0.5f);
            Click(Prepare + "StartButton");
            // A restart charges the entry again: 25 - 5 = 20.
            Assert.Equal(20, AccountManager.Instance.Diamond);
            UnityEngine.Engine.Run(3f);
            // The restarted round reuses the overridden table, so it again has 1 step and starts
            // from 0.
            Assert.Equal("1", Text(Steps));
            Assert.Equal("0", Text(Score));
        }

        [Fact]
        public void ShortDiamondsRefuseTheStartAndOfferTheStore()
        {
            Start();
            // One diamond short of the 5 entry.
            AccountManager.Instance.Diamond = 4;
            Click(Menu + "StepButton");
            Click(Prepare + "StartButton");
            Assert.Equal("Not enough diamonds", Text("confirm_cancel_panel(Clone)/TitleLabel"));
            // A refused start charges nothing.
            Assert.Equal(4, AccountManager.Instance.Diamond);
            // Confirming the refusal opens the store.
            Click("confirm_cancel_panel(Clone)/ConfirmButton");
            Assert.True(Active("store_panel(Clone)/CloseButton"));
            Click("store_panel(Clone)/CloseButton");

            // Declining leaves the mode.
            Click(Prepare + "StartButton");
            // Cancelling leaves both the game panel and the prepare panel.
            Click("confirm_cancel_panel(Clone)/CancelButton");
            Assert.False(Active("game_panel(Clone)"));
            Assert.False(Active("step_mode_prepare_panel(Clone)"));
            Assert.Equal(4, AccountManager.Instance.Diamond);
        }

        [Fact]
        public void PauseFreezesTheRoundAndContinuesRestartsQuitsOrSwitchesSoundAndMusic()
        {
            Start();
            Click(Menu + "StepButton");
            Click(Prepare + "StartButton");
            UnityEngine.Engine.Run(3f);
            // The points of a pop are still flying when the game is paused.
            ClickStar(FindStar(2, 100));
            // Pause is pressed right after the pop, while its points are still in flight.
            Click(Game + "Pause");
            UnityEngine.Engine.Run(5f);
            // Five seconds of paused time land no points.
            Assert.Equal("0", Text(Score));

            SwitchSoundAndMusic(Pause);

            Click(Pause + "ContinueButton");
            UnityEngine.Engine.Run(2f);
            Assert.False(Active("pause_panel(Clone)"));
            // After Continue, the frozen points land and the pop counts as a step.
            Assert.NotEqual("0", Text(Score));
            Assert.Equal("19", Text(Steps));

            // The switches open as they were left; a restart while a pop's points fly starts at 0.
            ClickStar(FindStar(2, 100));
            Click(Game + "Pause");
            // The pause panel reopens with the switches as SwitchSoundAndMusic left them: sound
            // off, music on.
            Assert.True(Active(Pause + "SoundButton/Off"));
            Assert.False(Active(Pause + "MusicButton/Off"));
            Click(Pause + "RestartButton");
            UnityEngine.Engine.Run(0.5f);
            // A restart from pause goes back to the prepare panel, which shows the full 20 steps.
            Assert.Equal("20", Text(Steps));
            Click(Prepare + "StartButton");
            // Second entry: 15 - 5 = 10.
            Assert.Equal(10, AccountManager.Instance.Diamond);

            UnityEngine.Engine.Run(5f);
            // The points that were flying at the restart never reach the new round.
            Assert.Equal("0", Text(Score));
            Click(Game + "Pause");
            Click(Pause + "QuitButton");
            UnityEngine.Engine.Run(0.5f);
            Assert.False(Active("game_panel(Clone)"));
            // Quit returns to the menu.
            Assert.True(Active(Menu + "StepButton"));
        }

        /// <summary>
        /// Collects the text of every MonsterEffect under Effects; the first test uses it to see
        /// the five-steps warning come and go.
        /// </summary>
        private static List<string> Warnings()
        {
            List<string> notices = new List<string>();
            foreach (MonsterEffect monster in Find(Game + "Effects").GetComponentsInChildren<MonsterEffect>())
            {
                notices.Add(monster.Notice.text);
            }
            return notices;
        }
    }
}
