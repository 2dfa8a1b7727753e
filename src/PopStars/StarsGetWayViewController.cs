/*
 * Shows the two- and three-star conditions for the story level whose int id arrives in panel meta
 * under LevelId. Each threshold is the level's step or time limit times a star coefficient,
 * printed in yellow. If both limits exist, the time text overwrites the step text; if neither
 * exists, the labels keep their defaults.
 */
using UnityEngine;
using ZenmeRa.Resource;
using ZenmeRa.GUI;

namespace Zenmera.PopStars
{
	public class StarsGetWayViewController : MonoBehaviour
	{
		public UILabel TwoStarLabel;
		public UILabel ThreeStarLabel;
		
		private int levelId;
		
		void Start()
		{
			levelId = (int)ViewManager.Instance.GetPanelMeta(ParamConstants.LevelId);
			
			float twoStarCoefficient = StoryLevelConfigs.Instance.GetTwoStarCoefficient(levelId);
			float threeStarCoefficient = StoryLevelConfigs.Instance.GetThreeStarCoefficient(levelId);

			if(StoryLevelConfigs.Instance.HasStepLimit(levelId))
			{
				int limitStep = StoryLevelConfigs.Instance.GetStepLimit(levelId);
				// For example, a 30-step limit with a coefficient of 0.5 shows 15. A product with
				// a fraction prints its decimals, such as 17.5.
				TwoStarLabel.text = StringUtils.ReplaceToken(R.StringRes.text_stepModeStarCondition, new string[]{"[FFFF00]" + (limitStep * twoStarCoefficient) + "[-]"});
				ThreeStarLabel.text = StringUtils.ReplaceToken(R.StringRes.text_stepModeStarCondition, new string[]{"[FFFF00]" + (limitStep * threeStarCoefficient) + "[-]"});
			}
			if(StoryLevelConfigs.Instance.HasTimeLimit(levelId))
			{
				int limitTime = StoryLevelConfigs.Instance.GetTimeLimit(levelId);
				TwoStarLabel.text = StringUtils.ReplaceToken(R.StringRes.text_timeModeStarCondition, new string[]{"[FFFF00]" + (limitTime * twoStarCoefficient) + "[-]"});
				ThreeStarLabel.text = StringUtils.ReplaceToken(R.StringRes.text_timeModeStarCondition, new string[]{"[FFFF00]" + (limitTime * threeStarCoefficient) + "[-]"});
			}
		}
		
		public void OnClickClose()
		{
			ViewManager.Instance.PopPanel(true);
		}
		
		public void OnKeyEsc()
		{
			OnClickClose();
		}		
	}
}
