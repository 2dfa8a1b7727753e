/*
 * Buys one unit of an item for diamonds behind a confirm dialog. The price is read when the player
 * confirms. If it is affordable, the item count rises by one, the price is deducted,
 * successCallback runs, and an AppsFlyer event records the item id. Otherwise the buy gems panel
 * opens and neither callback runs. Cancelling runs failCallback, and either callback may be null.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeRa.Resource;
using ZenmeRa.Event;
using ZenmeRa.GUI;
using Zenmera.PopStars;

namespace Zenmera.PopStars
{
	public class PurchaseHelper
	{
		public static void Purchase(int ItemId, 
			System.Action successCallback,
			System.Action failCallback)
		{
			string itemName = ItemConfigs.Instance.GetItemName(ItemId);
			CommonUI.ShowItemConfirmCancelDialog(ItemId, 
				R.StringRes.text_buyItemTitle, 
				StringUtils.ReplaceToken(R.StringRes.text_buyItemMsg, new string[] { itemName }),
				delegate
				{
					int cost = ItemConfigs.Instance.GetItemPrice(ItemId);
					if (AccountManager.Instance.Diamond >= cost)
					{
						AccountManager.Instance.IncItemCount(ItemId, 1);
						AccountManager.Instance.Diamond -= cost;
						if(successCallback != null)
							successCallback();
						
						Dictionary<string, string> eventValue = new Dictionary<string, string>();
						eventValue.Add("af_prop_item_id", ItemId.ToString());
						AppsFlyerHelper.TrackRichEvent("af_prop_item_buy", eventValue);
					}
					else
					{
						ViewManager.Instance.PushPanel(R.Panel.game_buy_gems_panel, false, null, null);
					}
				}, 
				delegate
				{
					if(failCallback != null)
						failCallback();
				});
        }
	}
}
