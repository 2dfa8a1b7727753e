/*
 * Rock overlay for a RockStar, showing its crack stage on a given UISprite. Each OnUnrock event
 * waits its duration, then redraws the sprite from PopTimes and plays a chip effect and sound.
 * OnDismiss returns the overlay to the pool, plays the same chip and sound and counts a rock extra
 * target. Chips are pooled rock_chip objects at the star's screen position in the effect
 * container, returned by a DelayDeleter after 0.8 seconds.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	public class RenderRock : MonoBehaviour {
		UISprite sprite;
		RockStar star;
		GameViewController gameViewController;
		
		public void SetStar(GameViewController gameViewController,RockStar star,UISprite sprite){
			// A pooled overlay given a new star stops listening to its last one.
			if(this.star!=null){
				this.star.OnDismiss -= OnDismiss;
				this.star.OnUnrock -= OnUnrock;
			}
			this.star=star;
			this.gameViewController=gameViewController;
			this.sprite=sprite;
			
			AddEventListener(star);
			// The current crack stage is drawn as soon as a star is assigned.
			RefreshUI();
		}
		
		private void AddEventListener(RockStar star){
			star.OnDismiss += OnDismiss;
			star.OnUnrock += OnUnrock;
		}
		
		void OnDismiss(int score,float delay){
			RenderPoolManager.Instance.Remove(this.gameObject);

			// The star and controller fields stay set after Remove, so the chip can still read the
			// star's position.
			ShowRockChipAnimation();
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music05);
			
			gameViewController.IncExtraTargets(StoryLevelConfigs.ExtraTargetType.Rock);
		}

		void OnUnrock(float duration){
			// Invoke works by method name, so this string must match OnDelayUnrock.
			Invoke("OnDelayUnrock", duration);
		}
		
		void OnDelayUnrock() {
			RefreshUI();
			ShowRockChipAnimation();
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music05);
		}

		void ShowRockChipAnimation(){
			GameObject effect=RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.rock_chip.Path, new Vector3(star.ScreenPosX,star.ScreenPosY,0), gameViewController.EffectContainer.transform);
			effect.transform.localScale=Vector3.one;
			DelayDeleter.AddDelayDeleter(effect).Launch(0.8f);
		}

		/// <summary>
		/// Picks a more broken sprite for each lower PopTimes from 2 down to -1. Other values keep
		/// the current sprite.
		/// </summary>
		void RefreshUI(){
			switch(star.PopTimes){
			case 2:
				sprite.spriteName="star_rock";
				break;
			case 1:
				sprite.spriteName="star_rock2";
				break;
			case 0:
				sprite.spriteName="star_rock3";
				break;
			case -1:
				sprite.spriteName="star_rock4";
				break;
			}
		}
	}
}
