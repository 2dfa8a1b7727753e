/*
 * Shows the classic-mode result, counting down the reward for remaining stars on a timer, then
 * opens the next level or shows the fail panel. Start reads the star count and score from the
 * panel meta and starts a repeating tick. Each tick shows the next reward value until the count
 * drops below zero. The last tick then decides win or loss with IsWin.
 */
using ZenmeRa.GUI;
using ZenmeRa.Event;
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class NormalResultViewController : ResultViewControllerBase
    {
        public GameObject GirlModelObj;
        public UILabel RewardPoint;
        public UILabel RemainStarsCount;
        private int _remainStarsCount;
        private int _increasingScorePoint;
        private int _score;

        private void Start()
        {
            RefreshUI();
        }

        private void RefreshUI()
        {
            _remainStarsCount = (int)ViewManager.Instance.GetPanelMeta("star_count");
            _score = (int)ViewManager.Instance.GetPanelMeta("score");

            _increasingScorePoint = 0;
            var currentLevel = AccountManager.Instance.GetCurrentLevel(PlayMode.Classic);
            RemainStarsCount.text = "[FFFF00]" + _remainStarsCount.ToString() + "[-]";
            RewardPoint.text = "[FFFF00]" + GetRemainStarsScore(0).ToString() + "[-]";
            // The first tick comes after 0.8 s, then one every 0.15 s. With 3 remaining stars the
            // label updates four times, and the fifth tick ends the countdown.
            InvokeRepeating("SetRemainStarsScore", 0.8f, 0.15f);

            GameObject girlModel = GirlModelObj.transform.GetChild(0).gameObject;
            var anim = girlModel.GetComponent<Animator>();
            // The win animation flag is set whether or not the level was passed.
            anim.SetBool("win_1", true);

            if (IsWin())
            {
                var eventValues = new System.Collections.Generic.Dictionary<string, string>();
                eventValues.Add("af_level", currentLevel.ToString());
                AppsFlyerHelper.TrackRichEvent("af_level_achieved", eventValues);
            }
        }

        private void SetRemainStarsScore()
        {
            if (_remainStarsCount >= 0)
            {
                RewardPoint.text = "[FFFF00]" + GetRemainStarsScore(_increasingScorePoint).ToString() + "[-]";
                // The index stops at 10, where the reward formula reaches 0, so the label never
                // goes lower.
                if (_increasingScorePoint < 10)
                {
                    _increasingScorePoint++;
                }
                _remainStarsCount--;
            }
            else
            {
                CancelInvoke("SetRemainStarsScore");

                if (IsWin())
                {
                    // The next classic level is opened before the panel switch, which happens 0.2
                    // s later.
                    AccountManager.Instance.OpenNextClassicGame();
                    Invoke("ShowNextTask", 0.2f);
                }
                else
                {
                    Invoke("ShowFailDialog", 0.2f);
                }
            }
        }

        private int GetRemainStarsScore(int remainsStarCount)
        {
            // Quadratic fall-off: 0 gives 2000, 5 gives 2000 - 500 = 1500, and 10 gives 0. Larger
            // values clamp at 0.
            return Mathf.Max(0, -20 * (int)Mathf.Pow(remainsStarCount, 2) + 2000);
        }

        private void ShowNextTask()
        {
            ViewManager.Instance.PopPanel(true, () =>
            {
                ViewManager.Instance.PushPanel(R.Panel.normal_prepare_panel, true, null, null);
            });
        }

        private void ShowFailDialog()
        {
            ViewManager.Instance.PopPanel(true, () =>
            {
                ViewManager.Instance.PushPanel(R.Panel.normal_result_fail_panel, true, ViewManagerBase.BuildParams(
                    "score", _score
                ), null);
            });
        }

        private bool IsWin()
        {
            var currentLevel = AccountManager.Instance.GetCurrentLevel(PlayMode.Classic);
            // The level config's number field serves as the minimum score to pass.
            var minScore = ClassicLevelConfigs.Instance.Get(currentLevel).number;
            var currentScore = AccountManager.Instance.GetCurrentScore(PlayMode.Classic);
            return currentScore >= minScore;
        }
    }
}
