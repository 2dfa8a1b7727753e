/*
 * Scales its object from zero to full size over the given duration, then removes the tween and
 * this component, leaving the object.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class StarAppearEffect : MonoBehaviour
	{
		public void ShowStarAppearEffect(float duration){
			TweenScale scale=gameObject.AddComponent<TweenScale>();
			scale.from=Vector3.zero;
			scale.to=Vector3.one;
			scale.duration=duration;
			scale.Play();

			EventDelegate.Add(scale.onFinished,delegate{
				Destroy(scale);
				Destroy(this);
			});
		}
	}
}
