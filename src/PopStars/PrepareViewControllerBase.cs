/*
 * Base class for the prepare panels. It keeps toyId in step with AccountManager.UsingToyId on
 * Start and on every refresh event. It shows the chosen toy's icon and name, or the choose prompt
 * when toyId is -1. Subclasses pass toyId to StartGameEvent. Closing pops this panel and then the
 * one beneath it.
 */
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class PrepareViewControllerBase : RefreshableBehaviour
	{
		public UILabel ChooseLabel;
		public UISprite ToyIcon;
		public UILabel ToyEffect;

		protected int toyId = -1;
		
		protected override void OnRefreshUI (ZenmeRa.Event.CamelEvent e)
		{
			RefreshUI();
		}
		
		protected virtual void Start()
		{
			RefreshUI();
			
			// Sounds are cleared after the refresh; subclasses that call base.Start first can then
			// play their own, as the classic prepare panel does.
			SoundManager.SharedInstance.Clear();
		}

		private void RefreshUI()
		{
			toyId = AccountManager.Instance.UsingToyId;
			if(toyId != -1)
			{
				NGUITools.SetActive(ChooseLabel.gameObject, false);
				NGUITools.SetActive(ToyIcon.gameObject, true);
				ToyIcon.spriteName = ItemConfigs.Instance.GetItemIcon(toyId);
				ToyEffect.text = ItemConfigs.Instance.GetItemName(toyId);
			}
			else
			{
				NGUITools.SetActive(ChooseLabel.gameObject, true);
				NGUITools.SetActive(ToyIcon.gameObject, false);
			}
		}
		
		public virtual void OnClickCloseButton()
		{
            ViewManager.Instance.PopPanel(true, delegate(){
				ViewManager.Instance.PopPanel(false);
			});
		}
		
		public void OnKeyEsc()
		{
			OnClickCloseButton();
		}
		
		public void OnClickChooseToyButton()
		{
			ViewManager.Instance.PushPanel(R.Panel.toybox_panel, true, null, null);
		}
	}
}
