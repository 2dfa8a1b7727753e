/*
 * Shows a banner announcing extra steps or extra time from a prop, and holds play while it runs.
 * Inititiate disables the play controller and all game buttons and fills in one of the two labels;
 * OnAnimFinished turns both back on and destroys the parent object.
 */
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class AddStepTimeEffect : MonoBehaviour {
		public UILabel AddTime;
		public UILabel AddStep;
		
		private AbstractStarPlayController m_controller;
		
	    public void Inititiate(PropItem propItem, AbstractStarPlayController controller)
	    {
			m_controller = controller;
			controller.enabled = false;
			controller.gameViewController.SetAllButtonState(false);
			
			// Prop types other than IncStep and IncTime leave both labels as they are.
			switch(propItem.type){
				case PropType.IncStep:
					AddTime.gameObject.SetActive(false);
					AddStep.gameObject.SetActive(true);
					// The amount is cast to int and wrapped in colour markup before it replaces
					// the token in the localized text.
					AddStep.text = StringUtils.ReplaceToken(ZenmeRa.Resource.R.StringRes.text_stepLimit, "[FFFF00]" + ((int)propItem.value).ToString() + "[-]");
					break;
				case PropType.IncTime:
					AddTime.gameObject.SetActive(true);
					AddStep.gameObject.SetActive(false);
					AddTime.text = StringUtils.ReplaceToken(ZenmeRa.Resource.R.StringRes.text_timeLimit, "[FFFF00]" + ((int)propItem.value).ToString() + "[-]");
					break;
			}
	    }
		
		public void OnAnimFinished() {
			m_controller.enabled = true;
			m_controller.gameViewController.SetAllButtonState(true);
			DestroyObject(this.gameObject.transform.parent.gameObject);
		}
	}
}
