using UnityEngine;
using ZenmeRa.GUI;

namespace Zenmera.PopStars
{
    /// <summary>
    /// The game's view manager: the ViewManagerBase component on the "/_Controller" object. It also
    /// passes the back key (Escape) on to the front-most panel as OnKeyEsc.
    /// </summary>
    public class ViewManager : ViewManagerBase
    {
        private static ViewManager instance;

        /// <summary>
        /// Looked up on first use. ViewManagerBase keeps its own Awake private, so this class
        /// declares none, which would hide it.
        /// </summary>
        public static ViewManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = GameObject.Find("/_Controller").GetComponent<ViewManager>();
                }
                return instance;
            }
        }

        // LateUpdate, because an Update here would hide ViewManagerBase's private Update.
        void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PanelEntry panel = this.TopScene().TopPanel();
                // No panel is open on the main screen itself.
                if (panel != null)
                {
                    panel.ViewObj.SendMessage("OnKeyEsc", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
