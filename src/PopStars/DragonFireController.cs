/*
 * Shows or hides a dragon fire particle object on request. Showing activates the object before its
 * particles are stopped and played, and hiding deactivates it before stopping them.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class DragonFireController : MonoBehaviour
    {
        public GameObject DragonFireParticle;

        public void ShowDragonFire()
        {
            DragonFireParticle.SetActive(true);
            ParticleAnimHelper.Stop(DragonFireParticle);
            ParticleAnimHelper.Play(DragonFireParticle);
        }

        public void HideDragonFire()
        {
            DragonFireParticle.SetActive(false);
            ParticleAnimHelper.Stop(DragonFireParticle);
            
        }
    }
}
