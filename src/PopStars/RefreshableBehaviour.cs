using UnityEngine;
using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// A view that re-reads its data whenever EventType.RefreshUI is sent, from Awake until it is
    /// destroyed.
    /// </summary>
    public abstract class RefreshableBehaviour : MonoBehaviour
    {
        public virtual void Awake()
        {
            EventManager.Instance.RegisterHandler(EventType.RefreshUI, OnRefreshUI);
        }

        protected virtual void OnDestroy()
        {
            EventManager.StaticUnRegisterHandler(EventType.RefreshUI, OnRefreshUI);
        }

        protected abstract void OnRefreshUI(CamelEvent e);
    }
}
