/*
 * A store row: SetData shows an item's diamond count and price, and the buy button pays for it.
 */
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class StoreItemController : MonoBehaviour
    {
        public GameObject OnceMojo;
        public GameObject DoubleMojo;
        public UILabel Count;
        public UILabel Cost;
        private StoreConfigs.StoreItemConfig _data;

        public void SetData(StoreConfigs.StoreItemConfig data)
        {
            _data = data;
            Count.text = data.diamond.ToString();
            Cost.text = ProductInfoManager.Instance.GetProductPrice(data.productId);
        }

        public void OnClickBuyButton()
        {
            // SetData must run first, since this reads _data.productId. Unlike the buy-gems panel,
            // the store stays open after Pay.
            GooglePlatform.Pay(AccountManager.Instance.CustomDataString + System.Guid.NewGuid().ToString(), _data.productId);
        }
    }
}
