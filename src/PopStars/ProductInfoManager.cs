using GooglePlayBilling;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Prices of the store's products as the Google Play catalogue gives them.
    /// </summary>
    public class ProductInfoManager
    {
        private static ProductInfoManager instance;

        private ProductInfoManager()
        {
        }

        public static ProductInfoManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ProductInfoManager();
                return instance;
            }
        }

        public string GetProductPrice(string productId)
        {
            return BillingClient.GetPrice(productId);
        }
    }
}
