/*
 * Plays classic mode through its panels and checks the rules they show: a level's target, 5·n²
 * points for a popped group of n, stars falling into gaps and columns closing to the left, the
 * hint after idle time, the bonus and carried score of a won level, the diamond-priced retry of a
 * lost one, and the saved board after quitting. Tests either start fresh and press StartButton, or
 * build a known board with SavedBoard or LosingBoard and enter it through ResumeBoard's continue
 * prompt. Engine.Run advances simulated seconds so that deals, pops and panel moves finish before
 * each check.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class ClassicTests : GameTest
    {
        private const string Score = Game + "Score/ScoreLabel";
        private const string Fail = "normal_result_fail_panel(Clone)/";

        [Fact]
        public void ClassicOpensTheLevelAndAPoppedGroupScoresFiveNSquaredAndCloses()
        {
            Start();
            Click(Menu + "ClassicButton");
            Assert.Equal("[A0FF00]Level[-] 1", Text("normal_prepare_panel(Clone)/Title"));
            Assert.Equal("1000", Text("normal_prepare_panel(Clone)/TargetPoint"));
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            Assert.Equal("1000", Text(Game + "Score/TargetScore"));

            // A star with no neighbour of its colour is not popped by a click, so the score and
            // the board stay as they were.
            Star lone = FindStar(1, 1);
            ClickStar(lone);
            UnityEngine.Engine.Run(2f);
            Assert.Equal("0", Text(Score));
            Assert.Contains(lone, AllStars());

            Star star = FindStar(2, 100);
            int n = star.Group.Count;
            ClickStar(star);
            UnityEngine.Engine.Run(2f);
            // For example, a group of 4 gives 5 × 4 × 4 = 80, and the 10 × 10 board drops from 100
            // to 96 stars.
            Assert.Equal((5 * n * n).ToString(), Text(Score));
            Assert.Equal(100 - n, AllStars().Count);
            List<List<Star>> matrix = Board().Matrix;
            // Matrix is indexed [column][row], with row 0 at the bottom: the inner loop catches a
            // star resting on an empty cell, and the outer check catches a column with a bottom
            // star while the column to its left is empty.
            for (int c = 0; c < 10; c++)
            {
                for (int r = 1; r < 10; r++)
                {
                    Assert.False(matrix[c][r] != null && matrix[c][r - 1] == null, "a star hangs over a gap");
                }
                Assert.False(c > 0 && matrix[c][0] != null && matrix[c - 1][0] == null, "an empty column stays open");
            }
        }

        [Fact]
        public void AfterFiveIdleSecondsTheLargestGroupIsHinted()
        {
            Start();
            Click(Menu + "ClassicButton");
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            // The hint is expected to cover the largest group, so its size is measured here,
            // before any idle time passes.
            int largest = 0;
            foreach (Star star in AllStars())
            {
                largest = Mathf.Max(largest, star.Group.Count);
            }
            // Play began 0.6 s ago.
            UnityEngine.Engine.Run(3.5f);
            // That is 4.1 s of idle play, still under five; the next 1.5 s brings it to 5.6 s.
            Assert.Empty(Hinted());
            UnityEngine.Engine.Run(1.5f);
            List<Star> hinted = Hinted();
            Assert.Equal(largest, hinted.Count);
            // Every hinted star must belong to one group, the same object as the first star's
            // Group.
            Assert.All(hinted, s => Assert.Same(hinted[0].Group, s.Group));
        }

        [Fact]
        public void AWonLevelAddsTheBonusForTheStarsLeftAndOpensTheNextWithTheScoreCarried()
        {
            // Two reds over a blue in the first column: the reds give 20, the blue is left, 1980.
            ResumeBoard(SavedBoard(new[] { 1, 1, 3 }));
            ClickStar(Board().Matrix[0][1]);
            UnityEngine.Engine.Run(1.6f);
            Assert.Equal("2000", Text(Score));
            Assert.Equal("[FFFF00]1[-]", Text("classic_calculate_panel(Clone)/RemainStarsCount"));

            // Two more seconds carry the game to level 2's prepare panel, whose target is 3000
            // against level 1's 1000.
            UnityEngine.Engine.Run(2f);
            Assert.Equal("[A0FF00]Level[-] 2", Text("normal_prepare_panel(Clone)/Title"));
            Assert.Equal("3000", Text("normal_prepare_panel(Clone)/TargetPoint"));
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            Assert.Equal("2", Text(Game + "LevelLabel"));
            // The new level deals a full board of 100 fresh stars while the 2000 points carry
            // over.
            Assert.Equal("2000", Text(Score));
            Assert.Equal(100, AllStars().Count);
        }

        [Fact]
        public void ALostLevelSellsARetryForDiamondsDoublingEachTimeAndGivingUpShowsTheRecord()
        {
            // The two reds are the only group, so popping them scores 20 and leaves only lone
            // stars, short of level 1's 1000 target.
            ResumeBoard(LosingBoard());
            ClickStar(Board().Matrix[0][0]);
            UnityEngine.Engine.Run(7f);
            Assert.Equal("20", Text(Fail + "FinalPoint"));
            Assert.Equal("Continue for 1 diamonds", Text(Fail + "RestartButton"));

            Click(Fail + "RestartButton");
            UnityEngine.Engine.Run(0.5f);
            // A fresh account starts with 20 diamonds, as the menu test shows, so the 1-diamond
            // retry leaves 19.
            Assert.Equal(19, AccountManager.Instance.Diamond);
            Assert.Equal("[A0FF00]Level[-] 1", Text("normal_prepare_panel(Clone)/Title"));

            // The saved board is dealt again, and lost again with the score kept.
            AccountManager.Instance.SaveClassicMatrix(LosingBoard());
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            ClickStar(Board().Matrix[0][0]);
            UnityEngine.Engine.Run(7f);
            // The price doubles with each retry in the same game: 1, then 2.
            Assert.Equal("Continue for 2 diamonds", Text(Fail + "RestartButton"));

            Click(Fail + "CloseButton");
            UnityEngine.Engine.Run(0.5f);
            // 40 is 20 from each lost attempt, since the retry kept the score; it becomes the new
            // best, and the saved game is cleared.
            Assert.Equal("40", Text("final_score_panel(Clone)/CurrentScore"));
            Assert.True(Active("final_score_panel(Clone)/NewRecord"));
            Assert.Equal(40, AccountManager.Instance.BestScore);
            Assert.False(AccountManager.Instance.HasPreviousGame());
            Click("final_score_panel(Clone)/CancelButton");
            Assert.False(Active("game_panel(Clone)"));
        }

        [Fact]
        public void ARetryIsRefusedWhenTheDiamondsAreShort()
        {
            ResumeBoard(LosingBoard());
            AccountManager.Instance.Diamond = 0;
            ClickStar(Board().Matrix[0][0]);
            UnityEngine.Engine.Run(7f);
            Click(Fail + "RestartButton");
            // With 0 diamonds against a price of 1, nothing is charged, the price stays 1 and the
            // fail panel stays open.
            Assert.Equal(0, AccountManager.Instance.Diamond);
            Assert.Equal(1, AccountManager.Instance.GetRetryDiamond());
            Assert.True(Active(Fail + "FinalPoint"));
        }

        [Fact]
        public void AQuitOrPausedGameResumesItsBoardAndScoreAfterARestart()
        {
            Start();
            Click(Menu + "ClassicButton");
            Click("normal_prepare_panel(Clone)/StartButton");
            UnityEngine.Engine.Run(3f);
            ClickStar(FindStar(2, 100));
            UnityEngine.Engine.Run(2f);
            string score = Text(Score);
            List<List<int>> board = Board().CurrentMatrix();

            Click(Game + "Pause");
            Click("classic_pause_panel(Clone)/QuitButton");
            UnityEngine.Engine.Run(0.5f);
            Assert.False(Active("game_panel(Clone)"));
            Restart();
            Click(Menu + "ClassicButton");
            // A saved game turns the classic button into a prompt: Confirm continues that game and
            // Cancel starts over.
            Assert.Equal("Continue from level 1?", Text("classic_confirm_cancel_panel(Clone)/MessageLabel"));
            Click("classic_confirm_cancel_panel(Clone)/ConfirmButton");
            UnityEngine.Engine.Run(3f);
            Assert.Equal(board, Board().CurrentMatrix());
            Assert.Equal(score, Text(Score));

            // Quitting the application in the middle of the game keeps the board as well.
            ClickStar(FindStar(2, 100));
            UnityEngine.Engine.Run(2f);
            board = Board().CurrentMatrix();
            // This Restart comes without QuitButton, so the board must already have been saved
            // when the application quit.
            Restart();
            Click(Menu + "ClassicButton");
            Click("classic_confirm_cancel_panel(Clone)/ConfirmButton");
            UnityEngine.Engine.Run(3f);
            Assert.Equal(board, Board().CurrentMatrix());

            // Starting over wipes the saved game.
            Restart();
            Click(Menu + "ClassicButton");
            Click("classic_confirm_cancel_panel(Clone)/CancelButton");
            Assert.Equal("[A0FF00]Level[-] 1", Text("normal_prepare_panel(Clone)/Title"));
            Assert.Equal("0", Text(Score));
        }

        /// <summary>Two reds, then a checkerboard of lone stars: 20 points and no bonus.</summary>
        private static List<List<int>> LosingBoard()
        {
            List<List<int>> matrix = SavedBoard(new[] { 1, 1 });
            for (int c = 1; c < 10; c++)
            {
                // Columns 1 to 9 alternate in both rows: c = 1 puts 3 under 2 and c = 2 puts 2
                // under 3, so no two neighbours share a colour.
                matrix[c][0] = 2 + c % 2;
                matrix[c][1] = 3 - c % 2;
            }
            return matrix;
        }

        /// <summary>Continues a saved board from the menu, as after a quit.</summary>
        private static void ResumeBoard(List<List<int>> matrix)
        {
            Start();
            AccountManager.Instance.SaveClassicMatrix(matrix);
            Click(Menu + "ClassicButton");
            Click("classic_confirm_cancel_panel(Clone)/ConfirmButton");
            UnityEngine.Engine.Run(3f);
        }

        private static List<Star> Hinted()
        {
            List<Star> hinted = new List<Star>();
            foreach (RenderStar view in Find(Game + "Board/Stars").GetComponentsInChildren<RenderStar>())
            {
                // A star counts as hinted when the TweenScale on its sprite is enabled; each
                // RenderStar view links back to its Star.
                if (view.starSprite.GetComponent<TweenScale>().enabled)
                {
                    hinted.Add(view.star);
                }
            }
            return hinted;
        }
    }
}
