/*
 * Pooled effect that returns itself to the render pool when RemoveSelf is called.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class PongpongEffect : MonoBehaviour 
	{
        public void RemoveSelf()
        {
            RenderPoolManager.Instance.Remove(this.gameObject);
        }
	}
}
