namespace Zenmera.PopStars
{
    /// <summary>
    /// The game's event ids for ZenmeRa.Event.EventManager.
    /// </summary>
    public enum EventType
    {
        StartGame,
        RefreshUI,
        RefreshMap,
        ShowOpenLevel,
        GoToBossLevel
    }
}
