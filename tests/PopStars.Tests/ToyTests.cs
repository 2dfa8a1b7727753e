/*
 * Drives the game through its UI in xunit tests: each test resets the game with Start, clicks
 * objects by hierarchy path, advances time with Engine.Run and then checks labels, counts and
 * account state. The tests cover toys chosen on the prepare screen, which fire when a classic game
 * begins, the in-game items Erase, ChangeColor and Realign, and buying an item or gems when stock
 * or diamonds run out. StartWithToy, ToyNames and ClickToy wrap the inherited Start, Click and
 * Find helpers for the toy lists.
 */
using AppsFlyerSDK;
using GooglePlayBilling;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenmeRa.PopopExt;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class ToyTests : GameTest
    {
        /// <summary>
        /// Path prefix of the classic prepare panel; the trailing slash lets child names be
        /// appended straight on.
        /// </summary>
        private const string Prepare = "normal_prepare_panel(Clone)/";

        [Fact]
        public void TheToyBoxListsTheOwnedToysAndTheChosenOneShowsOnThePrepareScreen()
        {
            Start();
            // Two of toy 20004 are given so that its count label can be checked as "2" on the
            // prepare screen's toy box.
            AccountManager.Instance.SetItemCount(20004, 2);
            Click(Menu + "ToyBoxButton");
            // Only these two names, in this order, so the second visible entry, child 2, is Score
            // Bonus.
            Assert.Equal(new[] { "Row Rocket", "Score Bonus" }, ToyNames("toybox_check_panel(Clone)"));
            // Child 2 is Score Bonus, so choosing it closes the panel and sets UsingToyId to
            // 20004.
            ClickToy("toybox_check_panel(Clone)", 2);
            Assert.False(Active("toybox_check_panel(Clone)"));
            Assert.Equal(20004, AccountManager.Instance.UsingToyId);

            Click(Menu + "ClassicButton");
            Assert.Equal("Score Bonus", Text(Prepare + "ChooseToy/ToyEffect"));
            // Once a toy is chosen, its effect text shows and the choose prompt is hidden.
            Assert.False(Active(Prepare + "ChooseToy/ChooseLabel"));
            Click(Prepare + "ChooseToy");
            Assert.Equal("2", Find("toybox_panel(Clone)/Toys").transform.GetChild(2).Find("Count").GetComponent<UILabel>().text);
            // Child 1 is Row Rocket; picking it replaces the earlier choice and its icon.
            ClickToy("toybox_panel(Clone)", 1);
            Assert.False(Active("toybox_panel(Clone)"));
            Assert.Equal("Row Rocket", Text(Prepare + "ChooseToy/ToyEffect"));
            Assert.Equal("toy_row_erase", Find(Prepare + "ChooseToy/ToyIcon").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void TheChosenRowRocketPopsItsRowsAtTheStart()
        {
            StartWithToy(20001);
            Assert.Equal("toy_row_erase", Find(Game + "Toy/ToySprite").GetComponent<UISprite>().spriteName);
            // A row may be drawn more than once, so only distinct rows count; each of the ten rows
            // holds 10 stars, so rows [3,7,3] give 2 and leave 80.
            int rows = ((RowErasePropItem)Controller().usingPropItem).GetEraseRows(Board()).Distinct().Count();
            Assert.Equal(100 - 10 * rows, AllStars().Count);
            // After the eight seconds waited in StartWithToy, the toy has fired and every button
            // is enabled again.
            Assert.All(Controller().gameViewController.AllButtons, b => Assert.True(b.enabled));
        }

        [Theory]
        [InlineData(20002, 80)]
        [InlineData(20003, 90)]
        [InlineData(20004, 100)]
        [InlineData(20006, 100)]
        [InlineData(20009, 100)]
        public void EachToyDoesWhatItsPropTypeSaysInClassic(int toy, int starsLeft)
        {
            StartWithToy(toy);
            // Columns are drawn at random, so the 80 given for 20002 is replaced by the count
            // worked out from the drawn columns.
            if (toy == 20002)
            {
                // A column may be drawn twice: its stars go, and score, once.
                starsLeft = 100 - 10 * ((ColErasePropItem)Controller().usingPropItem).GetEraseCols(Board()).Distinct().Count();
            }
            // Stars popped by the toy, e.g. 20003 leaves 90, so n is 10 and the score is 5*10*10 =
            // 500; 20006 and 20009 pop none and score "0".
            int n = 100 - starsLeft;
            Assert.Equal(starsLeft, AllStars().Count);
            // The popped stars score as one group of n; steps and time have no place in classic.
            Assert.Equal(toy == 20004 ? "500" : (5 * n * n).ToString(), Text(Game + "Score/ScoreLabel"));
            Assert.All(Controller().gameViewController.AllButtons, b => Assert.True(b.enabled));
        }

        [Fact]
        public void ARowDrawnTwiceGoesOnceAndEachStarKeepsItsOwnView()
        {
            Start();
            Click(Menu + "StepButton");
            Click("step_mode_prepare_panel(Clone)/StartButton");
            // The step game is left to settle before the board is changed directly.
            UnityEngine.Engine.Run(3f);
            // Row 0 is passed twice; the score of 5*10*10 = 500 shows its ten stars went once as
            // one group.
            Board().EraseRow(new[] { 0, 0 });
            UnityEngine.Engine.Run(4f);
            Assert.Equal("500", Text(Game + "Score/ScoreLabel"));
            // The board is refilled, each star on a view of its own.
            RenderStar[] views = Find(Game + "Board/Stars").GetComponentsInChildren<RenderStar>();
            Assert.Equal(100, views.Length);
            // Distinct stars across the 100 views show that no two views share one star.
            Assert.Equal(100, views.Select(v => v.star).Distinct().Count());
        }

        [Fact]
        public void StepTimeAndColourToysChangeTheirModesCounters()
        {
            StarHelper h = new StarHelper();
            // Ten columns of ten -1 entries, passed to each manager's PrepareStars.
            List<List<int>> empty = Enumerable.Range(0, 10).Select(c => Enumerable.Repeat(-1, 10).ToList()).ToList();
            int steps = 0;
            StepLimitedStarManager step = new StepLimitedStarManager(h.GridSize, h.ColumnCount, h.RowCount, h.LeftMargin, h.TopMargin);
            // The handler is hooked up before PrepareStars so that every step report is caught.
            step.OnNotifyStepChange += s => steps = s;
            step.PrepareStars(empty, "", "", 10);
            step.UsePropItem(new PropItem(PropType.IncStep, 3));
            // The 10 steps given to PrepareStars plus the prop's 3 give 13.
            Assert.Equal(13, steps);

            int time = 0;
            TimeLimitedStarManager timed = new TimeLimitedStarManager(h.GridSize, h.ColumnCount, h.RowCount, h.LeftMargin, h.TopMargin);
            timed.OnNotifyTimeChange += t => time = t;
            timed.PrepareStars(empty, "", "", 30);
            timed.UsePropItem(new PropItem(PropType.IncTime, 10));
            // The 30 given to PrepareStars plus the prop's 10 give 40.
            Assert.Equal(40, time);

            // With no red in the level's odds, the red charm makes the refill red.
            InfiniteStarManager infinite = new InfiniteStarManager(h.GridSize, h.ColumnCount, h.RowCount, h.LeftMargin, h.TopMargin);
            infinite.SetDifficultParam("1,0;2,1;3,1;4,1;5,1");
            infinite.PrepareStars(empty, "", "");
            infinite.UsePropItem(new PropItem(PropType.IncRedProb, 1000));
            infinite.Start(0);
            // More than 90 of the 100 refilled stars, not all of them, are required to be red.
            Assert.True(infinite.Matrix.SelectMany(c => c).Count(s => s.Color == Star.StarColor.Red) > 90);
        }

        [Fact]
        public void TheMissileBlastsTheBlockAroundTheTappedStarAndTheMaskCancelsIt()
        {
            // With no toy the board starts full, so nine popped stars leave 91.
            StartWithToy(-1);
            Click(Game + "Items/Erase");
            Assert.Equal("Blasts a 3x3 block of stars", Text(Game + "UsingItem/Message"));
            // Tapping the mask leaves erase mode and hides the mask.
            Click(Game + "Mask");
            Assert.False(Active(Game + "Mask"));
            Assert.Equal(ClickMode.Normal, Controller().gameViewController.clickMode);

            // A tap on the board itself reaches, through its HitTestController, the star drawn at its
            // centre: column 5, row 4.
            Click(Game + "Items/Erase");
            Star target = Board().Matrix[5][4];
            // The board click reaches Matrix[5][4], and the 3x3 block around it goes.
            Click(Game + "Board");
            UnityEngine.Engine.Run(2f);
            Assert.Equal(91, AllStars().Count);
            Assert.DoesNotContain(target, AllStars());
            // One use is spent and the count shows 2; the mask is gone once the blast is over.
            Assert.Equal("2", Text(Game + "Items/Erase/Count"));
            Assert.False(Active(Game + "Mask"));
        }

        [Fact]
        public void TheMagicStickRecoloursTheTappedStarAndRegroupsAndClosingCostsNothing()
        {
            StartWithToy(-1);
            Click(Game + "Items/ChangeColor");
            ClickStar(Board().Matrix[4][4]);
            Click("change_color_panel(Clone)/CloseButton");
            // Closing the colour panel without a colour leaves the count at 3.
            Assert.Equal("3", Text(Game + "Items/ChangeColor/Count"));

            // The target's left neighbour has another colour, so recolouring must merge two
            // groups; First throws if no such star exists.
            Star target = AllStars().First(s => s.Column > 0 && Board().Matrix[s.Column - 1][s.Row].Color != s.Color);
            Star left = Board().Matrix[target.Column - 1][target.Row];
            Click(Game + "Items/ChangeColor");
            ClickStar(target);
            // Colour buttons are named after the StarColor value, so the neighbour's colour picks
            // its button.
            Click("change_color_panel(Clone)/Widget/Colors/" + left.Color);
            Assert.False(Active("change_color_panel(Clone)"));
            Assert.Equal(left.Color, target.Color);
            // Regrouping puts both stars in the very same group object.
            Assert.Same(left.Group, target.Group);
            Assert.Equal("2", Text(Game + "Items/ChangeColor/Count"));
        }

        [Fact]
        public void TheRefresherShufflesTheBoardAndRegroups()
        {
            StartWithToy(-1);
            List<List<int>> before = Board().CurrentMatrix();
            Click(Game + "Items/Realign");
            UnityEngine.Engine.Run(2f);
            List<List<int>> after = Board().CurrentMatrix();
            Assert.NotEqual(before, after);
            // Sorted, both snapshots hold the same values, so the shuffle only moves stars.
            Assert.Equal(before.SelectMany(c => c).OrderBy(x => x), after.SelectMany(c => c).OrderBy(x => x));
            Assert.Equal("2", Text(Game + "Items/Realign/Count"));
            foreach (Star star in AllStars())
            {
                Star right = star.Column < 9 ? Board().Matrix[star.Column + 1][star.Row] : null;
                // For each pair of neighbours in a row, sharing a group must match sharing a
                // colour, so groups are rebuilt after the shuffle.
                Assert.Equal(right != null && right.Color == star.Color, right != null && right.Group == star.Group);
            }

            // After 1.5 more seconds the mask is gone and every view sits at its star's screen
            // position.
            UnityEngine.Engine.Run(1.5f);
            Assert.False(Active(Game + "Mask"));
            foreach (RenderStar view in Find(Game + "Board/Stars").GetComponentsInChildren<RenderStar>())
            {
                Assert.Equal(new Vector3(view.star.ScreenPosX, view.star.ScreenPosY, 0), view.transform.localPosition);
            }
        }

        [Fact]
        public void AnItemOutOfStockIsSoldForDiamondsAndUsedOrTooFewDiamondsOfferGems()
        {
            StartWithToy(-1);
            // Events are cleared so that Assert.Single sees only the purchase.
            AppsFlyer.Events.Clear();
            AccountManager.Instance.SetItemCount(10001, 0);
            Click(Game + "Items/Erase");
            // With no Erase left, a confirm panel offers one for 6 diamonds; 14 after paying shows
            // the balance was 20.
            Assert.Equal("6", Text("item_confirm_cancel_panel(Clone)/DiamondCount"));
            Click("item_confirm_cancel_panel(Clone)/ConfirmButton");
            Assert.Equal(14, AccountManager.Instance.Diamond);
            Assert.Equal("af_prop_item_buy", Assert.Single(AppsFlyer.Events).Key);
            Assert.Equal("14", Text(Game + "Diamond/DiamondLabel"));
            Assert.Equal("1", Text(Game + "Items/Erase/Count"));
            // The bought item is used at once, so erase mode is on and the mask is tapped to leave
            // it.
            Assert.Equal(ClickMode.Erase, Controller().gameViewController.clickMode);
            Click(Game + "Mask");

            AccountManager.Instance.SetItemCount(10003, 0);
            AccountManager.Instance.Diamond = 2;
            // With 2 diamonds and no Realign left, confirming opens the gems panel and takes
            // neither diamonds nor items.
            Click(Game + "Items/Realign");
            Click("item_confirm_cancel_panel(Clone)/ConfirmButton");
            Assert.True(Active("game_buy_gems_panel(Clone)"));
            Assert.Equal(2, AccountManager.Instance.Diamond);
            Assert.Equal(0, AccountManager.Instance.GetItemCount(10003));
            // The offer is the first pack; paid, it credits its diamonds.
            Assert.Equal("60", Text("game_buy_gems_panel(Clone)/Count"));
            // The next purchase is answered as paid, so the first pack's 60 diamonds raise 2 to
            // 62.
            BillingClient.AnswerNextPurchasePaid();
            Click("game_buy_gems_panel(Clone)/BuyButton");
            Assert.Equal(62, AccountManager.Instance.Diamond);
        }

        /// <summary>Starts a new classic game from the menu with the toy chosen (-1: none) and waits for it to fire.</summary>
        private static void StartWithToy(int toy)
        {
            Start();
            // The toy is set before Classic is clicked, so the prepare screen shows it.
            AccountManager.Instance.UsingToyId = toy;
            Click(Menu + "ClassicButton");
            Click(Prepare + "StartButton");
            // Eight seconds let the toy fire and the board settle before the test goes on.
            UnityEngine.Engine.Run(8f);
        }

        private static string[] ToyNames(string panel)
        {
            // Only labels named "Name" are read, one for each listed toy, in hierarchy order.
            return Find(panel + "/Toys").GetComponentsInChildren<UILabel>().Where(l => l.name == "Name").Select(l => l.text).ToArray();
        }

        /// <summary>The n-th toy of the list (child 0 is the hidden template).</summary>
        private static void ClickToy(string panel, int n)
        {
            UICamera.Click(Find(panel + "/Toys").transform.GetChild(n).gameObject);
            // Half a second lets the click take effect and the panel close before the next check.
            UnityEngine.Engine.Run(0.5f);
        }
    }
}
