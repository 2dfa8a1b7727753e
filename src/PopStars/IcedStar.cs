/*
 * Star that takes two pops. The first only melts its single ice layer and returns false, so the
 * star stays; the second dismisses it as usual. It also cannot be realigned.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class IcedStar : Star
    {
        private int remainingIceLayer = 1;

        public delegate void UnfreezeHandler(float time);
        private UnfreezeHandler m_OnUnfreeze;
        public event UnfreezeHandler OnUnfreeze
        {
            add
            {
                lock (this)
                {
                    m_OnUnfreeze += value;
                }
            }
            remove { m_OnUnfreeze -= value; }
        }

        public IcedStar(StarManagerBase manager,
            float posX, float posY, StarColor color)
            : base(manager, posX, posY, color)
        {

        }
        /// <summary>
        /// The layer goes from 1 to 0 on the first pop, which counts an Ice extra target and raises
        /// OnUnfreeze. The second pop takes it to -1 and falls through to the normal dismissal. So
        /// ice is counted at the melt, not at the final pop.
        /// </summary>
        public override bool TryDismiss(int score, float time)
        {
            if (remainingIceLayer >=0)
            {
                remainingIceLayer--;
            }
            if (remainingIceLayer >=0)
            {
                manager.FinishVerifier.ChectExtraDismiss(StoryLevelConfigs.ExtraTargetType.Ice);
                if (m_OnUnfreeze != null)
                {
                    m_OnUnfreeze(time);
                }
                return false;
            }
            base.TryDismiss(score, time);
            return true;
        }
        public override bool CanRealign()
        {
            return false;
        }

    }
}
