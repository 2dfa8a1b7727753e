/*
 * Story version of the step-limited controller. Board, difficulty, step limit and star
 * coefficients all come from StoryLevelConfigs for currentLevel instead of the step-mode config.
 * It adds color target stars at start, passes finish conditions to the manager, opens the story
 * prepare panel and sends finishing to HandleStoryModeFinish. The star rating checks the manager's
 * total remaining steps against two bars derived from the limit.
 */
using UnityEngine;
using ZenmeRa.Resource;
using ZenmeRa.Event;
using ZenmeRa;

namespace Zenmera.PopStars {
	public class StoryStepLimitedStarPlayController : StepLimitedStarPlayController {
		protected override void Start() {
			base.Start();
			parentController.CreateColorTargetStars();
		}
		
		protected override StarManagerBase CreateStarManager() {
			var starHelper = new StarHelper();
			var manager = new StepLimitedStarManager(starHelper.GridSize, starHelper.ColumnCount, starHelper.RowCount, starHelper.LeftMargin, starHelper.TopMargin);
			manager.SetDifficultParam(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).difficultParam);
			return manager;
		}
		
		protected override void PrepareGame() {
			var starHelper = new StarHelper();
			var matrixParser = new StarMatrixParser(starHelper.ColumnCount, starHelper.RowCount);
			matrixParser.Parse(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).initialize);
			(manager as StepLimitedStarManager).PrepareStars(matrixParser.Matrix, starBehavior, troubleMaker, CurrentStepLimit());
		}
		
		protected override void StartGame() {
			// Unlike the base step mode, finish conditions from the level are handed to the
			// manager.
			manager.Start(0, GetFinishConditions());
		}
		
		protected override int CurrentStepLimit() {
			// The base Start, StartGameInternal and PrepareGame call this override, so the label
			// and manager begin at the story level's limit.
			return StoryLevelConfigs.Instance.GetStepLimit(currentLevel);
		}

		protected override void OpenPreparePanel() {
			ViewManager.Instance.PushPanel(R.Panel.story_prepare_panel, true, null, null);
		}
		
		protected override void OnFinish(int starNumLevel, float time) {
			HandleStoryModeFinish();
		}
		
		/// <summary>
		/// Worked example: limit 20, three-star coefficient 0.25, two-star 0.5 gives 3 stars at
		/// RemainingStepCountTotal &gt;= 15, 2 stars at 10 to 14, otherwise 1.
		/// </summary>
		protected override int GetStarCountResult() {
			float thresholdThree = CurrentStepLimit() * StoryLevelConfigs.Instance.GetThreeStarCoefficient(currentLevel);
			float thresholdTwo = CurrentStepLimit() * StoryLevelConfigs.Instance.GetTwoStarCoefficient(currentLevel);
			// CreateStarManager here returns a StepLimitedStarManager, which this cast relies on.
			int resultStep = (manager as StepLimitedStarManager).RemainingStepCountTotal;
			// The bar is a float, so an int count rounds up against it: limit 15 with coefficient
			// 0.25 needs 11.25, which means 12 steps.
			if (resultStep >= (CurrentStepLimit() - thresholdThree)) {
				return 3;
			} else if (resultStep < (CurrentStepLimit() - thresholdThree) && resultStep >= (CurrentStepLimit() - thresholdTwo)) {
				return 2;
			} else {
				return 1;
			}
		}
	}
}
