/*
 * Warning popup that shows a number; OnAnimFinished disables its animator and returns it to the
 * render pool.
 */
using UnityEngine;

namespace Zenmera.PopStars {
	public class MonsterEffect : MonoBehaviour {
		public UILabel Notice;
		
		public void OnAnimFinished() {
			Animator animation = this.gameObject.GetComponent<Animator>();
			animation.enabled = false;
			RenderPoolManager.Instance.Remove(this.gameObject);
		}
		
		public void SetNoticeNumber(int num) {
			Notice.text = num.ToString();
		}
	}
}
