/*
 * Ice overlay on a pooled object that follows one IcedStar. When the star unfreezes, it waits the
 * given duration, then enables its Animator, plays a sound and counts an ice extra target.
 * OnUnfreezeFinished disables the Animator, rewinds the "icechip" clip to its first frame and
 * returns the object to the pool.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	public class RenderIce : MonoBehaviour {
		IcedStar star;
		GameViewController gameViewController;
		
		public void SetStar(GameViewController gameViewController,IcedStar star){
			// A pooled overlay given a new star stops listening to its last one.
			if(this.star!=null)
				this.star.OnUnfreeze -= OnUnfreeze;
			this.star=star;
			this.gameViewController=gameViewController;
			AddEventListener(star);
		}

		private void AddEventListener(IcedStar star){
			star.OnUnfreeze += OnUnfreeze;
		}

		void OnUnfreeze(float duration){
			// Invoke finds the method by its name string, so renaming OnDelayUnfreeze breaks this
			// with no compile error.
			Invoke("OnDelayUnfreeze", duration);
		}
		
		void OnDelayUnfreeze() {
			var anim = this.gameObject.GetComponent<Animator>();
			anim.enabled=true;
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music04);
			gameViewController.IncExtraTargets(StoryLevelConfigs.ExtraTargetType.Ice);
		}

		public void OnUnfreezeFinished(){
			var anim = this.gameObject.GetComponent<Animator>();
			anim.enabled=false;
			anim.Play("icechip", 0, 0.0f);
			// Update(0) applies the rewound pose at once, so the next reuse starts from the clip's
			// first frame.
			anim.Update(0);

			RenderPoolManager.Instance.Remove(this.gameObject);
		}
	}
}
