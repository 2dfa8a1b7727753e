/*
 * Daily reward panel. Start reads continue_days and continue_login from the panel meta and fills
 * one item view per config entry, so DailyRewardItems needs at least as many views as there are
 * configs. Claiming calls HttpHelper.UpdateInfo with null arguments and then pops the panel.
 */
namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using UnityEngine;
    using ZenmeRa.Resource;
    using Zenmera.PopStars.Network;

    public class DailyRewardViewController : MonoBehaviour
    {
        public List<DailyRewardItemView> DailyRewardItems;

        private int continueDays;
        private bool login;

        void Start()
        {
            continueDays = (int)ViewManager.Instance.GetPanelMeta("continue_days");
            login = (bool)ViewManager.Instance.GetPanelMeta("continue_login");
            RefreshUI();
        }

        private void RefreshUI()
        {
            var configs = DailyRewardConfigs.Instance.GetDailyRewardConfigs();
            if (login)
            {
                // The streak splits into a position within the week and a cycle count. Example:
                // continueDays 9 gives index 2 and cycle 1.
                var index = continueDays % 7;
                var cIndex = continueDays / 7;
                for (int i = 0; i < configs.Count; i++)
                {
                    DailyRewardItems[i].SetData(configs[i].day, i, index, cIndex);
                }
            }
            else
            {
                // Without login, every cell is drawn as in the first cycle with one day reached.
                for (int i = 0; i < configs.Count; i++)
                {
                    DailyRewardItems[i].SetData(configs[i].day, i, 1, 0);
                }
            }
        }

        public void OnClickGetReward()
        {
            HttpHelper.UpdateInfo(null, null);
            ViewManager.Instance.PopPanel();
        }
    }
}
