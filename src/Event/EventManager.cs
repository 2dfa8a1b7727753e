/*
 * Runs a frame-driven event bus as a Unity singleton. Handlers are combined per event enum value
 * into one multicast delegate, and SendEvent only accepts events whose type already has a handler,
 * putting them in a buffer queue. On each FixedUpdate, Update and LateUpdate the buffer moves into
 * the main queue and every queued event is visited once: cancelled types are dropped, events whose
 * trigger matches the phase are handled and then removed or recycled by their Stay count, and the
 * rest go to the back. Handling calls the handlers at once or after a coroutine wait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenmeRa.Event
{
    public class EventManager : MonoBehaviour
    {
        public delegate void EventHandler(CamelEvent eventCamel);       // 註冊Handler function
        private static EventManager m_instance = null;
        /// <summary>
        /// Main queue walked in each phase; events recycled to its back remain queued across
        /// frames.
        /// </summary>
        private Queue<CamelEvent> m_queCamels = new Queue<CamelEvent>();
        /// <summary>
        /// Buffer for SendEvent, emptied into the main queue at the start of each phase, so an
        /// event sent from inside a handler is first visited in a later pass.
        /// </summary>
        private Queue<CamelEvent> m_queStack = new Queue<CamelEvent>();
        /// <summary>
        /// One combined EventHandler per event type; the entry is removed when its last handler is
        /// unregistered.
        /// </summary>
        private Dictionary<Enum, Delegate> m_dicEvents = new Dictionary<Enum, Delegate>();
        /// <summary>
        /// Each entry drops one queued event of that type and is then removed, so cancelling twice
        /// drops two; an entry that finds no queued event stays and drops the next one sent.
        /// </summary>
        private List<Enum> m_cancelList = new List<Enum>();

        private EventManager()
        {

        }

        public static EventManager Instance
        {
            get
            {
                if (m_instance != null) return m_instance;
                // The first access builds a GameObject carrying the component and keeps it across
                // scene loads; later accesses return the same instance.
                var instanceObj = new GameObject("_EventManager");
                m_instance = instanceObj.AddComponent<EventManager>();
                DontDestroyOnLoad(instanceObj);
                return m_instance;
            }
        }

        public void Start()
        {
            
        }

        /// <summary>
        /// 清空event, queue資料
        /// </summary>
        public void Shutdown()
        {
            // Delayed calls already waiting still finish, but after their wait they find no table
            // entry and call nothing unless the type has been registered again.
            m_queCamels.Clear();
            m_queStack.Clear();
            m_dicEvents.Clear();
            m_cancelList.Clear();
        }

        /// <summary>
        /// 以event type註冊EventHandler，當方使用進行註冊時，不需要知道EventType與contract事項，且方法也不用寫static
        /// </summary>
        /// <param name="eventType">事件類型(TEventType)</param>
        /// <param name="handler">事件被觸發時呼叫的方法</param>
        public void RegisterHandler(Enum eventType, EventHandler handler)
        {
            if (handler == null)
                return;

            // Starting from null lets the cast and + below combine from empty, since combining
            // null with a handler yields that handler.
            if (!m_dicEvents.ContainsKey(eventType))
                m_dicEvents.Add(eventType, null);            //判斷是否已經被登錄過，沒有的話代表第一次被送進來，需要初始化delegate type
            
            // The same handler added twice is called twice per event.
            m_dicEvents[eventType] = (EventHandler)m_dicEvents[eventType] + handler;    // 透過追加的方式註冊handler(涵式name, delegate)
        }

        /// <summary>
        /// 以event type取消EventHandler，當方使用進行註冊時，不需要知道EventType與contract事項，且方法也不用寫static
        /// </summary>
        /// <param name="eventType">事件類型(TEventType)</param>
        /// <param name="handler">事件被取消時呼叫的方法</param>
        public static void StaticUnRegisterHandler(Enum eventType, EventHandler handler)
        {
            // Does nothing before the singleton exists, so unregistering never creates one.
            if (m_instance != null)
            {
                m_instance.UnRegisterHandler(eventType, handler);
            }
        }

        /// <summary>
        /// 以event type取消EventHandler
        /// </summary>
        /// <param name="eventType">事件類型(TEventType)</param>
        /// <param name="handler">事件被取消時呼叫的方法</param>
        private void UnRegisterHandler(Enum eventType, EventHandler handler)
        {
            if (handler == null)
                return;

            if (!m_dicEvents.ContainsKey(eventType) || m_dicEvents[eventType] == null)
                return;

            // Delegate subtraction removes the last matching occurrence; if none matches, the
            // delegate is unchanged.
            m_dicEvents[eventType] = (EventHandler)m_dicEvents[eventType] - handler;      // 透過移除的方式取消註冊handler(涵式name, delegate)

            // Once the last handler is gone the result is null, and removing the key makes
            // SendEvent and IsEventExist treat the type as unregistered.
            if (m_dicEvents[eventType] == null)
                m_dicEvents.Remove(eventType);
        }

        /// <summary>
        /// 取消event
        /// </summary>
        /// <param name="eventType"> event名稱(TEventType)</param>
        public void CancelEvent(Enum eventType)
        {
            if (m_dicEvents.ContainsKey(eventType))
            {
                // Only types with handlers can be cancelled, and the cancel takes effect in the
                // next queue pass rather than immediately.
                m_cancelList.Add(eventType);
            }
        }

        /// <summary>
        /// 確定event是否存在
        /// </summary>
        public bool IsEventExist(CamelEvent camelEvent)
        {
            // True when the event's type has handlers, whether or not this event is queued; a null
            // argument throws here.
            if (m_dicEvents.ContainsKey(camelEvent.Type))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 發送Event
        /// </summary>
        /// <param name="eventCamel">ECamelEvent</param>
        public void SendEvent(CamelEvent camelEvent)
        {
            if (camelEvent == null)
                return;

            // Events whose type has no handler are dropped silently, so handlers must be
            // registered before sending.
            if (!m_dicEvents.ContainsKey(camelEvent.Type))
                return; // 本做人員知道自己在怎麼在記錄，所以先不做其他處理

            m_queStack.Enqueue(camelEvent);                    // 將camelEvent物件enqueue到buffer queue裡做記載
        }

        /// <summary>
        /// 處理Event
        /// </summary>
        /// <param name="camelEvent">ECamelEvent</param>
        public void HandleEvent(CamelEvent camelEvent)
        {
            if (camelEvent == null)
                return;

            // Direct calls skip the queue, so Trigger, Stay and cancellation do not apply.
            if (!m_dicEvents.ContainsKey(camelEvent.Type) || m_dicEvents[camelEvent.Type] == null)
                return;

            // Exact float comparison: only a delay of exactly zero calls the handlers
            // synchronously.
            if (camelEvent.Delay == 0)
            {
                // 外務人員已經記錄好名字，直接call本事人員，將customer e帶入做參數
                ((EventHandler)m_dicEvents[camelEvent.Type])(camelEvent);
            }
            else
            {
                // While a wait for this same instance is pending, a further call is ignored rather
                // than queued.
                if (camelEvent.DelayFlag == true)
                {
                    StartCoroutine(DelayHandler(camelEvent));
                }
            }
        }

        /// <summary>
        /// 當event為delay時，呼叫此方法並判斷是否等待設定時間
        /// </summary>
        /// <param name="camelEvent">事件</param>
        IEnumerator DelayHandler(CamelEvent camelEvent)
        {
            // Clearing the flag first makes DequeueEventCamel pass over this event until the wait
            // ends, so waits for one event are not stacked.
            camelEvent.DelayFlag = false;
            yield return new WaitForSeconds(camelEvent.Delay);
           
            // 通知外務人員事件已經發生要去處理囉, 這個動作就是callback
            // The last handler of the type may have been unregistered during the wait.
            if (this.m_dicEvents.ContainsKey(camelEvent.Type))
                ((EventHandler)this.m_dicEvents[camelEvent.Type])(camelEvent);

            // Setting it back lets a recycled event be handled on a later pass, so with Stay above
            // 1 a delayed event repeats about every Delay seconds.
            camelEvent.DelayFlag = true;
        }

        public void FixedUpdate()
        {
            // Each Unity phase handles only the events whose Trigger names that phase.
            DequeueEventCamel(CamelEvent.TriggerType.FixUpdate);
        }

        public void Update()
        {
            DequeueEventCamel(CamelEvent.TriggerType.Update);
        }

        public void LateUpdate()
        {
            DequeueEventCamel(CamelEvent.TriggerType.LateUpdate);
        }

        /// <summary>
        /// 將event的做一次re-queue做queue的移轉動作
        /// </summary>
        /// <param name="TriggerType">TriggerType集合</param>
        void DequeueEventCamel(CamelEvent.TriggerType TriggerType)
        {
            // Moving the buffer first includes every event sent since the previous phase in this
            // pass.
            while (m_queStack.Count != 0)
            {
                m_queCamels.Enqueue(m_queStack.Dequeue());                                   //將stack裡的event移轉到queue裡
            }

            // Each event queued now is looked at once: one that stays goes to the back, so the
            // next one comes to the head.
            for (int count = 0, total = m_queCamels.Count; count < total; ++count)
            {
                var eventItem = m_queCamels.Peek();                                       //擷取為queue第一個event物件

                // Cancellation is checked before the trigger, so it removes the event even when
                // its phase differs.
                if (m_cancelList.Contains(eventItem.Type))
                {
                    m_queCamels.Dequeue();
                    m_cancelList.Remove(eventItem.Type);
                }
                // A delayed event waiting for its coroutine is not handled, so its Stay is kept.
                else if ((CamelEvent.TriggerType)eventItem.Trigger == TriggerType && eventItem.DelayFlag)
                {
                    // Example: Stay 3 is handled and recycled as 2, then handled and recycled as
                    // 1, then handled and removed on the third matching pass.
                    if (eventItem.Stay == 1 || eventItem.Stay == 0)
                    {
                        m_queCamels.Dequeue();                                              //將event從queue中取出刪除
                    }
                    else
                    {
                        // A negative Stay is recycled without counting down, so it is handled on
                        // every matching pass until cancelled.
                        if (eventItem.Stay > 1)
                            eventItem.Stay--;                                               //原本的stay數值扣掉此方法使用的次數來表示剩餘能被查詢次數值
                        m_queCamels.Enqueue(m_queCamels.Dequeue());
                    }
                    // A SendEvent made by a handler goes to the buffer, so it does not change the
                    // total walked in this pass.
                    HandleEvent(eventItem);                                                 //處理出隊後的event
                }
                else
                {
                    m_queCamels.Enqueue(m_queCamels.Dequeue());
                }
            }
        }
    }
}
