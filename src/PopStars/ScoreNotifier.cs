/*
 * Adds a score to the manager after a delay, counting the delay down by each frame's time.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class ScoreNotifier : UpdateAble
    {
        private int score;
        private StarManagerBase manager;
        private float delay;
        public ScoreNotifier(StarManagerBase mng, int score, float delay)
        {
            this.manager = mng;
            this.score = score;
            this.delay = delay;
        }

        public override void Update()
        {
            // The score is awarded once, on the frame the delay first drops below zero. A negative
            // starting delay never awards and reads as already notified.
            if (delay >= 0)
            {
                delay -= Time.deltaTime;
                if (delay < 0)
                {
                    manager.IncScore(score);
                }
            }
        }

        public bool IsNotified()
        {
            return delay < 0;
        }
    }
}
