// Stand-in for the Google Play in-app billing plugin behind the game's GooglePlatform and
// ProductInfoManager: a product catalogue with prices, purchases that answer unpaid unless a test
// has asked for the next one to be paid, and the owned purchases until they are consumed.
using System;
using System.Collections.Generic;

namespace GooglePlayBilling
{
    public class Purchase
    {
        public string ProductId;
        public string DeveloperPayload;
        public bool Paid;
    }

    public static class BillingClient
    {
        // The diamond packs of the store table, by product id.
        private static readonly Dictionary<string, string> prices = new Dictionary<string, string>()
        {
            { "diamond_pack_1", "$0.99" },
            { "diamond_pack_2", "$1.99" },
            { "diamond_pack_3", "$4.99" },
            { "diamond_pack_4", "$9.99" },
        };

        private static readonly List<Purchase> owned = new List<Purchase>();
        private static bool nextPurchasePaid;

        /// <summary>
        /// Test hook: the next purchase answers paid. Nothing in the game calls it.
        /// </summary>
        public static void AnswerNextPurchasePaid()
        {
            nextPurchasePaid = true;
        }

        public static string GetPrice(string productId)
        {
            return prices[productId];
        }

        public static void LaunchPurchaseFlow(string productId, string developerPayload, Action<Purchase> callback)
        {
            Purchase purchase = new Purchase();
            purchase.ProductId = productId;
            purchase.DeveloperPayload = developerPayload;
            purchase.Paid = nextPurchasePaid;
            nextPurchasePaid = false;
            if (purchase.Paid)
            {
                owned.Add(purchase);
            }
            callback(purchase);
        }

        public static List<Purchase> GetPurchases()
        {
            return new List<Purchase>(owned);
        }

        public static void Consume(Purchase purchase)
        {
            owned.Remove(purchase);
        }
    }
}
