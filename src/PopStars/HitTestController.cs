using UnityEngine;
using ZenmeRa;
using ZenmeRa.PopopExt;

namespace Zenmera.PopStars {
	/// <summary>
	/// Turns a touch into a click on a board star, or on the mask when no star is hit.
	/// </summary>
	public class HitTestController : MonoBehaviour {
		public GameViewController GameViewController;
		private StarHelper m_starHelper = new StarHelper();

		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
		}
		
		void OnClick() {	
			var designPos = m_starHelper.WorldToDesignPoint(UICamera.lastTouchPosition);
			var target = this.GameViewController.controller.starManager.GetTargetStarByScreenPosition(designPos.x, designPos.y);
			
			if (target != null) {
				// In normal click mode, a tap on a star with a group of one or none probes four points at 0.2
				// grid size around the touch. The first neighbour with a group of two or more takes the
				// click instead.
				if(this.GameViewController.clickMode == ClickMode.Normal && (target.Group == null || target.Group.Count <= 1))
				{
					System.Collections.Generic.List<Vector2> neighbors = new System.Collections.Generic.List<Vector2> ();
					float neighorsOffset = 0.2f * m_starHelper.GridSize;
					neighbors.Add (new Vector2 (designPos.x - neighorsOffset, designPos.y));
					neighbors.Add (new Vector2 (designPos.x + neighorsOffset, designPos.y));
					neighbors.Add (new Vector2 (designPos.x, designPos.y - neighorsOffset));
					neighbors.Add (new Vector2 (designPos.x, designPos.y + neighorsOffset));
					foreach (var value in neighbors) {
						var starTest = this.GameViewController.controller.starManager.GetTargetStarByScreenPosition (value.x, value.y);
						if (starTest != null && starTest.Group != null && starTest.Group.Count >= 2) {
							target = starTest;
							break;
						}
					}
				}
				target.Click ();
			} else {
				this.GameViewController.OnClickMask();
			}
		}
	}
}
