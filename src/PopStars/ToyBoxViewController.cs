using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The toy box, opened from a prepare screen (toybox_panel) and from the main menu
    /// (toybox_check_panel): one button per owned toy; the one tapped is used at the next start.
    /// </summary>
    public class ToyBoxViewController : MonoBehaviour
    {
        /// <summary>
        /// Hidden template: UIButton and UISprite (the icon), child 0 a UILabel (the name), child 1
        /// a UILabel (the count). Its parent carries the UIGrid that lays the copies out.
        /// </summary>
        public GameObject ToyItem;

        void Start()
        {
            foreach (ItemConfigs.ItemConfig config in AccountManager.Instance.GetOwnToyConfigs())
            {
                int count = AccountManager.Instance.GetItemCount(config.Id);
                if (count > 0)
                {
                    GameObject item = Instantiate(ToyItem) as GameObject;
                    item.transform.parent = ToyItem.transform.parent;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    item.SetActive(true);
                    item.GetComponent<UISprite>().spriteName = config.icon;
                    item.transform.GetChild(0).GetComponent<UILabel>().text = ItemConfigs.Instance.GetItemName(config.Id);
                    item.transform.GetChild(1).GetComponent<UILabel>().text = count.ToString();
                    int id = config.Id;
                    EventDelegate.Add(item.GetComponent<UIButton>().onClick, delegate
                    {
                        OnClickToy(id);
                    });
                }
            }
            ToyItem.transform.parent.gameObject.GetComponent<UIGrid>().enabled = true;
        }

        /// <summary>
        /// The prepare screen under this panel shows the new toy on the refresh.
        /// </summary>
        private void OnClickToy(int toyId)
        {
            AccountManager.Instance.UsingToyId = toyId;
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI));
            OnClickCloseButton();
        }

        public void OnClickCloseButton()
        {
            ViewManager.Instance.PopPanel(true, null);
        }

        public void OnKeyEsc()
        {
            OnClickCloseButton();
        }
    }
}
