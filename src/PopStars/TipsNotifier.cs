/*
 * Highlights the largest star group after a quiet period. Each Update advances a timer, and when
 * the timer is ready the stars of the biggest group are lit up. ResetTipsNotifyTime restarts the
 * wait and turns off any lit group.
 */
using System.Linq;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class TipsNotifier : UpdateAble
    {
        private const float TipsNotifyTime = 5f;
        private Timer notifyTimer;
        private StarGroup currentMaxGroup;
        private StarManagerBase manager;
        public TipsNotifier(StarManagerBase mng)
        {
            this.manager = mng;
            notifyTimer = new Timer(TipsNotifyTime);
        }

        public void ResetTipsNotifyTime()
        {
            notifyTimer.Reset();
            if (currentMaxGroup != null)
            {
                Notify(currentMaxGroup, false);
                currentMaxGroup = null;
            }
        }

        public override void Update()
        {
            notifyTimer.Update();
            if (notifyTimer.IsReady())
            {
                NotifyTips();
                notifyTimer.Reset();
            }
        }

        private void NotifyTips()
        {
            currentMaxGroup = null;
            manager.StarGroups.Foreach((group) =>
            {
                // The strict comparison keeps the first group found among groups of the same size.
                if (currentMaxGroup == null || currentMaxGroup.Count < group.Count)
                {
                    currentMaxGroup = group;
                }
            });
            if (currentMaxGroup != null)
            {
                Notify(currentMaxGroup, true);
            }
        }

        private void Notify(StarGroup group, bool notify)
        {
            Star[] stars = group.AllStars;
            foreach (Star star in stars)
            {
                star.NotifyGroup(notify);
            }
        }

        /// <summary>
        /// Unlike ResetTipsNotifyTime, this forgets the group without turning its highlight off.
        /// </summary>
        public void Clear()
        {
            notifyTimer.Reset();
            currentMaxGroup = null;
        }
    }
}
