using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// A short message that hides itself after a few seconds. CommonUI reuses the same toast, so a
    /// new message restarts the timer.
    /// </summary>
    public class ToastView : MonoBehaviour
    {
        private const float ShowSeconds = 2f;

        public UILabel MessageLabel;

        public void ShowMessage(string msg)
        {
            MessageLabel.text = msg;
            gameObject.SetActive(true);
            CancelInvoke("Hide");
            Invoke("Hide", ShowSeconds);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
