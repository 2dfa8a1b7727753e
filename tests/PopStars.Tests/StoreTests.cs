/*
 * Checks the diamond store panel against the GooglePlayBilling client that the tests drive. A
 * purchase credits diamonds only when the client has been told to answer the next purchase as
 * paid, and it credits them only once. Row and Buy pick packs by their index among the scroll
 * view's children, so row numbers follow the list order.
 */
using GooglePlayBilling;
using UnityEngine;
using Xunit;
using Zenmera.PopStars;

namespace PopStars.Tests
{
    public class StoreTests : GameTest
    {
        private const string Store = "store_panel(Clone)/";

        /// <summary>
        /// Child i of the scroll view is the i-th pack row.
        /// </summary>
        private static Transform Row(int i)
        {
            return Find(Store + "ScrollView").transform.GetChild(i);
        }

        private static void Buy(int row)
        {
            UICamera.Click(Row(row).Find("BuyButton").gameObject);
            // Half a second lets the purchase answer and the label refresh settle.
            Engine.Run(0.5f);
        }

        [Fact]
        public void TheStoreListsEveryPackAndOnlyAPaidPurchaseCreditsItsDiamondsOnce()
        {
            Start();
            Click(Menu + "StoreButton");
            // Four packs are listed, and the ScrollWidget stays hidden.
            Assert.Equal(4, Find(Store + "ScrollView").transform.childCount);
            Assert.False(Active(Store + "ScrollWidget"));
            Assert.Equal("130", Row(1).Find("Count").GetComponent<UILabel>().text);
            Assert.Equal("$1.99", Row(1).Find("Cost").GetComponent<UILabel>().text);

            Buy(1);
            // An unpaid purchase leaves the starting 20 diamonds.
            Assert.Equal(20, AccountManager.Instance.Diamond);

            // Only the next purchase is answered as paid: 20 + 130 = 150.
            BillingClient.AnswerNextPurchasePaid();
            Buy(1);
            Assert.Equal(150, AccountManager.Instance.Diamond);
            Assert.Equal("150", Text(Menu + "DiamondCount"));

            // A third buy with no paid answer credits nothing more.
            Buy(1);
            Assert.Equal(150, AccountManager.Instance.Diamond);
        }

        [Fact]
        public void EscapeClosesTheStore()
        {
            Start();
            Click(Menu + "StoreButton");
            Key(KeyCode.Escape);
            Engine.Run(0.5f);
            Assert.False(Active("store_panel(Clone)"));
            Assert.True(Active(Menu + "StoreButton"));
        }

        [Fact]
        public void ClearPurchaseRecordConsumesEveryPurchaseAndToastsIt()
        {
            Start();
            Click(Menu + "StoreButton");
            BillingClient.AnswerNextPurchasePaid();
            Buy(0);
            Assert.NotEmpty(BillingClient.GetPurchases());

            // Called directly on the controller rather than through a button.
            Find("store_panel(Clone)").GetComponent<StoreViewController>().ClearPurchaseRecord();
            Assert.Empty(BillingClient.GetPurchases());
            Assert.Equal("Clear All", Text("toast_ui(Clone)/Message"));
            // The toast is gone after 2.5 seconds.
            Engine.Run(2.5f);
            Assert.False(Active("toast_ui(Clone)"));
        }
    }
}
