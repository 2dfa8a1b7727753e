/*
 * Runs step-limited mode. Board and difficulty come from the single StepLimitLevelConfigs entry,
 * and the manager is a StepLimitedStarManager seeded with CurrentStepLimit. The step label is set
 * on Start and on each game start, then kept current by the manager's step-change event. That
 * event also plays a monster warning at the configured count. On finish, diamonds are awarded from
 * the score and the result panel opens with a point near the diamond label.
 */
using ZenmeRa;
using ZenmeRa.Event;
using UnityEngine;

namespace Zenmera.PopStars
{
	public class StepLimitedStarPlayController : AbstractStarPlayController
	{
		protected override void Start() {
			base.Start();
			// CurrentStepLimit is virtual, so the story subclass's limit shows here too.
			parentController.UpdateStep(CurrentStepLimit());
		}
		
		protected override void StartGameInternal(CamelEvent evt) {
			base.StartGameInternal(evt);
			parentController.UpdateStep(CurrentStepLimit());
		}
		
		/// <summary>
		/// The cast relies on CreateStarManager returning a StepLimitedStarManager, which both this
		/// class and the story subclass do.
		/// </summary>
		protected override void PrepareGame() {
			var starHelper = new StarHelper();
			var matrixParser = new StarMatrixParser(starHelper.ColumnCount, starHelper.RowCount);
			matrixParser.Parse(StepLimitLevelConfigs.Instance.initialize);
			(manager as StepLimitedStarManager).PrepareStars(matrixParser.Matrix, starBehavior, troubleMaker, CurrentStepLimit());
		}
		
		protected override void StartGame() {
			manager.Start(0);
		}

		protected override StarManagerBase CreateStarManager() {
			var starHelper = new StarHelper();
			var manager = new StepLimitedStarManager(starHelper.GridSize, starHelper.ColumnCount, starHelper.RowCount, starHelper.LeftMargin, starHelper.TopMargin);
			manager.SetDifficultParam(StepLimitLevelConfigs.Instance.difficultParam);
			return manager;
		}

		protected override void OpenPreparePanel() {
			ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.step_mode_prepare_panel, true, null, null);
		}
		
		protected override void OnFinish(int starNumLevel, float time) {
			var labelPos = parentController.diamondLabel.transform.localPosition;
			var centerPos = parentController.diamondLabel.transform.parent.localPosition;
			// Label local position plus its parent's, 20 higher: a label at (100, 300) under a
			// parent at (0, -50) gives (100, 270, 0).
			var targetPos = new Vector3(labelPos.x + centerPos.x, labelPos.y + centerPos.y + 20, 0);
			var score = AccountManager.Instance.GetCurrentScore(PlayMode.StepLimited);
			var winDiamond = StepLimitLevelConfigs.Instance.GetRewardDiamond(score);
			// Diamonds are added before the result panel opens, so any count read from the account
			// there already includes them.
			AccountManager.Instance.Diamond += winDiamond;
			ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.step_mode_result_panel, true, ZenmeRa.GUI.ViewManagerBase.BuildParams("target_star", targetPos, "controller", parentController), null);
		}
		
		/// <summary>
		/// Adds the step-change handler after the base wiring; the cast relies on the manager type
		/// noted for PrepareGame.
		/// </summary>
		protected override void AddEventListener(StarManagerBase manager) {
			base.AddEventListener(manager);
			(manager as StepLimitedStarManager).OnNotifyStepChange += OnNotifyStepChange;
		}
		
		private void OnNotifyStepChange(int step) {
			parentController.UpdateStep(step);
			// Exact equality, so the warning shows only on the update that reports exactly the
			// trigger value. Each hit takes a new monster from the pool.
			if (step == ParamsConfigs.Instance.GetParamValue("stepWarningTrigger")) {
				var clone = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.monster.Path, Vector3.zero, parentController.EffectContainer.transform);
				clone.transform.localScale = Vector3.one;
				clone.GetComponent<MonsterEffect>().SetNoticeNumber(ParamsConfigs.Instance.GetParamValue("stepWarningTrigger"));
				var animator = clone.GetComponent<Animator>();
				animator.enabled = true;
				animator.Play("monster_go2");
				SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music18, false);
			}
		}
	}
}
