using UnityEngine;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The busy indicator: shows or hides its windmill.
    /// </summary>
    public class WaitingPanelController : MonoBehaviour
    {
        public GameObject WindMill;

        public void SetShowWindMill()
        {
            NGUITools.SetActive(WindMill, true);
        }

        public void SetHideWindMill()
        {
            NGUITools.SetActive(WindMill, false);
        }
    }
}
