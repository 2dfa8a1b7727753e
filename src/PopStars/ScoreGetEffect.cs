/*
 * Pooled score popup. Initialize stores the start and end positions and writes the score on the
 * label. ShowFlyAnimation grows the popup from zero to full size in 0.5 s, then moves it from
 * start to end over 1 s, then removes both tweens and returns the object to the pool.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class ScoreGetEffect : MonoBehaviour {
		public UILabel Score;
		private Vector3 from;
		private int score;
		private Vector3 to;

		public void Initialize(Vector3 from, int score, Vector3 to){
			this.from=from;
			this.score=score;
			this.to=to;
			Score.text=score.ToString();
		}

		public void ShowFlyAnimation(){
			TweenScale tween=this.gameObject.AddComponent<TweenScale>();
			tween.from=Vector3.zero;
			tween.to=Vector3.one;
			tween.duration=0.5f;
			tween.ResetToBeginning();
			tween.PlayForward();
			// Chaining on onFinished makes the move start only after the growth ends.
			EventDelegate.Add(tween.onFinished,delegate{
				TweenPosition tween2=this.gameObject.AddComponent<TweenPosition>();
				tween2.from=from;
				tween2.to=to;
				tween2.duration=1.0f;
				tween2.ResetToBeginning();
				tween2.PlayForward();
				EventDelegate.Add(tween2.onFinished,delegate{
					// The tweens go with the run, so a pooled object never gathers them.
					Destroy(tween);
					Destroy(tween2);
					RenderPoolManager.Instance.Remove(this.gameObject);
				});
			});
		}
	}
}
