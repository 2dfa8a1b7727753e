namespace Zenmera.PopStars
{
    /// <summary>
    /// The hazards of a story level's troubleMaker entries, by their number there.
    /// </summary>
    public enum WildKidType
    {
        GravityObfuscator = 1,
        Spider = 2,
        ColorKisser = 3
    }
}
