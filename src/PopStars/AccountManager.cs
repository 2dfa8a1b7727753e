/*
 * Keeps one process-wide account object that the rest of the game reads and writes for lives,
 * diamonds, items, sound settings, story progress and the saved classic game. Almost every member
 * passes straight through to an AccountLocalStorage instance, which holds the data. The account
 * adds a few rules on top: story progress only moves forward, the daily login streak and its
 * reward, the retry price, and an in-memory level/score cache for play modes that storage does not
 * hold. Changes reach disk through Save, which LoginToday and Reset call themselves.
 */
using System;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class AccountManager
	{
		/// <summary>
		/// Per-mode level and score held in memory; only the Classic entry is mirrored into
		/// localStore by the setters below.
		/// </summary>
		public class LevelCache
		{
			public int currentLevel;
			public int currentScore;
		}
		
		private AccountLocalStorage localStore = new AccountLocalStorage();
		/// <summary>
		/// Filled with Classic by the constructor; any other mode gets an entry the first time
		/// SetCurrentLevel or SetCurrentScore is called for it.
		/// </summary>
		private Dictionary<PlayMode, LevelCache> levelCacheDict = new Dictionary<PlayMode, LevelCache>();
		/// <summary>
		/// Lives only in this object; nothing here writes it to localStore.
		/// </summary>
		private int selectedStoryLevelId;
		
		/// <summary>
		/// Private, so Instance is the only way to get an account; it copies the stored classic
		/// level and score into the cache.
		/// </summary>
		private AccountManager()
		{
			// init cache
			LevelCache cache = new LevelCache();
			cache.currentLevel = localStore.CurrentClassicLevel;
			cache.currentScore = localStore.CurrentClassicScore;
			levelCacheDict.Add(PlayMode.Classic, cache);
		}
		
		#region Instance
		private static AccountManager instance = null;
		public static AccountManager Instance {
			get {
				// Created on first access, so localStore is loaded the first time any caller
				// touches Instance.
				if (instance == null)
					instance = new AccountManager();
				return instance;
			}
		}
		#endregion // Instance
		
		public int RemainStars {
			get { return localStore.Life; }
			set { localStore.Life = value; }
		}
		public int BestScore {
			get { return localStore.BestScore; }
			set { localStore.BestScore = value; }
		}
		public int SelectedStoryLevelId {
			get { return selectedStoryLevelId; }
			set { selectedStoryLevelId = value; }
		}
		public StoryLevelStorages StoryLevelStorages {
			get { return localStore.StoryLevelStorages; }
		}
		public int CurrentStoryLevelId {
			get { return localStore.GetLastStoryLevelId(); }
			// Accepts a level only if StoryLevelConfigs knows it and it comes later in the story
			// order than the stored last level, so replaying an earlier level never moves progress
			// back.
			set { 
				int levelId = value;
				StoryLevelConfigs.StoryLevelConfig c = StoryLevelConfigs.Instance.GetStoryLevelConfig(levelId);
				if (c != null)
				{
					int serial = StoryLevelConfigs.Instance.GetSerial(levelId);
					int lastSerial = StoryLevelConfigs.Instance.GetSerial(localStore.GetLastStoryLevelId());
					// Compares serial positions, not raw ids: if the stored level has serial 4, a
					// level with serial 3 is ignored and one with serial 5 is stored.
					if (serial > lastSerial)
					{
						localStore.SetLastStoryLevelId(levelId);
					}
				}
			}
		}
		public int UsingToyId {
			get { return localStore.GetUsingToyId(); }
			set { 
				localStore.SetUsingToyId(value);
			}
		}
		public int Diamond {
			get { return localStore.Diamonds; }
			set { localStore.Diamonds = value; }
		}
		public bool MusicEnable {
			get { return localStore.MusicOn; }
			set { localStore.MusicOn = value; }
		}
		public bool SoundEnable {
			get { return localStore.SoundOn; }
			set { localStore.SoundOn = value; }
		}
		public bool ShowStoryClip {
			get { return localStore.FirstStoryClip; }
			set { localStore.FirstStoryClip = value; }
		}
		public string FacebookId {
			get { return localStore.FacebookUserId; }
			set { localStore.FacebookUserId = value; }
		}
		public int AccountId {
			get { return localStore.UserAccount; }
			set { localStore.UserAccount = value; }
		}
		public bool PositionLoaded {
			// An AccountId of -1 means no account id has been assigned yet.
			get { return AccountId != -1; }
		}
		public string CustomDataString {
			get { return AccountId.ToString(); }
		}
		public int ContinuouslyDay {
			get { return localStore.ContinuouslyDay; }
		}
		
		/// <summary>
		/// Counts today's start into the login streak: the day after the last login continues it,
		/// a longer gap starts it again. The streak day's reward goes to the items and the account
		/// is saved. False when today was counted already.
		/// </summary>
		public bool LoginToday()
		{
			// Whole days from DateTime.MinValue to the local time now, giving one integer per
			// calendar day that can be compared with the stored day.
			int today = (DateTime.Now - DateTime.MinValue).Days;
			if (localStore.LastLoginDay == today)
				return false;
			// A last login of exactly yesterday extends the streak, e.g. 4 becomes 5; any older
			// day, including the first login ever, restarts it at 1.
			localStore.ContinuouslyDay = localStore.LastLoginDay == today - 1 ? localStore.ContinuouslyDay + 1 : 1;
			localStore.LastLoginDay = today;
			// Maps the streak onto reward days 1 to 7 and then repeats: streak 7 gives day 7,
			// streak 8 gives (7 % 7) + 1 = 1, streak 15 gives 1 again.
			int day = (localStore.ContinuouslyDay - 1) % 7 + 1;
			IncItemCount(DailyRewardConfigs.Instance.GetDailyRewardId(day), DailyRewardConfigs.Instance.GetDailyRewardNum(day));
			Save();
			return true;
		}
		
		// For Story Mode
		public int GetStoryLevelStars(int levelId)
		{
			return localStore.GetStoryLevelStars(levelId);
		}
		
		public void SetStoryLevelStars(int levelId, int stars)
		{
			localStore.SetStoryLevelStars(levelId, stars);
		}
		
		public void SetStoryLevelHasPlay(int levelId)
		{
			localStore.SetStoryLevelHasPlay(levelId);
		}
		
		public bool GetStoryLevelHasPlay(int levelId)
		{
			return localStore.GetStoryLevelHasPlay(levelId);
		}
		
		// For Classic Mode
		public int GetCurrentLevel(PlayMode mode)
		{
			// Classic is read from localStore rather than the cache, so it reflects anything
			// written to storage directly, such as by ResetClassicGame or OpenNextClassicGame.
			switch (mode)
			{
			case PlayMode.Classic:
				return localStore.CurrentClassicLevel;
			default:
				// Modes never set fall through to level 1.
				if (levelCacheDict.ContainsKey(mode)) return levelCacheDict[mode].currentLevel;
				break;
			}
			return 1;
		}
		
		public void SetCurrentLevel(PlayMode mode, int level)
		{
			if (!levelCacheDict.ContainsKey(mode))
			{
				LevelCache cache = new LevelCache();
				levelCacheDict.Add(mode, cache);
			}
			
			// The cache entry is always updated; only the Classic case below also writes to
			// localStore.
			levelCacheDict[mode].currentLevel = level;
			
			switch (mode)
			{
			case PlayMode.Classic:
				localStore.CurrentClassicLevel = level;
				break;
			}
		}
		
		public int GetCurrentScore(PlayMode mode)
		{
			switch (mode)
			{
			case PlayMode.Classic:
				return localStore.CurrentClassicScore;
			default:
				if (levelCacheDict.ContainsKey(mode)) return levelCacheDict[mode].currentScore;
                break;

			}
			// Modes never set fall through to score 0.
			return 0;
		}
		
		public void SetCurrentScore(PlayMode mode, int score)
		{
			if (!levelCacheDict.ContainsKey(mode))
			{
				LevelCache cache = new LevelCache();
				levelCacheDict.Add(mode, cache);
			}
			
			levelCacheDict[mode].currentScore = score;
			
			switch (mode)
			{
			case PlayMode.Classic:
				localStore.CurrentClassicScore = score;
				break;
			}
		}
		
		public bool HasPreviousGame()
		{
			// Any sign of progress counts as a saved game: a level past 1, a score above 0, or a
			// non-empty board.
			return (GetCurrentLevel(PlayMode.Classic) > 1 || GetCurrentScore(PlayMode.Classic) > 0 || CurrentClassicMatrix().Count > 0);
		}
		
		public void ResetClassicGame()
		{
			localStore.ResetGameMode(PlayMode.Classic);
		}
		
		public void OpenNextClassicGame()
		{
			localStore.OpenNextGame(PlayMode.Classic);
		}
		
		public void SaveClassicMatrix(List<List<int>> matrix)
		{
			localStore.CurrentClassicMatrix = matrix;
		}
		
		public List<List<int>> CurrentClassicMatrix()
		{
			return localStore.CurrentClassicMatrix;
		}
		
		public void IncRetryCount()
		{
			localStore.IncRetryCount();
		}
		
		public int GetRetryCount()
		{
			return localStore.GetRetryCount();
		}
		
		public int GetRetryDiamond()
		{
			int retryCount = GetRetryCount();
			// Doubles with each retry up to a cap of 32: 0 retries cost 1, 3 cost 8, 5 or 6 cost
			// 32.
			return Math.Min(32, (int)Math.Pow(2, retryCount));
		}
		
		public void IncItemCount(int id, int count)
		{
			localStore.IncItemCount(id, count);
		}
		
		public void SetItemCount(int id, int count)
		{
			localStore.SetItemCount(id, count);
		}
		
		public void DecItemCount(int id, int count)
		{
			// Uses the same increment path with the count negated, e.g. DecItemCount(id, 2) adds
			// -2.
			IncItemCount(id, -count);
		}
		
		public int GetItemCount(int id)
		{
			return localStore.GetItemCount(id);
		}
		
		public List<ItemConfigs.ItemConfig> GetOwnToyConfigs()
		{
			List<ItemConfigs.ItemConfig> configs = localStore.GetOwnItemConfigs();
			List<ItemConfigs.ItemConfig> toyConfigs = new List<ItemConfigs.ItemConfig>();
			foreach (ItemConfigs.ItemConfig c in configs)
			{
				// Keeps only Effect-type items from the list that storage returns.
				if (ItemConfigs.Instance.GetItemType(c.Id) == ItemConfigs.ItemType.Effect)
				{
					toyConfigs.Add(c);
				}
			}
			return toyConfigs;
		}
		
		public void Save()
		{
			localStore.Save();
		}
		
		public void Reset()
		{
			// Saves right after resetting, so the cleared state replaces what is on disk.
			localStore.Reset();
			localStore.Save();
		}
	}
}
