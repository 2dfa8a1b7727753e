/*
 * Drives the panel shown when a classic game is lost. Start reads the current classic score and
 * the best score passed in through panel meta, then shows the score and the diamond cost to
 * continue. It also plays a sound and sets the model's lose animation flag. Restarting charges the
 * retry cost and counts a retry before the base restart runs; if diamonds fall short, it opens the
 * store instead.
 */
using Zenmera.PopStars;
using ZenmeRa.GUI;
using ZenmeRa.Resource;
using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
	public class ClassicFailViewController : ResultViewControllerBase
	{
		public UILabel FinalPoint;
		public UILabel RestartLabel;
		public GameObject GirlModelObj;

		private int score;
		private int bestScore;
		
		public override void Start()
		{
			base.Start();
			
			score = AccountManager.Instance.GetCurrentScore(PlayMode.Classic);
			// Expects an int best score in the panel meta under Score; the unboxing throws
			// otherwise.
			bestScore = (int)ViewManager.Instance.GetPanelMeta(ParamConstants.Score);
			
			FinalPoint.text = score.ToString();
			
			RestartLabel.text = StringUtils.ReplaceToken(R.StringRes.text_diamond_continue, new string[]{AccountManager.Instance.GetRetryDiamond().ToString()});
			
			SoundManager.SharedInstance.Play(R.Audio.music16);
			GameObject go = GirlModelObj.transform.GetChild(0).gameObject;
			Animator anim = go.GetComponent<Animator>();
			anim.SetBool("lose", true);
		}
		
		public override void OnClickCloseButton()
		{
			// The reset runs before the pop, but the scores passed to the final score panel were
			// captured in Start, so they survive it.
			AccountManager.Instance.ResetClassicGame();
			ViewManager.Instance.PopPanel(true, delegate{
				ViewManager.Instance.PushPanel(R.Panel.final_score_panel, false, ViewManager.BuildParams(ParamConstants.Result, score, ParamConstants.Score, bestScore), null);
			});
		}
		
		public override void OnClickRestartButton()
		{
			if(AccountManager.Instance.Diamond >= AccountManager.Instance.GetRetryDiamond())
			{
				AccountManager.Instance.Diamond -= AccountManager.Instance.GetRetryDiamond();
				AccountManager.Instance.IncRetryCount();
				base.OnClickRestartButton();
			}
			else
			{
				ViewManager.Instance.PushPanel(R.Panel.store_panel, true, null, null);
			}
		}
	}
}
