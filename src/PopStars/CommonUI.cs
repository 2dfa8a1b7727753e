/*
 * Static helpers for app-wide UI: a toast view, dialogs pushed onto the ViewManager stack, and a
 * waiting indicator. The toast and the indicator are each instantiated from Resources on first use
 * and cached in static fields. Their cameras get depth COMMON_UI_DEPTH so they draw over cameras
 * of lower depth. Each dialog method pushes a fresh panel, fills the title and message labels and
 * hands the callbacks to the panel's controller, which runs them. HideWaitingIndicator does
 * nothing until ShowWaitingIndicator has built the indicator.
 */
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class CommonUI
    {
        // Widget depth for common UI buildin (toast/waiting_indicator) -> for panel (popup: busy 3000 ~ 5500, normal: 1000 ~ 3000, infoUI: 0)
        private const int COMMON_UI_DEPTH = 1000;
        /// <summary>
        /// Used only by ConstructWaitingIndicator, which multiplies it by 200 to push the waiting
        /// panel 500000 units along z.
        /// </summary>
        private const int COMMON_UI_OFFSET = 2500;

        /// <summary>
        /// Set together with waitingController in ConstructWaitingIndicator. The null check on this
        /// field guards both fields.
        /// </summary>
        private static GameObject waitingIndicator;
        private static WaitingPanelController waitingController;

        public CommonUI() { }

        /// <summary>
        /// Stays null until the first ShowToast. Later calls reuse the same view instead of
        /// instantiating another copy.
        /// </summary>
        private static ToastView toastView = null;
        public static void ShowToast(string msg)
        {
            if (null == toastView)
            {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(R.Panel.toast_ui.Path));
                toastView = go.GetComponent<ToastView>();
                Camera camera = go.GetComponentInChildren<Camera>();
                // Cameras with higher depth render later, so a depth of 1000 draws the toast over
                // cameras with depth below 1000.
                camera.depth = CommonUI.COMMON_UI_DEPTH;
            }

            toastView.ShowMessage(msg);
        }

        public static void ShowNoticeDialog(string msg, System.Action callback)
        {
            GameObject go = ViewManager.Instance.PushPanel(R.Panel.notice_panel, false, null, null);
            BasicMessageController controller = go.GetComponent<BasicMessageController>();
            // The title is always the fixed text_starConditionTitle string; callers supply only
            // the message.
            controller.TitleLabel.text = R.StringRes.text_starConditionTitle;
            controller.MessageLabel.text = msg;
            controller.OnConfirmHander = callback;
        }

		public static void ShowConfirmCancelDialog(string title, string msg, System.Action confirmCallback, System.Action cancelCallback)
		{
			GameObject go = ViewManager.Instance.PushPanel(R.Panel.confirm_cancel_panel, false, null, null);
			BasicMessageController controller = go.GetComponent<BasicMessageController>();
			controller.TitleLabel.text = title;
			controller.MessageLabel.text = msg;
			controller.OnConfirmHander = confirmCallback;
			controller.OnCancelHander = cancelCallback;
		}

        public static void ShowClassicConfirmCancelDialog(string title, string msg, System.Action confirmCallback, System.Action cancelCallback)
        {
            GameObject go = ViewManager.Instance.PushPanel(R.Panel.classic_confirm_cancel_panel, false, null, null);
            ClassicBasicMessageController controller = go.GetComponent<ClassicBasicMessageController>();
            controller.TitleLabel.text = title;
            controller.MessageLabel.text = msg;
            controller.OnConfirmHander = confirmCallback;
            controller.OnCancelHander = cancelCallback;
        }

        public static void ShowItemConfirmCancelDialog(int itemID, string title, string msg, System.Action confirmCallback, System.Action cancelCallback)
        {
            GameObject go = ViewManager.Instance.PushPanel(R.Panel.item_confirm_cancel_panel, false, null, null);
            ItemBasicMessageController controller = go.GetComponent<ItemBasicMessageController>();
            controller.TitleLabel.text = title;
            controller.MessageLabel.text = msg;
            // The icon sprite and the price are both looked up by itemID, and the price is shown
            // as plain text.
            controller.Icon.spriteName = ItemConfigs.Instance.GetItemIcon(itemID);
            controller.DiamondCount.text = ItemConfigs.Instance.GetItemPrice(itemID).ToString();
            controller.OnConfirmHander = confirmCallback;
            controller.OnCancelHander = cancelCallback;
        }

        public static void ShowWaitingIndicator()
        {
            if (null == waitingIndicator)
            {
                ConstructWaitingIndicator();
            }

            // The object is activated before the windmill is started. Hiding runs the same two
            // steps in reverse order.
            NGUITools.SetActive(waitingIndicator, true);
            waitingController.SetShowWindMill();
        }

        public static void HideWaitingIndicator()
        {
            if (null != waitingIndicator)
            {
                waitingController.SetHideWindMill();
                NGUITools.SetActive(waitingIndicator, false);
            }
        }

        private static void ConstructWaitingIndicator()
        {
            // Instantiated at the world origin with no rotation and no parent, so the
            // localPosition change below acts in world space.
            waitingIndicator = (GameObject)(GameObject.Instantiate(Resources.Load(R.Panel.WaitingPanel.Path), Vector3.zero, Quaternion.identity));
            // Keeps the indicator alive across scene loads, so the cached static references remain
            // usable.
            Object.DontDestroyOnLoad(waitingIndicator);

            UIPanel panel = waitingIndicator.GetComponent<UIPanel>();
            if (null != panel)
            {
                // Example: 2500 * 200 gives an offset of 500000 along the forward axis.
                panel.gameObject.transform.localPosition += Vector3.forward * COMMON_UI_OFFSET * 200;
                panel.gameObject.GetComponentInChildren<Camera>().depth = COMMON_UI_DEPTH;
            }
            else
            {
                // A prefab without a UIPanel only triggers this warning; the controller is still
                // fetched below.
                Logger.LogWarning("[ViewManager] Push panel received an non-panel prefab.");
            }
            waitingController = waitingIndicator.GetComponent<WaitingPanelController>();
        }

    }
}
