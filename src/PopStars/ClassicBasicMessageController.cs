/*
 * Message dialog variant whose close button and Escape only pop the panel, without running either
 * callback.
 */
namespace Zenmera.PopStars
{
    using UnityEngine;
    using ZenmeRa.Resource;

    public class ClassicBasicMessageController : BasicMessageController
    {
        public void OnClickCloseButton()
        {
            ViewManager.Instance.PopPanel();
        }

        new public void OnKeyEsc()
        {
            OnClickCloseButton();
        }
    }
}
