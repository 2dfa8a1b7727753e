/*
 * Runs the step-mode prepare panel, showing the configured step limit and diamond cost. Start
 * deducts the cost, then pops the panel and sends StartGameEvent with the chosen toy. If diamonds
 * fall short, a dialog offers the store, or on cancel pops two panels without animation.
 */
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class StepPrepareViewController : PrepareViewControllerBase
	{
		public UILabel TargetStep;
		public UILabel TargetCost;
		
		protected override void Start()
		{
			base.Start();
			
			TargetStep.text = "[FFFF00]" + StepLimitLevelConfigs.Instance.limitStep + "[-]";
			TargetCost.text = "[FFFF00]" + StepLimitLevelConfigs.Instance.cost + "[-]";
		}
		
		public void OnClickStartButton()
		{
			if(AccountManager.Instance.Diamond >= StepLimitLevelConfigs.Instance.cost)
			{
				AccountManager.Instance.Diamond -= StepLimitLevelConfigs.Instance.cost;
				ViewManager.Instance.PopPanel(true, delegate(){
					EventManager.Instance.SendEvent(new StartGameEvent(toyId, false, 0.1f));
				});
			}
			else
			{
				string title = R.StringRes.text_NoDiamondTitle;
				string message = R.StringRes.text_NoDiamondToRecharge;
				CommonUI.ShowConfirmCancelDialog(title, message, 
				delegate() {
					ViewManager.Instance.PushPanel(R.Panel.store_panel, true, null, null);
				}, 
				delegate() {
					ViewManager.Instance.PopPanel(false);
					ViewManager.Instance.PopPanel(false);
				});
			}
		}
	}
}
