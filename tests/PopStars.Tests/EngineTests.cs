/*
 * Checks how EventManager dispatches CamelEvent objects against simulated frames. A plain event
 * reaches its handler in the next frame's Update, a delayed one after its delay, and a LateUpdate
 * one after the Update ones. An event given a count is handled on that many frames or waits. Each
 * Engine.Step is one frame of 1/30 s.
 */
using System.Collections.Generic;
using Xunit;
using ZenmeRa.Event;
using EventType = Zenmera.PopStars.EventType;

namespace PopStars.Tests
{
    public class EngineTests : GameTest
    {
        [Fact]
        public void EventManagerHandsQueuedEventsToTheirHandlerInUpdateAndDelayedOnesAfterTheirDelay()
        {
            List<float> handled = new List<float>();
            EventManager.Instance.RegisterHandler(EventType.RefreshUI, e => handled.Add(e.Delay));
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI));
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI, 1f));
            Assert.Empty(handled);

            UnityEngine.Engine.Step();
            Assert.Equal(new[] { 0f }, handled);

            UnityEngine.Engine.Run(0.5f);
            Assert.Equal(new[] { 0f }, handled);

            // By now 1/30 + 0.5 + 0.6 ≈ 1.13 s have passed, past the 1 s delay, while at about
            // 0.53 s it had not.
            UnityEngine.Engine.Run(0.6f);
            Assert.Equal(new[] { 0f, 1f }, handled);
        }

        [Fact]
        public void EachQueuedEventWaitsForItsOwnPhaseAndFiresAsOftenAsItStays()
        {
            List<string> handled = new List<string>();
            EventManager.Instance.RegisterHandler(EventType.RefreshMap, e => handled.Add("late"));
            EventManager.Instance.RegisterHandler(EventType.RefreshUI, e => handled.Add("stay"));
            EventManager.Instance.RegisterHandler(EventType.ShowOpenLevel, e => handled.Add("once"));
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshMap, CamelEvent.TriggerType.LateUpdate));
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI, 2));
            EventManager.Instance.SendEvent(new CamelEvent(EventType.ShowOpenLevel));

            UnityEngine.Engine.Step();
            // LateUpdate runs after Update within the step, so the RefreshMap event, sent first,
            // is handled last.
            Assert.Equal(new[] { "stay", "once", "late" }, handled);
            UnityEngine.Engine.Step();
            // Only the event sent with 2 is handled again on the second step.
            Assert.Equal(new[] { "stay", "once", "late", "stay" }, handled);
        }

        [Fact]
        public void ADelayedEventFiresOnceAWaitForEachStayAndEndsItsWaitWithNoHandlerLeft()
        {
            int handled = 0;
            // The handler is kept in a variable so that the same delegate can be passed to
            // StaticUnRegisterHandler.
            EventManager.EventHandler handler = e => handled++;
            EventManager.Instance.RegisterHandler(EventType.RefreshUI, handler);
            EventManager.Instance.SendEvent(new CamelEvent(EventType.RefreshUI, 1f, 2));
            UnityEngine.Engine.Run(1.1f);
            Assert.Equal(1, handled);
            UnityEngine.Engine.Run(1.1f);
            Assert.Equal(2, handled);

            CamelEvent waiting = new CamelEvent(EventType.RefreshUI, 1f);
            EventManager.Instance.SendEvent(waiting);
            UnityEngine.Engine.Step();
            // One step runs before the handler is removed, so the event is already in its wait
            // when the handler goes.
            EventManager.StaticUnRegisterHandler(EventType.RefreshUI, handler);
            UnityEngine.Engine.Run(1.1f);
            Assert.True(waiting.DelayFlag);
            Assert.Equal(2, handled);
        }
    }
}
