using System;
using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Offers a video ad for extra steps or time. Either button closes the panel before its action
    /// runs.
    /// </summary>
    public class VideoAdsViewController : MonoBehaviour
    {
        public UILabel DescriptionLabel;

        private Action onWatch;
        private Action onDecline;

        public void SetInfo(string description, Action onWatch, Action onDecline)
        {
            DescriptionLabel.text = description;
            this.onWatch = onWatch;
            this.onDecline = onDecline;
        }

        public void OnClickWatch()
        {
            ViewManager.Instance.PopPanel();
            onWatch();
        }

        public void OnClickClose()
        {
            ViewManager.Instance.PopPanel();
            onDecline();
        }

        public void OnKeyEsc()
        {
            OnClickClose();
        }
    }
}
