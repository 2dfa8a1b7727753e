/*
 * Fills a popup with an item's description, slides its arrow to a given horizontal position, and
 * shows or hides the popup by toggling its object.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class GameItemMessageController : MonoBehaviour {
		public GameObject Arrow;
		public UILabel Message;
	
		public void ShowMessage(int id, float pos)
		{
			var tempP = Arrow.transform.localPosition;
			// Only x changes; the arrow keeps its y and z.
			Arrow.transform.localPosition=new Vector3(pos, tempP.y, tempP.z);
			Message.text = ItemConfigs.Instance.GetItemDesc(id);
			gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
