/*
 * Pooled effect: once JuqiEffectFinished is called, it asks the controller given to Initialize to
 * show the toy effect and returns itself to the pool.
 */
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class JuqiEffect : MonoBehaviour 
	{
		private AbstractStarPlayController m_controller;
		
	    public void Initialize(AbstractStarPlayController controller) {
			m_controller = controller;
	    }
		
		public void JuqiEffectFinished() {
			m_controller.ShowToyEffect();
			RenderPoolManager.Instance.Remove(this.gameObject);
		}
	}
}
