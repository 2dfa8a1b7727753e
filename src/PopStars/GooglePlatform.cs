using GooglePlayBilling;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Google Play purchases of the store's diamond packs. Only a purchase the store answers as
    /// paid credits the pack's diamonds.
    /// </summary>
    public class GooglePlatform
    {
        public static void Pay(string payload, string productId)
        {
            BillingClient.LaunchPurchaseFlow(productId, payload, (Purchase purchase) =>
            {
                if (purchase.Paid)
                {
                    foreach (StoreConfigs.StoreItemConfig config in StoreConfigs.Instance.GetStoreItemConfigs())
                    {
                        if (config.productId == purchase.ProductId)
                        {
                            AccountManager.Instance.Diamond += config.diamond;
                        }
                    }
                    EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI));
                }
            });
        }

        /// <summary>
        /// Consumes every owned purchase, so the store holds no purchase records afterwards.
        /// </summary>
        public static void CleanAll()
        {
            foreach (Purchase purchase in BillingClient.GetPurchases())
            {
                BillingClient.Consume(purchase);
            }
        }
    }
}
