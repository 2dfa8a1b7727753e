/*
 * Shows a combo count; SetData writes the number to the label.
 */
using UnityEngine;
using ZenmeRa;

namespace Zenmera.PopStars
{
	public class ComboEffect : MonoBehaviour {
		public UILabel ComboNum;
		
	    public void SetData(int nComboNum)
	    {
			ComboNum.text = nComboNum.ToString();
	    }
	}
}
