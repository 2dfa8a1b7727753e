/*
 * Game mode that adds a countdown to the infinite manager. The time falls by frame time on every
 * Update, and the level also ends when it reaches zero. PrepareStars sets the limit before handing
 * the board to the base setup, and IncTime extends the current countdown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
    public class TimeLimitedStarManager : InfiniteStarManager
    {
        /// <summary>
        /// m_RemainingTime is the countdown that ends the level. m_RemainingTimeTotal starts equal
        /// to it, but IncTime never raises it.
        /// </summary>
        private float m_RemainingTime;
        private float m_RemainingTimeTotal;

        public delegate void NotifyTimeChangeHandler(int remainingTime);
        private NotifyTimeChangeHandler m_NotifyTimeChangeHandler;
        public event NotifyTimeChangeHandler OnNotifyTimeChange
        {
            add
            {
                lock (this)
                {
                    m_NotifyTimeChangeHandler += value;
                }
            }
            remove { m_NotifyTimeChangeHandler -= value;  }
        }

        public TimeLimitedStarManager(float width, int rows, int columns, float baseScreenX, float baseScreenY)
            : base(width, rows, columns, baseScreenX, baseScreenY)
        {
        }
        public void PrepareStars(List<List<int>> starColorMatrix,
            string propStarsCfg,
            string propWildKidsCfg,
            int time)
        {
            m_RemainingTimeTotal = time;
            m_RemainingTime = time;
            PrepareStars(starColorMatrix, propStarsCfg, propWildKidsCfg);
        }
        public float RemainingTimeTotal
        {
            get { return m_RemainingTimeTotal; }
        }
        protected override bool CheckIfFinish()
        {
            // Base goals are checked first; the timer only decides when they have not already
            // ended the level.
            bool over = base.CheckIfFinish();
            if (!over)
            {
                over = m_RemainingTime <= 0;
            }
            return over;
        }
        public override void Update()
        {
            base.Update();
            m_RemainingTime -= Time.deltaTime;
            m_RemainingTimeTotal -= Time.deltaTime;
            // Listeners are told every frame, with the time cut to whole seconds, e.g. 2.7 becomes
            // 2.
            NotifyTimeChanges();
        }
        public void IncTime(float time)
        {
            m_RemainingTime += time;
            NotifyTimeChanges();
            // Adds to the countdown only, then returns the manager to Waiting with no delay.
            SetState(State.Waiting, 0);
        }
        private void NotifyTimeChanges()
        {
            if (m_NotifyTimeChangeHandler != null)
            {
                m_NotifyTimeChangeHandler((int)m_RemainingTime);
            }
        }
    }
}
