/*
 * Shared base for result screens. Closing pops this panel and then the one beneath it, and
 * restarting pops and sends a start-game event. GoToLevelPrepare opens a story level's game panel
 * in a play mode chosen from its config.
 */
using ZenmeRa.GUI;
using ZenmeRa.Event;
using UnityEngine;
using ZenmeRa.Resource;
using Zenmera.PopStars.Network;

namespace Zenmera.PopStars
{
	public class ResultViewControllerBase : MonoBehaviour
	{
		public virtual void Start()
		{
			HttpHelper.UpdateInfo(null, null);
		}

		public virtual void OnClickCloseButton()
		{
			ViewManager.Instance.PopPanel(true, () =>
			{
				ViewManager.Instance.PopPanel(false, null);
			});
		}

		public void OnKeyEsc()
		{
			OnClickCloseButton();
		}

		public virtual void OnClickRestartButton()
		{
			ViewManager.Instance.PopPanel(true, ()=>{
				EventManager.Instance.SendEvent(new StartGameEvent(AccountManager.Instance.UsingToyId, true, 0.1f));		
			});
		}

		public static void GoToLevelPrepare(int levelId)
		{
			// Only unplayed levels with ids of 1000 or more ask for confirmation. With a cost of 3
			// and 2 remaining stars, confirming shows the not-enough toast and nothing opens.
			if (AccountManager.Instance.GetStoryLevelHasPlay(levelId) == false)
			{
				if(levelId >= 1000)
				{
					CommonUI.ShowConfirmCancelDialog(R.StringRes.text_costStarsTitle, StringUtils.ReplaceToken(R.StringRes.text_costStarsNum, "[FFFF00]" + StoryLevelConfigs.Instance.GetCostStar(levelId).ToString() + "[-]"), () =>
					{
						if (AccountManager.Instance.RemainStars >= StoryLevelConfigs.Instance.GetCostStar(levelId))
						{
							SetPlayMode(levelId);
						}
						else
						{
							CommonUI.ShowToast(R.StringRes.text_starsNotEnough);
						}
					}, () =>
					{
					});
				}
				else
				{
					SetPlayMode(levelId);
				}
			}
			else
			{
				SetPlayMode(levelId);
			}
		}

		private static void SetPlayMode(int levelId)
		{
			PlayMode mode = PlayMode.Infinite;
			// A step limit takes precedence over a time limit, and a level with neither plays in
			// Infinite mode.
			if (StoryLevelConfigs.Instance.HasStepLimit(levelId))
			{
				mode = PlayMode.StoryStepLimited;
			}
			else if (StoryLevelConfigs.Instance.HasTimeLimit(levelId))
			{
				mode = PlayMode.TimeLimited;
			}

			var meta = ViewManagerBase.BuildParams("play_mode", mode);
			ViewManager.Instance.PushPanel(R.Panel.game_panel, false, meta, null);
		}
	}
}
