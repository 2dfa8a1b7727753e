/*
 * Drives the in-game HUD of the star board. Start reads the play mode from panel metadata, adds
 * the matching play-controller component to this object, initiates it with this view, and then
 * draws the diamond, level, score and target labels. The controller and the star views call back
 * here to set the score, the step or time notice, the toy icon and the per-colour or extra target
 * counters. Prop buttons either set clickMode, so the next star tap becomes a colour change or an
 * erase, or run realign at once. While an item is in use a mask and message are shown, and
 * HideUsingItemState later restores clickMode and the controller.
 */
using System;
using System.Collections.Generic;
using ZenmeRa.GUI;
using ZenmeRa.PopopExt;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class GameViewController : RefreshableBehaviour
    {
        public UICamera EventCamera;
        public UILabel scoreLabel;
        public UILabel levelLabel;
        public UILabel diamondLabel;
        public UISprite noticeIcon;
        public UILabel noticeLabel;


        public GameObject RecordObj;
        public UILabel RecordLabel;

        public GameObject Xiegang;
        public UILabel TargetScore;
        public UISprite ToySprite;

        public GameObject NeedColorGrid;
        public GameObject NeedColorParent;
        public GameObject NeedColorStar;

        public Transform MissileTransform;
        public Transform ScoreTransform;
        public Transform ToyTransform;

        public UIPanel BasePanel;
        public UIPanel BgPanel;


        private GameObject _mainView;

        public GameObject mainView
        {
            get { return _mainView; }
            set { _mainView = value; }
        }
        public GameObject StarContainer;
        public GameObject EffectContainer;
        public GameObject CaidanContainer;
        public List<GameObject> StarPanels;
        public List<BoxCollider> AllButtons;

        /// <summary>
        /// Counters created by CreateColorTargetStars, keyed by star colour; the Inc and Get
        /// methods only act on keys present here, so colours that are not targets of the level are
        /// ignored.
        /// </summary>
        private Dictionary<Star.StarColor, TargetStarItem> colorTargetLabels = new Dictionary<Star.StarColor, TargetStarItem>();
        /// <summary>
        /// Same role as colorTargetLabels for the level's extra targets, keyed by target type.
        /// </summary>
        private Dictionary<StoryLevelConfigs.ExtraTargetType, TargetStarItem> extraTargetLabels = new Dictionary<StoryLevelConfigs.ExtraTargetType, TargetStarItem>();

        public GameItemMessageController UsingItemMessageController;

        /// <summary>
        /// Added as a component in Start; star views reach it through controller, and item actions
        /// disable it until HideUsingItemState re-enables it.
        /// </summary>
        private AbstractStarPlayController _controller;
        private PlayMode _mode;

        public AbstractStarPlayController controller { get { return _controller; } }
        public PlayMode mode { get { return _mode; } }

        /// <summary>
        /// Static, so it keeps counting across every GameViewController and is not reset by Start
        /// or Reset; NextSerial increments before returning, so the first value read is 1.
        /// </summary>
        private static int _serialCounter;

        public static int NextSerial
        {
            get
            {
                _serialCounter++;
                return _serialCounter;
            }
        }

        /// <summary>
        /// Read by RenderStar.OnClick to decide how the next star tap is handled; prop buttons arm
        /// it, and HideUsingItemState or a finished action sets it back to Normal.
        /// </summary>
        public ClickMode clickMode = ClickMode.Normal;

        public List<PropItemCounter> PropItemCounters;

        public GameObject Mask;
        public GameObject speedLineEffect;

        /// <summary>
        /// Order matters here: the controller must exist and be initiated before RefreshUI and
        /// Reset, because both read its currentLevel and targetScore.
        /// </summary>
        void Start()
        {
            // The metadata value is cast directly, so the panel must have been pushed with a
            // play_mode entry holding a PlayMode value.
            _mode = (PlayMode)ViewManager.Instance.GetPanelMeta("play_mode");
            switch (_mode)
            {
                case PlayMode.Classic:
                    _controller = gameObject.AddComponent<ClassicStarPlayController>();
                    break;
                case PlayMode.StepLimited:
                    _controller = gameObject.AddComponent<StepLimitedStarPlayController>();
                    break;
                case PlayMode.StoryStepLimited:
                    _controller = gameObject.AddComponent<StoryStepLimitedStarPlayController>();
                    break;
                case PlayMode.TimeLimited:
                    _controller = gameObject.AddComponent<TimeLimitedStarPlayController>();
                    break;
                case PlayMode.Infinite:
                    _controller = gameObject.AddComponent<InfiniteStarPlayController>();
                    break;
                default:
                    break;
            }
            _controller.Initiate(this, _mode);

            // Puts the background panel two render-queue slots before the base panel so it draws
            // underneath; for example, a base queue of 3000 gives the background 2998.
            BgPanel.startingRenderQueue = BasePanel.startingRenderQueue - 2;
            RefreshUI();

            // Classic keeps the stored current score and also shows the best score; every other
            // mode goes through Reset, which shows a zero score and clears the target counters.
            if (_mode == PlayMode.Classic)
            {

                RecordObj.SetActive(true);
                RecordLabel.text = AccountManager.Instance.BestScore.ToString();
            }
            else
            {
                Reset();
            }

            // The integer overload of Random.Range excludes its upper bound, so the roll is 1 to
            // 99; a parameter value of 30 shows the banner on 29 of the 99 possible rolls.
            if (UnityEngine.Random.Range(1, 100) < ParamsConfigs.Instance.GetParamValue("advBannerProbability"))
            {
                AdModsHelper.Instance.adMobShower.Show();
            }
        }



        void Update()
        {

        }


        /// <summary>
        /// The event-driven refresh only updates the diamond count, whereas RefreshUI redraws every
        /// label.
        /// </summary>
        protected override void OnRefreshUI(ZenmeRa.Event.CamelEvent e)
        {
            if (diamondLabel != null)
            {
                diamondLabel.text = AccountManager.Instance.Diamond.ToString();
            }
        }

        internal void RefreshUI()
        {
            int level = _controller.currentLevel;
            // The score is read from AccountManager per mode, not from the controller, so
            // SetCurrentScore writes there before it calls this method.
            int currentScore = AccountManager.Instance.GetCurrentScore(_mode);


            int targetScore = _controller.targetScore;

            diamondLabel.text = AccountManager.Instance.Diamond.ToString();

            // Infinite, story step-limited and time-limited modes show the serial that
            // StoryLevelConfigs derives from the level instead of the raw level number.
            levelLabel.text = _mode == PlayMode.Infinite || _mode == PlayMode.StoryStepLimited || _mode == PlayMode.TimeLimited ? StoryLevelConfigs.Instance.GetSerial(level).ToString() : level.ToString();

            // Step-limited mode has no target score, so Xiegang and the target label are hidden
            // instead of filled.
            if (_mode != PlayMode.StepLimited)
            {
                scoreLabel.text = currentScore.ToString();

                TargetScore.text = targetScore.ToString();
            }
            else
            {
                scoreLabel.text = currentScore.ToString();
                Xiegang.SetActive(false);
                TargetScore.transform.gameObject.SetActive(false);
            }

            // Each prop counter re-reads its own stock, which is how purchases and deductions
            // appear in the HUD.
            PropItemCounters.ForEach((PropItemCounter counter) =>
            {
                counter.Refresh();
            });
        }

        /// <summary>
        /// Only the labels show zero; the stored account score is not changed. The counters stay in
        /// their dictionaries and are reset in place.
        /// </summary>
        public void Reset()
        {

            int currentScore = 0;
            int targetScore = _controller.targetScore;


            // Classic mode leaves the score and target labels as they are.
            if (_mode != PlayMode.Classic)
            {
                if (_mode != PlayMode.StepLimited)
                {
                    scoreLabel.text = currentScore.ToString();

                    TargetScore.text = targetScore.ToString();
                }
                else
                {
                    scoreLabel.text = currentScore.ToString();
                    TargetScore.transform.gameObject.SetActive(false);
                    Xiegang.SetActive(false);
                }
            }

            // The toy sprite's parent is the visible holder; SetToy switches it back on when a toy
            // is assigned.
            ToySprite.gameObject.transform.parent.gameObject.SetActive(false);

            //clear the color target stars
            foreach (TargetStarItem targetStar in colorTargetLabels.Values)
            {
                targetStar.Reset();
            }
            //clear extra targets
            foreach (TargetStarItem extraTargetItem in extraTargetLabels.Values)
            {
                extraTargetItem.Reset();
            }
        }

        /// <summary>
        /// An id of -1 means no toy and hides the holder; any other id looks up its icon name in
        /// ItemConfigs.
        /// </summary>
        internal void SetToy(int toyId)
        {
            if (toyId != -1)
            {
                ToySprite.gameObject.transform.parent.gameObject.SetActive(true);
                ToySprite.spriteName = ItemConfigs.Instance.GetItemIcon(toyId);
            }
            else
            {
                ToySprite.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles the colliders in AllButtons, so HUD taps are ignored while an item effect runs.
        /// </summary>
        public void SetAllButtonState(bool isEnable)
        {
            for (int i = 0; i < AllButtons.Count; i++)
            {
                AllButtons[i].enabled = isEnable;
            }
        }


        /// <summary>
        /// Writes the new score to the account first so that RefreshUI reads it back, then animates
        /// only if the stored value changed; for example, setting 120 when it is already 120
        /// redraws without the pop.
        /// </summary>
        public void SetCurrentScore(int newScore)
        {
            int oldScore = AccountManager.Instance.GetCurrentScore(_mode);
            AccountManager.Instance.SetCurrentScore(_mode, newScore);
            RefreshUI();
            int currentScore = AccountManager.Instance.GetCurrentScore(_mode);
            if (oldScore != currentScore)
            {
                ShowIncScoreAnim();
            }
        }
        /// <summary>
        /// Rewinds the label's TweenScale before playing, so a quick second score change replays it
        /// from the start instead of continuing the running tween; the label must carry a
        /// TweenScale.
        /// </summary>
        private void ShowIncScoreAnim()
        {
            TweenScale scale = scoreLabel.gameObject.GetComponent<TweenScale>();
            scale.enabled = true;
            scale.ResetToBeginning();
            scale.Play();
        }

        /// <summary>
        /// Clones one grid under NeedColorParent and fills it with one cloned item for each colour
        /// target and each extra target of the current level. Each item is initiated with its
        /// required count and stored for later increments.
        /// </summary>
        public void CreateColorTargetStars()
        {
            int level = _controller.currentLevel;
            GameObject tmpGrid = UnityEngine.Object.Instantiate(NeedColorGrid) as GameObject;
            tmpGrid.transform.parent = NeedColorParent.transform;
            // The local transform is reset after reparenting, so the clone sits at the parent
            // origin at unit scale.
            tmpGrid.transform.localPosition = Vector3.zero;
            tmpGrid.transform.localScale = Vector3.one;


            var targets = StoryLevelConfigs.Instance.GetStarColorTargets(level);
            foreach (Star.StarColor key in targets.Keys)
            {
                GameObject go = UnityEngine.Object.Instantiate(NeedColorStar) as GameObject;
                go.transform.parent = tmpGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                NGUITools.SetActive(go, true);
                // The sprite name is built from the lower-cased enum name; for example, Rock gives
                // star_rock_2.
                go.GetComponent<UISprite>().spriteName = "star_" + key.ToString().ToLower() + "_2";
                int value = targets[key];
                TargetStarItem targetStar = go.GetComponent<TargetStarItem>();
                targetStar.Initiate(value);
                // Dictionary.Add throws on a repeated key, so running this twice without emptying
                // the dictionaries fails on the first repeated colour.
                colorTargetLabels.Add(key, targetStar);
            }


            var extraTargets = StoryLevelConfigs.Instance.GetExtraTargets(level);
            foreach (StoryLevelConfigs.ExtraTargetType key in extraTargets.Keys)
            {
                GameObject go = UnityEngine.Object.Instantiate(NeedColorStar) as GameObject;
                go.transform.parent = tmpGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                NGUITools.SetActive(go, true);
                go.GetComponent<UISprite>().spriteName = StoryLevelConfigs.Instance.GetExtraTargetIcon(key);
                int value = extraTargets[key];
                TargetStarItem targetStar = go.GetComponent<TargetStarItem>();
                targetStar.Initiate(value);
                extraTargetLabels.Add(key, targetStar);
            }
            tmpGrid.GetComponent<UIGrid>().enabled = true;
        }

        /// <summary>
        /// Colours without a target are skipped. The completion tween starts only once, on the
        /// first increment that makes the item complete, because IsCompletedAnimed is set along
        /// with it.
        /// </summary>
        public void IncColorTargetStars(Star.StarColor color)
        {
            if (colorTargetLabels.ContainsKey(color))
            {
                colorTargetLabels[color].IncCount();
                if (!colorTargetLabels[color].IsCompletedAnimed && colorTargetLabels[color].isCompleted())
                {
                    colorTargetLabels[color].GetComponent<TweenScale>().enabled = true;
                    colorTargetLabels[color].IsCompletedAnimed = true;
                }
            }
        }
        /// <summary>
        /// Returns 0 for a colour that is not a target, which is the same value as an untouched
        /// target.
        /// </summary>
        public int GetColorTargetStarCount(Star.StarColor color)
        {
            if (colorTargetLabels.ContainsKey(color))
            {
                return colorTargetLabels[color].GetCurrentCount();
            }
            return 0;
        }

        /// <summary>
        /// Completion is read from IsCompletedAnimed, which IncColorTargetStars sets together with
        /// the tween; with no colour targets the loop does not run and the result is true.
        /// </summary>
        public bool GetColorTargetStarCountCompleted()
        {
            foreach (var item in colorTargetLabels.Values)
            {
                if (!item.IsCompletedAnimed)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same flow as IncColorTargetStars, applied to the extra-target counters.
        /// </summary>
        public void IncExtraTargets(StoryLevelConfigs.ExtraTargetType targetType)
        {
            if (extraTargetLabels.ContainsKey(targetType))
            {
                extraTargetLabels[targetType].IncCount();
                if (!extraTargetLabels[targetType].IsCompletedAnimed && extraTargetLabels[targetType].isCompleted())
                {
                    extraTargetLabels[targetType].GetComponent<TweenScale>().enabled = true;
                    extraTargetLabels[targetType].IsCompletedAnimed = true;
                }
            }
        }
        /// <summary>
        /// Builds a new dictionary of the current extra-target counts, so callers can change it
        /// without touching the counters.
        /// </summary>
        public Dictionary<StoryLevelConfigs.ExtraTargetType, int> GetExtraTargetCurDic()
        {
            Dictionary<StoryLevelConfigs.ExtraTargetType, int> dic = new Dictionary<StoryLevelConfigs.ExtraTargetType, int>();
            foreach (StoryLevelConfigs.ExtraTargetType key in extraTargetLabels.Keys)
            {
                int value = GetExtraTargetCount(key);
                dic.Add(key, value);
            }
            return dic;
        }

        int GetExtraTargetCount(StoryLevelConfigs.ExtraTargetType targetType)
        {
            if (extraTargetLabels.ContainsKey(targetType))
            {
                return extraTargetLabels[targetType].GetCurrentCount();
            }
            return 0;
        }

        /// <summary>
        /// True once every extra target has played its completion tween, and also true when the
        /// level has no extra targets.
        /// </summary>
        public bool GetExtraTargetsCompleted()
        {
            foreach (TargetStarItem item in extraTargetLabels.Values)
            {
                if (!item.IsCompletedAnimed)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Spawns the particle under EffectContainer at local y -1000 and gives a
        /// RandomMoveController the children of CaidanContainer as positions, with speed 40 and no
        /// loop; its callback destroys both the mover and the particle object.
        /// </summary>
        internal void ShowCaidanEffect(string particlePath)
        {
            GameObject caidanEffect = ParticleManager.Instance.NewParticle(particlePath, EffectContainer, new Vector3(0, -1000, 0));
            caidanEffect.transform.localScale = Vector3.one;
            caidanEffect.SetActive(true);

            var randomMoveController = caidanEffect.AddComponent<RandomMoveController>();
            // The position list is rebuilt on each call, so children added to CaidanContainer
            // later are used by the next effect.
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < CaidanContainer.transform.childCount; i++)
            {
                list.Add(CaidanContainer.transform.GetChild(i));
            }
            randomMoveController.posList = list;
            randomMoveController.speed = 40;
            randomMoveController.loop = false;
            randomMoveController.Callback = delegate()
            {
                UnityEngine.Object.Destroy(randomMoveController);
                UnityEngine.Object.DestroyObject(caidanEffect);
            };

        }
        /// <summary>
        /// The step and time notices share one icon and label, so whichever of UpdateStep or
        /// UpdateTimeRemaining runs last sets both the sprite and the value.
        /// </summary>
        internal void UpdateStep(int step)
        {
            NGUITools.SetActive(noticeIcon.transform.parent.gameObject, true);
            noticeIcon.spriteName = "move_logo";
            noticeLabel.text = step.ToString();
        }

        internal void UpdateTimeRemaining(int lastTime)
        {
            NGUITools.SetActive(noticeIcon.transform.parent.gameObject, true);
            noticeIcon.spriteName = "time_logo";
            noticeLabel.text = lastTime.ToString();
        }
        private int GetPropItemCount(int id)
        {
            return AccountManager.Instance.GetItemCount(id);
        }

        /// <summary>
        /// Tapping the mask cancels an armed item, which resets clickMode and re-enables the
        /// controller.
        /// </summary>
        public void OnClickMask()
        {
            HideUsingItemState();
        }

        /// <summary>
        /// The arrow x is passed to the message controller as is; callers use 123, -123 and 0.
        /// </summary>
        public void ShowUsingItemState(int itemId, int arrowX)
        {

            UsingItemMessageController.ShowMessage(itemId, arrowX);
            Mask.SetActive(true);
        }
        /// <summary>
        /// Also called by name through Invoke after a realign, so renaming it stops that delayed
        /// call.
        /// </summary>
        public void HideUsingItemState()
        {
            UsingItemMessageController.Hide();
            Mask.SetActive(false);
            clickMode = ClickMode.Normal;
            _controller.enabled = true;
        }

        /// <summary>
        /// Disables the controller before pushing the pause panel and passes the controller in the
        /// panel parameters; Classic mode opens its own pause panel.
        /// </summary>
        public void OnClickPause()
        {
            if (AdModsHelper.Instance.adMobRewarder.IsLoaded())
            {
                AdModsHelper.Instance.adMobRewarder.Show();//广告
            }

            _controller.enabled = false;
            if (_mode == PlayMode.Classic)
            {
                ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.classic_pause_panel, true, ViewManagerBase.BuildParams("controller", _controller));
            }
            else
            {
                ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.pause_panel, true, ViewManagerBase.BuildParams("controller", _controller));
            }
        }


        #region 道具区

        /// <summary>
        /// With stock on hand, this arms the colour-change mode. Otherwise a purchase starts, and
        /// its success callback refreshes the counters and calls this method again, which then
        /// finds stock and arms the mode. The failure callback does nothing.
        /// </summary>
        public void OnClickChangeColor()
        {
            int itemId = 10002;
            if (GetPropItemCount(itemId) > 0)
            {
                ShowUsingItemState(itemId, -123);
                clickMode = ClickMode.ChangeColor;
            }
            else
            {
                PurchaseHelper.Purchase(itemId, () =>
                {
                    RefreshUI();
                    OnClickChangeColor();

                }, () =>
                {

                });

            }
        }
        /// <summary>
        /// Same purchase-and-retry flow as OnClickChangeColor. Nothing is deducted here;
        /// RenderStar.OnErase deducts PropItemCounter.PropMissileId once the missile effect
        /// finishes.
        /// </summary>
        public void OnClickErase()
        {
            int itemId = 10001;
            if (GetPropItemCount(itemId) > 0)
            {
                ShowUsingItemState(itemId, 123);
                clickMode = ClickMode.Erase;
            }
            else
            {
                PurchaseHelper.Purchase(itemId, () =>
                {
                    RefreshUI();
                    OnClickErase();

                }, () =>
                {

                });

            }

        }
        /// <summary>
        /// Unlike the other props, realign acts at once. Buttons and the controller are locked and
        /// the effect plays on the rendered matrix. Its callback then realigns the stars, deducts
        /// one item, sends the usage event and refreshes the HUD.
        /// </summary>
        public void OnClickRealign()
        {
            int itemId = 10003;
            if (GetPropItemCount(itemId) > 0)
            {
                SetAllButtonState(false);
                _controller.enabled = false;
                ShowUsingItemState(itemId, 0);
                _controller.starManager.CancelWildKids();
                RealignEffect effect = base.gameObject.AddComponent<RealignEffect>();
                effect.Play(_controller.renderStarMatrix, () =>
                {
                    _controller.starManager.Realign();
                    AccountManager.Instance.DecItemCount(itemId, 1);

                    Dictionary<string, string> eventArgs = new Dictionary<string, string>();
                    eventArgs.Add("af_prop_item_id", itemId.ToString());
                    eventArgs.Add("af_level", _controller.currentLevel.ToString());
                    AppsFlyerHelper.TrackRichEvent("af_prop_item_use", eventArgs);

                    RefreshUI();
                });

                // Both delays are fixed at 3.6 seconds rather than tied to the effect callback.
                // Invoke calls methods by name, so these strings must match HideUsingItemState and
                // SetButtonCanClick.
                Invoke("HideUsingItemState", 3.6f);
                Invoke("SetButtonCanClick", 3.6f);
            }
            else
            {
                PurchaseHelper.Purchase(itemId, () =>
                {
                    RefreshUI();
                    OnClickRealign();

                }, () =>
                {

                });

            }

        }

        /// <summary>
        /// Parameterless wrapper so that Invoke can call SetAllButtonState(true) by name.
        /// </summary>
        private void SetButtonCanClick()
        {
            SetAllButtonState(true);
        }
        #endregion
        /// <summary>
        /// Hides the banner that Start may have shown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            AdModsHelper.Instance.adMobShower.Hide();
        }
    }
}
