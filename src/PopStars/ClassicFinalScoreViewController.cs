/*
 * Classic-mode result panel. Start reads the current score (ParamConstants.Result) and the
 * previous best (ParamConstants.Score) from the panel meta and shows the current score. When the
 * current score beats the best, it shows the new-record marker and prints the current score as the
 * record. Cancel pops this panel and then the one below it, and restart pops it and then sends a
 * StartGameEvent.
 */
namespace Zenmera.PopStars
{
    using System;
    using ZenmeRa.Resource;
    using ZenmeRa.Event;
    using UnityEngine;

    public class ClassicFinalScoreViewController : MonoBehaviour
    {
        public UILabel BestScore;
        public UILabel CurrentScore;
        public GameObject NewRecord;

        private static Action restart;
        private static Action cancelRestart;

        void Start()
        {
            var currentScore = (int)ViewManager.Instance.GetPanelMeta(ParamConstants.Result);
            var bestScore = (int)ViewManager.Instance.GetPanelMeta(ParamConstants.Score);

            CurrentScore.text = currentScore.ToString();
            // A tie does not count as a record. Example: best 500 and current 500 keeps the record
            // text at 500 with no marker.
            if (bestScore < currentScore)
            {
                NGUITools.SetActive(NewRecord, true);
                // [FFFF00]...[-] is NGUI color markup that wraps only the number.
                BestScore.text = R.StringRes.text_classicModeRecord + " " + "[FFFF00]" + currentScore.ToString() + "[-]";
            }
            else
            {
                BestScore.text = R.StringRes.text_classicModeRecord + " " + "[FFFF00]" + bestScore.ToString() + "[-]";
            }
        }

        public void OnClickCancelButton()
        {
            // The second pop runs in the completion callback of the first, so the two panels are
            // removed one after the other.
            ViewManager.Instance.PopPanel(false, () => 
            { 
                ViewManager.Instance.PopPanel(); 
            });
        }

        public void OnClickRestartButton()
        {
            ViewManager.Instance.PopPanel(false, () =>
            {
                // Reopens the prepare panel once the result panel is closed.
                EventManager.Instance.SendEvent(new StartGameEvent(AccountManager.Instance.UsingToyId, true, 0.1f));
            });
        }
    }
}
