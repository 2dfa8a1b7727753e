/*
 * Keeps the player's inventory as item id to count, together with the id of the toy in use (-1 for
 * none). A new instance starts from the configured starting items. Saving writes one entry per
 * item keyed by its id as text, plus the toy id. Loading replaces that set with whatever was
 * saved. Counts are created at zero on demand, so reading an unknown item also adds it to what
 * gets saved.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class ItemStorages : JsonSerializable
	{
		private const string STORAGES_KEY = "storages";
		private const string USING_TOY_KEY = "using_toy";

		public class ItemStorage : JsonSerializable
		{
			private const string ITEM_ID_KEY = "item_id";
			private const string ITEM_COUNT_KEY = "item_count";
			
			/// <summary>
			/// -1 and 0 are the defaults for an entry built before FromJsonObject fills it.
			/// </summary>
			public int itemId = -1;
			public int itemCount = 0;
			
			public ItemStorage()
			{
			}
			
			public ItemStorage(int id, int count)
			{
				itemId = id;
				itemCount = count;
			}
			
			public override object ToJsonObject()
			{
				Dictionary<string, object> json = new Dictionary<string, object>();
				json[ITEM_ID_KEY] = itemId;
				json[ITEM_COUNT_KEY] = itemCount;
				return json;
			}
			
			public override void FromJsonObject(object obj)
			{
				Dictionary<string, object> json = (Dictionary<string, object>)obj;
				itemId = JsonUtils.TryGet<int>(json, ITEM_ID_KEY);
				itemCount = JsonUtils.TryGet<int>(json, ITEM_COUNT_KEY);
			}
		}
		
		private Dictionary<int, ItemStorage> itemStorages = new Dictionary<int, ItemStorage>();

		private int usingToyId = -1;
		
		public ItemStorages()
		{
			itemStorages.Clear();
			// The starting inventory comes from InitiateConfigs.ownItems, so a brand-new account
			// already holds those counts.
			foreach (KeyValuePair<int, int> kv in InitiateConfigs.Instance.ownItems)
			{
				itemStorages.Add(kv.Key, new ItemStorage(kv.Key, kv.Value));
			}
		}
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			foreach (KeyValuePair<int, ItemStorage> kv in itemStorages)
			{
				// Item entries are placed as the ItemStorage objects themselves, keyed by the id's
				// text form.
				json[kv.Key.ToString()] = kv.Value;
			}
			json[USING_TOY_KEY] = usingToyId;
			return json;
		}
		
		public override void FromJsonObject(object obj)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)obj;
			// Clearing first means the loaded data replaces the starting items and does not merge
			// with them.
			itemStorages.Clear();
			
			foreach (KeyValuePair<string, object> kv in json)
			{
				if (kv.Key == USING_TOY_KEY)
				{
					usingToyId = JsonUtils.TryGet<int>(json, USING_TOY_KEY, usingToyId);
				}
				else{
					// Every key other than the toy key must be a numeric id; int.Parse throws
					// FormatException on anything else.
					int id = int.Parse(kv.Key);
					ItemStorage s = new ItemStorage();
					s.FromJsonObject(kv.Value);
					itemStorages.Add(id, s);
				}
			}
		}
		
		public void SetUsingToyId(int id)
		{
			usingToyId = id;
		}
		
		public int GetUsingToyId()
		{
			return usingToyId;
		}
		
		public void SetItemCount(int itemId, int count)
		{
			if (itemStorages.ContainsKey(itemId))
			{
				itemStorages[itemId].itemCount = count;
			}
			else
			{
				ItemStorage storage = new ItemStorage();
				storage.itemId = itemId;
				storage.itemCount = count;
				itemStorages.Add(itemId, storage);
			}
		}
		
		public void IncItemCount(int itemId, int count)
		{
			int currentCount = GetItemCount(itemId);
			// Goes through GetItemCount, so an unknown item starts from 0, e.g. adding 3 to a new
			// id stores 3.
			SetItemCount(itemId, currentCount+count);
		}

		public int GetItemCount(int itemId)
		{
			// Reading has a side effect: a missing id gets a zero-count entry that is then saved
			// too.
			if (!itemStorages.ContainsKey(itemId))
			{
				ItemStorage storage = new ItemStorage();
				storage.itemId = itemId;
				storage.itemCount = 0;
				itemStorages.Add(itemId, storage);
			}
			return itemStorages[itemId].itemCount;
		}
		
		public List<ItemConfigs.ItemConfig> GetOwnItemConfigs()
		{
			// Returns every toy config from ItemConfigs, not a filtered list; the loop only makes
			// sure each one has an entry, at 0 if it was missing.
			List<ItemConfigs.ItemConfig> configs = ItemConfigs.Instance.GetToyItemConfigs();
			foreach (ItemConfigs.ItemConfig c in configs)
			{
				if (!itemStorages.ContainsKey(c.Id))
				{
					SetItemCount(c.Id, 0);
				}
			}
			return configs;
		}
	}
}
