/*
 * Rock-colored star that survives several pops and never moves down or realigns.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class RockStar : Star
    {
        private int m_PopTimes = 2;

        public delegate void UnRockHandler(float time);
        private UnRockHandler m_OnUnrock;
        public event UnRockHandler OnUnrock
        {
            add
            {
                lock (this)
                {
                    m_OnUnrock += value;
                }
            }
            remove { m_OnUnrock -= value; }
        }
        public int PopTimes
        {
            get { return m_PopTimes; }
        }
        public RockStar(StarManagerBase manager,
            float posX, float posY, int popTimes)
            : base(manager, posX, posY, StarColor.Rock)
        {
            m_PopTimes = popTimes;
        }
        /// <summary>
        /// Each pop decrements PopTimes. While it stays at 0 or above, the star survives, raises
        /// OnUnrock and returns false. With popTimes 2, the pops leave 1, then 0, and the third
        /// drops it to -1, counts a Rock extra target and dismisses normally.
        /// </summary>
        public override bool TryDismiss(int score, float time)
        {
            if (m_PopTimes >=0)
            {
                m_PopTimes--;
            }
            if (m_PopTimes >= 0)
            {
                if (m_OnUnrock != null)
                {
                    m_OnUnrock(time);
                }
                return false;
            }
            manager.FinishVerifier.ChectExtraDismiss(StoryLevelConfigs.ExtraTargetType.Rock);
            base.TryDismiss(score, time);
            return true;
        }
        public override bool CanMoveDown()
        {
            return false;
        }
        public override bool CanRealign()
        {
            return false;
        }
    }
}
