/*
 * Keeps one player's saved progress and settings as six sub-storages: classic level, items, story
 * levels, preferences, account and daily reward. Its properties and methods mostly pass straight
 * through to one of them. Some setters call Save right after the change and others only change
 * memory, so those values wait for a later Save. ToJsonObject and FromJsonObject map each
 * sub-storage to a fixed key, and reading back replaces only the sub-storages whose keys are
 * present.
 */
using System.Collections.Generic;
using Zenmera.Framework;
using UnityEngine;

namespace Zenmera.PopStars
{
	public class AccountLocalStorage : LocalStorageBase<AccountLocalStorage>
	{
		/// <summary>
		/// These key names are shared by ToJsonObject and FromJsonObject, so renaming one makes
		/// data saved under the old key go unread.
		/// </summary>
		const string ClassicStorageMemberName = "classic_storage";
		const string ItemStoragesMemberName = "items";
		const string StoryLevelStoragesMemberName = "story_levels";
		const string PreferenceStorageMemberName = "preference";
		const string UserAccountStorageMemberName = "account";
		const string DailyRewardStorageMemberName = "daily_reward";

		/// <summary>
		/// Diamonds and Life have no storage of their own; they are ordinary item counts under
		/// these ids, so GetItemCount(DiamondsItemId) and Diamonds read the same value.
		/// </summary>
		const int DiamondsItemId = 10010;
		const int LifeItemId = 10011;

		/// <summary>
		/// Each sub-storage starts as a new default instance, so a fresh account, or a file missing
		/// a key, reads defaults rather than null.
		/// </summary>
		ClassicLevelStorage classicStorage = new ClassicLevelStorage();
		ItemStorages itemStorages = new ItemStorages();
		StoryLevelStorages storyLevelStorages = new StoryLevelStorages();
		PreferenceStorage preferenceStorage = new PreferenceStorage();
		UserAccountStorage userAccountStorage = new UserAccountStorage();
		DailyRewardStorage dailyRewardStorage = new DailyRewardStorage();

		/// <summary>
		/// The base class is given the name that this account's data is saved under.
		/// </summary>
		public AccountLocalStorage()
			: base("account.data")
		{
		}

		#region Story Levels

		public StoryLevelStorages StoryLevelStorages
		{
			get
			{
				return storyLevelStorages;
			}
		}

		#endregion

		#region Items

		public int Diamonds
		{
			get
			{
				return GetItemCount(DiamondsItemId);
			}

			set
			{
				SetItemCount(DiamondsItemId, value);
				Save();
			}
		}

		public int Life
		{
			get
			{
				return GetItemCount(LifeItemId);
			}

			set
			{
				SetItemCount(LifeItemId, value);
				Save();
			}
		}

		#endregion

		#region User Account

		public int UserAccount
		{
			get
			{
				return userAccountStorage.UserId;
			}

			set
			{
				userAccountStorage.UserId = value;
				Save();
			}
		}

		public string FacebookUserId
		{
			get
			{
				return userAccountStorage.FacebookId;
			}

			set
			{
				userAccountStorage.FacebookId = value;
				Save();
			}
		}

		public string FacebookUserName
		{
			get
			{
				return userAccountStorage.UserName;
			}

			set
			{
				userAccountStorage.UserName = value;
				Save();
			}
		}

		#endregion

		#region storyLevels
		public int GetLastStoryLevelId()
		{
			return storyLevelStorages.GetStoryLastLevelId();
		}

		/// <summary>
		/// Unlike SetStoryLevelStars, this does not call Save, so the last level id is only in
		/// memory until some later Save.
		/// </summary>
		public void SetLastStoryLevelId(int Id)
		{
			storyLevelStorages.SetStoryLastLevelId(Id);
		}

		public int GetStoryLevelStars(int levelId)
		{
			return storyLevelStorages.GetStoryLevelStars(levelId);
		}

		public void SetStoryLevelStars(int levelId, int stars)
		{
			storyLevelStorages.SetStoryLevelStars(levelId, stars);
			Save();
		}

		public void SetStoryLevelHasPlay(int levelId)
		{
			storyLevelStorages.SetStoryLevelHasPlay(levelId);
		}

		public bool GetStoryLevelHasPlay(int levelId)
		{
			return storyLevelStorages.GetStoryLevelHasPlay(levelId);
		}
		#endregion

		#region classicLevel
		public int CurrentClassicLevel
		{
			get
			{
				return classicStorage.CurrentLevelId;
			}

			set
			{
				classicStorage.CurrentLevelId = value;
				Save();
			}
		}

		/// <summary>
		/// The setter does not call Save, unlike CurrentClassicLevel and CurrentClassicMatrix, so a
		/// score change needs a later Save to persist.
		/// </summary>
		public int CurrentClassicScore
		{
			get
			{
				return classicStorage.CurrentScore;
			}

			set
			{
				classicStorage.CurrentScore = value;
			}
		}

		/// <summary>
		/// The getter returns the stored list itself, so editing it in place changes the storage
		/// without calling Save; assigning through the setter saves.
		/// </summary>
		public List<List<int>> CurrentClassicMatrix
		{
			get
			{
				return classicStorage.CurrentMatrix;
			}

			set
			{
				classicStorage.CurrentMatrix = value;
				Save();
			}
		}

		#endregion

		#region FreeMode
		/// <summary>
		/// The preference and daily reward setters below do not call Save either; a caller that
		/// needs them kept must trigger a save, for example through a setter that does.
		/// </summary>
		public bool MusicOn
		{
			get
			{
				return preferenceStorage.musicOn;
			}

			set
			{
				preferenceStorage.musicOn = value;
			}
		}

		public bool SoundOn
		{
			get
			{
				return preferenceStorage.soundOn;
			}

			set
			{
				preferenceStorage.soundOn = value;
			}
		}

		public bool FirstStoryClip
		{
			get
			{
				return preferenceStorage.firstStoryClip;
			}

			set
			{
				preferenceStorage.firstStoryClip = value;
			}
		}

		#endregion

		#region dailyReward
		public int ContinuouslyDay
		{
			get
			{
				return dailyRewardStorage.continuouslyDay;
			}

			set
			{
				dailyRewardStorage.continuouslyDay = value;
			}
		}

		public int LastLoginDay
		{
			get
			{
				return dailyRewardStorage.lastLoginDay;
			}

			set
			{
				dailyRewardStorage.lastLoginDay = value;
			}
		}

		public int BestScore
		{
			get{
				return classicStorage.MaxScore;
			}
			set
			{
				classicStorage.MaxScore = value;
				Save();
			}
		}

		#endregion




		/// <summary>
		/// The retry count changes only in memory here and is saved along with the classic storage
		/// on the next Save.
		/// </summary>
		public void IncRetryCount()
		{
			classicStorage.RetryCount++;
		}

		public int GetRetryCount()
		{
			return classicStorage.RetryCount;
		}

		#region items
		public void SetUsingToyId(int toyItemId)
		{
			itemStorages.SetUsingToyId(toyItemId);
		}

		public int GetUsingToyId()
		{
			return itemStorages.GetUsingToyId();
		}

		/// <summary>
		/// IncItemCount and SetItemCount do not call Save, while the Diamonds and Life setters,
		/// which use SetItemCount, do.
		/// </summary>
		public void IncItemCount(int itemId, int inc)
		{
			itemStorages.IncItemCount(itemId, inc);
		}

		public void SetItemCount(int itemId, int count)
		{
			itemStorages.SetItemCount(itemId, count);
		}

		public int GetItemCount(int itemId)
		{
			return itemStorages.GetItemCount(itemId);
		}

		public List<ItemConfigs.ItemConfig> GetOwnItemConfigs()
		{
			return itemStorages.GetOwnItemConfigs();
		}
		#endregion



		public void ResetGameMode(PlayMode mode)
		{
			classicStorage.Reset();
		}

		public void OpenNextGame(PlayMode currentMode)
		{
			classicStorage.OpenNextGame(currentMode);
		}





		/// <summary>
		/// Puts the sub-storage objects themselves into the dictionary, under the same keys that
		/// FromJsonObject looks for.
		/// </summary>
		public override object ToJsonObject()
		{
			Dictionary<string, object> jsonObject = new Dictionary<string, object>();
			jsonObject[ClassicStorageMemberName] = classicStorage;
			jsonObject[ItemStoragesMemberName] = itemStorages;
			jsonObject[StoryLevelStoragesMemberName] = storyLevelStorages;
			jsonObject[PreferenceStorageMemberName] = preferenceStorage;
			jsonObject[UserAccountStorageMemberName] = userAccountStorage;
			jsonObject[DailyRewardStorageMemberName] = dailyRewardStorage;
			return jsonObject;
		}

		public override void FromJsonObject(object jsonObject)
		{
			// The cast throws if the loaded data is not a string-keyed dictionary.
			var members = (Dictionary<string, object>)jsonObject;

			// A missing key leaves that sub-storage as it was. A present key gets a fresh instance
			// before FromJsonObject fills it, so fields absent from the file fall back to defaults
			// rather than keeping old values.
			if (members.ContainsKey(ClassicStorageMemberName))
			{
				classicStorage = new ClassicLevelStorage();
				classicStorage.FromJsonObject(members[ClassicStorageMemberName]);
			}
			if (members.ContainsKey(ItemStoragesMemberName))
			{
				itemStorages = new ItemStorages();
				itemStorages.FromJsonObject(members[ItemStoragesMemberName]);
			}
			if (members.ContainsKey(StoryLevelStoragesMemberName))
			{
				storyLevelStorages = new StoryLevelStorages();
				storyLevelStorages.FromJsonObject(members[StoryLevelStoragesMemberName]);
			}
			if (members.ContainsKey(PreferenceStorageMemberName))
			{
				preferenceStorage = new PreferenceStorage();
				preferenceStorage.FromJsonObject(members[PreferenceStorageMemberName]);
			}
			if (members.ContainsKey(UserAccountStorageMemberName))
			{
				userAccountStorage = new UserAccountStorage();
				userAccountStorage.FromJsonObject(members[UserAccountStorageMemberName]);
			}
			if (members.ContainsKey(DailyRewardStorageMemberName))
			{
				dailyRewardStorage = new DailyRewardStorage();
				dailyRewardStorage.FromJsonObject(members[DailyRewardStorageMemberName]);
			}
		}

        /// <summary>
        /// Replaces every sub-storage with a default instance but does not call Save, so the stored
        /// data stays as it was until the next Save.
        /// </summary>
        public void Reset()
		{
			classicStorage = new ClassicLevelStorage();
			itemStorages = new ItemStorages();
			storyLevelStorages = new StoryLevelStorages();
			preferenceStorage = new PreferenceStorage();
			userAccountStorage = new UserAccountStorage();
			dailyRewardStorage = new DailyRewardStorage();
		}
    }
}
