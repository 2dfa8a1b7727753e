/*
 * Poison overlay bound to one PoisionStar and to the Transform counted as the poison's owner. Each
 * OnPoision event spawns a pooled poison_effect next to this overlay and starts its
 * PoisionDeltaHpEffect from this object's world position to the owner's. OnDismiss returns the
 * overlay to the pool and counts a poison extra target.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	public class RenderPoision : MonoBehaviour {
		PoisionStar star;
		Transform poisionOwner;
		GameViewController gameViewController;
		
		/// <summary>
		/// A pooled object given a new star stops listening to its last one.
		/// </summary>
		public void SetStar(GameViewController gameViewController,PoisionStar star,Transform poisionOwner){
			if(this.star!=null){
				this.star.OnPoision -= OnPoision;
				this.star.OnDismiss -= OnDismiss;
			}
			this.star=star;
			this.poisionOwner=poisionOwner;
			this.gameViewController=gameViewController;
			AddEventListener(star);
		}

		private void AddEventListener(PoisionStar star){
			star.OnPoision += OnPoision;
			star.OnDismiss += OnDismiss;
		}
		
		void OnPoision(){
			// The effect gets the same parent and local position as this overlay, so it appears on
			// top of it. Begin, by contrast, takes world positions.
			GameObject poisionEffect=RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.poision_effect.Path, 
			                                                           this.gameObject.transform.localPosition, this.gameObject.transform.parent);
			PoisionDeltaHpEffect effect=poisionEffect.GetComponent<PoisionDeltaHpEffect>();
			effect.Begin(this.gameObject.transform.position, poisionOwner.position);
		}

		void OnDismiss(int score,float delay){
			RenderPoolManager.Instance.Remove(this.gameObject);
			gameViewController.IncExtraTargets(StoryLevelConfigs.ExtraTargetType.Poision);
		}
	}
}
