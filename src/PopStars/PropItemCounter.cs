/*
 * Shows the player's count of one prop item. The count is read from AccountManager on Start and
 * again on each Refresh call.
 */
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class PropItemCounter : MonoBehaviour {
		public const int PropMissileId = 10001;
		public const int PropMagicStickId = 10002;
		public const int PropRefresherId = 10003;
		
		public int PropItemId;
		public UILabel ItemCount;
		
		void Start() {
			Refresh();
		}
		
		public void Refresh() {
			ItemCount.text = AccountManager.Instance.GetItemCount(PropItemId).ToString();
		}
	}
}
