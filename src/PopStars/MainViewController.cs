/*
 * Runs the main menu. It shows the diamond count and hides the Facebook button once an id is
 * stored, and repeats both on each refresh callback from the base class. It opens the game, story,
 * store, toy box and user panels. Normal mode can continue or reset a saved classic game; step
 * mode opens the game panel directly. The settings popup is driven by one UIPlayTween whose
 * tweenGroup picks which tweens play and also records the state, 1 for open and 0 for closed.
 */
using System.Collections;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using LitJson;
using Zenmera.PopStars.Network;

namespace Zenmera.PopStars
{
	public class MainViewController : RefreshableBehaviour
	{
		public UILabel DiamondCount;
		public GameObject SettingObj;
		public GameObject SettingBg;
		public GameObject SoundSetting;
		public GameObject MusicSetting;
		public GameObject FacebookButton;
		public GameObject ChangeLanguageButton;
		
		protected override void OnRefreshUI (ZenmeRa.Event.CamelEvent e)
		{
			DiamondCount.text = AccountManager.Instance.Diamond.ToString();
			FacebookButton.SetActive(string.IsNullOrEmpty(AccountManager.Instance.FacebookId));
		}
		
		public override void Awake()
		{
			// On screens beyond the design resolution, the parent UIRoot switches to constrained
			// scaling that fits height to 960. The direct parent must carry a UIRoot, or the
			// assignments throw.
			base.Awake();
			if(DeviceUtil.IsBeyondDesignResolution())
			{
				UIRoot root = gameObject.transform.parent.gameObject.GetComponent<UIRoot>();
				root.scalingStyle = UIRoot.Scaling.Constrained;
				root.fitHeight = true;
				root.fitWidth = false;
				root.manualHeight  = 960;
			}
		}
		
		void Start ()
		{
			ChangeLanguageButton.SetActive(false);
			DiamondCount.text = AccountManager.Instance.Diamond.ToString();
			// Reapplies the stored sound flags so the off markers match them; these calls also
			// write the flags back to AccountManager.
			SwitchMusicEnable(SoundManager.SharedInstance.BkMusicEnabled);
			SwitchSoundEnable(SoundManager.SharedInstance.SoundEnable);
			FacebookButton.SetActive(string.IsNullOrEmpty(AccountManager.Instance.FacebookId));
		}
		
		public void OnClickStoryButton()
		{
			ResetSettingButton();
			ViewManager.Instance.PushPanel(R.Panel.story_tasks_panel, false, null, null);
			// Invoke finds PlayStoryClip by name after 0.1 seconds, so renaming that method breaks
			// this without any compile error.
			Invoke("PlayStoryClip", 0.1f);
		}
	
		void PlayStoryClip()
		{
			// The flag is cleared after the push, so the story panel appears only once until
			// something sets ShowStoryClip again.
			if(AccountManager.Instance.ShowStoryClip)
			{
				ViewManager.Instance.PushPanel(R.Panel.story_panel, false, null, null);
				AccountManager.Instance.ShowStoryClip = false;
			}
		}
		
		public void OnClickNormalModeButton()
		{
			ResetSettingButton();
			// With a saved classic game, the first dialog callback resumes it and the second
			// resets it first; both then open the game panel in classic mode.
			if(AccountManager.Instance.HasPreviousGame())
			{
				int level = AccountManager.Instance.GetCurrentLevel(PlayMode.Classic);
				string title = R.StringRes.text_continue;
				string message = StringUtils.ReplaceToken(R.StringRes.text_continue_level, new string[]{level.ToString()});
				
				CommonUI.ShowClassicConfirmCancelDialog(title, message, delegate() {
					Hashtable options = ViewManager.BuildParams(ParamConstants.PlayMode, PlayMode.Classic);
					ViewManager.Instance.PushPanel(R.Panel.game_panel, false, options, null);
				}, 
				delegate() {
					AccountManager.Instance.ResetClassicGame();
					Hashtable options = ViewManager.BuildParams(ParamConstants.PlayMode, PlayMode.Classic);
					ViewManager.Instance.PushPanel(R.Panel.game_panel, false, options, null);
				});
			}
			else
			{
				Hashtable options = ViewManager.BuildParams(ParamConstants.PlayMode, PlayMode.Classic);
				ViewManager.Instance.PushPanel(R.Panel.game_panel, false, options, null);
			}
		}
		
		public void OnClickStepModeButton()
		{
			ResetSettingButton();
			Hashtable options = ViewManager.BuildParams(ParamConstants.PlayMode, PlayMode.StepLimited);
			ViewManager.Instance.PushPanel(R.Panel.game_panel, false, options, null);
		}

		/// <summary>
		/// Hides the settings pieces at once without playing a tween and marks the popup closed, so
		/// the next settings click opens it. Every navigation button calls this before leaving.
		/// </summary>
		private void ResetSettingButton()
		{
			UIPlayTween playTween = SettingObj.GetComponent<UIPlayTween>();
			playTween.tweenGroup = 0;
			SettingBg.SetActive(false);
			SoundSetting.SetActive(false);
			MusicSetting.SetActive(false);
		}
		
		public void OnClickSettingButton()
		{
			SwitchMusicEnable(SoundManager.SharedInstance.BkMusicEnabled);
			SwitchSoundEnable(SoundManager.SharedInstance.SoundEnable);
			UIPlayTween tweenPlayer = SettingObj.GetComponent<UIPlayTween>();
			// When open, the tween replays and the pieces are hidden only when it finishes. When
			// closed, the pieces are shown before playing so they are visible during the tween,
			// and group 1 is set when it ends.
			if(tweenPlayer.tweenGroup == 1)
			{
				// Clearing onFinished first stops handlers from earlier clicks from also running
				// when this tween ends.
				tweenPlayer.onFinished.Clear();
				tweenPlayer.Play(true);
				EventDelegate.Add(tweenPlayer.onFinished, delegate() {
					SettingBg.SetActive(false);
					SoundSetting.SetActive(false);
					MusicSetting.SetActive(false);
					tweenPlayer.tweenGroup = 0;
				});
			}
			else
			{
				tweenPlayer.onFinished.Clear();
				SettingBg.SetActive(true);
				SoundSetting.SetActive(true);
				MusicSetting.SetActive(true);
				tweenPlayer.Play(true);
				EventDelegate.Add(tweenPlayer.onFinished, delegate() {
					tweenPlayer.tweenGroup = 1;
				});
			}
		}
		
		public void OnClickBackground()
		{
			// A background tap closes the popup only while it is open, using the same close
			// sequence as the settings button.
			if(SettingBg.activeSelf)
			{
				UIPlayTween tweenPlayer = SettingObj.GetComponent<UIPlayTween>();
				tweenPlayer.onFinished.Clear();
				tweenPlayer.Play(true);
				EventDelegate.Add(tweenPlayer.onFinished, delegate() {
					SettingBg.SetActive(false);
					SoundSetting.SetActive(false);
					MusicSetting.SetActive(false);
					tweenPlayer.tweenGroup = 0;
				});
			}
		}
		
		public void OnClickMusicButton()
		{
			SwitchMusicEnable(!SoundManager.SharedInstance.BkMusicEnabled);
		}

		private void SwitchMusicEnable(bool enable)
		{
			SoundManager.SharedInstance.BkMusicEnabled = enable;
			AccountManager.Instance.MusicEnable = enable;
			// The first child of MusicSetting is an off marker: shown when music is disabled,
			// hidden when enabled.
			if(!enable)
				NGUITools.SetActive(MusicSetting.transform.GetChild(0).gameObject, true);
			else
				NGUITools.SetActive(MusicSetting.transform.GetChild(0).gameObject, false);
		}
		
		public void OnClickSoundButton()
		{
			SwitchSoundEnable(!SoundManager.SharedInstance.SoundEnable);
		}
		
		private void SwitchSoundEnable(bool enable)
		{
			SoundManager.SharedInstance.SoundEnable = enable;
			AccountManager.Instance.SoundEnable = enable;
			// Same rule as music: the first child of SoundSetting is shown only while sound is
			// off.
			if(!enable)
				NGUITools.SetActive(SoundSetting.transform.GetChild(0).gameObject, true);
			else
				NGUITools.SetActive(SoundSetting.transform.GetChild(0).gameObject, false);
		}
		
		public void OnClickChooseToyButton()
		{
			ResetSettingButton();
			ViewManager.Instance.PushPanel(R.Panel.toybox_check_panel, true, null, null);
		}
		
		public void OnClickStoreButton()
		{
			ResetSettingButton();
			ViewManager.Instance.PushPanel(R.Panel.store_panel, true, null, null);
		}
		
		public void OnClickLoginFacebook()
		{
			// An AccountId of -1 means no account exists yet. A user is created first and Facebook
			// login runs in its callback, ignoring the returned data.
			if(AccountManager.Instance.AccountId == -1)
			{
				HttpHelper.CreateUser((data)=>{
					FacebookHelper.Instance.Login();
				});
			}
			else
			{
				FacebookHelper.Instance.Login();
			}
		}
		
		public void OnClickOpenUserInfo()
		{
			// Without a network connection the tap does nothing. Otherwise,
			// AccountManager.PositionLoaded decides which user panel opens.
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				if(!AccountManager.Instance.PositionLoaded)
				{
					ViewManager.Instance.PushPanel(R.Panel.user_panel_2, false, null, null);
				}
				else
				{
					ViewManager.Instance.PushPanel(R.Panel.user_panel_l1, false, null, null);
				}
			}
		}
		
		public void OnClickChangeSystemLanguage()
		{
			// Toggles between English and Vietnamese; any other current language switches to
			// English.
			if(Localization.language == SystemLanguage.English.ToString())
			{
				Localization.language = SystemLanguage.Vietnamese.ToString();
			}
			else
			{
				Localization.language = SystemLanguage.English.ToString();
			}
		}
	}
}
