/*
 * Holds one queued event: its type key, the Unity update phase that handles it, an optional delay
 * in seconds and how many passes it stays queued. Each constructor overload sets some of these and
 * leaves the rest at the field defaults: Update trigger, zero delay and a stay of one.
 * EventManager reads these values on every phase and clears DelayFlag while a delayed call is
 * pending.
 */
using System;

namespace ZenmeRa.Event
{
    /// <summary>
    /// 遊戲事件
    /// </summary>
    public class CamelEvent
    {
        private Enum m_eventType = null;
        private float m_delayTime = 0;
        /// <summary>
        /// Any Enum can be stored, but EventManager unboxes Trigger to TriggerType, so only values
        /// of that enum work there.
        /// </summary>
        private Enum m_triggerType = TriggerType.Update;
        /// <summary>
        /// In EventManager a stay of 1 or 0 is handled once and dropped, and a stay above 1 counts
        /// down by one per handling.
        /// </summary>
        private int m_stayCount = 1;
        /// <summary>
        /// True means no delayed call is pending; DelayHandler sets it false while waiting, and
        /// EventManager passes over the event until it is true again.
        /// </summary>
        private bool m_delay = true;

        /// <summary>
        /// 觸發類型－何時被觸發
        /// </summary>
        public enum TriggerType
        {
            Update,
            FixUpdate,
            LateUpdate
        }

        /// <summary>
        /// 實作建構子
        /// </summary>
        /// <param name="type"></param>
        /// <param name="triggerType"></param>
        /// <param name="delay"></param>
        /// <param name="count"></param>
        public CamelEvent(Enum type, Enum triggerType, float delay, int count)
        {
            m_eventType = type;
            m_delayTime = delay;
            m_triggerType = triggerType;
            m_stayCount = count;
        }

        // 以下為介面不同的建構子，未輸入的部分使用default值

        public CamelEvent(Enum type, Enum triggerType, float delay)
        {
            m_eventType = type;
            m_delayTime = delay;
            m_triggerType = triggerType;
        }

        public CamelEvent(Enum type, Enum triggerType, int count)
        {
            m_eventType = type;
            m_triggerType = triggerType;
            m_stayCount = count;
        }

        public CamelEvent(Enum type, float delay, int count)
        {
            m_eventType = type;
            m_delayTime = delay;
            m_stayCount = count;
        }

        public CamelEvent(Enum type, float delay)
        {
            m_eventType = type;
            m_delayTime = delay;
        }

        public CamelEvent(Enum type, Enum triggerType)
        {
            m_eventType = type;
            m_triggerType = triggerType;
        }

        /// <summary>
        /// An int second argument picks this overload, so new CamelEvent(t, 2) sets Stay to 2 and
        /// leaves Delay at 0; a delay has to be passed as a float such as 2f.
        /// </summary>
        public CamelEvent(Enum type, int count)
        {
            m_eventType = type;
            m_stayCount = count;
        }

        public CamelEvent(Enum type)
        {
            m_eventType = type;
        }

        /// <summary>
        /// 事件類型
        /// </summary>
        public Enum Type
        {
            // Used as the key of EventManager's handler table, where keys match by both enum type
            // and value.
            get { return m_eventType; }
        }

        /// <summary>
        /// 觸發類型 - 何時會被觸發
        /// </summary>
        public Enum Trigger
        {
            get { return m_triggerType; }
            set { m_triggerType = value; }
        }

        /// <summary>
        /// 事件延遲多少後呼叫
        /// </summary>
        public float Delay
        {
            get { return m_delayTime; }
            set { m_delayTime = value; }
        }

        /// <summary>
        /// 事件被查詢n次後刪除
        /// </summary>
        public int Stay
        {
            get { return m_stayCount; }
            set { m_stayCount = value; }
        }

        /// <summary>
        /// 用來判斷事件是否replay(輪播)
        /// 若時間未超過設定秒數，則不判斷是否超過，直接不呼叫event，直到累積時間超過後才會呼叫相對應的event
        /// </summary>
        public bool DelayFlag
        {
            get { return m_delay; }
            set { m_delay = value; }
        }
    }
}
