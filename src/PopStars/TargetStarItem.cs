/*
 * Counter for one level target, shown on a label as count/target. Initiate, IncCount and Reset
 * redraw the label at once, and once count reaches target both numbers turn yellow.
 * IsCompletedAnimed is a flag kept for callers.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class TargetStarItem : MonoBehaviour
	{
		public UILabel TargetLabel;

		int count;
		int target;
		bool isCompletedAnimed;

		public void Initiate(int target){
			this.target=target;

			RefreshUI();
		}

		public void Reset(){
			count=0;
			isCompletedAnimed=false;
			RefreshUI();
		}

		public void IncCount(){
			count++;
			RefreshUI();
		}

		public int GetCurrentCount(){
			return count;
		}

		public bool IsCompletedAnimed{
			set{isCompletedAnimed=value;}
			get{return isCompletedAnimed;}
		}

		public bool isCompleted(){
			return count >= target;
		}

		private void RefreshUI(){
			// A target of 0 counts as reached from the start.
			if (count>=target)
				TargetLabel.text="[FFFF00]"+count.ToString()+"[-]/[FFFF00]"+target.ToString()+"[-]";
			else
				TargetLabel.text="[FFFFFF]"+count.ToString()+"[-]/[FFFF00]"+target.ToString()+"[-]";
		}
	}
}
