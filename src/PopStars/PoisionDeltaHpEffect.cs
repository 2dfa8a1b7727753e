/*
 * Moves a pooled object along a fixed 35-slice Catmull-Rom path, one point per frame, then returns
 * it to the render pool. Nothing moves until Begin is called.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars {
	public class PoisionDeltaHpEffect : MonoBehaviour {
		private IEnumerator<Vector3> m_interpolator;
		
		public void Begin(Vector3 from, Vector3 to) {
			m_interpolator = Interpolate.NewCatmullRom(new Vector3[] {from, to}, 35, false).GetEnumerator();
		}
		
		void Update () {
			if (m_interpolator != null) {
				if (m_interpolator.MoveNext()) {
					this.gameObject.transform.position = m_interpolator.Current;
				} else {
					m_interpolator = null;
					RenderPoolManager.Instance.Remove(this.gameObject);
				}
			}
		}
	}
}
