/*
 * Shows the step-limited result, awarding diamonds for the score and animating them flying to the
 * counter. Start reads the target position and the game view controller from panel meta, locks
 * every button, fills the labels and schedules the fly effect. Each diamond travels in two tweens
 * and updates the counter on arrival. The buttons unlock after the last diamond is scheduled, plus
 * a margin.
 */
using System;
using System.Collections.Generic;
using ZenmeRa.Event;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class StepResultViewController : ResultViewControllerBase
    {
        public GameObject GirlModelObj;
        public UILabel ScorePoint;
        public UILabel RewardCount;
        public UILabel ShareLabel;
        public Transform BeginPos;
        public Transform BeginTransform;
        private Vector3 _targetPos;
        private int _rewardCount;
        private GameViewController _parentController;

        public override void Start()
        {
            base.Start();

            // Both metas must be present with these types, or the casts throw.
            _targetPos = (Vector3)ViewManager.Instance.GetPanelMeta("target_star");
            _parentController = (GameViewController)ViewManager.Instance.GetPanelMeta("controller");

            SetAllButtonEnable(false);

            GameObject girlModel = GirlModelObj.transform.GetChild(0).gameObject;
            var anim = girlModel.GetComponent<Animator>();
            anim.SetBool("win_1", true);

            var score = AccountManager.Instance.GetCurrentScore(PlayMode.StepLimited);
            ScorePoint.text = "[FFFF00]" + score.ToString() + "[-]";
            _rewardCount = StepLimitLevelConfigs.Instance.GetRewardDiamond(score);
            RewardCount.text = "X" + _rewardCount;

            SoundManager.SharedInstance.Play(R.Audio.music14, false, false, 1f);

            Invoke("ShowDiamondFlyEffect", 0.8f);

            var eventValues = new System.Collections.Generic.Dictionary<string, string>();
            eventValues.Add("af_diamond_get", _rewardCount.ToString());
            eventValues.Add("af_score_get", score.ToString());
            AppsFlyerHelper.TrackRichEvent("af_diamond_get", eventValues);
        }

        private void ShowDiamondFlyEffect()
        {
            float showDelay = 0.0f;
            for (int i = 0; i < _rewardCount; i++)
            {
                // Invoking the same method name several times queues separate calls, so 3 diamonds
                // are created at 0, 0.2 and 0.4 s.
                Invoke("CreateDiamond", showDelay);
                showDelay += 0.2f;
            }

            // With 3 diamonds showDelay ends at 0.6, so the buttons unlock at 1.4 s; with none,
            // they unlock at 0.8 s.
            Invoke("SetAllButtonTrue", showDelay + 0.8f);
        }

        private void CreateDiamond()
        {
            GameObject diamond = RenderPoolManager.Instance.Create(R.Panel.diamond.Path, BeginPos.localPosition, BeginPos.parent);

            TweenTransform moveTween = diamond.AddComponent<TweenTransform>();
            moveTween.from = BeginPos;
            moveTween.to = BeginTransform;
            moveTween.delay = 0.0f;
            moveTween.duration = 0.5f;
            moveTween.ResetToBeginning();
            moveTween.PlayForward();

            // The second leg starts only when the first tween finishes, moving from BeginTransform
            // to the target position.
            EventDelegate.Add(moveTween.onFinished, () =>
            {
                TweenPosition tween = diamond.AddComponent<TweenPosition>();
                tween.from = BeginTransform.localPosition;
                tween.to = _targetPos;
                tween.delay = 0.0f;
                tween.duration = 0.3f;
                tween.ResetToBeginning();
                tween.PlayForward();

                EventDelegate.Add(tween.onFinished, () =>
                {
                    // The label shows the account's diamond total at arrival, not a running
                    // per-diamond count.
                    _parentController.diamondLabel.text = AccountManager.Instance.Diamond.ToString();
                    // Both tween components were added for this diamond, so they are removed
                    // before it goes back to the pool manager.
                    UnityEngine.Object.Destroy(tween);
                    UnityEngine.Object.Destroy(moveTween);
                    RenderPoolManager.Instance.Remove(diamond);
                });
            });
        }

        private void SetAllButtonTrue()
        {
            SetAllButtonEnable(true);
        }

        private void SetAllButtonEnable(bool value)
        {
            // GetComponentsInChildren without the include-inactive flag skips colliders on
            // inactive objects, which keep their own state.
            BoxCollider[] allBoxcollider = transform.parent.gameObject.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < allBoxcollider.Length; i++)
            {
                allBoxcollider[i].enabled = value;
            }
        }

        void OnDestroy()
        {
            CancelInvoke("ShowDiamondFlyEffect");
        }
    }
}
