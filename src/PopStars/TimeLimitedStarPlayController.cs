/*
 * Runs story levels under a time limit. Board, difficulty, limit and star coefficients come from
 * StoryLevelConfigs for currentLevel, and the TimeLimitedStarManager is seeded with that limit.
 * The remaining-time label is set on Start and on each game start, then updated by the manager's
 * time-change event. That event also plays a monster warning at the configured time. Finishing
 * goes to HandleStoryModeFinish, and the star rating compares the remaining time total against
 * bars derived from the limit.
 */
using UnityEngine;
using ZenmeRa;
using ZenmeRa.Event;
using ZenmeRa.Resource;

namespace Zenmera.PopStars {
	public class TimeLimitedStarPlayController : AbstractStarPlayController {
		/// <summary>
		/// Popup created on the first trigger and kept, so later triggers replay it instead of
		/// creating another.
		/// </summary>
		private GameObject timeWarningClone;
		
		protected override void Start() {
			base.Start();
			parentController.CreateColorTargetStars();
			parentController.UpdateTimeRemaining(CurrentTimeLimit());
		}
		
		private int CurrentTimeLimit() {
			return StoryLevelConfigs.Instance.GetTimeLimit(currentLevel);
		}
		
		protected override void StartGameInternal(CamelEvent evt) {
			base.StartGameInternal(evt);
			// The base handler runs first, then the label goes back to the full limit for the new
			// game.
			parentController.UpdateTimeRemaining(CurrentTimeLimit());
		}
		
		/// <summary>
		/// The limit is read from StoryLevelConfigs directly here; it is the same value
		/// CurrentTimeLimit returns.
		/// </summary>
		protected override void PrepareGame() {
			var starHelper = new StarHelper();
			var matrixParser = new StarMatrixParser(starHelper.ColumnCount, starHelper.RowCount);
			matrixParser.Parse(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).initialize);
			(manager as TimeLimitedStarManager).PrepareStars(matrixParser.Matrix, starBehavior, troubleMaker, StoryLevelConfigs.Instance.GetTimeLimit(currentLevel));
		}
		
		protected override void StartGame() {
			// Score starts at 0, and the level's finish conditions are handed to the manager.
			manager.Start(0, GetFinishConditions());
		}
		
		protected override StarManagerBase CreateStarManager() {
			var starHelper = new StarHelper();
			var manager = new TimeLimitedStarManager(starHelper.GridSize, starHelper.ColumnCount, starHelper.RowCount, starHelper.LeftMargin, starHelper.TopMargin);
			manager.SetDifficultParam(StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel).difficultParam);
			return manager;
		}

		protected override void OpenPreparePanel() {
			ViewManager.Instance.PushPanel(R.Panel.story_prepare_panel, true, null, null);
		}
		
		protected override void OnFinish(int starNumLevel, float time) {
			HandleStoryModeFinish();
		}
		
		/// <summary>
		/// Adds the time-change handler after the base wiring; the cast relies on CreateStarManager
		/// returning a TimeLimitedStarManager.
		/// </summary>
		protected override void AddEventListener(StarManagerBase manager) {
			base.AddEventListener(manager);
			(manager as TimeLimitedStarManager).OnNotifyTimeChange += OnNotifyTimeChange;
		}
		
		private void OnNotifyTimeChange(int time) {
			parentController.UpdateTimeRemaining(time);
			// Exact equality on an int: with trigger 10, the warning plays when the event reports
			// 10 and not at 9.
			if (time == ParamsConfigs.Instance.GetParamValue("timeWarningTrigger")) {
				if (timeWarningClone == null) {
					timeWarningClone = RenderPoolManager.Instance.Create(R.Panel.monster.Path, Vector3.zero, parentController.EffectContainer.transform);
					timeWarningClone.transform.localScale = Vector3.one;
					timeWarningClone.GetComponent<MonsterEffect>().SetNoticeNumber(ParamsConfigs.Instance.GetParamValue("timeWarningTrigger"));
				}
				// The animator is enabled on every hit because MonsterEffect disables it when its
				// animation finishes.
				var animator = timeWarningClone.GetComponent<Animator>();
				animator.enabled = true;
				animator.Play("monster_go2");
				SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music18, false);
			}
		}
		
		/// <summary>
		/// Same thresholds as the step variant, but RemainingTimeTotal is a float. Limit 60 with
		/// coefficient 0.2 needs RemainingTimeTotal &gt;= 48 for 3 stars.
		/// </summary>
		protected override int GetStarCountResult() {
			float thresholdThree = CurrentTimeLimit() * StoryLevelConfigs.Instance.GetThreeStarCoefficient(currentLevel);
			// With limit 60 and two-star coefficient 0.5, the two-star bar is 60 - 30 = 30.
			float thresholdTwo = CurrentTimeLimit() * StoryLevelConfigs.Instance.GetTwoStarCoefficient(currentLevel);
			float resultTime = (manager as TimeLimitedStarManager).RemainingTimeTotal;
			// Fractions count: with limit 60, coefficient 0.2 and RemainingTimeTotal 47.9, the
			// time falls short of 48 and drops to the two-star check.
			if (resultTime >= (CurrentTimeLimit() - thresholdThree)) {
				return 3;
			} else if (resultTime < (CurrentTimeLimit() - thresholdThree) && resultTime >= (CurrentTimeLimit() - thresholdTwo)) {
				return 2;
			} else {
				return 1;
			}
		}
	}
}
