/*
 * Confirm/cancel dialog whose labels and callbacks are assigned by whoever opens it. Each button
 * first pops the top ViewManager panel and then invokes its optional callback, and Escape takes
 * the cancel path.
 */
namespace Zenmera.PopStars
{
    using System;
    using UnityEngine;
    using ZenmeRa.Resource;

    public class BasicMessageController : MonoBehaviour
    {
        public UILabel TitleLabel;
        public UILabel MessageLabel;
        public Action OnConfirmHander;
        public Action OnCancelHander;

        public void OnClickConfirm()
        {
            // The pop happens before the callback runs, so a callback that opens another panel
            // does so after this dialog has been removed.
            ViewManager.Instance.PopPanel();

            if (OnConfirmHander != null)
            {
                OnConfirmHander();
            }
        }

        public void OnClickCancel()
        {
            ViewManager.Instance.PopPanel();

            if (OnCancelHander != null)
            {
                OnCancelHander();
            }
        }

        public void OnKeyEsc()
        {
            OnClickCancel();
        }
    }
}
