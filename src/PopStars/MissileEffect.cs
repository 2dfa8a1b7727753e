/*
 * Flies a pooled object along a curve and runs a callback on arrival. Begin builds a Catmull-Rom
 * path through the start, a randomly nudged midpoint and the end. Update moves one point per frame
 * and turns the object toward its direction of travel. At the end of the path it invokes the
 * callback and returns the object to the render pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class MissileEffect : MonoBehaviour 
	{
		private IEnumerator<Vector3> m_interpolator;
		
		private System.Action m_callback;
		
		public void Begin(Vector3 from, Vector3 to, System.Action callback) {
			m_callback = callback;
			var control = (from + to) / 2;
			var offset = 0.2f;
			// The midpoint shifts up to 0.2 sideways and up to 0.2 upward, never downward.
			control.x += Random.Range(-offset, offset);
			control.y += Random.Range(0, offset);
			var distance = Vector3.Distance(from, to);
			// The slice count is 20 per unit of distance, truncated: a 0.5-unit flight gets 10.
			m_interpolator = Interpolate.NewCatmullRom(new Vector3[] {from, control, to}, (int)(20 * distance), false).GetEnumerator();
			var q = Quaternion.identity;
			q.eulerAngles = new Vector3 (0, 0, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
			this.gameObject.transform.localRotation = q;
		}
		
		void Start () {
		}
	
		void Update () {
			if (m_interpolator != null) {
				if (m_interpolator.MoveNext()) {
					var last = this.gameObject.transform.position;
					var cur = m_interpolator.Current;
					this.gameObject.transform.position = cur;
					var q = Quaternion.identity;
					// Heading comes from the last two positions, so the object faces along the
					// curve rather than straight at the target.
					q.eulerAngles = new Vector3 (0, 0, Mathf.Atan2(cur.y - last.y, cur.x - last.x) * Mathf.Rad2Deg);
					this.gameObject.transform.localRotation = q;
				} else {
					if (m_callback != null) {
						m_callback();
					}
					m_interpolator = null;
					RenderPoolManager.Instance.Remove(this.gameObject);
				}
			}
		}
	}
}
