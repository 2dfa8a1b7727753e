/*
 * An empty MonoBehaviour that declares only a no-argument constructor.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class DetectLeaks : MonoBehaviour
    {
        public DetectLeaks()
        {
        }
    }
}
