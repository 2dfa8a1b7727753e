/*
 * Builds the prepare panel for the selected story level. It shows the title with the level's
 * serial, fills stars already earned, and lists targets in a fresh copy of the target grid. Rows
 * appear in order: time limit, step limit, target score, then one row of badges for colour and
 * extra targets. Every item is cloned from a template, and the grids are enabled only once all
 * children exist. Closing also sends a RefreshMap event, and the notice button opens the star
 * conditions panel for this level.
 */
using System;
using System.Collections.Generic;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class StoryPrepareViewController : PrepareViewControllerBase
	{
		public List<UISprite> StarSprites;
		public UILabel Title;
		public UILabel Target;
		public GameObject TargetGrid;
		public GameObject TargetLabel;
		public GameObject NeedColorGrid;
		public GameObject NeedColorStar;

		private int levelId;
		
		protected override void Start()
		{
			base.Start();
			
			levelId = AccountManager.Instance.SelectedStoryLevelId;
			
			SetData();
		}
		
		private void SetData()
		{
			int serial = StoryLevelConfigs.Instance.GetSerial(levelId);
			Title.text = "[A0FF00]" + R.StringRes.text_level + "[-] " + serial;
			
			Target.text = R.StringRes.text_target;
			
			// The earned star count must not exceed StarSprites.Count, or indexing throws. With 2
			// stars, sprites 0 and 1 change and the rest keep their sprite.
			for(int i=0; i<AccountManager.Instance.GetStoryLevelStars(levelId); i++)
			{
                StarSprites[i].spriteName = "score_star_2";
			}
			
			// A new grid is cloned under TargetGrid's parent on each call instead of filling
			// TargetGrid itself.
			GameObject newTargetGrid = CreateTargetsGrid();
			if(StoryLevelConfigs.Instance.HasTimeLimit(levelId))
			{
				GameObject go = CreateTarget(TargetLabel, newTargetGrid);
				go.GetComponent<UILabel>().text = StringUtils.ReplaceToken(R.StringRes.text_timeLimit, new string[]{"[FFFF00]"+ StoryLevelConfigs.Instance.GetTimeLimit(levelId)+"[-]"});
				// A row's first child is its icon, which is activated only for the limit rows; the
				// score row leaves it as the template has it.
				UISprite icon = go.transform.GetChild(0).gameObject.GetComponent<UISprite>();
				icon.spriteName = "time_logo";
				icon.gameObject.SetActive(true);
			}
			if(StoryLevelConfigs.Instance.HasStepLimit(levelId))
			{
				GameObject go = CreateTarget(TargetLabel, newTargetGrid);
				go.GetComponent<UILabel>().text = StringUtils.ReplaceToken(R.StringRes.text_stepLimit, new string[]{"[FFFF00]"+StoryLevelConfigs.Instance.GetStepLimit(levelId)+"[-]"});
				UISprite icon = go.transform.GetChild(0).gameObject.GetComponent<UISprite>();
				icon.spriteName = "move_logo";
				icon.gameObject.SetActive(true);
			}
			
			GameObject scoreLabelObj = CreateTarget(TargetLabel, newTargetGrid);
			scoreLabelObj.GetComponent<UILabel>().text = StringUtils.ReplaceToken(R.StringRes.text_targetScore, new string[]{"[FFFF00]" + StoryLevelConfigs.Instance.GetTargetCount(levelId) + "[-]"});
			
			// The colour grid is itself a row inside the target grid, so colour badges and then
			// extra target badges share one row below the score.
			GameObject newNeedColorGrid = CreateTarget(NeedColorGrid, newTargetGrid);
			Dictionary<Star.StarColor, int> starTargets = StoryLevelConfigs.Instance.GetStarColorTargets(levelId);
			if(starTargets.Count > 0)
			{
				foreach(Star.StarColor color in starTargets.Keys)
				{
					CreateNeedColorStar(color, starTargets[color], newNeedColorGrid);
				}
			}
			Dictionary<StoryLevelConfigs.ExtraTargetType, int> extraTargets = StoryLevelConfigs.Instance.GetExtraTargets(levelId);
			if(extraTargets.Count > 0)
			{
				foreach(StoryLevelConfigs.ExtraTargetType type in extraTargets.Keys)
				{
					CreateExtraTargetStar(type, extraTargets[type], newNeedColorGrid);
				}
			}
			
			// Enabled only after every child is in place, the inner colour grid before the outer
			// grid that holds it.
			newNeedColorGrid.GetComponent<UIGrid>().enabled = true;
			newTargetGrid.GetComponent<UIGrid>().enabled = true;
		}

		private GameObject CreateTargetsGrid()
		{
			GameObject go = Instantiate(TargetGrid) as GameObject;
			// Setting transform.parent directly keeps the world position, which is why local
			// position and scale are reset right after.
			go.transform.parent = TargetGrid.transform.parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			return go;
		}
		
		private GameObject CreateTarget(GameObject prefab, GameObject parent)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// Copies take the template's active state, so they are activated explicitly.
			go.SetActive(true);
			return go;
		}
		
		private void CreateNeedColorStar(Star.StarColor color, int number, GameObject parent)
		{
			GameObject go = Instantiate(NeedColorStar) as GameObject;
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			// The sprite name comes from the lowercased colour enum name; a value named Red gives
			// star_red_2.
			go.GetComponent<UISprite>().spriteName = "star_"+color.ToString().ToLower() + "_2";
			go.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFF00]" + number + "[-]";
		}
		
		private void CreateExtraTargetStar(StoryLevelConfigs.ExtraTargetType type, int number, GameObject parent)
		{
			GameObject go = Instantiate(NeedColorStar) as GameObject;
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			// Extra targets take their icon from the config by type, not from a name built here.
			go.GetComponent<UISprite>().spriteName = StoryLevelConfigs.Instance.GetExtraTargetIcon(type);
			go.transform.GetChild(0).GetComponent<UILabel>().text = "[FFFF00]" + number + "[-]";
		}
		
		public void OnClickStartButton()
		{
			ViewManager.Instance.PopPanel(true, delegate(){
				EventManager.Instance.SendEvent(new StartGameEvent(toyId, false, 0.1f));
			});
		}
		
		public override void OnClickCloseButton()
		{
			base.OnClickCloseButton();
			EventManager.Instance.SendEvent(new ZenmeRa.Event.CamelEvent(EventType.RefreshMap, 1f));
		}
		
		public void OnClickNoiceButton()
		{
			// The key and value go in one object array; the star conditions panel unboxes the
			// value as an int under LevelId.
			ViewManager.Instance.PushPanel(R.Panel.get_stars_way_panel, true, ViewManager.BuildParams(new object[]{ParamConstants.LevelId, levelId}), null);
		}
	}
}
