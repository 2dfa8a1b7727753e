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

            UnityEngine.Engine.Run(0.6f);
            Assert.Equal(new[] { 0f, 1f }, handled);
        }
    }
}
