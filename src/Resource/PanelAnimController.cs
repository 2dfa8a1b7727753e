/*
 * Slides the camera it sits on in from 700 units along local x when its panel appears, and back
 * out when the panel is closed, then removes the panel. ViewManagerBase adds it to a panel's
 * camera for tweened pushes and calls PostCloseAction to close the panel. The object must carry a
 * Camera. Tween steps arrive by method name through Invoke and iTween, so PlayTween,
 * PositionUpdate and OnCloseFinished cannot be renamed on their own.
 */
using System.Linq;

using UnityEngine;

namespace ZenmeRa.Resource
{
    public class PanelAnimController : MonoBehaviour
    {
        private const float kDuration = 0.5f;

        private Vector3 screenPosition = new Vector3(700, 0, 0);

        private Vector3 centerPosition = new Vector3(0, 0, 0);

        private Camera cameraObj;

        public delegate void ClosePanelAction();

        private event ClosePanelAction OnCloseAction;

		// Use this for initialization
        void Awake()
        {
            this.cameraObj = this.GetComponent<Camera>();
            this.cameraObj.gameObject.transform.localPosition = screenPosition;
        }

		void Start()
		{
            // The slide-in starts 0.2 s after Start and lasts kDuration, overshooting the center
            // before it settles.
            Invoke("PlayTween", 0.2f);
		}

        private void PlayTween()
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                                       "from", screenPosition,
                                       "to", centerPosition,
                                       "time", kDuration,
                                       "delay", 0,
                                       "easeType", iTween.EaseType.easeOutBack,
                                       "onupdate", "PositionUpdate"));
        }

		// Update is called once per frame
		void Update () 
        {
		
		}

        private void PositionUpdate(Vector3 pos) 
        {
            if (cameraObj != null)
            {
                this.cameraObj.gameObject.transform.localPosition = pos;
            }
        }

        /// <summary>
        /// Replaces any earlier close callback; the slide-out uses easeInBack over kDuration.
        /// </summary>
        public void PostCloseAction(ClosePanelAction cb)
        {
            this.OnCloseAction = cb;
            iTween.ValueTo(gameObject, iTween.Hash(
                                       "from", centerPosition,
                                       "to", screenPosition,
                                       "time", kDuration,
                                       "delay", 0,
                                       "easeType", iTween.EaseType.easeInBack,
                                       "onupdate", "PositionUpdate",
                                       "oncomplete", "OnCloseFinished"));
        }

        /// <summary>
        /// Destroys the camera's parent object and then runs the callback; the destroy takes effect
        /// at the end of the frame, after the callback has run.
        /// </summary>
        private void OnCloseFinished()
        {
            DestroyObject(this.gameObject.transform.parent.gameObject);
            if (this.OnCloseAction != null)
            {
                this.OnCloseAction();
            }
        }
    }
}
