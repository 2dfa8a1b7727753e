/*
 * Shows a tutorial prompt for the level id given in panel metadata. Start loads the prompt's icon
 * and localised text, plays the guide animation and disables the play controller. OnClickConfirm
 * pops the panel, and once the pop completes it re-enables the controller and shows the prop
 * items.
 */
using ZenmeRa.Resource;
using UnityEngine;

namespace Zenmera.PopStars
{
    public class GuideViewController : MonoBehaviour
    {

        public GameObject GirlParent;

        public UISprite Icon;

        public UILabel Instruction;

        private AbstractStarPlayController controller;
        
        // Use this for initialization
        void Start()
        {
            int level_id = (int)ViewManager.Instance.GetPanelMeta("level_id");
            controller = (AbstractStarPlayController)ViewManager.Instance.GetPanelMeta("controller");
            SetData(level_id);
            controller.enabled = false;
        }

        void SetData(int gameId)
        {
            GuideConfigs.GuideConfig item = GuideConfigs.Instance.GetGuideConfig(gameId);
            Icon.spriteName = item.icon;
            Instruction.text = Localization.Get(item.desId);
            GirlParent.GetComponentInChildren<Animator>().Play("girl_xinshou");
        }



        public void OnClickConfirm()
        {
            // The controller is re-enabled only inside the pop completion callback, so play
            // resumes after the panel has closed.
            ViewManager.Instance.PopPanel(true, () =>
            {
                controller.enabled = true;
                controller.ShowPropItem();
            });
        }



    }



}
