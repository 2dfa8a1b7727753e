/*
 * Keeps a stack of scenes, each holding its own stack of UI panels created from Resources prefabs,
 * plus one shared mask object that is moved to sit just beneath whichever panel is on top.
 * Initiate must seed the root scene before the panel and scene calls, since most methods read
 * TopScene. Pushing a panel places it deeper in z and higher in camera depth than those below it.
 * Popping destroys the panel's object and moves the mask to the new top panel, or hides the mask
 * when no panel is left. Scene changes are finished from Update once Unity is no longer loading a
 * level: entering hides the current scene's panels and adds a new SceneEntry, and leaving
 * reactivates the exiting scene's panels. Panels, the mask and the manager itself are kept across
 * level loads, and subscribers hear of changes through the delegate fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeRa.Resource;

using UnityEngine;

namespace ZenmeRa.GUI
{
    /// <summary>
    /// Record for one pushed panel: the resource it came from, its live instance and the optional
    /// parameters it was pushed with.
    /// </summary>
    public class PanelEntry
    {
        internal ResMeta ResMeta;

        internal GameObject ViewObj;

        internal Hashtable MetaData;

        private bool panelActive = true;

        public PanelEntry(PanelResMeta resMeta, GameObject viewObj, Hashtable metaData = null)
        {
            this.ResMeta = resMeta;
            this.ViewObj = viewObj;
            this.MetaData = metaData;
        }

        /// <summary>
        /// This is a stored flag only, true by default; setting it does not activate or deactivate
        /// ViewObj.
        /// </summary>
        public bool PanelActive
        {
            get
            {
                if (this.panelActive == true)
                {
                    return true;
                }

                return false;
            }

            set
            {
                this.panelActive = value;
            }
        }
    }

    /// <summary>
    /// One scene on the manager's stack, together with its own panel stack; the panel pushed last
    /// is the one shown on top.
    /// </summary>
    public class SceneEntry
    {
        internal SceneResMeta ResMeta;

        internal Hashtable MetaData;

        internal Stack<PanelEntry> viewStack = new Stack<PanelEntry>();

        public SceneEntry(SceneResMeta resMeta, Hashtable metaData = null)
        {
            this.ResMeta = resMeta;
            this.MetaData = metaData;
        }

        public PanelEntry PushPanel(PanelEntry panel)
        {
            this.viewStack.Push(panel);
            return panel;
        }

        public bool HasPannel()
        {
            return this.viewStack.Count > 0;
        }

        /// <summary>
        /// Returns null instead of throwing when the stack is empty, so callers can test whether
        /// there is a top panel.
        /// </summary>
        public PanelEntry TopPanel()
        {
            if (this.viewStack.Count > 0)
            {
                return this.viewStack.Peek();
            }

            return null;
        }

        /// <summary>
        /// On an empty stack this returns null and leaves the stack untouched; otherwise it removes
        /// and returns the top entry.
        /// </summary>
        public PanelEntry PopPanel()
        {
            PanelEntry panel = this.TopPanel();
            if (panel != null)
            {
                this.viewStack.Pop();
            }

            return panel;
        }
    }

    /// <summary>
    /// Main view manager.
    /// It manages different Panel.
    /// 
    /// There should only exist one view manager in a game.
    /// </summary>
    public class ViewManagerBase : MonoBehaviour
    {
        /// <summary>
        /// Base camera depth for panels; each panel's depth is this plus twice its position in the
        /// stack, which leaves the odd depths free for the mask camera.
        /// </summary>
        public const int PanelCameraBeginDepth = 10;

        /// <summary>
        /// Z step between stacked panels, applied twice per level, and the distance the mask sits
        /// from its panel toward negative z.
        /// </summary>
        public const int ZOffset = 25;

        /// <summary>
        /// Single mask instance created in Awake and shared by all panels; it is moved under
        /// whichever panel is on top rather than recreated.
        /// </summary>
        private GameObject maskPanelPrefab;

        private bool isInitiated;

        private enum LoadingSceneType
        {
            NA,

            Enter,

            Leave
        }

        /// <summary>
        /// Pending scene change; Update acts on it once the level load ends and then resets it to
        /// NA.
        /// </summary>
        private LoadingSceneType loadingType = LoadingSceneType.NA;

        /// <summary>
        /// Scene whose panels PopSceneDataHandler reactivates when a leave completes.
        /// </summary>
        private SceneEntry exitingScene;

        /// <summary>
        /// Runs after PushSceneDataHandler has added the new scene entry.
        /// </summary>
        private System.Action pushSceneCallback;

        /// <summary>
        /// Runs at the end of PopSceneDataHandler.
        /// </summary>
        private System.Action popPushSceneCallback;

        /// <summary>
        /// Meta and parameters that PushSceneDataHandler uses to build the SceneEntry it adds.
        /// </summary>
        private ZenmeRa.Resource.SceneResMeta loadingSceneMeta;

        private Hashtable loadingSceneParams;

        public delegate void SceneChangedHandler(SceneEntry sceneEntry);

        public delegate void PanelChangedHandler(PanelEntry oldPanel, PanelEntry newPanel);

        /// <summary>
        /// The last element is the top scene; Initiate adds the root at index 0.
        /// </summary>
        private List<SceneEntry> sceneStack = new List<SceneEntry>();

        public SceneChangedHandler OnPushScene;

        public SceneChangedHandler OnPopScene;

        public PanelChangedHandler OnPushPanel;

        public PanelChangedHandler OnPopPanel;

        /// <summary>
        /// Pairs alternating arguments as key then value, so BuildParams("id", 3, "mode", "edit")
        /// yields id→3 and mode→"edit". An odd count logs an error and returns null, and a repeated
        /// key makes Hashtable.Add throw.
        /// </summary>
        public static Hashtable BuildParams(params object[] args)
        {
            Hashtable param = new Hashtable(args.Length / 2);
            if (args.Length % 2 != 0)
            {
                Logger.LogError("View Manager Error: requires an even number of arguments!");
                return null;
            }

            for (int i = 0; i < args.Length - 1; i += 2)
            {
                param.Add(args[i], args[i + 1]);
            }

            return param;
        }

        /// <summary>
        /// Adds the root scene once; later calls are ignored, so the root cannot be replaced.
        /// </summary>
        public void Initiate(ZenmeRa.Resource.SceneResMeta rootResMeta)
        {
            if (!this.isInitiated)
            {
                this.sceneStack.Add(new SceneEntry(rootResMeta));
                this.isInitiated = true;
            }
        }

        /// <summary>
        /// Loads the prefab at resMeta.Path, instantiates it and stacks it on the current top
        /// scene; the instance is returned so the caller can reach its components.
        /// </summary>
        public GameObject PushPanel(PanelResMeta resMeta, bool withTween = false, Hashtable metaData = null, Action onPushPanel = null)
        {
            Logger.Log("[ViewManager] Push Panel " + resMeta.Path);
            UnityEngine.Object res = Resources.Load(resMeta.Path);
            GameObject viewObj = (GameObject)GameObject.Instantiate(res, Vector3.zero, Quaternion.identity);
            // The controller's Awake moves the camera to its start offset and its Start schedules
            // the slide-in; the same controller later lets PopPanel slide the panel out.
            if (withTween == true)
            {
                // 添加动画控制器
                Transform cameraTransform = viewObj.GetComponentInChildren<Camera>().transform;
                cameraTransform.gameObject.AddComponent<PanelAnimController>();
            }

            // Panels persist across level loads; entering another scene only deactivates them.
            DontDestroyOnLoad(viewObj);

            PanelEntry newPanel = new PanelEntry(resMeta, viewObj, metaData);
            UIPanel uiPanel = viewObj.GetComponent<UIPanel>();
            if (uiPanel != null)
            {
                // This must run before the entry is pushed, because UpdatePanel derives z and
                // depth from the stack count as it stands now.
                UpdatePanel(uiPanel);
                ShowMaskPanel(uiPanel);
            }
            else
            {
                Logger.LogWarning("[ViewManager] Push panel received an non-panel prefab.");
            }

            // Raised before the push, so oldPanel is the previous top, or null when the scene had
            // no panel.
            if (this.OnPushPanel != null)
            {
                this.OnPushPanel(this.TopScene().TopPanel(), newPanel);
            }

            this.TopScene().PushPanel(newPanel);

            if (onPushPanel != null)
            {
                onPushPanel();
            }

            return viewObj;
        }

        /// <summary>
        /// Places the panel being pushed one level above the current top. With n panels already
        /// stacked, it moves forward by 25·(n+1)·2 and its camera gets depth (n+1)·2+10: the first
        /// panel moves 50 units with depth 12, and the second moves 100 units with depth 14.
        /// Deactivating and then reactivating it makes its components run their disable and enable
        /// handlers again.
        /// </summary>
        private void UpdatePanel(UIPanel panel)
        {
            panel.gameObject.transform.localPosition += ZOffset * Vector3.forward * (this.TopScene().viewStack.Count + 1) * 2;
            int cameraDepth = (this.TopScene().viewStack.Count + 1) * 2 + PanelCameraBeginDepth;
            panel.gameObject.GetComponentInChildren<Camera>().depth = cameraDepth;
            NGUITools.SetActive(panel.gameObject, false);
            NGUITools.SetActive(panel.gameObject, true);
        }

        /// <summary>
        /// Gives the mask camera a depth one below the given panel's camera, so the mask draws over
        /// every panel beneath it but under this one. With the first panel at depth 12 the mask
        /// gets 11; with a second panel at 14 it gets 13.
        /// </summary>
        private void ShowMaskPanel(UIPanel lastPanel)
        {
            // Mask camera负责实施遮罩功能
            NGUITools.SetActive(maskPanelPrefab, true);
            // The mask is activated just above because GetComponentInChildren skips inactive
            // objects by default.
            Camera c = lastPanel.gameObject.GetComponentInChildren<Camera>();
            float maskDepth = c.depth - 1;
            maskPanelPrefab.transform.position = lastPanel.gameObject.transform.localPosition - ZOffset * Vector3.forward;
            maskPanelPrefab.GetComponentInChildren<Camera>().depth = maskDepth;
            // The off-on cycle reruns the mask's enable handlers after it has been moved.
            NGUITools.SetActive(maskPanelPrefab, false);
            NGUITools.SetActive(maskPanelPrefab, true);
        }

        private void HideMaskPanel()
        {
            NGUITools.SetActive(maskPanelPrefab, false);
        }

        /// <summary>
        /// Throws when the stack is empty, so Initiate must have run before any panel or scene
        /// call.
        /// </summary>
        public SceneEntry TopScene()
        {
            return this.sceneStack[this.sceneStack.Count - 1];
        }

        /// <summary>
        /// A missing key or a missing table both give null. With destroyAftorGet the key is
        /// removed, so a second read of the same key returns null.
        /// </summary>
        public object GetSceneMeta(string metaDataKey, bool destroyAftorGet = false)
        {
            if (this.TopScene().MetaData != null)
            {
                object data = this.TopScene().MetaData[metaDataKey];
                if (destroyAftorGet)
                {
                    this.TopScene().MetaData.Remove(metaDataKey);
                }
                return data;
            }
            return null;
        }

        /// <summary>
        /// Requires a top panel that was pushed with a metaData table; a missing key gives null.
        /// </summary>
        public object GetPanelMeta(string metaDataKey)
        {
            return this.TopScene().TopPanel().MetaData[metaDataKey];
        }

        /// <summary>
        /// Does the actual pop. It reads the top panel for logging first, so it is only reached
        /// when a panel exists.
        /// </summary>
        private void PopPanel(System.Action onPopPanel = null)
        {
            Logger.Log("[ViewManager] Pop Panel " + this.TopScene().TopPanel().ResMeta.Path);
            if (this.TopScene().viewStack.Count > 0)
            {
                // Destroys the top panel's object and removes its entry, then raises OnPopPanel
                // with the removed panel and the new top, or null.
                if (this.TopScene().TopPanel().ViewObj != null)
                {
                    Destroy(this.TopScene().TopPanel().ViewObj);
                }
                PanelEntry panel = this.TopScene().TopPanel();
                this.TopScene().PopPanel();
                if (this.OnPopPanel != null)
                {
                    this.OnPopPanel(panel, this.TopScene().TopPanel());
                }

            }
            // The mask follows the new top panel, or is hidden when no panel is left.
            if (this.TopScene().viewStack.Count > 0)
            {
                GameObject panelObj = this.TopScene().TopPanel().ViewObj;
                UIPanel uiPanel = panelObj.GetComponent<UIPanel>();
                if (uiPanel != null)
                {
                    this.RefreshPanel(panelObj);
                    this.ShowMaskPanel(uiPanel);
                }
            }
            else
            {
                this.HideMaskPanel();
            }
            this.RefreshScene();

            // The callback runs last, after the stack, the mask and the event are settled.
            if (onPopPanel != null)
            {
                onPopPanel();
            }
        }

        /// <summary>
        /// Returns the entry at once; with a tween, on a panel pushed with one, the actual pop and
        /// the callback happen only when the slide-out completes.
        /// </summary>
        public PanelEntry PopPanel(bool closeWithTween = false, Action popPanelCallback = null)
        {
            PanelEntry panel = this.TopScene().TopPanel();
            if (panel != null)
            {
                if (closeWithTween == true)
                {
                    Transform cameraTransform = panel.ViewObj.GetComponentInChildren<Camera>().transform;
                    PanelAnimController animController = cameraTransform.gameObject.GetComponent<PanelAnimController>();
                    // A panel pushed without the tween has no controller to slide it out: it goes at once.
                    if (animController == null)
                    {
                        this.PopPanel(popPanelCallback);
                        return panel;
                    }
                    // Colliders are turned off so the panel stops taking input while it slides
                    // out.
                    this.DisableBoxCollider(panel.ViewObj);
                    // The pop runs in the controller's completion handler, so the stack keeps this
                    // panel until the tween ends.
                    animController.PostCloseAction(() =>
                        {
                            this.PopPanel(popPanelCallback);
                        });
                }
                else
                {
                    this.PopPanel(popPanelCallback);
                }

                return panel;
            }

            return null;
        }

        private void DisableBoxCollider(GameObject obj)
        {
            BoxCollider[] boxColliders = obj.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider box in boxColliders)
            {
                box.enabled = false;
            }
        }

        private void RefreshPanel(GameObject panelObj)
        {
        }

        private void RefreshScene()
        {
            GameObject viewObj = GameObject.Find("/_Controller");
            if (viewObj != null)
            {
                this.RefreshPanel(viewObj);
            }
        }

        /// <summary>
        /// Deactivates the top panel's object but keeps its entry on the stack, so RestoreHidePanel
        /// can bring it back. It needs a top panel, because the panel's path is logged first. The
        /// mask is hidden even when nothing was deactivated.
        /// </summary>
        public void HidePanel()
        {
            PanelEntry panel = this.TopScene().TopPanel();
            Logger.Log("[ViewManager] Hide Panel " + panel.ResMeta.Path);
            if (this.TopScene().viewStack.Count > 0 && panel.ViewObj != null)
            {
                panel.ViewObj.SetActive(false);
            }
                this.HideMaskPanel();
        }

        /// <summary>
        /// Reactivates the top panel and puts the mask back under it; like HidePanel, it needs a
        /// top panel.
        /// </summary>
        public void RestoreHidePanel()
        {
            PanelEntry panel = this.TopScene().TopPanel();
            Logger.Log("[ViewManager] Restore Hide Panel " + panel.ResMeta.Path);
            if (this.TopScene().viewStack.Count > 0 && panel.ViewObj != null)
            {
                panel.ViewObj.SetActive(true);
            }
            UIPanel uiPanel = panel.ViewObj.GetComponent<UIPanel>();
            if (uiPanel != null)
            {
                this.RefreshPanel(panel.ViewObj);
                ShowMaskPanel(uiPanel);
            }
        }

        /// <summary>
        /// Hands the current top scene to OnPopScene subscribers.
        /// </summary>
        private void DoOnPopScene()
        {
            SceneEntry lastScene = this.TopScene();
            
            this.OnPopScene(lastScene);
        }

        /// <summary>
        /// Creates the shared mask from the communal_prefab/EventMask resource, inactive until a
        /// panel is shown, and keeps both the mask and the manager across level loads.
        /// </summary>
        void Awake()
        {
            this.maskPanelPrefab = (GameObject)GameObject.Instantiate(Resources.Load("communal_prefab/EventMask"), Vector3.zero, Quaternion.identity);
            NGUITools.SetActive(this.maskPanelPrefab, false);

            DontDestroyOnLoad(this.maskPanelPrefab);
            DontDestroyOnLoad(this.gameObject);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Waits until a change is pending and the level load has finished; resetting to NA
            // afterwards makes each handler run once per change.
            if (this.loadingType != LoadingSceneType.NA && !Application.isLoadingLevel)
            {
                if (this.loadingType == LoadingSceneType.Enter)
                {
                    this.PushSceneDataHandler();
                }
                else
                {
                    this.PopSceneDataHandler();
                }
                this.loadingType = LoadingSceneType.NA;
            }
        }

        /// <summary>
        /// Completes entering a scene. The current scene's panels and the mask are hidden, then the
        /// new entry is added, so pushSceneCallback and OnPushScene already see it as TopScene.
        /// </summary>
        private void PushSceneDataHandler()
        {
            SceneEntry sceneEntry = this.TopScene();

            foreach (PanelEntry panelEntry in sceneEntry.viewStack)
            {
                if (panelEntry.ViewObj != null)
                {
                    NGUITools.SetActive(panelEntry.ViewObj, false);
                }
            }
            this.HideMaskPanel();

            SceneEntry newSceneEntry = new SceneEntry(this.loadingSceneMeta, this.loadingSceneParams);
            this.sceneStack.Add(newSceneEntry);

            if (this.pushSceneCallback != null)
            {
                this.pushSceneCallback();
            }

            if (this.OnPushScene != null)
            {
                this.OnPushScene(newSceneEntry);
            }
        }

        /// <summary>
        /// Completes leaving a scene without changing sceneStack. The exitingScene's panels are
        /// reactivated, and the mask is placed under the top scene's top panel or hidden.
        /// </summary>
        private void PopSceneDataHandler()
        {
            foreach (PanelEntry panelEntry in this.exitingScene.viewStack)
            {
                if (panelEntry.ViewObj != null)
                {
                    NGUITools.SetActive(panelEntry.ViewObj, true);
                }
            }
            if (this.TopScene().viewStack.Count > 0)
            {
                UIPanel uiPanel = this.TopScene().TopPanel().ViewObj.GetComponent<UIPanel>();
                if (uiPanel != null)
                {
                    this.ShowMaskPanel(uiPanel);
                }
            }
            else
            {
                this.HideMaskPanel();
            }

            if (this.popPushSceneCallback != null)
            {
                this.popPushSceneCallback();
            }
        }
    }
}
