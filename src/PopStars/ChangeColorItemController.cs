/*
 * Picker button for a single color. NGUI's OnClick message passes this button's TargetColor to the
 * assigned ChangeColorController.
 */
namespace Zenmera.PopStars
{
    using UnityEngine;
    using ZenmeRa.Resource;

    public class ChangeColorItemController : MonoBehaviour
    {
        public Star.StarColor TargetColor;

        public ChangeColorController ChangeController;

        void OnClick()
        {
            ChangeController.ChangeColor(TargetColor);
        }
    }
}
