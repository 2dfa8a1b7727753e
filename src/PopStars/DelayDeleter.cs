/*
 * Once launched, counts frame time and hands its GameObject to RenderPoolManager.Remove when the
 * delay is exceeded. It starts frozen, so nothing happens until Launch resets the timer and
 * unfreezes it. Freezing pauses or resumes counting without resetting the timer. After each
 * removal the timer restarts from zero, so removal repeats every delay for as long as the
 * component keeps updating unfrozen.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class DelayDeleter : MonoBehaviour
    {
        private float curTime;
        private bool freezing = true;
        private float delayFactor = 3f;

        public DelayDeleter()
        {
        }

        // if already existed then replace previous one
        public static DelayDeleter AddDelayDeleter(GameObject target)
        {
            // Reuses an existing component, so one object never gets two timers. The caller's next
            // Launch then overrides the earlier delay.
            DelayDeleter deleter = target.GetComponent<DelayDeleter>();
            if (null == deleter)
            {
                deleter = target.AddComponent<DelayDeleter>();
            }
            return deleter;
        }

        void Update()
        {
            if (freezing)
                return;

            curTime += Time.deltaTime;
            // Example with the default delay of 3: removal happens on the first frame where the
            // summed deltaTime passes 3 seconds.
            if (curTime > delayFactor && !freezing)
            {
                RenderPoolManager.Instance.Remove(this.gameObject);
                curTime = 0f;
            }
        }

        public void Launch(float delayFactor)
        {
            curTime = 0;
            this.delayFactor = delayFactor;
            freezing = false;
        }

        public void Launch()
        {
            // Same as Launch(3), which matches the field's initial delay.
            Launch(3);
        }

        public void Freezing(bool freezing)
        {
            this.freezing = freezing;
        }
    }
}
