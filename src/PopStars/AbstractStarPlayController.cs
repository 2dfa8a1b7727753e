/*
 * Runs one round of the star-popping game on the view side. It asks a subclass for a star manager,
 * subscribes to that manager's events, and turns them into rendered stars, combo banners, board
 * flips, spider and jellyfish effects under the parent GameViewController. Initiate sets the
 * controller and mode, Unity's Start builds the manager and registers for StartGame, and
 * StartGameInternal resets everything, picks the toy's prop item and calls PrepareGame. Once stars
 * load, the wall scales in, a ready-go animation plays, and StartGameCallBack hands over to the
 * subclass's StartGame. In story modes, HandleStoryModeFinish checks every target, may offer one
 * rewarded video per round, and OpenStoryResultPanel saves rewards and stars before showing the
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Event = ZenmeRa.Event.CamelEvent;
using EventManager = ZenmeRa.Event.EventManager;
using ZenmeRa.GUI;
using ZenmeRa.Resource;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Abstract base for each play mode. Subclasses supply the star manager, the prepare panel,
    /// PrepareGame, StartGame and OnFinish. Initiate sets parentController and mode, which almost
    /// every handler here reads, so it has to run before the StartGame event arrives or stars load.
    /// </summary>
    public abstract class AbstractStarPlayController : MonoBehaviour
    {
        /// <summary>
        /// OnNotifyCombo uses these as half-open ranges: 6 to 11 is good, 12 to 15 is cool, and 16
        /// or more is perfect. A combo below 6 shows nothing.
        /// </summary>
        private const int GoodComboThreshold = 6;
        private const int CoolComboThreshold = 12;
        private const int PerfectComboThreshold = 16;

        protected StarManagerBase manager;
        protected GameViewController parentController;
        protected PlayMode mode;
        protected PropItem propItem;
        /// <summary>
        /// Allows only one rewarded video per round. StartGameInternal clears it, and it is set
        /// only after an ad finishes, so the next story finish goes straight to the result panel.
        /// </summary>
        private bool hasWatchedVideo = false;
        public StarManagerBase starManager { get { return manager; } }
        public GameViewController gameViewController { get { return parentController; } }
        public PropItem usingPropItem { get { return propItem; } }
        /// <summary>
        /// Rebuilt in OnLoadStars with the same shape as the manager's star lists. A slot is null
        /// where the star was null. Stars added later through OnAddStars are rendered but never
        /// stored here.
        /// </summary>
        private List<List<RenderStar>> renderStars = new List<List<RenderStar>>();
        public List<List<RenderStar>> renderStarMatrix { get { return renderStars; } }
        
        /// <summary>
        /// Read fresh on every access. Classic and StepLimited use the account's per-mode current
        /// level, and the three story modes share SelectedStoryLevelId. Any other mode value keeps
        /// the default of 1.
        /// </summary>
        public int currentLevel
        {
            get
            {
                int levelID = 1;
                switch (mode)
                {
                    case PlayMode.Classic:
                    case PlayMode.StepLimited:
                        levelID = AccountManager.Instance.GetCurrentLevel(mode);
                        break;
                    case PlayMode.TimeLimited:
                    case PlayMode.Infinite:
                    case PlayMode.StoryStepLimited:
                        levelID = AccountManager.Instance.SelectedStoryLevelId;
                        break;
                }
                return levelID;
            }
        }
        /// <summary>
        /// StepLimited deliberately reports 0. Classic reads the level's number from
        /// ClassicLevelConfigs, and story modes read the target count from StoryLevelConfigs.
        /// </summary>
        public int targetScore
        {
            get
            {
                int result = 0;
                switch (mode)
                {
                    case PlayMode.Classic:
                        result = ClassicLevelConfigs.Instance.Get(currentLevel).number;
                        break;
                    case PlayMode.StepLimited:
                        result = 0;
                        break;
                    case PlayMode.TimeLimited:
                    case PlayMode.Infinite:
                    case PlayMode.StoryStepLimited:
                        result = StoryLevelConfigs.Instance.GetTargetCount(currentLevel);
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// Only story modes have a star behaviour; Classic and StepLimited get an empty string.
        /// </summary>
        public string starBehavior
        {
            get
            {
                string result = string.Empty;
                switch (mode)
                {
                    case PlayMode.TimeLimited:
                    case PlayMode.Infinite:
                    case PlayMode.StoryStepLimited:
                        result = StoryLevelConfigs.Instance.GetStarBehavior(currentLevel);
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// As with starBehavior, only story modes read a value; other modes return an empty string.
        /// </summary>
        public string troubleMaker
        {
            get
            {
                string result = string.Empty;
                switch (mode)
                {
                    case PlayMode.TimeLimited:
                    case PlayMode.Infinite:
                    case PlayMode.StoryStepLimited:
                        result = StoryLevelConfigs.Instance.GetTroubleMaker(currentLevel);
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Default step budget comes from the shared step-limit config. It is virtual so a mode can
        /// supply its own limit.
        /// </summary>
        protected virtual int CurrentStepLimit()
        {
            return StepLimitLevelConfigs.Instance.limitStep;
        }
        /// <summary>
        /// Score, colour targets and extra targets must all pass to win. For example, a score of
        /// 900 against a target of 1000 fails. If no video has been watched this round and an ad is
        /// ready, a video panel offers more steps or time; otherwise the result panel opens at
        /// once.
        /// </summary>
        protected void HandleStoryModeFinish()
        {
            bool isScoreSucceed = AccountManager.Instance.GetCurrentScore(mode) >= StoryLevelConfigs.Instance.GetTargetCount(currentLevel);
            bool isColorStarSucceed = parentController.GetColorTargetStarCountCompleted();
            bool isExtraCondSucceed = parentController.GetExtraTargetsCompleted();
            if (isScoreSucceed && isColorStarSucceed && isExtraCondSucceed)//成功
            {
                OpenStoryResultPanel();
            }
            else if (!hasWatchedVideo && Advertisement.IsReady())
            {
                // Only StoryStepLimited and TimeLimited look up a config. For Infinite, config
                // stays null, so the else branch below opens the result panel, and the IncStep
                // default is never used.
                ParamsConfigs.ParamsConfig config = null;
                PropType displayType = PropType.IncStep;
                if (mode == PlayMode.StoryStepLimited)
                {
                    config = ParamsConfigs.Instance.GetParamConfig("advDisplayExtraStep");
                    displayType = PropType.IncStep;
                }
                else if (mode == PlayMode.TimeLimited)
                {
                    config = ParamsConfigs.Instance.GetParamConfig("advDisplayExtraTime");
                    displayType = PropType.IncTime;
                }
                if (config != null)
                {
                    // The video panel receives the localized description, an accept action that
                    // plays the ad, and a decline action that ends the level with its result.
                    GameObject videoPanel = ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.looktv_panel, false, null, null);
                    VideoAdsViewController videoController = videoPanel.GetComponent<VideoAdsViewController>();
                    videoController.SetInfo(Localization.Get(config.descId), () =>
                    {
                        ShowOptions opt = new ShowOptions();

                        // Runs after the ad closes. The outcome is logged and the show is tracked
                        // with the level number whatever the outcome.
                        opt.resultCallback = result =>
                        {
                            Logger.Log(result.ToString());
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            dic.Add("af_level", currentLevel.ToString());
                            AppsFlyerHelper.TrackRichEvent("af_show_video", dic);
                            // An ad failed or skipped grants nothing, and the level ends with its result.
                            if (result != ShowResult.Finished)
                            {
                                OpenStoryResultPanel();
                                return;
                            }
                            // A finished ad builds a prop item of the chosen type with the config
                            // value, applies it to the manager and plays the add-step/time effect.
                            // The result panel is not opened here.
                            PropItem item = new PropItem(displayType, config.value);
                            manager.UsePropItem(item);
                            ShowAddStepAndTime(item);
                            hasWatchedVideo = true;
                        };
                        Advertisement.Show(null, opt);
                    }, () =>
                    {
                        OpenStoryResultPanel();
                    });
                }
                else
                {
                    OpenStoryResultPanel();
                }
            }
            else
            {
                OpenStoryResultPanel();
            }
        }
        /// <summary>
        /// Recomputes the same three checks as HandleStoryModeFinish and builds the parameters for
        /// the result panel. Account state changes only on success: the first-clear reward, the
        /// current story level, and the best star count. Example: cached 1 star and 3 earned stores
        /// 3 and adds 2 to RemainStars; cached 3 and 2 earned changes nothing.
        /// </summary>
        private void OpenStoryResultPanel()
        {
            // Read before the account writes below, so the panel reports whether the level was
            // uncleared when the round ended.
            bool firstPlay = !StoryLevelConfigs.Instance.IsClear(currentLevel);
            bool result = AccountManager.Instance.GetCurrentScore(mode) >= StoryLevelConfigs.Instance.GetTargetCount(currentLevel);
            int redCount = parentController.GetColorTargetStarCount(Star.StarColor.Red);
            int violetCount = parentController.GetColorTargetStarCount(Star.StarColor.Violet);
            int blueCount = parentController.GetColorTargetStarCount(Star.StarColor.Blue);
            int greenCount = parentController.GetColorTargetStarCount(Star.StarColor.Green);
            int yellowCount = parentController.GetColorTargetStarCount(Star.StarColor.Yellow);
            bool colorCondCompleted = parentController.GetColorTargetStarCountCompleted();
            bool extraCondCompleted = parentController.GetExtraTargetsCompleted();
            Dictionary<StoryLevelConfigs.ExtraTargetType, int> extraTargetCurDic = parentController.GetExtraTargetCurDic();
            int starCount = GetStarCountResult();
            if (result && colorCondCompleted && extraCondCompleted)
            {
                // The reward is granted only on the first clear, and only when the level defines a
                // reward string.
                if (firstPlay && StoryLevelConfigs.Instance.GetRewardString(currentLevel) != null)
                {
                    int itemId = StoryLevelConfigs.Instance.GetRewardId(currentLevel);
                    int itemCount = StoryLevelConfigs.Instance.GetRewardCount(currentLevel);
                    AccountManager.Instance.IncItemCount(itemId, itemCount);
                }
                AccountManager.Instance.CurrentStoryLevelId = currentLevel;

                int cachedStarCount = AccountManager.Instance.GetStoryLevelStars(currentLevel);
                if (starCount > cachedStarCount)
                {
                    AccountManager.Instance.SetStoryLevelStars(currentLevel, starCount);
                    AccountManager.Instance.RemainStars += (starCount - cachedStarCount);
                }

            }
            // BuildParams takes alternating key and value entries. All counts and flags are sent
            // even on failure, so the panel can show what was missed.
            Hashtable param = ViewManagerBase.BuildParams(
                new object[] { "result", result, "red_count", redCount, "violet_count", violetCount,
                    "blue_count", blueCount, "green_count", greenCount, "yellow_count", yellowCount, 
                    "color_target_complete", colorCondCompleted, "extra_target_complete", extraCondCompleted, "extra_target_dic", extraTargetCurDic,
                    "star_count", starCount, "first_play", firstPlay });
            ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.story_result_panel, true, param, null);
        }
        /// <summary>
        /// Base rating is always 3 stars; modes that grade the result override this.
        /// </summary>
        protected virtual int GetStarCountResult()
        {
            return 3;
        }
        /// <summary>
        /// Builds conditions in a fixed order: a score condition only when targetNum is above 0,
        /// then one per colour target, then one per extra target. Example: targetNum 0 with red and
        /// blue targets yields exactly two colour conditions.
        /// </summary>
        protected List<AbstractFinishCondition> GetFinishConditions()
        {
            StoryLevelConfigs.StoryLevelConfig levelConfig = StoryLevelConfigs.Instance.GetStoryLevelConfig(currentLevel);
            List<AbstractFinishCondition> conditions = new List<AbstractFinishCondition>();
            if (levelConfig.targetNum > 0)
            {
                ScoreFinishCondition scoreCondition = new ScoreFinishCondition(levelConfig.targetNum);
                conditions.Add(scoreCondition);
            }
            foreach (KeyValuePair<Star.StarColor, int> keyValue in levelConfig.targets)
            {
                ColorFinishCondition colorCondition = new ColorFinishCondition(keyValue.Key, keyValue.Value);
                conditions.Add(colorCondition);
            }
            foreach (KeyValuePair<StoryLevelConfigs.ExtraTargetType, int> keyValue in levelConfig.extraTargets)
            {
                ExtraFinishCondition extraCondition = new ExtraFinishCondition(keyValue.Key, keyValue.Value);
                conditions.Add(extraCondition);
            }
            return conditions;
        }
        /// <summary>
        /// StartGame handler. The event is cast straight to StartGameEvent, so any other event type
        /// throws here. The video flag, manager, UI and controller are reset first. With
        /// ReopenPrepare, only the prepare panel is reopened after 0.1 s, and propItem is left as
        /// it was.
        /// </summary>
        protected virtual void StartGameInternal(Event e)
        {
            hasWatchedVideo = false;
            StartGameEvent startEvent = (StartGameEvent)e;
            manager.Reset();
            parentController.RefreshUI();
            parentController.Reset();
            if (startEvent.ReopenPrepare)
            {
                Invoke("OpenPreparePanel", 0.1f);
            }
            else
            {
                // Builds propItem from the selected toy. Erase types get their own subclasses.
                // Time and step boosts are kept only in modes with a clock or step budget and are
                // otherwise dropped to null. An unknown toy id gives no prop.
                parentController.SetToy(startEvent.ToyId);
                ItemConfigs.ItemConfig itemConfig = ItemConfigs.Instance.GetItemConfig(startEvent.ToyId);
                if (itemConfig != null)
                {
                    switch ((PropType)itemConfig.effectType)
                    {
                        case PropType.RowErase:
                            propItem = new RowErasePropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            break;
                        case PropType.ColErase:
                            propItem = new ColErasePropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            break;
                        case PropType.RandomErase:
                            propItem = new RandomErasePropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            break;
                        case PropType.IncTime:
                            if (parentController.mode == PlayMode.TimeLimited)
                            {
                                propItem = new PropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            }
                            else
                            {
                                propItem = null;
                            }
                            break;
                        case PropType.IncStep:
                            if (parentController.mode == PlayMode.StepLimited || parentController.mode == PlayMode.StoryStepLimited)
                            {
                                propItem = new PropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            }
                            else
                            {
                                propItem = null;
                            }
                            break;
                        case PropType.IncScore:
                        case PropType.IncRedProb:
                        case PropType.IncVioletProb:
                        case PropType.IncBlueProb:
                        case PropType.IncGreenProb:
                        case PropType.IncYellowProb:
                            propItem = new PropItem((PropType)itemConfig.effectType, itemConfig.effect);
                            break;
                    }
                }
                else
                {
                    propItem = null;
                }
                // The prop is fixed before PrepareGame, so the subclass sees this round's
                // propItem.
                PrepareGame();
            }
        }

        private void ShowStarWallParticle()
        {
            // A render queue one below the panel's starting queue draws the speed lines before the
            // panel. The object is stored on the controller so HideStarWallParticle can find it.
            parentController.speedLineEffect = ParticleManager.Instance.CreateParticle(R.Particle.suduxian_001.Path, gameObject, parentController.BasePanel.startingRenderQueue - 1);
            parentController.speedLineEffect.SetActive(true);
            ParticleAnimHelper.Play(parentController.speedLineEffect);
        }
        private void HideStarWallParticle()
        {
            DestroyObject(parentController.speedLineEffect);
        }
        private void ResetStarWallAnim()
        {
            // Zero scale hides the wall until ShowStarWallAnim tweens it in.
            parentController.StarContainer.transform.localScale = Vector3.zero;
        }
        private void ShowStarWallAnim()
        {
            TweenScale tween = parentController.StarContainer.GetComponent<TweenScale>();
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, () =>
            {
                Invoke("HideStarWallParticle", 0.5f);
            });
            for (int i = 0; i < renderStars.Count; i++)
            {
                for (int j = 0; j < renderStars[i].Count; j++)
                {
                    if (renderStars[i][j] != null)
                    {
                        StarAppearEffect appearEffect = renderStars[i][j].gameObject.AddComponent<StarAppearEffect>();
                        appearEffect.ShowStarAppearEffect(0.5f + i * 0.1f);
                    }
                }
            }
            ShowReadyGoAnimation();
        }

        private void ShowReadyGoAnimation()
        {
            UIPanel parentPanel = transform.parent.gameObject.GetComponent<UIPanel>();
            // The y offset of minus half the window height places the monster at the bottom edge
            // of the panel. StartGameCallBack runs 1.8 s later, after the animation.
            GameObject go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.monster.Path, new Vector3(0f, -parentPanel.GetWindowSize().y * 0.5f, 0),
                parentController.EffectContainer.transform);
            go.transform.localScale = Vector3.one;
            Animator monsterAnimator = go.GetComponent<Animator>();
            monsterAnimator.enabled = true;
            monsterAnimator.Play("monster_go");
            SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music17, false, false, 1f);
            Invoke("StartGameCallBack", 1.8f);
        }
        /// <summary>
        /// Real start of play. The try is tracked, the subclass's StartGame runs and buttons are
        /// enabled. The level's guide panel, which receives this controller, takes precedence over
        /// the prop effect.
        /// </summary>
        private void StartGameCallBack()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("af_level", currentLevel.ToString());
            AppsFlyerHelper.TrackRichEvent("af_level_try", dic);
            StartGame();
            parentController.SetAllButtonState(true);
            if (GuideConfigs.Instance.NeedShowGuide(currentLevel, mode))
            {
                ViewManager.Instance.PushPanel(ZenmeRa.Resource.R.Panel.guide_panel, true, ViewManagerBase.BuildParams(new object[] { "level_id", currentLevel, "controller", this }), null);
            }
            else
            {
                ShowPropItem();
            }
            // In story modes the level's star cost is charged only on the first play.
            // SetStoryLevelHasPlay marks the level so later retries are free.
            if (mode == PlayMode.Infinite || mode == PlayMode.TimeLimited || mode == PlayMode.StoryStepLimited)
            {
                if (!AccountManager.Instance.GetStoryLevelHasPlay(currentLevel))
                {
                    AccountManager.Instance.RemainStars -= StoryLevelConfigs.Instance.GetCostStar(currentLevel);
                    AccountManager.Instance.SetStoryLevelHasPlay(currentLevel);
                }
            }
        }
        /// <summary>
        /// No effect without a prop. In Classic, the effect plays only when the account's stored
        /// classic matrix is empty; other modes always play it.
        /// </summary>
        public void ShowPropItem()
        {
            if (propItem != null)
            {
                switch (mode)
                {
                    case PlayMode.Classic:
                        if (AccountManager.Instance.CurrentClassicMatrix().Count <= 0)
                        {
                            CreatePropItemEffect();
                        }
                        break;
                    default:
                        CreatePropItemEffect();
                        break;
                }
            }
        }
        /// <summary>
        /// Turns all buttons off while the charge effect plays. The spawn point adds the toy's
        /// local position to its parent's, matching the offset ShowToyEffect uses. The effect gets
        /// this controller to call back.
        /// </summary>
        private void CreatePropItemEffect()
        {
            parentController.SetAllButtonState(false);
            Vector3 originalPos = parentController.ToyTransform.localPosition;
            Vector3 parentPos = parentController.ToyTransform.parent.localPosition;

            GameObject go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.fx_juqi.Path, new Vector3(originalPos.x + parentPos.x, originalPos.y + parentPos.y, 0), parentController.EffectContainer.transform);
            go.transform.localScale = Vector3.one;
            JuqiEffect juqiEffect = go.GetComponent<JuqiEffect>();
            juqiEffect.Initialize(this);
        }
        public void Initiate(GameViewController controller, PlayMode mode)
        {
            parentController = controller;
            this.mode = mode;
        }
        /// <summary>
        /// Order matters: the manager must exist before listeners attach and before any StartGame
        /// event uses it. The prepare panel is opened by name through Invoke 0.1 s later, so
        /// renaming OpenPreparePanel stops it without a compile error.
        /// </summary>
        protected virtual void Start()
        {
            manager = CreateStarManager();
            AddEventListener(manager);
            EventManager.Instance.RegisterHandler(EventType.StartGame, StartGameInternal);
            Invoke("OpenPreparePanel", 0.1f);
        }
        /// <summary>
        /// The manager is ticked only between start and finish.
        /// </summary>
        void Update()
        {
            if (manager.IsStarted() && !manager.IsFinished())
                manager.Update();
        }
        /// <summary>
        /// Overrides add more listeners and must still call this base, or the wall, finish, combo
        /// and score handlers stop working.
        /// </summary>
        protected virtual void AddEventListener(StarManagerBase manager)
        {
            manager.OnLoadStars += this.OnLoadStars;
            manager.OnFinish += this.OnFinishInternal;
            manager.OnOverTurn += this.OnOverturn;
            manager.OnNotifyCombo += this.OnNotifyCombo;
            manager.OnScoreNotify += this.OnScoreNotify;
            manager.OnAddStars += this.OnAddStars;
            manager.OnAddColorKisser += this.OnAddColorKisser;
            manager.OnSpiderLoot += this.OnSpiderLoot;
        }
        /// <summary>
        /// Plays the prop's visual. Erase props and score, time and step boosts spawn ToyEffect
        /// instances at their targets, with sound only on the first. The remaining types apply
        /// immediately.
        /// </summary>
        public void ShowToyEffect()
        {
            if (propItem != null)
            {
                Vector3 defaultPos = parentController.ToyTransform.parent.localPosition;
                switch (propItem.type)
                {
                    case PropType.RowErase:
                        if (propItem is RowErasePropItem)
                        {
                            // Each erased row gets one effect per column index, 0.1 s apart. With
                            // 10 columns the delays run from 0 to 0.9 s, and the delay restarts at
                            // 0 for each row.
                            List<int> eraseRows = ((RowErasePropItem)propItem).GetEraseRows(manager);
                            for (int index = 0; index < eraseRows.Count; index++)
                            {
                                float delay = 0;
                                // The row index is mirrored with manager.Rows - 1 - row before
                                // converting to screen space.
                                float posY = manager.EngineToScreenY(manager.Rows - 1 - eraseRows[index]);
                                for (int i = 0; i < (manager.Matrix.Count); i++)
                                {
                                    float posX = manager.EngineToScreenX(i);
                                    if (index == 0 && i == 0)
                                    {
                                        ShowLiuxingEffect(new Vector3(posX, posY, 0), delay, true);
                                    }
                                    else
                                    {
                                        ShowLiuxingEffect(new Vector3(posX, posY, 0), delay, false);
                                    }
                                    delay += 0.1f;
                                }
                            }
                        }
                        break;
                    case PropType.ColErase:
                        if (propItem is ColErasePropItem)
                        {
                            // Mirrors the row case: the column is fixed, and y steps through
                            // mirrored row indices with the same 0.1 s stagger.
                            List<int> eraseCols = ((ColErasePropItem)propItem).GetEraseCols(manager);
                            for (int index = 0; index < eraseCols.Count; index++)
                            {
                                float delay = 0;
                                float posX = manager.EngineToScreenX(eraseCols[index]);
                                for (int i = 0; i < manager.Matrix.Count; i++)
                                {
                                    float posY = manager.EngineToScreenY(manager.Rows - 1 - i);
                                    if (index == 0 && i == 0)
                                    {
                                        ShowLiuxingEffect(new Vector3(posX, posY, 0), delay, true);
                                    }
                                    else
                                    {
                                        ShowLiuxingEffect(new Vector3(posX, posY, 0), delay, false);
                                    }
                                    delay += 0.1f;
                                }
                            }
                        }
                        break;
                    case PropType.RandomErase:
                        if (propItem is RandomErasePropItem)
                        {
                            // Random erase fires every effect at once, at each chosen star's
                            // stored screen position.
                            List<Star> stars = ((RandomErasePropItem)propItem).GetRandomEraseStars(manager);
                            for (int index = 0; index < stars.Count; index++)
                            {
                                Vector3 pos = new Vector3(stars[index].ScreenPosX, stars[index].ScreenPosY, 0);
                                if (index == 0)
                                {
                                    ShowLiuxingEffect(pos, 0, true);
                                }
                                else
                                {
                                    ShowLiuxingEffect(pos, 0, false);
                                }
                            }
                        }
                        break;
                    case PropType.IncScore:
                        // The effect flies to the score label, offset by the toy's parent
                        // position. The click sound follows 0.3 s later.
                        Vector3 scorePos = parentController.scoreLabel.transform.localPosition;
                        Vector3 pos1 = new Vector3(scorePos.x + defaultPos.x, scorePos.y + defaultPos.y, 0);
                        ShowLiuxingEffect(pos1, 0, true);
                        Invoke("PlayStarDismissMusic", 0.3f);
                        break;
                    case PropType.IncTime:
                    case PropType.IncStep:
                        // Time and step boosts aim at the notice icon's parent, with the same
                        // offset and delayed sound.
                        Vector3 noticePos = parentController.noticeIcon.transform.parent.localPosition;
                        Vector3 pos2 = new Vector3(noticePos.x + defaultPos.x, noticePos.y + defaultPos.y, 0);
                        ShowLiuxingEffect(pos2, 0, true);
                        Invoke("PlayStarDismissMusic", 0.3f);
                        break;
                    default:
                        // The colour odds have no streak target: applied at once, and the buttons
                        // the charge effect turned off come back.
                        manager.UsePropItem(propItem);
                        parentController.SetAllButtonState(true);
                        break;
                }
            }
        }
        /// <summary>
        /// Each call adds another ToyEffect component to the shared EffectContainer object, which
        /// carries its position, delay and sound flag.
        /// </summary>
        private void ShowLiuxingEffect(Vector3 pos, float delay, bool playSound)
        {
            ToyEffect effect = parentController.EffectContainer.AddComponent<ToyEffect>();
            effect.Initialize(pos, delay, playSound, this);
        }
        private void PlayStarDismissMusic()
        {
            SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.star_click, false, false, 1f);
        }
        /// <summary>
        /// Only step and time items show the add panel; other prop types are ignored. Used by the
        /// rewarded video and passes this controller to the effect.
        /// </summary>
        internal void ShowAddStepAndTime(PropItem item)
        {
            if (item.type == PropType.IncStep || item.type == PropType.IncTime)
            {
                GameObject go = ParticleManager.Instance.NewParticle(ZenmeRa.Resource.R.Panel.add_steptime_panel.Path, parentController.EffectContainer, Vector3.zero);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                AddStepTimeEffect addEffect = go.GetComponentInChildren<AddStepTimeEffect>();
                addEffect.Inititiate(item, this);
            }
        }
        private void OnAddColorKisser(ColorKisser kisser)
        {
            GameObject go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.jellyfish_daiji.Path, Vector3.zero, parentController.EffectContainer.transform);
            RenderColorKisser colorKisser = go.GetComponent<RenderColorKisser>();
            colorKisser.Init(kisser);
        }
        /// <summary>
        /// Recreates render stars for a fresh board with matching list capacities. It then disables
        /// buttons, shows the speed lines, and starts the wall tween 0.5 s later. Play therefore
        /// begins about 2.3 s after loading: 0.5 s before the wall, then 1.8 s of ready-go.
        /// </summary>
        private void OnLoadStars(List<List<Star>> stars)
        {
            ResetStarWallAnim();
            renderStars = new List<List<RenderStar>>(stars.Count);
            for (int i = 0; i < stars.Count; i++)
            {
                renderStars.Add(new List<RenderStar>(stars[i].Count));
                for (int j = 0; j < stars[i].Count; j++)
                {
                    RenderStar renderStar = CreateStar(stars[i][j]);
                    renderStars[i].Add(renderStar);

                }
            }
            parentController.SetAllButtonState(false);
            ShowStarWallParticle();
            Invoke("ShowStarWallAnim", 0.5f);
        }
        /// <summary>
        /// Added stars are rendered, but renderStars is not updated.
        /// </summary>
        private void OnAddStars(Star[] stars)
        {
            foreach (Star star in stars)
            {
                CreateStar(star);
            }
        }
        /// <summary>
        /// Returns null for a null star so the render matrix keeps its gaps.
        /// </summary>
        private RenderStar CreateStar(Star star)
        {
            if (star != null)
            {
                // Each star is created under the panel chosen by its own Row value.
                GameObject starGO = RenderPoolManager.Instance.Create(R.Panel.star.Path, Vector3.zero, parentController.StarPanels[star.Row].transform);
                starGO.transform.parent = parentController.StarPanels[star.Row].transform;
                LayerUtils.SetObjectLayer(starGO, LayerEnum.UI);
                starGO.transform.localScale = Vector3.one;
                RenderStar renderStar = starGO.GetComponent<RenderStar>();
                renderStar.SetStar(parentController, star);
                return renderStar;
            }
            return null;
        }
        /// <summary>
        /// Classic and StepLimited may show a full-screen ad when one is loaded and NextSerial is a
        /// multiple of advFullScreenFreq. With a frequency of 3, serials 3, 6 and 9 show it.
        /// OnFinish runs either way.
        /// </summary>
        private void OnFinishInternal(int starCount, float totalDelay)
        {
            if (AdModsHelper.Instance.adMobRewarder.IsLoaded())
            {
                if (mode == PlayMode.Classic || mode == PlayMode.StepLimited)
                {
                    if (GameViewController.NextSerial % ParamsConfigs.Instance.GetParamValue("advFullScreenFreq") == 0)
                    {
                        AdModsHelper.Instance.adMobRewarder.Show();
                    }
                }
            }
            OnFinish(starCount, totalDelay);
        }

        /// <summary>
        /// Each banner appears 250 units above centre and is deleted after 1.3 s. Examples: 7 shows
        /// good, 12 shows cool, 20 shows perfect, and 5 shows nothing.
        /// </summary>
        private void OnNotifyCombo(int num)
        {
            if (num >= GoodComboThreshold && num < CoolComboThreshold)
            {
                GameObject goodEffect = RenderPoolManager.Instance.Create(R.Panel.good_effect.Path, new Vector3(0f, 250f, 0f),
                    parentController.EffectContainer.transform);
                goodEffect.transform.localScale = Vector3.one;
                DelayDeleter.AddDelayDeleter(goodEffect).Launch(1.3f);

                SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music09, false, false, 1f);
            }
            else if (num >= CoolComboThreshold && num < PerfectComboThreshold)
            {
                GameObject effect = RenderPoolManager.Instance.Create(R.Panel.cool_effect.Path, new Vector3(0f, 250f, 0f),
                   parentController.EffectContainer.transform);
                effect.transform.localScale = Vector3.one;
                DelayDeleter.AddDelayDeleter(effect).Launch(1.3f);

                SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music10, false, false, 1f);
            }
            else if (num >= PerfectComboThreshold)
            {
                GameObject effect = RenderPoolManager.Instance.Create(R.Panel.perfect_effect.Path, new Vector3(0f, 250f, 0f),
                    parentController.EffectContainer.transform);
                effect.transform.localScale = Vector3.one;
                DelayDeleter.AddDelayDeleter(effect).Launch(1.3f);

                SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music11, false, false, 1f);
                SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.music14, false, false, 1f);

                if (mode == PlayMode.Classic)
                {
                    // Random.Range with ints excludes 100, so 0 to 99 gives an even split between
                    // the two effects.
                    int ran = UnityEngine.Random.Range(0, 100);
                    if (ran % 2 == 0)
                    {
                        parentController.ShowCaidanEffect(R.Panel.shengdanlaoren.Path);
                    }
                    else
                    {
                        parentController.ShowCaidanEffect(R.Panel.chaoren.Path);
                    }
                }
            }
        }
        /// <summary>
        /// Flips the board 180 degrees around z. The event camera is off during the tween to block
        /// taps. onFinished is cleared first so callbacks from earlier flips do not pile up, and
        /// the finish restores input and resets rotation to zero.
        /// </summary>
        private void OnOverturn()
        {
            GameObject overturnEffect = RenderPoolManager.Instance.Create(R.Panel.overturn_effect.Path, Vector3.zero, parentController.EffectContainer.transform);
            DelayDeleter.AddDelayDeleter(overturnEffect).Launch(1.0f);

            parentController.EventCamera.enabled = false;
            TweenRotation tween = parentController.StarContainer.GetComponent<TweenRotation>();
            Quaternion originValue = parentController.StarContainer.transform.localRotation;
            tween.onFinished.Clear();
            tween.from = new Vector3(originValue.x, originValue.y, originValue.z);
            tween.to = new Vector3(originValue.x, originValue.y, originValue.z + 180);
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.Play();
            EventDelegate.Add(tween.onFinished, () =>
            {
                parentController.EventCamera.enabled = true;
                parentController.StarContainer.transform.localRotation = Quaternion.Euler(0, 0, 0);
            });
        }
        /// <summary>
        /// Virtual so modes can react to score changes beyond updating the label.
        /// </summary>
        protected virtual void OnScoreNotify(int score)
        {
            parentController.SetCurrentScore(score);
        }
        private void OnSpiderLoot(List<Star> stars, float toyRate)
        {
            // Loaded and instantiated directly instead of through RenderPoolManager, then parented
            // and reset to the origin at unit scale.
            GameObject spiderGO = Instantiate(Resources.Load(R.Panel.spider_effect.Path)) as GameObject;
            spiderGO.transform.parent = parentController.EffectContainer.transform;
            spiderGO.transform.localPosition = Vector3.zero;
            spiderGO.transform.localScale = Vector3.one;
            SpiderRobEffect robEffect = spiderGO.GetComponent<SpiderRobEffect>();
            robEffect.Initialize(stars, toyRate, this);
            robEffect.ShowSpiderRobEffect();
        }
        /// <summary>
        /// Removes the StartGame handler registered in Start, so a destroyed controller no longer
        /// receives start events.
        /// </summary>
        void OnDestroy()
        {
            EventManager.StaticUnRegisterHandler(EventType.StartGame, StartGameInternal);
        }
        /// <summary>
        /// Subclass hooks. PrepareGame runs after the prop is chosen, StartGame after ready-go,
        /// OpenPreparePanel from Start and on reopen, and OnFinish after the full-screen ad check.
        /// </summary>
        protected abstract void PrepareGame();
        protected abstract void StartGame();
        protected abstract StarManagerBase CreateStarManager();
        protected abstract void OpenPreparePanel();
        protected abstract void OnFinish(int starCount, float totalDelay);
    }
}
