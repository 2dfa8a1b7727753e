/*
 * Shows the result of a story level. Start reads the outcome, collected colour counts, target
 * completion flags, extra-target counts and earned stars from panel meta. SetData then builds the
 * target rows, stars, sound and button set. A level counts as cleared only when the result, the
 * colour targets and the extra targets all hold, and a first clear of a level with a reward shows
 * a reward popup 0.7 s later. The close, restart and next-level buttons route through the base
 * class, adding events for the level map and the next level's entry.
 */
using System;
using System.Collections.Generic;
using ZenmeRa.Event;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
	public class StoryResultViewController : ResultViewControllerBase
	{
		public UIButton BgButton;
		public UISprite Icon;
		public UILabel  Name;
		public UILabel  Effect;
		public UILabel  Count;
		public List<UISprite> GrayStars;
		public List<UISprite> YellowStars;

		public UILabel TitleLevel;
		public UILabel Target;
        public GameObject TargetGrid;
		public GameObject TargetLabel;
		public GameObject NeedColorParent;
		public GameObject NeedColorGrid;
		public GameObject NeedColorStar;
		public UILabel StateLabel;

	    public GameObject VictoryButtons;
	    public GameObject FailButtons;

        private int _levelId;
        private bool _isWin;

        private int _redCount;
        private int _violetCount;
        private int _blueCount;
        private int _greenCount;
        private int _yellowCount;
        private bool _colorTargetComplete;
        private bool _extraTargetComplete;
        private bool _isFirstPlay;
        /// <summary>
        /// Start replaces this with the dictionary from panel meta, which must hold a count for
        /// each Ice or Rock target the level defines.
        /// </summary>
        private Dictionary<StoryLevelConfigs.ExtraTargetType, int> _extraTargetDic = new Dictionary<StoryLevelConfigs.ExtraTargetType, int>();
		/// <summary>
		/// The number of yellow stars lit on a clear; YellowStars needs at least this many entries.
		/// </summary>
		private int _starsCount;

		public override void Start()
		{
			base.Start();

			_levelId = AccountManager.Instance.SelectedStoryLevelId;
            _isFirstPlay = (bool)ViewManager.Instance.GetPanelMeta("first_play");
			// This is the outcome of the play itself; the colour and extra target flags are
			// tracked separately.
			_isWin = (bool)ViewManager.Instance.GetPanelMeta("result");

			_redCount = (int)ViewManager.Instance.GetPanelMeta("red_count");
			_violetCount = (int)ViewManager.Instance.GetPanelMeta("violet_count");
			_blueCount = (int)ViewManager.Instance.GetPanelMeta("blue_count");
			_greenCount = (int)ViewManager.Instance.GetPanelMeta("green_count");
			_yellowCount = (int)ViewManager.Instance.GetPanelMeta("yellow_count");
			_colorTargetComplete = (bool)ViewManager.Instance.GetPanelMeta("color_target_complete");
			_extraTargetComplete = (bool)ViewManager.Instance.GetPanelMeta("extra_target_complete");
			_extraTargetDic = (Dictionary<StoryLevelConfigs.ExtraTargetType, int>)ViewManager.Instance.GetPanelMeta("extra_target_dic");
			_starsCount = (int)ViewManager.Instance.GetPanelMeta("star_count");

			Invoke("ShowGetItem", 0.7f);

		    SetData();

			// Analytics follow the result flag alone, so a result with unmet colour or extra
			// targets still reports the level as achieved.
			if(_isWin)
			{
				var eventValues = new System.Collections.Generic.Dictionary<string, string>();
				eventValues.Add("af_level", _levelId.ToString());
				AppsFlyerHelper.TrackRichEvent("af_level_achieved", eventValues);
			}
		}

		public void ShowGetItem()
		{
			// A null reward string skips the popup, and all five conditions must hold for it to
			// show.
			if(_isFirstPlay && StoryLevelConfigs.Instance.GetRewardString(_levelId) != null && _colorTargetComplete && _isWin && _extraTargetComplete)
			{
				int itemId = StoryLevelConfigs.Instance.GetRewardId(_levelId);
				int itemCount = StoryLevelConfigs.Instance.GetRewardCount(_levelId);
				Icon.spriteName = ItemConfigs.Instance.GetItemIcon(itemId);
				Name.text = ItemConfigs.Instance.GetItemName(itemId);
				Effect.text = ItemConfigs.Instance.GetItemDesc(itemId);
				Count.text = itemCount.ToString();
				// Shows the popup through BgButton's object; OnClickBgButton hides it again.
				BgButton.transform.transform.gameObject.SetActive(true);
			}
		}

		public void SetBgButtonState()
		{
			BgButton.enabled = true;
		}

		public void OnClickBgButton()
		{
			BgButton.transform.transform.gameObject.SetActive(false);
		}

		private void SetData()
		{
			int serial = StoryLevelConfigs.Instance.GetSerial(_levelId);
			TitleLevel.text = "[A0FF00]" + R.StringRes.text_level + "[-] " + serial;

			// The grid is cloned beside its template, and the target rows are cloned into that
			// clone.
			GameObject targetsGridObj = CreateTargetsGrid();

			GameObject targetLabelObj = CreateTarget(TargetLabel, targetsGridObj);
			targetLabelObj.GetComponent<UILabel>().text = StringUtils.ReplaceToken(R.StringRes.text_targetScore, "[FFFF00]" + StoryLevelConfigs.Instance.GetTargetCount(_levelId).ToString() + "[-]");
			// The target label's first child is its status sprite: hook on a won result, fork
			// otherwise.
			targetLabelObj.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = _isWin ? "hook" : "fork";

			// Child 0 of the colour row is the grid that receives one entry per colour or extra
			// target; child 1 is the row's status sprite.
			GameObject needColorParentObj = CreateTarget(NeedColorParent, targetsGridObj);
			Dictionary<Star.StarColor, int> targets = StoryLevelConfigs.Instance.GetStarColorTargets(_levelId);
			if (targets.Count > 0)
			{
				foreach (Star.StarColor color in targets.Keys)
				{
					switch (color)
					{
						// None has no counter and gets no entry.
						case Star.StarColor.None:
							break;
						case Star.StarColor.Red:
							CreateNeedColorStar(color, _redCount, targets[color], needColorParentObj.transform.GetChild(0).gameObject);
							break;
                        case Star.StarColor.Violet:
							CreateNeedColorStar(color, _violetCount, targets[color], needColorParentObj.transform.GetChild(0).gameObject);
							break;
                        case Star.StarColor.Blue:
							CreateNeedColorStar(color, _blueCount, targets[color], needColorParentObj.transform.GetChild(0).gameObject);
							break;
                        case Star.StarColor.Green:
							CreateNeedColorStar(color, _greenCount, targets[color], needColorParentObj.transform.GetChild(0).gameObject);
							break;
                        case Star.StarColor.Yellow:
							CreateNeedColorStar(color, _yellowCount, targets[color], needColorParentObj.transform.GetChild(0).gameObject);
							break;
					}
				}
			}

			Dictionary<StoryLevelConfigs.ExtraTargetType, int> extraTargets = StoryLevelConfigs.Instance.GetExtraTargets(_levelId);
			if (extraTargets.Count > 0)
			{
				foreach (StoryLevelConfigs.ExtraTargetType targetType in extraTargets.Keys)
				{
					switch (targetType)
					{
						// Only Ice and Rock get entries, and other extra target types are skipped.
						// A missing key in _extraTargetDic throws.
						case StoryLevelConfigs.ExtraTargetType.Ice:
						case StoryLevelConfigs.ExtraTargetType.Rock:
							CreateExtraTargetStar(targetType, _extraTargetDic[targetType], extraTargets[targetType], needColorParentObj.transform.GetChild(0).gameObject);
							break;
					}
				}
			}

			// The grids are enabled only after every entry exists, so their layout covers the full
			// set.
			needColorParentObj.transform.GetChild(0).gameObject.GetComponent<UIGrid>().enabled = true;
			// The status sprite shows only if the level has any colour or extra target.
			needColorParentObj.transform.GetChild(1).gameObject.SetActive(targets.Values.Count > 0 || extraTargets.Values.Count > 0);
			needColorParentObj.transform.GetChild(1).gameObject.GetComponent<UISprite>().spriteName = (_colorTargetComplete && _extraTargetComplete) ? "hook" : "fork";

			targetsGridObj.GetComponent<UIGrid>().enabled = true;
			StateLabel.text = (_colorTargetComplete && _isWin && _extraTargetComplete) ? R.StringRes.text_win : R.StringRes.text_lose;

			int star = AccountManager.Instance.GetStoryLevelStars(_levelId);
			if(_colorTargetComplete && _isWin && _extraTargetComplete)
			{
				Invoke("ShowYanhuaParticle", 0.5f);

				// Lights the first _starsCount yellow stars; a count of 2 lights indexes 0 and 1.
				for (int i = 0; i < _starsCount; i++)
				{
					YellowStars[i].gameObject.SetActive(true);
				}
				SoundManager.SharedInstance.Play(R.Audio.music13, false, false, 1f);
				SoundManager.SharedInstance.Play(R.Audio.music14, false, false, 1f);
			    // With a next level id of 0, the cleared screen shows the fail button set instead
			    // of the victory one.
			    if (StoryLevelConfigs.Instance.GetNextLevelId(_levelId) != 0)
			    {
			        NGUITools.SetActive(VictoryButtons, true);
			        NGUITools.SetActive(FailButtons, false);
			    }
			    else
			    {
			        NGUITools.SetActive(VictoryButtons, false);
			        NGUITools.SetActive(FailButtons, true);
			    }
			}
            else
			{
				SoundManager.SharedInstance.Play(R.Audio.music16, false, false, 1f);
			    NGUITools.SetActive(VictoryButtons, false);
			    NGUITools.SetActive(FailButtons, true);
			}
		}

		private void ShowYanhuaParticle()
		{
			// The fireworks are parented to this panel's object.
			GameObject particleobj = ParticleManager.Instance.CreateParticle(R.Particle.ui_yanhua.Path, gameObject, 6000);

			particleobj.SetActive(true);
			ParticleAnimHelper.Play(particleobj);
		}

		private GameObject CreateTargetsGrid()
		{
			GameObject  targetsGrid = UnityEngine.Object.Instantiate(TargetGrid) as GameObject;
			targetsGrid.transform.parent = TargetGrid.transform.parent;
			targetsGrid.transform.localPosition = Vector3.zero;
			targetsGrid.transform.localScale = Vector3.one;
			return targetsGrid;
		}

		private GameObject CreateTarget(GameObject label, GameObject grid)
		{
			GameObject targetLabel = UnityEngine.Object.Instantiate(label) as GameObject;
			targetLabel.transform.parent = grid.transform;
			targetLabel.transform.localPosition = Vector3.zero;
			targetLabel.transform.localScale = Vector3.one;
			targetLabel.SetActive(true);
			return targetLabel;
		}

		private void CreateNeedColorStar(Star.StarColor color, int current, int target, GameObject gridObj)
		{
			GameObject gridStar = UnityEngine.Object.Instantiate(NeedColorStar) as GameObject;
			gridStar.transform.parent = gridObj.transform;
			gridStar.transform.localPosition = Vector3.zero;
			gridStar.transform.localScale = Vector3.one;
			gridStar.SetActive(true);
			// Red gives the sprite name star_red_2.
			gridStar.GetComponent<UISprite>().spriteName = "star_" + color.ToString().ToLower() + "_2";
			// The current count turns yellow once it reaches the target: 10/10 shows both numbers
			// yellow, while 7/10 shows a white 7.
			if(current >= target)
				gridStar.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFF00]" + current.ToString() + "[-]" + "/" + "[FFFF00]" + target.ToString() + "[-]";
			else
				gridStar.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFFFF]" + current.ToString() + "[-]" + "/" + "[FFFF00]" + target.ToString() + "[-]";
		}

		private void CreateExtraTargetStar(StoryLevelConfigs.ExtraTargetType type, int current, int target, GameObject gridObj)
		{
			GameObject gridStar = UnityEngine.Object.Instantiate(NeedColorStar) as GameObject;
			gridStar.transform.parent = gridObj.transform;
			gridStar.transform.localPosition = Vector3.zero;
			gridStar.transform.localScale = Vector3.one;
			gridStar.SetActive(true);
			// Same layout as a colour entry, but the icon name comes from the level config for the
			// target type.
			gridStar.GetComponent<UISprite>().spriteName = StoryLevelConfigs.Instance.GetExtraTargetIcon(type);
			if(current >= target)
				gridStar.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFF00]" + current.ToString() + "[-]" + "/" + "[FFFF00]" + target.ToString() + "[-]";
			else
				gridStar.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFFFF]" + current.ToString() + "[-]" + "/" + "[FFFF00]" + target.ToString() + "[-]";
		}

		public override void OnClickRestartButton()
		{
			base.OnClickRestartButton();
			// This is sent as soon as the base call returns, independent of the pop callback that
			// sends the start-game event.
			EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI));

		}

		public override void OnClickCloseButton()
		{
			base.OnClickCloseButton();

			// ShowOpenLevel is sent, with 1.3 as its argument, only for a full clear of the level
			// that is the account's current story level. Closing any other level sends nothing.
			if(_colorTargetComplete && _isWin && _extraTargetComplete && AccountManager.Instance.CurrentStoryLevelId == _levelId)
			{
				EventManager.Instance.SendEvent(new CamelEvent(EventType.ShowOpenLevel, 1.3f));
			}
		}


		public void OnClickNextLevelButton()
		{
			// SelectedStoryLevelId is set before the panels pop, so later screens read the next level.
			int nextLevel = StoryLevelConfigs.Instance.GetNextLevelId(_levelId);
			AccountManager.Instance.SelectedStoryLevelId = nextLevel;

			// Two pops close this result panel and the one beneath it before the next level
			// starts.
			ViewManager.Instance.PopPanel(true, ()=>{
				ViewManager.Instance.PopPanel(false, ()=>{
					if(StoryLevelConfigs.Instance.IsBossLevel(nextLevel))
					{
						// For a boss level, the current level stays at the one just cleared, and
						// the boss screen is reached through GoToBossLevel instead of the prepare
						// flow.
						AccountManager.Instance.CurrentStoryLevelId = _levelId;
						EventManager.Instance.SendEvent(new CamelEvent(EventType.GoToBossLevel, 1f));
					}
					else
					{
						AccountManager.Instance.CurrentStoryLevelId = nextLevel;
						// GoToLevelPrepare may still ask to spend stars if the next level is
						// unplayed and its id is 1000 or above.
						GoToLevelPrepare(nextLevel);
					}
				});
			});
		}
	}
}
