/*
 * Runs story levels with no step or time limit. Board, difficulty parameter and finish conditions
 * come from StoryLevelConfigs for currentLevel. The score starts at 0, color target stars are
 * created at start, the story prepare panel opens, and finishing goes to HandleStoryModeFinish.
 */
using UnityEngine;
using ZenmeRa;
using ZenmeRa.GUI;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    public class InfiniteStarPlayController : AbstractStarPlayController
    {
		protected override void Start() {
			base.Start();
			parentController.CreateColorTargetStars();
		}
		
		protected override void PrepareGame() {
			var starHelper = new StarHelper();
			var matrixParser = new StarMatrixParser(starHelper.ColumnCount, starHelper.RowCount);
			matrixParser.Parse(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).initialize);
			manager.PrepareStars(matrixParser.Matrix, starBehavior, troubleMaker);
		}
		
		protected override void StartGame() {
			manager.Start(0, GetFinishConditions());
		}
		
		protected override StarManagerBase CreateStarManager() {
			var starHelper = new StarHelper();
			var manager = new InfiniteStarManager(starHelper.GridSize, starHelper.ColumnCount, starHelper.RowCount, starHelper.LeftMargin, starHelper.TopMargin);
			// The difficulty parameter is applied to the new manager before the base class
			// receives it.
			manager.SetDifficultParam(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).difficultParam);
			return manager;
		}

		protected override void OpenPreparePanel() {
			ViewManager.Instance.PushPanel(R.Panel.story_prepare_panel, true, null, null);
		}
		
		protected override void OnFinish(int starNumLevel, float time) {
			HandleStoryModeFinish();
		}
    }
}
