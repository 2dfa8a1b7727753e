/*
 * Runs the pause panel. Start takes the play controller passed in panel meta under Controller and
 * syncs the music and sound toggles. OnDestroy enables that controller again, whichever button
 * closed the panel. Continue and Esc just pop; restart pops and sends a restart StartGameEvent
 * with the toy in use; quit pops this panel and then the one beneath it.
 */
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class PauseViewController : MonoBehaviour 
	{
		public UISprite SoundButton;
		public UISprite SoundOff;
		public UISprite MusicButton;
		public UISprite MusicOff;

		protected AbstractStarPlayController playController;
		
		void Start ()
		{
			// The cast throws if the meta holds another type; a null entry passes the cast and is
			// skipped in OnDestroy.
			playController = (AbstractStarPlayController)ViewManager.Instance.GetPanelMeta(ParamConstants.Controller);
			SwitchMusicEnable(SoundManager.SharedInstance.BkMusicEnabled);
			SwitchSoundEnable(SoundManager.SharedInstance.SoundEnable);
		}
		
		public void OnClickMusicButton()
		{
			SwitchMusicEnable(!SoundManager.SharedInstance.BkMusicEnabled);
		}

		private void SwitchMusicEnable(bool enable)
		{
			SoundManager.SharedInstance.BkMusicEnabled = enable;
			AccountManager.Instance.MusicEnable = enable;
			if(enable)
			{
				NGUITools.SetActive(MusicOff.gameObject, false);
				MusicButton.color = new Color(1.0f, 1.0f, 1.0f);
			}
			else
			{
				NGUITools.SetActive(MusicOff.gameObject, true);
				// A disabled toggle is tinted grey at 145/255, about 0.57 of full brightness, and
				// shows the off sprite; enabling it restores white.
				MusicButton.color = new Color(145.0f / 255, 145.0f / 255, 145.0f / 255);
			}
		}
		
		public void OnClickSoundButton()
		{
			SwitchSoundEnable(!SoundManager.SharedInstance.SoundEnable);
		}
		
		private void SwitchSoundEnable(bool enable)
		{
			SoundManager.SharedInstance.SoundEnable = enable;
			AccountManager.Instance.SoundEnable = enable;
			if(enable)
			{
				NGUITools.SetActive(SoundOff.gameObject, false);
				SoundButton.color = new Color(1.0f, 1.0f, 1.0f);
			}
			else
			{
				NGUITools.SetActive(SoundOff.gameObject, true);
				SoundButton.color = new Color(145.0f / 255, 145.0f / 255, 145.0f / 255);
			}
		}
		
		public void OnClickRestartButton()
		{
			ViewManager.Instance.PopPanel(true, delegate(){
				EventManager.Instance.SendEvent(new StartGameEvent(AccountManager.Instance.UsingToyId, true, 0.1f));
			});
		}

		public virtual void OnClickQuitButton()
		{
			ViewManager.Instance.PopPanel(true, delegate(){
				// Runs only after this panel's animated pop finishes, so the panel beneath closes
				// next without animation.
				ViewManager.Instance.PopPanel(false);
			});
		}
		
		public void OnClickContinueGameButton()
		{
			ViewManager.Instance.PopPanel(true);
		}
		
		public void OnKeyEsc()
		{
			OnClickContinueGameButton();
		}
		
		void OnDestroy()
		{
			if(playController != null)
				playController.enabled = true;
		}
	}
}
