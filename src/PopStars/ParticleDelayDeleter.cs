using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Once launched, destroys its particle object after a delay. Unlike DelayDeleter it does not
    /// go back to a pool, because particles are built anew each time.
    /// </summary>
    public class ParticleDelayDeleter : MonoBehaviour
    {
        private float curTime;
        private float delayTime;
        private bool launched;

        public static ParticleDelayDeleter AddParticleDelayDeleter(GameObject target)
        {
            ParticleDelayDeleter deleter = target.GetComponent<ParticleDelayDeleter>();
            if (null == deleter)
            {
                deleter = target.AddComponent<ParticleDelayDeleter>();
            }
            return deleter;
        }

        void Update()
        {
            if (!launched)
                return;

            curTime += Time.deltaTime;
            if (curTime > delayTime)
            {
                launched = false;
                Destroy(this.gameObject);
            }
        }

        public void Launch(float delayTime)
        {
            curTime = 0;
            this.delayTime = delayTime;
            launched = true;
        }
    }
}
