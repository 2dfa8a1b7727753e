/*
 * Clickable flying figure. A click removes its random mover and plays "chaoren1". OnQuiverFinished
 * plays "chaoren", flies the figure straight up to y 1000 in 0.5 s, then destroys the object.
 */
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	public class SupermanEffect : MonoBehaviour {

		void OnClick(){
			Destroy(this.gameObject.GetComponent<RandomMoveController>());
			Animator ctrl=this.gameObject.GetComponent<Animator>();
			ctrl.Play("chaoren1");
		}

		public void OnQuiverFinished(){
			GetComponent<Animator>().Play("chaoren");
			
			TweenPosition tween=this.gameObject.AddComponent<TweenPosition>();
			tween.from=this.gameObject.transform.localPosition;
			tween.to=new Vector3(this.gameObject.transform.localPosition.x,1000,0);
			tween.duration=0.5f;
			tween.delay=0.0f;
			tween.ResetToBeginning();
			tween.PlayForward();
			
			EventDelegate.Add(tween.onFinished,delegate{
				Destroy(tween);
				DestroyObject(this.gameObject);
			});
		}
	}	
}
