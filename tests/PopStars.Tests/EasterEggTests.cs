using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class EasterEggTests : GameTest
    {
        private const string Effects = "game_panel(Clone)/GameView/Effects/";

        [Fact]
        public void APopOfSixteenSendsSantaOrSupermanAlongThePathAndAClickSendsThemOff()
        {
            Start();
            AccountManager.Instance.SaveClassicMatrix(TwoGroupsOfSixteen());
            Click(Menu + "ClassicButton");
            Click("classic_confirm_cancel_panel(Clone)/ConfirmButton");
            UnityEngine.Engine.Run(3f);
            // The round's monster went back to its pool when its animation ended.
            Assert.Empty(Find(Effects).GetComponentsInChildren<MonsterEffect>());

            // Seed 0 rolls 72, even: Santa. He starts on the first waypoint and walks to the second.
            UnityEngine.Random.seed = 0;
            PopGroupOf(Board().Matrix[0][0]);
            GameObject santa = Find(Effects + "shengdanlaoren(Clone)");
            Vector3 from = santa.transform.localPosition;
            UnityEngine.Engine.Run(1f);
            Vector3 to = Find("game_panel(Clone)/GameView/Caidan/P2").transform.localPosition;
            Assert.Equal(40f, Vector3.Distance(from, santa.transform.localPosition), 0);
            Assert.Equal(40f, Vector3.Distance(from, to) - Vector3.Distance(santa.transform.localPosition, to), 0);

            // A click stops him, plays his animation, and when it ends he drops out and is gone.
            UICamera.Click(santa);
            UnityEngine.Engine.Run(0.5f);
            Vector3 stopped = santa.transform.localPosition;
            Assert.True(santa.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("shengdanlaoren"));
            UnityEngine.Engine.Run(0.8f);
            Assert.False(santa.GetComponent<Animator>().enabled);
            Assert.True(santa.transform.localPosition.y < stopped.y);
            Assert.Equal(stopped.x, santa.transform.localPosition.x, 3);
            UnityEngine.Engine.Run(0.5f);
            Assert.False(Active(Effects + "shengdanlaoren(Clone)"));

            // Seed 3 rolls 29, odd: Superman. A click makes him quiver, then he flies up and is gone.
            UnityEngine.Random.seed = 3;
            PopGroupOf(Board().Matrix[0][0]);
            GameObject superman = Find(Effects + "chaoren(Clone)");
            UICamera.Click(superman);
            Assert.True(superman.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("chaoren1"));
            stopped = superman.transform.localPosition;
            UnityEngine.Engine.Run(0.7f);
            Assert.True(superman.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("chaoren"));
            Assert.True(superman.transform.localPosition.y > stopped.y);
            UnityEngine.Engine.Run(0.5f);
            Assert.False(Active(Effects + "chaoren(Clone)"));
        }

        /// <summary>16 reds (column 0 and the foot of 1), then 16 greens, then two pairs of blues left.</summary>
        private static List<List<int>> TwoGroupsOfSixteen()
        {
            return SavedBoard(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, new[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 },
                new[] { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2 }, new[] { 2, 2, 3, 3 }, new[] { 3, 3 });
        }

        private static void PopGroupOf(Star star)
        {
            Assert.Equal(16, star.Group.Count);
            ClickStar(star);
            UnityEngine.Engine.Run(1.5f);
        }
    }
}
