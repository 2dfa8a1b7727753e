using System.Collections.Generic;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Level that ends when the base goals finish or when the step budget runs out.
    /// </summary>
    public class StepLimitedStarManager : InfiniteStarManager
    {
        private int m_RemainingStepCount;
        private int m_RemainingStepCountTotal;
        public delegate void NotifyStepChangeHandler(int remainingSteps);
        private NotifyStepChangeHandler m_NotifyStepChangeHandler;
        public event NotifyStepChangeHandler OnNotifyStepChange
        {
            add
            {
                lock (this)
                {
                    m_NotifyStepChangeHandler += value;
                }
            }
            remove { m_NotifyStepChangeHandler -= value; }
        }

        public StepLimitedStarManager(float width, int rows, int columns, float baseScreenX, float baseScreenY)
            : base(width, rows, columns, baseScreenX, baseScreenY)
        {
        }
        /// <summary>
        /// Both counters start at stepCount, and each scoring click lowers both. Only IncStep
        /// raises the remaining count. So RemainingStepCountTotal is stepCount minus clicks, with
        /// bonus steps left out.
        /// </summary>
        public void PrepareStars(List<List<int>> starColorMatrix, 
            string propStarsCfg,
            string propWildKidsCfg,
            int stepCount)
        {
            m_RemainingStepCountTotal = stepCount;
            m_RemainingStepCount = stepCount;
            PrepareStars(starColorMatrix, propStarsCfg, propWildKidsCfg);
        }
        public int RemainingStepCountTotal
        {
            get { return m_RemainingStepCountTotal; }
        }
        /// <summary>
        /// Base goals are checked first. Running out of steps only ends the level if those goals
        /// have not already ended it, once the points of the last pop have landed.
        /// </summary>
        protected override bool CheckIfFinish()
        {
            bool over = base.CheckIfFinish();
            if (!over)
            {
                over = m_RemainingStepCount <= 0 && ScoreNotifiers.Count == 0;
            }
            return over;
        }
        public override bool OnClickNormal(Star star)
        {
            // No pop is left once the steps are spent, while the points of the last one land.
            bool changed = m_RemainingStepCount > 0 && base.OnClickNormal(star);
            // A click costs a step only when the base reports that the board changed, so taps that
            // do nothing are free.
            if (changed)
            {
                m_RemainingStepCount--;
                m_RemainingStepCountTotal--;
                NotifyStepChanges();
            }
            return changed;
        }
        /// <summary>
        /// Bonus steps raise only the remaining count, then put the manager back into Waiting so
        /// play can resume.
        /// </summary>
        public void IncStep(int step)
        {
            m_RemainingStepCount += step;
            NotifyStepChanges();
            SetState(State.Waiting, 0);
        }
        private void NotifyStepChanges()
        {
            if (m_NotifyStepChangeHandler != null)
            {
                m_NotifyStepChangeHandler(m_RemainingStepCount);
            }
        }
    }
}
