/*
 * Offers the first store item config: Start shows its diamond count and price, and the buy button
 * pays for it.
 */
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class GameBuyGemsController : MonoBehaviour
    {
        public UILabel Count;
        public UILabel NeedMoney;
        private StoreConfigs.StoreItemConfig _data;

        // Use this for initialization
        void Start()
        {
            // Needs at least one store item config, or the index throws.
            _data = StoreConfigs.Instance.GetStoreItemConfigs()[0];
            Count.text = _data.diamond.ToString();
            NeedMoney.text = ProductInfoManager.Instance.GetProductPrice(_data.productId);
        }

        public void OnClickBuyButton()
        {
            GooglePlatform.Pay(AccountManager.Instance.CustomDataString + System.Guid.NewGuid().ToString(), _data.productId);
            // The panel pops right after Pay is called, without waiting for its result.
            ViewManager.Instance.PopPanel(false, null);
        }

        public void OnClickCloseButton()
        {
            ViewManager.Instance.PopPanel(false, null);
        }
    }
}
