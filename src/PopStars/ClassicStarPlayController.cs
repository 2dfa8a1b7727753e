/*
 * Runs classic mode on AbstractStarPlayController and adds saved-board recovery and score effects.
 * A board saved through AccountManager decides both how stars are prepared and whether the prepare
 * panel opens. Score updates play target and record effects when this update crosses the
 * threshold. On finish the saved board is cleared, the best score is updated and the result panel
 * opens. Pausing or quitting an unfinished game saves the current board for the next session.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ZenmeRa;
using ZenmeRa.Event;
using ZenmeRa.GUI;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
	public class ClassicStarPlayController: AbstractStarPlayController 
	{
		/// <summary>
		/// Star level given to OnFinish; it is only passed on to the result panel.
		/// </summary>
		private int m_finishStarNumLevel;
		
		protected override void PrepareGame() {
			//Use recovered game matrix
			var recoveredMatrix = AccountManager.Instance.CurrentClassicMatrix();
			// A non-empty saved matrix is an unfinished board stored by OnApplicationPause or
			// OnApplicationQuit. OnFinish saves an empty list, so Count is 0 after a finished
			// game.
			if (recoveredMatrix.Count > 0) {
				manager.PrepareStars(recoveredMatrix, starBehavior, troubleMaker);
			} else {
				var starHelper = new StarHelper();
				var matrixParser = new StarMatrixParser(starHelper.ColumnCount, starHelper.RowCount);
				matrixParser.Parse(ClassicLevelConfigs.Instance.Get(currentLevel).initialize);
				manager.PrepareStars(matrixParser.Matrix, starBehavior, troubleMaker);
			}
		}
		
		protected override void StartGame() {
			// Starts the manager at the classic score held by AccountManager; the other
			// controllers here start at 0.
			manager.Start(AccountManager.Instance.GetCurrentScore(mode));
		}
		
		protected override StarManagerBase CreateStarManager() {
			var starHelper = new StarHelper();
			return new ClassicStarManager(starHelper.GridSize, starHelper.ColumnCount, starHelper.RowCount, starHelper.LeftMargin, starHelper.TopMargin);
		}

		protected override void OpenPreparePanel() {
			var recoveredMatrix = AccountManager.Instance.CurrentClassicMatrix();
			var toyId = AccountManager.Instance.UsingToyId;
			// A resumed board skips the prepare panel and sends StartGameEvent at once with the
			// toy in use.
			if (recoveredMatrix.Count > 0) {
				EventManager.Instance.SendEvent(new StartGameEvent(toyId, false, 0.1f));
			} else {
				ViewManager.Instance.PushPanel(R.Panel.normal_prepare_panel, true, null, null);
			}

		}

		protected override void OnScoreNotify(int score) {
			// Old score and old record are read before the base call. Each effect plays only when
			// this update crosses its bar: with target 1000, going from 980 to 1040 plays it, but
			// going from 1040 to 1100 does not.
			int oldScore = AccountManager.Instance.GetCurrentScore(mode);
			int oldRecord = AccountManager.Instance.BestScore;
			base.OnScoreNotify(score);
			if (oldScore < targetScore && score >= targetScore) {
				ShowReachTargetAnim();
				ShowYanhuaAnim();
			}
			if (oldScore < oldRecord && score >= oldRecord) {
				ShowNewRecordAnim();
				ShowYanhuaAnim();
			}
			// The record label follows the score once it reaches the old record; in this class
			// BestScore is written only in OnFinish.
			if (score >= oldRecord) {
				parentController.RecordLabel.text = score.ToString();
			}
		}
		
		/// <summary>
		/// Plays a speed-line particle one below the panel's starting render queue and a firework
		/// particle that gets a fixed 6000 in that slot. Both are deleted after 2 seconds. One
		/// update that crosses both target and record calls this twice.
		/// </summary>
		private void ShowYanhuaAnim() {
			parentController.speedLineEffect = ParticleManager.Instance.CreateParticle(R.Particle.suduxian_001.Path, gameObject,
			                                                      parentController.BasePanel.startingRenderQueue - 1);
			parentController.speedLineEffect.SetActive(true);
			ParticleAnimHelper.Play(parentController.speedLineEffect);
			var cloneEnd = ParticleManager.Instance.CreateParticle(R.Particle.ui_yanhua.Path, gameObject, 6000);
			cloneEnd.SetActive(true);
			ParticleAnimHelper.Play(cloneEnd);
			
			ParticleDelayDeleter.AddParticleDelayDeleter(parentController.speedLineEffect).Launch(2.0f);
			ParticleDelayDeleter.AddParticleDelayDeleter(cloneEnd).Launch(2.0f);
		}
		
		/// <summary>
		/// Places the mission effect 250 units above the effect container's origin and deletes it
		/// after 1.3 seconds.
		/// </summary>
		private void ShowReachTargetAnim() {
			var star = ParticleManager.Instance.NewParticle(R.Panel.mission_effect.Path, parentController.EffectContainer, new Vector3(0, 250, 0));
			star.SetActive(true);
			
			ParticleDelayDeleter.AddParticleDelayDeleter(star).Launch(1.3f);
		}
		
		private void ShowNewRecordAnim() {
			var fireWork = RenderPoolManager.Instance.Create(R.Panel.highscore_effect.Path, new Vector3(0, 250, 0), parentController.EffectContainer.transform);
			fireWork.transform.localScale = Vector3.one;
			DelayDeleter.AddDelayDeleter(fireWork).Launch(1.3f);
		}
		
		protected override void OnFinish(int starNumLevel, float time) {
			m_finishStarNumLevel = starNumLevel;

			// An empty matrix means there is no board to resume, so PrepareGame and
			// OpenPreparePanel start fresh next time.
			AccountManager.Instance.SaveClassicMatrix(new List<List<int>>());

			int currentScore = AccountManager.Instance.GetCurrentScore(PlayMode.Classic);
			int oldRecord = AccountManager.Instance.BestScore;
			AccountManager.Instance.BestScore = Math.Max(currentScore, oldRecord);
			// The tracked event carries the previous record under af_score_get, along with
			// currentLevel.
			if (currentScore > oldRecord) {
				Dictionary<string, string> tempDic = new Dictionary<string, string>();
				tempDic.Add("af_score_get", oldRecord.ToString());
				tempDic.Add("af_level", currentLevel.ToString());
				AppsFlyerHelper.TrackRichEvent("af_score_get", tempDic);
			}

			// The panel gets the star level and the old record; BestScore already holds the higher
			// of the two scores at this point.
			ViewManager.Instance.PushPanel(R.Panel.classic_calculate_panel, true, ViewManagerBase.BuildParams("star_count", m_finishStarNumLevel, "score", oldRecord), null);
		}

		/// <summary>
		/// Compares the classic score against the configured number for the level that
		/// AccountManager reports as current, not currentLevel.
		/// </summary>
		private bool IsWin() {
			var levelToLoad = AccountManager.Instance.GetCurrentLevel(PlayMode.Classic);
			return AccountManager.Instance.GetCurrentScore(PlayMode.Classic) >= ClassicLevelConfigs.Instance.Get(levelToLoad).number;
		}

		/// <summary>
		/// Unity calls this on both pause and resume. Only a pause during an unfinished game saves
		/// the board, which PrepareGame restores later.
		/// </summary>
		private void OnApplicationPause(bool pause) {
			Logger.Log("[ClassicStarPlayController] OnApplicationPause........");
			if (pause && !manager.IsFinished()) {
				AccountManager.Instance.SaveClassicMatrix(manager.CurrentMatrix());
			}
		}
		
		/// <summary>
		/// Quitting saves an unfinished board whether or not a pause already saved it.
		/// </summary>
		private void OnApplicationQuit() {
			Logger.Log("[ClassicStarPlayController] OnApplicationQuit........");
			if (!manager.IsFinished()) {
				AccountManager.Instance.SaveClassicMatrix(manager.CurrentMatrix());
			}
		}
	}
}
