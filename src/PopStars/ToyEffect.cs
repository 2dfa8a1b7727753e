/*
 * Delayed shooting-star effect sent from the game view's toy to a target. Initialize starts a
 * Timer for the delay, and Update ticks it. The first time the timer is ready, a pop_liuxing
 * particle is spawned in the effect container at the toy's position, turned toward targetPos and
 * moved there in 0.3 s. On arrival, a bonus run applies the controller's chosen prop item,
 * re-enables the buttons and shows the added steps and time. Then the particle and this component
 * are destroyed. Initialize must run before the first Update, because delayTimer is null until
 * then.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class ToyEffect : MonoBehaviour
	{
		UnityEngine.Vector3 targetPos;
		bool isBonus;
		AbstractStarPlayController abstractStarPlayController;
		Timer delayTimer;
		private bool first=true;		
		
		public void Initialize(UnityEngine.Vector3 targetPos,float duration,bool isBonus,
		                       AbstractStarPlayController abstractStarPlayController){
			this.targetPos=targetPos;
			this.isBonus=isBonus;
			this.abstractStarPlayController=abstractStarPlayController;
			
			delayTimer=new Timer(duration);
		}
		
		// Update is called once per frame
		void Update () {
			delayTimer.Update();
			if (delayTimer.IsReady() && first)
			{
				ShowToyEffect();
				// The first flag keeps the effect from starting more than once while this
				// component exists.
				first=false;
			}
		}
		
		private void ShowToyEffect(){
			Vector3 containerLocalPos=abstractStarPlayController.gameViewController.ToyTransform.parent.localPosition;
			Vector3 localPos=abstractStarPlayController.gameViewController.ToyTransform.localPosition;
			// The toy's position one level up is its local offset plus its parent's local
			// position, with z dropped.
			Vector3 posInContainer=new Vector3(localPos.x+containerLocalPos.x,localPos.y+containerLocalPos.y,0);
			GameObject liuxingEffect= ParticleManager.Instance.NewParticle(ZenmeRa.Resource.R.Particle.pop_liuxing.Path,
			                                                               abstractStarPlayController.gameViewController.EffectContainer, posInContainer);
			liuxingEffect.SetActive(true);		
			ParticleAnimHelper.Play(this.gameObject);
			
			Quaternion q=Quaternion.identity;
			// Atan2 gives the heading toward the target, converted to degrees about z. A target
			// straight above gives 90°.
			q.eulerAngles=new Vector3(0f, 0f, Mathf.Atan2(targetPos.y - posInContainer.y, targetPos.x - posInContainer.x) * Mathf.Rad2Deg);
			liuxingEffect.transform.localRotation=q;
			
			TweenPosition liuxingTweenPosition= liuxingEffect.AddComponent<TweenPosition>();
			liuxingTweenPosition.onFinished.Clear();
			liuxingTweenPosition.from=posInContainer;
			liuxingTweenPosition.to=targetPos;
			liuxingTweenPosition.duration=0.3f;
			liuxingTweenPosition.delay=0f;
			liuxingTweenPosition.ResetToBeginning();
			liuxingTweenPosition.PlayForward();
			
			EventDelegate.Add(liuxingTweenPosition.onFinished,delegate{
				if (isBonus){
					abstractStarPlayController.starManager.UsePropItem(abstractStarPlayController.usingPropItem);
					abstractStarPlayController.gameViewController.SetAllButtonState(true);
					abstractStarPlayController.ShowAddStepAndTime(abstractStarPlayController.usingPropItem);
				}
				DestroyObject(liuxingEffect);
				GameObject.Destroy(this);		
			});
		}
	}
}
