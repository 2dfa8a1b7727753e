/*
 * Shows a star's colour by setting the sprite name to "star_" plus its lower-cased Color name.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class SpiderStar : MonoBehaviour
	{
		public UISprite starSprite;

		public void SetStar(Star star){
			starSprite.spriteName="star_"+star.Color.ToString().ToLower();
		}

	}	
}
