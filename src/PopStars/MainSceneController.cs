using System.Xml;
using UnityEngine;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	/// <summary>
	/// Boot of the Main scene, on its "_Controller" object: loads the data tables, starts the
	/// panel stack, shows the main menu under its UIRoot and starts the background music from the
	/// saved setting. The saved account is read on first use of AccountManager.Instance.
	/// </summary>
	public class MainSceneController : MonoBehaviour
	{
		void Awake()
		{
			// The starting inventory must be there before a new account is created.
			InitiateConfigs.Instance.Load(LoadConfig("initiate_configs"));
			ItemConfigs.Instance.Load(LoadConfig("item_configs"));
			StoreConfigs.Instance.Load(LoadConfig("store_configs"));
			ClassicLevelConfigs.Instance.Load(LoadConfig("classic_level_configs"));
			StepLimitLevelConfigs.Instance.Load(LoadConfig("step_limit_level_configs"));
			ParamsConfigs.Instance.Load(LoadConfig("params_configs"));
			GuideConfigs.Instance.Load(LoadConfig("guide_configs"));
			DailyRewardConfigs.Instance.Load(LoadConfig("daily_reward_configs"));
			StoryLevelConfigs.Instance.Load(LoadConfig("story_level_configs"));

			gameObject.AddComponent<ViewManager>().Initiate(R.Scene.Main);
			Instantiate(Resources.Load("main_menu"));

			SoundManager.SharedInstance.SoundEnable = AccountManager.Instance.SoundEnable;
			SoundManager.SharedInstance.BkMusicEnabled = AccountManager.Instance.MusicEnable;
			SoundManager.SharedInstance.PlayBkMusic(R.Audio.music01);

			// The first start of a day counts into the login streak and shows the reward calendar.
			if (AccountManager.Instance.LoginToday())
			{
				int days = AccountManager.Instance.ContinuouslyDay;
				ViewManager.Instance.PushPanel(R.Panel.daily_reward_panel, false, ViewManager.BuildParams(ParamConstants.ContinueDays, days, ParamConstants.ContinueLogin, days > 1), null);
			}
		}

		// The preference setters do not save by themselves; the account is written when the
		// application is sent to the background or quits.
		void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				AccountManager.Instance.Save();
			}
		}

		void OnApplicationQuit()
		{
			AccountManager.Instance.Save();
		}

		private static XmlNodeList LoadConfig(string name)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Resources.Load<TextAsset>("config/" + name).text);
			return doc.DocumentElement.ChildNodes;
		}
	}
}
