using ZenmeRa.Event;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Starts or restarts a round after the delay: with ReopenPrepare the prepare panel opens
    /// again, otherwise the round starts with the toy ToyId (-1 for none).
    /// </summary>
    public class StartGameEvent : CamelEvent
    {
        public int ToyId;
        public bool ReopenPrepare;

        public StartGameEvent(int toyId, bool reopenPrepare, float delay)
            : base(EventType.StartGame, delay)
        {
            ToyId = toyId;
            ReopenPrepare = reopenPrepare;
        }
    }
}
