/*
 * View for one Star on the board. SetStar binds it to the star and the game view, subscribes to
 * the star's events, sets its sprite and position, and attaches a pooled ice, rock or PoisionStar
 * overlay for those star types. Each frame it copies the star's screen position unless isMoving is
 * set. Taps are routed by the game view's clickMode, and dismissal plays a particle and a flying
 * score after a delay. Removal or reset returns the overlay and the view to RenderPoolManager.
 */
using UnityEngine;
using ZenmeRa.Resource;
using ZenmeRa.GUI;
using System.Collections.Generic;
using System;
using ZenmeRa.PopopExt;
using ZenmeRa;

namespace Zenmera.PopStars
{
    public class RenderStar : MonoBehaviour
    {

        public UISprite starSprite;
        private Star _star;
        private GameViewController _gameViewController;
        /// <summary>
        /// Whoever animates the view sets this; while it is true, Update stops overwriting
        /// localPosition from the star.
        /// </summary>
        private bool _isMoving;
        public Animator anim;
        /// <summary>
        /// Holds the score from OnDismiss until OnDelayDismiss runs, because Invoke cannot pass
        /// arguments.
        /// </summary>
        private int tmpScore;

        public GameViewController gameViewController
        {
            get { return _gameViewController; }
        }
        public Star star
        {
            get { return _star; }
        }
        public bool isMoving
        {
            get { return _isMoving; }
            set { _isMoving = value; }
        }
        /// <summary>
        /// Order matters: the game view is stored before SetupStarBehaviour, because the overlays
        /// receive it and its ScoreTransform.
        /// </summary>
        public void SetStar(GameViewController gameViewController, Star star)
        {
            this._gameViewController = gameViewController;
            this._star = star;
            AddEventListener(star);
            SetStarColor(star.Color);
            UpdatePosition();
            SetupStarBehaviour(star);         
        }

        /// <summary>
        /// The overlay is created from the pool as a child of this view, which is how OnReset later
        /// finds it with GetComponentInChildren; the rock overlay also gets starSprite.
        /// </summary>
        private void SetupStarBehaviour(Star star)
        {
            if (star is IcedStar)
            {
                var go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.ice.Path, Vector3.zero, this.gameObject.transform);
                var render = go.GetComponent<RenderIce>();
                render.SetStar(this.gameViewController, (IcedStar)star);
            }
            else if (star is RockStar)
            {
                var go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.rock.Path, Vector3.zero, this.gameObject.transform);
                var render = go.GetComponent<RenderRock>();
                render.SetStar(this.gameViewController, (RockStar)star, starSprite);
            }
            else if (star is PoisionStar)
            {
                var go = RenderPoolManager.Instance.Create(ZenmeRa.Resource.R.Panel.poision.Path, Vector3.zero, this.gameObject.transform);
                var render = go.GetComponent<RenderPoision>();
                render.SetStar(this.gameViewController, (PoisionStar)star,this.gameViewController.ScoreTransform);
            }
        }

        public Star star1
        {
            get { return _star; }
        }
        /// <summary>
        /// Every handler added here is removed in RemoveEventListener; the two lists must stay
        /// matched, or a pooled view would keep reacting to its previous star.
        /// </summary>
        void AddEventListener(Star star)
        {
            star.OnDismiss += OnDismiss;
            star.OnRemove += OnRemove;
            star.OnReset += OnReset;
            star.OnOverTurn += OnOverTurn;
            star.OnGroup += OnGroup;
            star.OnChangeColor += OnChangeColor;
            star.OnStateChange += OnStateChange;
            star.OnClick += OnClick;
        }

        void RemoveEventListener(Star star)
        {
            star.OnDismiss -= OnDismiss;
            star.OnRemove -= OnRemove;
            star.OnReset -= OnReset;
            star.OnOverTurn -= OnOverTurn;
            star.OnGroup -= OnGroup;
            star.OnChangeColor -= OnChangeColor;
            star.OnStateChange -= OnStateChange;
            star.OnClick -= OnClick;
        }

        void Update()
        {
            if (_star != null && !isMoving)
            {
                UpdatePosition();
            }
        }

        void UpdatePosition()
        {
            gameObject.transform.localPosition = new Vector3(_star.ScreenPosX, _star.ScreenPosY, 0);
        }

        #region Events

        /// <summary>
        /// In ChangeColor mode, rock stars are ignored and the mode stays armed; any other star
        /// opens the colour panel with this view as its target and sets clickMode back to Normal at
        /// once.
        /// </summary>
        void OnClick()
        {
            Logger.Log("On Click Star: x[" + _star.ScreenPosX + "], y[" + _star.ScreenPosY + "]");
            switch (gameViewController.clickMode)
            {
                case ClickMode.Normal:        
                    _star.OnClickNormal();
                    break;
                case ClickMode.ChangeColor:
                    if (_star.Color != Star.StarColor.Rock)
                    {
                        var param1 = ViewManagerBase.BuildParams("target_star", this);
                        ViewManager.Instance.PushPanel(R.Panel.change_color_panel, false, param1);
                        gameViewController.clickMode = ClickMode.Normal;
                    }
                    break;
                case ClickMode.Erase:
                    OnErase();
                    break;
                default:
                    break;
            }            
        }

        /// <summary>
        /// Locks the HUD and the controller and flies a pooled missile from MissileTransform to
        /// this star. Only in the completion callback does it erase the star, deduct one missile,
        /// restore the HUD and send the usage event.
        /// </summary>
        void OnErase()
        {
            gameViewController.SetAllButtonState(false);
            gameViewController.controller.enabled = false;
            var go = RenderPoolManager.Instance.Create(R.Particle.ui_daodan.Path, gameViewController.MissileTransform.localPosition, gameViewController.MissileTransform.parent);
            ParticleAnimHelper.Play(go);
            MissileEffect effect = go.GetComponent<MissileEffect>();
            effect.Begin(gameViewController.MissileTransform.position, this.gameObject.transform.position, () =>
            {
                _star.OnClickErase();
                AccountManager.Instance.DecItemCount(PropItemCounter.PropMissileId, 1);

                gameViewController.RefreshUI();
                gameViewController.HideUsingItemState();
                gameViewController.clickMode = ClickMode.Normal;
                gameViewController.SetAllButtonState(true);


                Dictionary<string, string> eventArgs = new Dictionary<string, string>();
                eventArgs.Add("af_prop_item_id", PropItemCounter.PropMissileId.ToString());
                eventArgs.Add("af_level", gameViewController.controller.currentLevel.ToString());
                AppsFlyerHelper.TrackRichEvent("af_prop_item_use", eventArgs);

            });
        }

        /// <summary>
        /// The delay is in seconds; for example, a delay of 0.2 runs OnDelayDismiss 0.2 s later
        /// with the score stored now. A second dismiss before then overwrites tmpScore.
        /// </summary>
        void OnDismiss(int score, float delay)
        {
            tmpScore = score;
            Invoke("OnDelayDismiss", delay);
        }

        void OnRemove()
        {
            OnReset();
        }

        /// <summary>
        /// Returns at most one overlay matching the star type to the pool, then unsubscribes and
        /// returns the view itself.
        /// </summary>
        void OnReset()
        {
            if(_star is IcedStar)
            {
                var render = gameObject.GetComponentInChildren<RenderIce>();
                if (render != null)
                {
                    RenderPoolManager.Instance.Remove(render.gameObject);
                }
            }
            else if (_star is RockStar)
            {
                var render = gameObject.GetComponentInChildren<RenderRock>();
                if (render != null)
                {
                    RenderPoolManager.Instance.Remove(render.gameObject);
                }
            }
            else if (_star is PoisionStar)
            {
                var render = gameObject.GetComponentInChildren<RenderPoision>();
                if (render != null)
                {
                    RenderPoolManager.Instance.Remove(render.gameObject);
                }
            }
            RemoveEventListener(_star);
            RenderPoolManager.Instance.Remove(gameObject);
        }

        void OnOverTurn()
        {
            gameObject.transform.Rotate(new Vector3(0, 0, 180));
        }

        /// <summary>
        /// Rock stars get no particle and no score tip; other stars spawn a particle whose path
        /// ends in the lower-cased colour name, and a score tip only when the stored score is above
        /// 0.
        /// </summary>
        void OnDelayDismiss()
        {
            if (_star.Color != Star.StarColor.Rock)
            {
                var go = RenderPoolManager.Instance.Create("Particle/pop_xiaochu_" + _star.Color.ToString().ToLower(), gameObject.transform.localPosition, gameObject.transform.parent);
                ParticleAnimHelper.Play(go);
                DelayDeleter.AddDelayDeleter(go).Launch();

                if (tmpScore > 0)
                {
                    var tip = RenderPoolManager.Instance.Create(R.Panel.score_get.Path, gameObject.transform.localPosition, gameViewController.EffectContainer.transform);
                    var effect = tip.GetComponent<ScoreGetEffect>();
                    // The fly target is the score anchor's local position plus its parent's local
                    // position, shifted right by half the score label width; for example, a width
                    // of 200 adds 100 on x.
                    float sizeX = gameViewController.scoreLabel.width / 2;
                    Vector3 widthOffset = new Vector3(sizeX, 0, 0);
                    effect.Initialize(gameObject.transform.localPosition, tmpScore,
                        gameViewController.ScoreTransform.localPosition + gameViewController.ScoreTransform.parent.localPosition + widthOffset);
                    effect.ShowFlyAnimation();
                }
            }
            SoundManager.SharedInstance.Play(ZenmeRa.Resource.R.Audio.star_click);
            RenderPoolManager.Instance.Remove(gameObject);

            // Uses _star after the view is back in the pool; the field is not cleared by Remove.
            gameViewController.IncColorTargetStars(this._star.Color);
        }

        void OnDelayCombo()
        {
            OnDelayDismiss();
        }

        /// <summary>
        /// Switches the pulsing tween on or off. Switching it on cancels and re-arms the pending
        /// stop, so the pulse ends one second after the last grouping call and then restores unit
        /// scale.
        /// </summary>
        void OnGroup(bool isGroup)
        {
            starSprite.gameObject.GetComponent<TweenScale>().enabled = isGroup;
            if (!isGroup)
            {
                starSprite.gameObject.transform.localScale = Vector3.one;
            }
            else
            {
                CancelInvoke("StopOnGroup");
                Invoke("StopOnGroup", 1f);
            }
        }

        void StopOnGroup()
        {
            OnGroup(false);
        }

        void OnChangeColor(Star.StarColor starColor)
        {
            SetStarColor(starColor);
        }

        /// <summary>
        /// Only a transition into MovingDown starts the jump animation; a repeated state is
        /// ignored.
        /// </summary>
        void OnStateChange(Star star, Star.StarState oldState, Star.StarState newState)
        {
            if (oldState == newState)
            {
                return;
            }
            switch (newState)
            {
                case Star.StarState.MovingDown:
                    anim.enabled = true;
                    anim.Play("star_jump");
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// Playing at normalised time 0 and then calling Update(0) applies the first frame at once,
        /// so the star is left in its resting pose with the animator disabled.
        /// </summary>
        public void StarMovingDownFinished()
        {
            anim.enabled = false;
            anim.Play("star_jump", 0, 0f);
            anim.Update(0f);
        }

        /// <summary>
        /// The sprite name comes from the lower-cased colour; for example, Rock gives star_rock.
        /// </summary>
        void SetStarColor(Star.StarColor color)
        {
            starSprite.spriteName = "star_" + color.ToString().ToLower();
        }

        /// <summary>
        /// A disabled view stops reacting to its star, and SetStar subscribes again on reuse;
        /// removing a handler that is not subscribed has no effect in C#, so running after
        /// OnReset's own removal changes nothing.
        /// </summary>
        void OnDisable()
        {
            if (_star != null)
            {
                RemoveEventListener(_star);
            }
        }
        #endregion
    }
}
