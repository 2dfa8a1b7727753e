namespace Zenmera.PopStars
{
    /// <summary>
    /// The special star kinds of a story level's starBehavior entries, by their number there.
    /// </summary>
    public enum BehaviorType
    {
        Iced = 1,
        Rock = 2,
        Poision = 3
    }
}
