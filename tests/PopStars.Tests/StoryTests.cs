/*
 * Story mode tests cover the map, the level panels, the boss unlock, the special stars, video
 * offers, star grading and guides. Levels swaps the shipped level and guide tables for generated
 * XML after Start. TestLevel makes each generated level an all-red board with all-red refills, so
 * a single Pop clears the whole board for 50000. Play opens the map, picks a level by serial and
 * starts it, and ClickLevel and Level find the task buttons under Map. Tests that keep the shipped
 * tables set AccountManager state first (stars per level, RemainStars, ShowStoryClip) before they
 * press the story button.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class StoryTests : GameTest
    {
        /// <summary>
        /// There is no trailing slash, so callers append "/Level" + serial.
        /// </summary>
        private const string Map = "story_tasks_panel(Clone)/Scroll/Map";
        private const string Prepare = "story_prepare_panel(Clone)/";
        private const string Result = "story_result_panel(Clone)/";

        [Fact]
        public void TheMapShowsTheIntroOnceAndEachLevelOpenClearedOrClosed()
        {
            Start();
            // Level 1 is marked cleared with 2 stars before the map opens.
            AccountManager.Instance.SetStoryLevelStars(1, 2);
            Click(Menu + "StoryButton");
            // On the first visit an intro plays; after 9 seconds it has moved from board_one to
            // board_three.
            Assert.True(Active("story_panel(Clone)/Root/board_one(Clone)"));
            Engine.Run(9f);
            Assert.True(Active("story_panel(Clone)/Root/board_three(Clone)"));
            Click("story_panel(Clone)/CloseButton");
            Assert.False(Active("story_panel(Clone)"));

            // Level 1 shows its 2 stars. Level 2 is open but has no stars because level 1 is
            // cleared. Level 3 is closed, and level 7 uses the closed boss sprite.
            Assert.Equal("level_open", Level(1).GetComponent<UISprite>().spriteName);
            Assert.Equal("2", Level(1).transform.Find("Stars").GetComponent<UILabel>().text);
            Assert.Equal("level_open", Level(2).GetComponent<UISprite>().spriteName);
            Assert.False(Level(2).transform.Find("Stars").gameObject.activeSelf);
            Assert.Equal("level_close", Level(3).GetComponent<UISprite>().spriteName);
            Assert.Equal("boss_close", Level(7).GetComponent<UISprite>().spriteName);
            // A closed level starts no game.
            ClickLevel(3);
            Assert.False(Active("game_panel(Clone)"));

            // After the game restarts the intro is not shown again, and the story button opens
            // straight onto the map.
            Restart();
            Click(Menu + "StoryButton");
            Assert.False(Active("story_panel(Clone)"));
            Assert.True(Active(Map));
        }

        [Fact]
        public void AFullClearOfTheFurthestLevelFliesTheAirshipOverTheNextLevelsMarkersToItsButton()
        {
            // Level 2 has level 1 as its preLevel, and one step is enough to clear level 1.
            Levels(TestLevel(1, 0, "<stepLimit>1</stepLimit>"), TestLevel(2, 1, "<openIcon>level_open</openIcon>"));
            Play(1);
            Transform airship = Find(Map + "/Airship").transform;
            // The airship starts over the furthest level reached.
            Assert.Equal(Find(Map + "/Level1").transform.position, airship.position);
            Pop();
            Click(Result + "VictoryButtons/CloseButton");
            // Closing the win gives the airship 2.5 seconds to fly to level 2's button, and each
            // waypoint it passes changes to the ditu_11_2 sprite.
            Engine.Run(2.5f);
            TaskButtonPrefabCloneController level2 = Find(Map + "/Level2").GetComponent<TaskButtonPrefabCloneController>();
            Assert.Equal(level2.transform.position, airship.position);
            Assert.All(level2.WayPoints, land => Assert.Equal("ditu_11_2", land.GetComponent<UISprite>().spriteName));
            Assert.Equal("level_open", Level(2).GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void ADragMovesTheMapWhichGlidesOnWithTheMapCameraFollowing()
        {
            Start();
            AccountManager.Instance.ShowStoryClip = false;
            Click(Menu + "StoryButton");
            Transform scroll = Find("story_tasks_panel(Clone)/Scroll").transform;
            // While dragging, the scroll follows the pointer exactly: it moves 200 down.
            Engine.Drag(new Vector3(360, 640, 0), new Vector3(0, -200, 0), 10);
            Assert.Equal(-200f, scroll.localPosition.y, 3);
            Engine.Run(0.5f);
            // After release, the map keeps gliding past -250.
            Assert.True(scroll.localPosition.y < -250f);
            // The map camera's y is always the scroll's y negated.
            Assert.Equal(-scroll.localPosition.y, Find("story_tasks_panel(Clone)/MapCamera").transform.localPosition.y, 3);

            // A refresh keeps the map where it is: the next drag moves it on from there.
            float y = scroll.localPosition.y;
            // A RefreshUI event needs one Engine.Step to be delivered before the next drag.
            ZenmeRa.Event.EventManager.Instance.SendEvent(new ZenmeRa.Event.CamelEvent(EventType.RefreshUI));
            Engine.Step();
            Engine.Drag(new Vector3(360, 640, 0), new Vector3(0, 50, 0), 10);
            // The drag continues from the glided position rather than from a reset one.
            Assert.Equal(y + 50f, scroll.localPosition.y, 3);
        }

        [Fact]
        public void AnOpenLevelPlaysInTheModeOfItsLimitsAfterItsTargetsAndStarWays()
        {
            Start();
            AccountManager.Instance.SetStoryLevelStars(1, 1);
            AccountManager.Instance.SetStoryLevelStars(2, 1);
            AccountManager.Instance.ShowStoryClip = false;
            Click(Menu + "StoryButton");
            // Shipped levels 1 to 3 play in these modes. Level 3 is infinite and has no star ways,
            // so the ways panel is only checked for levels 1 and 2.
            PlayMode[] modes = { PlayMode.StoryStepLimited, PlayMode.TimeLimited, PlayMode.Infinite };
            for (int level = 1; level <= 3; level++)
            {
                ClickLevel(level);
                Assert.Equal(modes[level - 1], Find(Game).GetComponent<GameViewController>().mode);
                Assert.Equal("[A0FF00]Level[-] " + level, Text(Prepare + "Title"));
                if (level < 3)
                {
                    // The button name is spelled "Noice" in the prefab path.
                    Click(Prepare + "NoiceButton");
                    string unit = level == 1 ? "steps" : "seconds";
                    Assert.Equal("Finish within [FFFF00]" + (level == 1 ? 16 : 48) + "[-] " + unit, Text("get_stars_way_panel(Clone)/TwoStar"));
                    Assert.Equal("Finish within [FFFF00]" + (level == 1 ? 10 : 30) + "[-] " + unit, Text("get_stars_way_panel(Clone)/ThreeStar"));
                    Click("get_stars_way_panel(Clone)/CloseButton");
                }
                if (level == 2)
                {
                    // Level 2's target grid lists the time, then the score, then the colour and
                    // ice targets.
                    Transform rows = Find(Prepare + "Targets/TargetGrid(Clone)").transform;
                    Assert.Equal("[FFFF00]60[-] seconds", rows.GetChild(0).GetComponent<UILabel>().text);
                    Assert.Equal("Target score: [FFFF00]1500[-]", rows.GetChild(1).GetComponent<UILabel>().text);
                    Transform targets = rows.GetChild(2);
                    Assert.Equal("star_red_2", targets.GetChild(0).GetComponent<UISprite>().spriteName);
                    Assert.Equal("[FFFF00]15[-]", targets.GetChild(0).Find("Count").GetComponent<UILabel>().text);
                    Assert.Equal("ice_2", targets.GetChild(1).GetComponent<UISprite>().spriteName);
                }
                // Closing the prepare panel drops the game panel as well, so the next level starts
                // clean.
                Click(Prepare + "CloseButton");
                Engine.Run(0.5f);
                Assert.False(Active("game_panel(Clone)"));
            }
        }

        [Fact]
        public void ABossLevelIsRefusedWhenTheStarsAreShortAndCostsThemOnlyOnItsFirstStart()
        {
            Start();
            // Levels 1 to 6 are cleared so that the boss at 7 is reachable.
            for (int level = 1; level <= 6; level++)
            {
                AccountManager.Instance.SetStoryLevelStars(level, 1);
            }
            AccountManager.Instance.ShowStoryClip = false;
            // Four stars, one short of the 5 the unlock asks for.
            AccountManager.Instance.RemainStars = 4;
            Click(Menu + "StoryButton");
            ClickLevel(7);
            Assert.Equal("Unlocking this level costs [FFFF00]5[-] stars. Continue?", Text("confirm_cancel_panel(Clone)/MessageLabel"));
            Click("confirm_cancel_panel(Clone)/ConfirmButton");
            Assert.Equal("Not enough stars", Text("toast_ui(Clone)/Message"));
            Assert.False(Active("game_panel(Clone)"));

            AccountManager.Instance.RemainStars = 6;
            ClickLevel(7);
            Click("confirm_cancel_panel(Clone)/ConfirmButton");
            Assert.Equal(PlayMode.TimeLimited, Find(Game).GetComponent<GameViewController>().mode);
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            // The cost is taken at the start, not at the confirm: 6 - 5 = 1.
            Assert.Equal(1, AccountManager.Instance.RemainStars);
            // The boss is recorded as played, and this record is what makes the replay below ask
            // and cost nothing.
            Assert.True(AccountManager.Instance.GetStoryLevelHasPlay(1000));

            // Out of time, back to the map: a replay asks and costs nothing.
            Engine.Run(120f);
            // Declining the extra-time video leads to the failure result.
            Click("looktv_panel(Clone)/CloseButton");
            Click(Result + "FailButtons/CloseButton");
            Engine.Run(0.5f);
            ClickLevel(7);
            // No unlock prompt appears this time.
            Assert.False(Active("confirm_cancel_panel(Clone)"));
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            Assert.Equal(1, AccountManager.Instance.RemainStars);
        }

        [Fact]
        public void PoppingCountsTheTargetsAndStepsWhileIceAndPoisonAct()
        {
            // Every star red; ice in the bottom left corner, poison next to it.
            Levels(TestLevel(1, 0, "<stepLimit>10</stepLimit><targetRed>150</targetRed><extraTargetType1>1</extraTargetType1><extraTarget1>1</extraTarget1><starBehavior>1,0,0;3,1,0</starBehavior>"));
            Play(1);
            Assert.Equal("10", Text(Game + "Notice/NoticeLabel"));
            Engine.Run(3.5f);
            // The score already reads -50 before any pop.
            Assert.Equal("-50", Text(Game + "Score/ScoreLabel"));

            // The first pop takes 99 reds; the iced star is left.
            Pop();
            Assert.Equal("9", Text(Game + "Notice/NoticeLabel"));
            Assert.Equal("[FFFFFF]99[-]/[FFFF00]150[-]", HudTarget(0));
            Assert.Equal("[FFFF00]1[-]/[FFFF00]1[-]", HudTarget(1));
            // The iced star stays after its ice broke, then goes with the next pop.
            Assert.Contains(Board().Matrix, column => column.Exists(s => s is IcedStar));
            // 5 × 99 × 99 - 50 = 48955.
            Assert.Equal((5 * 99 * 99 - 50).ToString(), Text(Game + "Score/ScoreLabel"));

            // The second pop takes the remaining reds for 199 of 150, which wins the level.
            Pop();
            Assert.Equal("[FFFF00]199[-]/[FFFF00]150[-]", HudTarget(0));
            Assert.DoesNotContain(Board().Matrix, column => column.Exists(s => s is IcedStar));
            Assert.Equal("You Win!", Text(Result + "StateLabel"));
        }

        [Fact]
        public void TheRefresherLeavesABoardWithOneLooseStarAmongRocks()
        {
            // Builds "2,row,col,2" for cells 1 to 99; for example, cell 37 gives "2,3,7,2". Cell 0
            // is left out, so a single loose star remains.
            string rocks = string.Join(";", Enumerable.Range(1, 99).Select(cell => "2," + cell / 10 + "," + cell % 10 + ",2"));
            Levels(TestLevel(1, 0, "<stepLimit>5</stepLimit><starBehavior>" + rocks + "</starBehavior>"));
            Play(1);
            // With nothing to shuffle, the refresher must leave the board exactly as it was.
            List<List<int>> before = Board().CurrentMatrix();
            Click(Game + "Items/Realign");
            Engine.Run(2f);
            Assert.Equal(before, Board().CurrentMatrix());
            // The item is still used: its count label reads 2 afterwards.
            Assert.Equal("2", Text(Game + "Items/Realign/Count"));
        }

        [Fact]
        public void AFailedStepLevelSellsStepsForAVideoAndADeclinedTimeLevelShowsTheResult()
        {
            // Level 1 has one step against a target two pops away. Level 2 has a 3-second limit
            // and a target it cannot reach.
            Levels(TestLevel(1, 0, "<stepLimit>1</stepLimit><targetNum>100000</targetNum>"),
                TestLevel(2, 1, "<timeLimit>3</timeLimit><targetNum>100000</targetNum>"));
            Play(1);
            // The ad count is recorded so that exactly one more shown ad can be checked.
            int shown = Advertisement.Shown.Count;
            Pop();
            Assert.Equal("Watch a video to get extra steps?", Text("looktv_panel(Clone)/Description"));
            Click("looktv_panel(Clone)/WatchButton");
            // A watched video shows one ad and sets 5 steps.
            Assert.Equal(shown + 1, Advertisement.Shown.Count);
            Assert.Equal("5", Text(Game + "Notice/NoticeLabel"));
            Assert.Equal("[FFFF00]5[-] steps", Text(Game + "Effects/add_steptime_panel(Clone)/AddStepTimeEffect/AddStep"));
            Engine.Run(1f);
            // The add-step effect panel closes within a second.
            Assert.False(Active(Game + "Effects/add_steptime_panel(Clone)"));
            // The second 50000 brings the score to the 100000 target.
            Pop();
            Assert.Equal("You Win!", Text(Result + "StateLabel"));

            Click(Result + "VictoryButtons/NextButton");
            Engine.Run(0.5f);
            Click(Prepare + "StartButton");
            Engine.Run(2f);
            // The clock is read after setup, and one second later it reads one less.
            int clock = int.Parse(Text(Game + "Notice/NoticeLabel"));
            Engine.Run(1f);
            Assert.Equal(clock - 1, int.Parse(Text(Game + "Notice/NoticeLabel")));
            // The time runs out, and the extra-time offer appears.
            Engine.Run(3f);
            Assert.Equal("Watch a video to get extra time?", Text("looktv_panel(Clone)/Description"));
            Click("looktv_panel(Clone)/CloseButton");
            Assert.Equal("You Lose", Text(Result + "StateLabel"));

            // A video skipped adds no time, and the level ends with its result.
            Click(Result + "FailButtons/RestartButton");
            Engine.Run(0.5f);
            Click(Prepare + "StartButton");
            // Six seconds covers setup plus the 3-second limit.
            Engine.Run(6f);
            // The next ad reports Skipped.
            Advertisement.NextResult = ShowResult.Skipped;
            Click("looktv_panel(Clone)/WatchButton");
            Assert.False(Active(Game + "Effects/add_steptime_panel(Clone)"));
            Assert.Equal("You Lose", Text(Result + "StateLabel"));
        }

        [Fact]
        public void AClearedLevelGivesStarsByStepsLeftItsFirstRewardAndTheNextLevel()
        {
            // Two steps: three stars with one left, two with none; level 1 needs both, the last one
            // reaching the target as it scores.
            string grading = "<stepLimit>2</stepLimit><threeStarParam>0.5</threeStarParam><twoStarParam>1</twoStarParam><firstWinReward>10001,2</firstWinReward>";
            Levels(TestLevel(1, 0, grading + "<targetNum>100000</targetNum>"), TestLevel(2, 1, grading + "<targetNum>50000</targetNum>"));
            // Counts are taken before play so the gains can be checked exactly.
            int missiles = AccountManager.Instance.GetItemCount(10001);
            int stars = AccountManager.Instance.RemainStars;
            Play(1);
            Pop();
            Pop();
            Assert.Equal("You Win!", Text(Result + "StateLabel"));
            Assert.True(Active(Result + "Stars/Yellow2"));
            Assert.False(Active(Result + "Stars/Yellow3"));
            Assert.Equal(2, AccountManager.Instance.GetStoryLevelStars(1));
            // The stars earned are added to RemainStars.
            Assert.Equal(stars + 2, AccountManager.Instance.RemainStars);
            Assert.Equal(missiles + 2, AccountManager.Instance.GetItemCount(10001));
            Engine.Run(0.5f);
            // Item 10001 is named Missile on the reward panel.
            Assert.Equal("Missile", Text(Result + "Reward/Name"));
            Click(Result + "Reward");

            // A replay no better than the stars kept adds no stars and no second reward.
            Click(Result + "VictoryButtons/RestartButton");
            Engine.Run(0.5f);
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            Pop();
            Pop();
            // The two-star replay equals the best kept, so the counts stay the same.
            Assert.True(Active(Result + "Stars/Yellow2"));
            Assert.Equal(stars + 2, AccountManager.Instance.RemainStars);
            Assert.Equal(missiles + 2, AccountManager.Instance.GetItemCount(10001));

            Click(Result + "VictoryButtons/NextButton");
            Engine.Run(0.5f);
            Assert.Equal("[A0FF00]Level[-] 2", Text(Prepare + "Title"));
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            Pop();
            Assert.True(Active(Result + "Stars/Yellow3"));
            Click(Result + "FailButtons/CloseButton");
            Engine.Run(2.5f);
            Assert.False(Active("game_panel(Clone)"));
            // The map shows each level's best stars.
            Assert.Equal("2", Level(1).transform.Find("Stars").GetComponent<UILabel>().text);
            Assert.Equal("3", Level(2).transform.Find("Stars").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ALevelWithAGuideShowsItBeforePlayAndItsConfirmStartsTheRound()
        {
            Start();
            AccountManager.Instance.ShowStoryClip = false;
            Click(Menu + "StoryButton");
            ClickLevel(1);
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            // Shipped level 1 has a guide; the play controller stays disabled until the guide is
            // confirmed.
            Assert.Equal("guide_step", Find("guide_panel(Clone)/Icon").GetComponent<UISprite>().spriteName);
            Assert.StartsWith("Pop groups of two or more stars", Text("guide_panel(Clone)/Instruction"));
            AbstractStarPlayController controller = Controller();
            Assert.False(controller.enabled);
            Click("guide_panel(Clone)/ConfirmButton");
            Assert.False(Active("guide_panel(Clone)"));
            Assert.True(controller.enabled);

            // Played again, the level shows its guide no more.
            Click(Game + "Pause");
            Click("pause_panel(Clone)/QuitButton");
            ClickLevel(1);
            Click(Prepare + "StartButton");
            Engine.Run(3f);
            // The guide is shown only once per level.
            Assert.False(Active("guide_panel(Clone)"));
            Assert.True(Controller().enabled);
        }

        private static GameObject Level(int serial)
        {
            // Each map slot LevelN holds its instantiated task button.
            return Find(Map + "/Level" + serial + "/task_button(Clone)");
        }

        private static void ClickLevel(int serial)
        {
            UICamera.Click(Level(serial));
            // Half a second lets the clicked level open its panel.
            Engine.Run(0.5f);
        }

        /// <summary>A level whose board and refills are all red, so every pop takes the whole board.</summary>
        private static string TestLevel(int id, int preLevel, string more)
        {
            // serial equals id, so Level(id) finds the same level; preLevel 0 marks the first
            // level. The caller's tags are appended after these defaults.
            return "<level><levelId>" + id + "</levelId><serial>" + id + "</serial><preLevel>" + preLevel + "</preLevel>"
                + "<initialize>1,100</initialize><difficultParam>1,1</difficultParam><threeStarParam>0.5</threeStarParam><twoStarParam>0.8</twoStarParam>"
                + more + "</level>";
        }

        /// <summary>Starts the game with these story levels, and no guides, in place of the shipped tables.</summary>
        private static void Levels(params string[] levels)
        {
            Start();
            XmlDocument doc = new XmlDocument();
            // The levels are wrapped in one root so that ChildNodes yields just the level
            // elements.
            doc.LoadXml("<story_level_configs>" + string.Join("", levels) + "</story_level_configs>");
            StoryLevelConfigs.Instance.Load(doc.DocumentElement.ChildNodes);
            // An empty guide table keeps guide panels out of the generated levels.
            doc.LoadXml("<guide_configs/>");
            GuideConfigs.Instance.Load(doc.DocumentElement.ChildNodes);
            AccountManager.Instance.ShowStoryClip = false;
        }

        /// <summary>Picks the level on the map and starts it.</summary>
        private static void Play(int serial)
        {
            Click(Menu + "StoryButton");
            ClickLevel(serial);
            Click(Prepare + "StartButton");
            Engine.Run(3f);
        }

        /// <summary>
        /// A tap on the top right star, then the time for the whole board to go (the pop ripples
        /// 0.1 s a star along its path), land its points and refill.
        /// </summary>
        private static void Pop()
        {
            UICamera.Click(Find(Game + "Board/Stars/Row9").transform.GetChild(9).gameObject);
            Engine.Run(12f);
        }

        private static string HudTarget(int i)
        {
            // Index 0 is the first target in the HUD grid; the ice test reads the red count there
            // and the ice at index 1.
            return Find(Game + "NeedColor/NeedColorGrid(Clone)").transform.GetChild(i).Find("Count").GetComponent<UILabel>().text;
        }
    }
}
