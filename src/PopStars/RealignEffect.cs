/*
 * Plays the board realign animation. A particle effect starts, and every non-null render star
 * eases toward the game panel and back through a RealignEaseEffect. At 2 seconds the logic
 * callback passed to Play runs. At 3.2 seconds each star's rotation is reset, isMoving is cleared,
 * the ease components are removed and this component destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenmeRa.Resource;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class RealignEffect : MonoBehaviour
	{
		private List<List<RenderStar>> m_renderMatrix;
		
		private Action m_logicStarEffectCallBack;
		
		public void Play(List<List<RenderStar>> renderMatrix, Action logicStarEffectCallBack) {
			m_renderMatrix = renderMatrix;
			m_logicStarEffectCallBack = logicStarEffectCallBack;
			ShowBegin();
		}
		
		private void ShowBegin () {
			// The particle is created at Vector3.zero under this object's parent and deleted after
			// 3.5 seconds, after the 3.2-second star cleanup.
			var fireWork = RenderPoolManager.Instance.Create(R.Particle.pop_heidong.Path, Vector3.zero, this.gameObject.transform.parent);
			ParticleAnimHelper.Play (fireWork);
			DelayDeleter.AddDelayDeleter(fireWork).Launch(3.5f);
			
			//stars move
			var target = GameObject.Find("game_panel(Clone)");
			
			for (int i = 0; i < m_renderMatrix.Count; i++) {
				for (int j = 0; j < m_renderMatrix[i].Count; j++) {
					if(m_renderMatrix[i][j] != null) {
						// isMoving marks stars held by this effect until InvokeCallback clears it.
						m_renderMatrix[i][j].isMoving = true;
						RealignEaseEffect ease = m_renderMatrix[i][j].gameObject.AddComponent<RealignEaseEffect>();
						ease.SetCenter(target.transform);
					}
				}
			}
			
			// Invoke finds the methods by name, so renaming either callback stops it from firing
			// without an error.
			this.Invoke("InvokeCallback", 3.2f);
			this.Invoke("InvokeLogicCallback", 2f);
		}
		
		private void InvokeLogicCallback() {
			if (m_logicStarEffectCallBack != null) {
				m_logicStarEffectCallBack();
			}
		}
		
		/// <summary>
		/// Walks the same matrix list passed to Play, so changes made to that list before 3.2
		/// seconds change which stars get reset.
		/// </summary>
		private void InvokeCallback() {
			for (int i = 0; i < m_renderMatrix.Count; i++) {
				for (int j = 0; j < m_renderMatrix[i].Count; j++) {
					if(m_renderMatrix[i][j] != null) {
						m_renderMatrix[i][j].gameObject.transform.localRotation = Quaternion.identity;
						m_renderMatrix[i][j].isMoving = false;
						Destroy(m_renderMatrix[i][j].gameObject.GetComponent<RealignEaseEffect>());
					}
				}
			}
			
			Destroy(this);
		}
	}
}
