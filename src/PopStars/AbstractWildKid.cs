/*
 * Base for agents that act on the board through a shared star manager, built with that manager and
 * a kind tag. Reset only raises OnReset to its subscribers, and Start and Cancel are empty hooks
 * that subclasses override.
 */
using UnityEngine;
namespace Zenmera.PopStars
{
    public abstract class AbstractWildKid : UpdateAble
    {
        public delegate void ResetHandler();
        private ResetHandler m_OnReset;
        public event ResetHandler OnReset
        {
            add
            {
                lock (this)
                {
                    m_OnReset += value;
                }
            }
            remove { m_OnReset -= value; }
        }

        protected StarManagerBase manager;
        private WildKidType m_Type;
        public AbstractWildKid(StarManagerBase manager, WildKidType type)
        {
            this.manager = manager;
            m_Type = type;
        }
		
		public virtual void Start()
        {

        }
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void Reset()
        {
            if (m_OnReset != null)
            {
                m_OnReset();
            }
        }
        public virtual void Cancel()
        {

        }
    }
}
