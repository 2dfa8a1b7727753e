/*
 * Builds the store panel at Start, creating one row per store item config stacked down from the
 * top. The scroll widget is shown only when there are more than five rows.
 */
using ZenmeRa.GUI;
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class StoreViewController : MonoBehaviour
    {
        public GameObject StoreItem;
        public GameObject ScrollViewObj;
        public GameObject ScrollWidget;

        // Use this for initialization
        void Start()
        {
            // RefreshUI runs only from here; a second call would add another set of rows, since
            // none are removed.
            RefreshUI();
        }

        private void RefreshUI()
        {
            var configs = StoreConfigs.Instance.GetStoreItemConfigs();

            if (configs.Count > 5)
            {
                NGUITools.SetActive(ScrollWidget, true);
            }
            else
            {
                NGUITools.SetActive(ScrollWidget, false);
            }

            for (int i = 0; i < configs.Count; i++)
            {
                var storeItem = CreateStoreItem(i);
                var itemController = storeItem.GetComponent<StoreItemController>();
                itemController.SetData(configs[i]);
            }
        }

        private GameObject CreateStoreItem(int id)
        {
            GameObject storeItem = Instantiate(StoreItem) as GameObject;
            storeItem.transform.parent = ScrollViewObj.transform;
            storeItem.transform.localScale = Vector3.one;
            const float height = 95.0f;
            // Rows are 95 units apart starting from y = 190: row 0 sits at 190, row 4 at -190 and
            // row 5 at -285.
            storeItem.transform.localPosition = new Vector3(0.0f, 190.0f - height * id, 0.0f);
            storeItem.SetActive(true);
            return storeItem;
        }

        public void OnClickCloseButton()
        {
            ViewManager.Instance.PopPanel(true, null);
        }

        public void OnKeyEsc()
        {
            OnClickCloseButton();
        }

        public void ClearPurchaseRecord()
        {
            // Clears stored purchase records through the platform wrapper and confirms with a
            // toast.
            GooglePlatform.CleanAll();
            CommonUI.ShowToast("Clear All");
        }
    }
}
