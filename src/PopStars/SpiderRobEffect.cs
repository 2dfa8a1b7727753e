/*
 * Spider animation over a list of stars. ShowSpiderRobEffect drops the spider from y 480 onto the
 * middle star, then carries it up to 200 above its start. Meanwhile each plain Star shows as a
 * pooled spider_star sprite under StarContainer, placed relative to the middle star. At the end
 * the sprites go back to the pool and the effect object is destroyed. Initialize must run first,
 * and starList must not be empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class SpiderRobEffect : MonoBehaviour
	{
		private const float SPIDER_DELAY=0.9f;
		private const float LAST_DELAY=0.1f;
		private const float FLY_DURATION = 0.3f;

		public TweenPosition SpiderTween;
		public GameObject StarContainer;

		AbstractStarPlayController abstractStarPlayController;
		List<GameObject> spiderStarList=new List<GameObject>();
		List<Star> starList=new List<Star>();
		float totalDuration;

		public void Initialize(List<Star> starList,float totalDuration,AbstractStarPlayController abstractStarPlayController)
		{
			this.starList=starList;
			this.totalDuration=totalDuration;
			this.abstractStarPlayController=abstractStarPlayController;
		}

		public void ShowSpiderRobEffect(){
			SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music08);

			// Integer halving picks the middle: 5 stars give index 2, and 4 stars give index 2 as
			// well.
			Star middleStar=starList[starList.Count/2];
			float targetX=middleStar.ScreenPosX;
			float targetY=middleStar.ScreenPosY;

			float fromX=targetX;
			float fromY=480;

			SpiderTween.transform.localPosition=new Vector3(fromX,fromY,0);

			// Clearing drops callbacks left from an earlier run before the new one is added.
			SpiderTween.onFinished.Clear();
			SpiderTween.from=new Vector3(fromX,fromY,0);
			SpiderTween.to=new Vector3(targetX,targetY,0);
			SpiderTween.delay=SPIDER_DELAY;
			// The descent fills what remains after the 0.9 s wait and the 0.1 s tail. For example,
			// totalDuration 2.0 gives 1.0 s.
			SpiderTween.duration=totalDuration-SPIDER_DELAY-LAST_DELAY;
			SpiderTween.enabled=true;
			SpiderTween.ResetToBeginning();
			SpiderTween.Play();

			EventDelegate.Add(SpiderTween.onFinished,delegate{
				SpiderTween.from=new Vector3(targetX,targetY,0);
				SpiderTween.to=new Vector3(fromX,fromY+200,0);
				SpiderTween.delay=LAST_DELAY;
				SpiderTween.duration=1.0f;
				SpiderTween.enabled=true;
				SpiderTween.ResetToBeginning();
				SpiderTween.Play();

				spiderStarList.Clear();
				foreach (Star star in starList){
					// The exact type check skips every subclass of Star, so special stars get no
					// sprite.
					if (star.GetType()==typeof(Star)){
						GameObject starGo=RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.spider_star.Path,
						                                                new Vector3(star.ScreenPosX-targetX,star.ScreenPosY-targetY,0), this.StarContainer.transform);
						SpiderStar spiderStar=starGo.GetComponent<SpiderStar>();
						spiderStar.SetStar(star);
						spiderStarList.Add(starGo);
					}
				}

				// Clearing here means the end of the climb runs the cleanup below rather than this
				// handler again.
				SpiderTween.onFinished.Clear();
				EventDelegate.Add(SpiderTween.onFinished,delegate{ 
					spiderStarList.ForEach(go=>RenderPoolManager.Instance.Remove(go));
					spiderStarList.Clear();

					DestroyObject(this.gameObject);
				});
			});
		}
	}	
}
