/*
 * Moves one star during the realign effect in two phases kept as flags. First it moves and orbits
 * toward a center transform; after 2 seconds BeginEaseOut switches it to orbiting back to where it
 * started, and then it removes itself. SetCenter must come before the first Update, because the
 * first phase reads m_centerLayer.
 */
using System;
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class RealignEaseEffect : MonoBehaviour
	{
		private Vector3 m_startPosition;
		
		private Transform m_centerLayer;
		
		private bool m_movingBack = false;
		
		private float _realignEaseSpeed = 200;
		
		private bool m_movingToCenter = true;
		
		public void SetCenter(Transform centerLayer) {
			m_centerLayer = centerLayer;
		}
		
		// Use this for initialization
		void Start () {
			// The start position is captured on Start, so it is the star's place when the
			// component was added.
			m_startPosition = this.gameObject.transform.position;
			this.Invoke("BeginEaseOut", 2);
		}
	
		// Update is called once per frame
		void Update () {
			if (m_movingToCenter) {
				// Within 0.05 units counts as arrived; the star then waits until BeginEaseOut
				// fires.
				if(Vector3.Distance(this.gameObject.transform.position, m_centerLayer.position) > 0.05f){
					this.gameObject.transform.LookAt(m_centerLayer);
					this.gameObject.transform.Translate(Vector3.forward * Time.deltaTime * 1.0f);
					this.gameObject.transform.RotateAround(m_centerLayer.position, Vector3.forward, _realignEaseSpeed * Time.deltaTime);
					// Rotation is reset after each step, so LookAt and RotateAround do not leave
					// the star tilted.
					this.gameObject.transform.localRotation = Quaternion.identity;
				} else {
					m_movingToCenter = false;
				}
			}
			
			if(m_movingBack) {
				if(Vector3.Distance(this.gameObject.transform.position, m_startPosition) > 0.05f) {
					this.gameObject.transform.LookAt(m_startPosition);
					this.gameObject.transform.Translate(Vector3.forward * Time.deltaTime * 1.0f);
					this.gameObject.transform.RotateAround(m_startPosition, Vector3.back, _realignEaseSpeed * Time.deltaTime);
				} else {
					// Arrival removes only this component, not the star. This phase leaves
					// rotation as it is, and RealignEffect resets it at the end.
					UnityEngine.Object.Destroy(this);
				}
			}
		}
		
		private void BeginEaseOut () {
			m_movingToCenter = false;
			m_movingBack = true;
		}
	}
}
