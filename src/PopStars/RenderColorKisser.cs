/*
 * Draws one ColorKisser and follows its events. State changes play a jump clip or a sound.
 * Position changes tween the object to the new spot with a sound. Color changes spawn a pongpong
 * effect at the given point. A reset unsubscribes and returns this object to the render pool.
 * ReturnIdleAnimation switches back to the idle clip.
 */
using UnityEngine;
using ZenmeRa;
using ZenmeRa.Resource;
using System.Collections.Generic;

namespace Zenmera.PopStars {
	public class RenderColorKisser : MonoBehaviour {
		private ColorKisser m_target;
		
		public void Init(ColorKisser target) {
			m_target = target;
			// Handlers are added on every Init and removed when the object goes back to the pool.
			AddEventListener(target);
		}
		
		private void AddEventListener(ColorKisser target) {
			target.OnStateChange += OnStateChange;
			target.OnChangeColor += OnChangeColor;
			target.OnChangePosition += OnChangePosition;
			target.OnReset += OnReset;
		}

		private void RemoveEventListener(ColorKisser target) {
			target.OnStateChange -= OnStateChange;
			target.OnChangeColor -= OnChangeColor;
			target.OnChangePosition -= OnChangePosition;
			target.OnReset -= OnReset;
		}

		private void OnStateChange(ColorKisser.State from, ColorKisser.State to) {
			// Repeated reports of the same state are ignored, so the jump clip is not restarted.
			if (from == to)
				return;
			switch (to) {
			case ColorKisser.State.Jump:
				JellyfishJump();
				break;
			case ColorKisser.State.Execute:
				JellyfishExecute();
				break;
			default:
				break;
			}
		}
		
		private void OnChangeColor(float positionX, float positionY) {
			// The effect goes under this object's parent, so the given point is in that parent's
			// space and the effect lives apart from this object.
			var fireWork = RenderPoolManager.Instance.Create(R.Panel.pongpong.Path, new Vector3(positionX, positionY, 0), this.gameObject.transform.parent);
			fireWork.GetComponent<Animator>().Play("pengpeng");
		}
		
		private void OnChangePosition(float distX, float distY) {
			JellyfishMoving(distX, distY);
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music06, false);
		}
		
		private void OnReset() {
			// Unsubscribing before pooling stops a reused object from reacting to a previous
			// target. m_target still points at the old target until the next Init.
			RemoveEventListener(m_target);
			RenderPoolManager.Instance.Remove(this.gameObject);
		}
		
		private void JellyfishMoving(float distX, float distY) {
			// One tween component is reused. Each move restarts it from the current local position
			// over 0.2 seconds, so a new move cuts off one still playing.
			TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
			if (tween == null)
				tween = gameObject.AddComponent<TweenPosition>();
			tween.from = this.gameObject.transform.localPosition;
			tween.to = new Vector3(distX, distY, 0);
			tween.duration = 0.2f;
			tween.delay = 0.0f;
			tween.enabled = true;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		
		private void JellyfishJump() {
			Animator animation = this.gameObject.GetComponent<Animator>();
			animation.Play("jelly2");
		}
		
		private void JellyfishExecute() {
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music07, false);
		}
		
		public void ReturnIdleAnimation() {
			Animator animation = this.gameObject.GetComponent<Animator>();
			animation.Play("jelly");
		}
	}
}
