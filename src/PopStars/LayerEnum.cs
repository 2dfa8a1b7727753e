namespace Zenmera.PopStars
{
    /// <summary>
    /// The project's Unity layers by number.
    /// </summary>
    public enum LayerEnum
    {
        UI = 5
    }
}
