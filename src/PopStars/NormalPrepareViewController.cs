/*
 * Fills the classic prepare panel with the current level and its target score, and plays two
 * sounds from level 2 onward. Start pops the panel, then sends a non-restart StartGameEvent with
 * the toy id set by the base class.
 */
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class NormalPrepareViewController : PrepareViewControllerBase
	{
		public UILabel Title;
		public UILabel TargetPoint;
		
		protected override void Start()
		{
			base.Start();
			
			int currentLevel = AccountManager.Instance.GetCurrentLevel(PlayMode.Classic);
			
			// The [A0FF00] and [-] tags are NGUI colour markup around the localized level word
			// only; the number stays uncoloured.
			Title.text = "[A0FF00]" + Localization.Get("text_level") + "[-] " + currentLevel;
			
			TargetPoint.text = ClassicLevelConfigs.Instance.Get(currentLevel).number.ToString();
			
			if(currentLevel > 1)
			{
				SoundManager.SharedInstance.Play(R.Audio.music13);
				SoundManager.SharedInstance.Play(R.Audio.music14);
			}
		}
		
		public void OnClickStartButton()
		{
			ViewManager.Instance.PopPanel(true, delegate(){
				EventManager.Instance.SendEvent(new StartGameEvent(toyId, false, 0.1f));
			});
		}
	}
}
