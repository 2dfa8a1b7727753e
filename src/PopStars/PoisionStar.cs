/*
 * Star that costs points over time. Every three seconds until it is dismissed, it queues a score
 * notice of -50 with the manager and raises OnPoision.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class PoisionStar : Star
    {
        private const int deltaScore = -50;
        private const float deltaTime = 3;
        private float m_CurrentTime;
        public delegate void PoisionEventHandler();
        private PoisionEventHandler m_OnPoision;
        public event PoisionEventHandler OnPoision
        {
            add
            {
                lock (this)
                {
                    m_OnPoision += value;
                }
            }
            remove { m_OnPoision -= value; }
        }
        public PoisionStar(StarManagerBase manager,
            float posX, float posY, StarColor color)
            : base(manager, posX, posY, color)
        {

        }
        public override void Update()
        {
            // Base movement runs first, so a poison star still falls and slides.
            base.Update();
            if (State != StarState.Dismiss)
            {
                m_CurrentTime += Time.deltaTime;
                // The counter goes back to 0 rather than subtracting 3, so any time past the
                // threshold in that frame is dropped.
                if (m_CurrentTime >= deltaTime)
                {
                    m_CurrentTime = 0;
                    ScoreNotifier notifier = new ScoreNotifier(manager, deltaScore, 1);
                    manager.ScoreNotifiers.Add(notifier);
                    if (m_OnPoision != null)
                    {
                        m_OnPoision();
                    }
                }
            }
        }
    }
}
