using UnityEngine;

namespace Zenmera.PopStars
{
	/// <summary>
	/// Gives the materials of every renderer under this object the render queue RenderQueue when
	/// it starts, so particles draw in the right order against the NGUI panels.
	/// </summary>
	public class RenderQueueController : MonoBehaviour
	{
		public int RenderQueue;

		void Start()
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			{
				r.material.renderQueue = RenderQueue;
			}
		}
	}
}
