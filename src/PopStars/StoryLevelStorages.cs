/*
 * Records, for each story level, its star count and whether it has been played, plus the id of the
 * furthest level reached. There are two saved forms. The JSON form keys each level by its id as
 * text and puts the last level id under its own key. The flat int-list form stores (id, stars,
 * played) triples. The getters create a default entry for an unknown level, so reading also adds
 * to what is saved.
 */
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class StoryLevelStorages : JsonSerializable
	{
		private const string STORAGES_KEY = "storages";
		private const string LAST_LEVEL_ID_KEY = "last_level_id";

		public class StoryLevelStorage : JsonSerializable
		{
			private const string ID_KEY = "level_id";
			private const string STAR_KEY = "star_count";
			private const string HAS_PLAY_KEY = "has_play";
			
			public int levelId;
			public int starCount;
			public bool hasPlay;
			
			public StoryLevelStorage()
			{
			}
			
			public override object ToJsonObject()
			{
				Dictionary<string, object> json = new Dictionary<string, object>();
				json[ID_KEY] = levelId;
				json[STAR_KEY] = starCount;
				json[HAS_PLAY_KEY] = hasPlay;
				return json;
			}
			
			public override void FromJsonObject(object obj)
			{
				Dictionary<string, object> json = (Dictionary<string, object>)obj;
				levelId = JsonUtils.TryGet<int>(json, ID_KEY);
				starCount = JsonUtils.TryGet<int>(json, STAR_KEY);
				hasPlay = JsonUtils.TryGet<bool>(json, HAS_PLAY_KEY);
			}
		}
		
		/// <summary>
		/// Set without checks; AccountManager only calls the setter when the new level comes later
		/// in the story order.
		/// </summary>
		private int lastlevelId;
		private Dictionary<int, StoryLevelStorage> storage = new Dictionary<int, StoryLevelStorage>();
		
		public StoryLevelStorages(){}
		
		public void SetStoryLastLevelId(int levelId)
		{
			lastlevelId = levelId;
		}
		
		public int GetStoryLastLevelId()
		{
			return lastlevelId;
		}
		
		public void SetStoryLevelHasPlay(int levelId)
		{
			if (storage.ContainsKey(levelId))
			{
				storage[levelId].hasPlay = true;
			}
			else
			{
				var s = new StoryLevelStorage();
				s.levelId = levelId;
				s.starCount = 0;
				s.hasPlay = true;
				storage.Add(levelId, s);
			}
		}
		
		public bool GetStoryLevelHasPlay(int levelId)
		{
			// Asking about an unknown level adds an unplayed, zero-star entry and returns false.
			if (!storage.ContainsKey(levelId))
			{
				var s = new StoryLevelStorage();
				s.levelId = levelId;
				s.starCount = 0;
				s.hasPlay = false;
				storage.Add(levelId, s);
			}
			return storage[levelId].hasPlay;
		}
		
		public void SetStoryLevelStars(int levelId, int stars)
		{
			if (storage.ContainsKey(levelId))
			{
				// Setting stars also marks the level as played. The new value replaces the old one
				// even if it is lower.
				storage[levelId].hasPlay = true;
				storage[levelId].starCount = stars;
			}
			else
			{
				var s = new StoryLevelStorage();
				s.levelId = levelId;
				s.starCount = stars;
				s.hasPlay = true;
				storage.Add(levelId, s);
			}
		}
		
		public int GetStoryLevelStars(int levelId)
		{
			if (!storage.ContainsKey(levelId))
			{
				StoryLevelStorage s = new StoryLevelStorage();
				s.levelId = levelId;
				s.starCount = 0;
				s.hasPlay = false;
				storage.Add(levelId, s);
			}
			return storage[levelId].starCount;
		}
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			foreach (KeyValuePair<int, StoryLevelStorage> kv in storage)
			{
				json[kv.Key.ToString()] = kv.Value;
			}
			json[LAST_LEVEL_ID_KEY] = lastlevelId;
			return json;
		}

		public override void FromJsonObject(object obj)
		{
			Dictionary<string, object> json = (Dictionary<string, object>)obj;
			// Clears first so that only saved levels remain; every key except the last-level key
			// must parse as an int id.
			storage.Clear();
			
			foreach (KeyValuePair<string, object> kv in json)
			{
				if (kv.Key == LAST_LEVEL_ID_KEY)
				{
					lastlevelId = JsonUtils.TryGet<int>(json, LAST_LEVEL_ID_KEY, lastlevelId);
				}
				else
				{
					int id = int.Parse(kv.Key);
					StoryLevelStorage s = new StoryLevelStorage();
					s.FromJsonObject(kv.Value);
					storage.Add(id, s);
				}
			}
		}
		
		/// <summary>
		/// Expects a length that is a multiple of three and unique ids, e.g. [5, 3, 1, 6, 0, 0]
		/// gives level 5 with 3 stars played and level 6 unplayed; lastlevelId is left as it was.
		/// </summary>
		public void FromArray(List<int> bytes)
		{
			storage.Clear();
			for (int i = 0; i < bytes.Count; i += 3)
			{
				StoryLevelStorage s = new StoryLevelStorage();
				
				int id = bytes[i];
				int stars = bytes[i+1];
				// Only 1 counts as played; any other value reads as not played.
				bool hasPlay = bytes[i+2] == 1;
				
				s.levelId = id;
				s.starCount = stars;
				s.hasPlay = hasPlay;
				storage.Add(id, s);
			}
		}
		
		public List<int> ToArray()
		{
			List<int> bytes = new List<int>();
			// Writes the triples in the dictionary's enumeration order, which FromArray can read
			// back.
			foreach (KeyValuePair<int, StoryLevelStorage> kv in storage)
			{
				bytes.Add(kv.Value.levelId);
				bytes.Add(kv.Value.starCount);
				bytes.Add(kv.Value.hasPlay ? 1 : 0);
			}
			return bytes;
		}
	}
}
