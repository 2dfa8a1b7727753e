/*
 * Plays an animation on a clicked character, then drops it off screen. A click removes its
 * RandomMoveController and starts the animator; OnAnimFinished stops the animator and tweens the
 * object to y = -1000 over 0.6 seconds. When the tween ends, both the tween and the object are
 * destroyed.
 */
using UnityEngine;
using ZenmeRa;
using ZenmeRa.Resource;

namespace Zenmera.PopStars {
	public class ChristmasManEffect : MonoBehaviour {
		private void OnClick() {            
			Destroy(this.gameObject.GetComponent<RandomMoveController>());
			Animator animation = this.gameObject.GetComponent<Animator>();
			animation.enabled = true;
			animation.Play("shengdanlaoren");
		}
		
		public void OnAnimFinished() {
			this.gameObject.GetComponent<Animator>().enabled = false;
			var tween = gameObject.AddComponent<TweenPosition>();
			tween.from = this.gameObject.transform.localPosition;
			tween.to = new Vector3(this.gameObject.transform.localPosition.x, -1000, 0);
			tween.duration = 0.6f;
			tween.delay = 0.0f;
			tween.ResetToBeginning();
			tween.PlayForward();
			EventDelegate.Add(tween.onFinished, () => {
				Destroy(tween);
				DestroyObject(this.gameObject);
			});
		}
	}
}
