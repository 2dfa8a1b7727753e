/*
 * Positions a color picker next to one star on the board and, when a color is picked, spends a
 * color-change item on that star. Start reads the target RenderStar from the panel meta under
 * ParamConstants.TargetStar, so the panel must be opened with that entry set. Picking a color
 * changes the star, takes one magic stick from the account, refreshes the game view and leaves
 * item mode, logs an AppsFlyer event and pops the panel. Closing only leaves item mode and pops
 * the panel.
 */
namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using UnityEngine;
    using ZenmeRa.Resource;
    
    public class ChangeColorController : MonoBehaviour
    {
        public GameObject ChangeColorWidget;

        public GameObject Arrow;

        public GameObject ColorButtonContainer;

        private RenderStar targetStar;

        void Start()
        {
            targetStar = (RenderStar)ViewManager.Instance.GetPanelMeta(ParamConstants.TargetStar);
            SetWidgetPosition(targetStar);
        }

        /// <summary>
        /// The star's column picks the side. Columns up to 1 put the picker to the right, columns 8
        /// and up put it to the left, and any other column puts it above. Example: a star at local
        /// x 100 with sprite width 60 and picker width 400 in column 0 puts the picker at x = 100 +
        /// 60 + 200 = 360.
        /// </summary>
        private void SetWidgetPosition(RenderStar target)
        {
            var targetX = target.star.PosX;

            var oldPos = target.transform.localPosition;
            var pointW = target.starSprite.width;

            var widgetSprite = ChangeColorWidget.GetComponent<UISprite>();
            var pickerW = widgetSprite.width;
            var pickerH = widgetSprite.height;

            //paint on right
            if (targetX <= 1f)
            {
                ChangeColorWidget.transform.localPosition = new Vector3(oldPos.x + pointW + pickerW / 2f, oldPos.y, oldPos.z);
                Arrow.transform.localPosition = new Vector3(-220f, 0f, 0f);
                Arrow.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            // paint on left
            else if (targetX >= 8f)
            {
                ChangeColorWidget.transform.localPosition = new Vector3(oldPos.x - pointW - pickerW / 2f, oldPos.y, oldPos.z);
                Arrow.transform.localPosition = new Vector3(220f, 0f, 0f);
                Arrow.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            }
            // paint on upon
            else
            {
                // Above placement centres the picker at x 0 and raises it by its own height, so
                // the arrow follows the star's x instead.
                ChangeColorWidget.transform.localPosition = new Vector3(0f, oldPos.y + pickerH, oldPos.z);
                Arrow.transform.localPosition = new Vector3(oldPos.x, -62f, 0f);
                Arrow.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
            }
        }

        public void OnClickCloseButton()
        {
            targetStar.gameViewController.HideUsingItemState();
            ViewManager.Instance.PopPanel();
        }

        /// <summary>
        /// 使用该道具
        /// </summary>
        public void ChangeColor(Star.StarColor color)
        {
            // The item is deducted only after the color change has been applied to the star.
            targetStar.star.OnClickChangeColor(color);
            AccountManager.Instance.DecItemCount(PropItemCounter.PropMagicStickId, 1);
            targetStar.gameViewController.RefreshUI();
            targetStar.gameViewController.HideUsingItemState();

            // The event payload carries the item id and the current level as strings.
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("af_prop_item_id", PropItemCounter.PropMagicStickId.ToString());
            values.Add("af_level", targetStar.gameViewController.controller.currentLevel.ToString());
            AppsFlyerHelper.TrackRichEvent("af_prop_item_use", values);

            ViewManager.Instance.PopPanel();
        }
    }
}
