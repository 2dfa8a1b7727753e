namespace Zenmera.PopStars
{
    /// <summary>
    /// The game mode; each one has its own StarPlayController. Saved as its number.
    /// </summary>
    public enum PlayMode
    {
        Classic,
        StepLimited,
        StoryStepLimited,
        TimeLimited,
        Infinite
    }
}
