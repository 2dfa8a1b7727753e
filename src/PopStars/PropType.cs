namespace Zenmera.PopStars
{
    /// <summary>
    /// The effect of a prop. The numbers are the effectType column of the item table.
    /// </summary>
    public enum PropType
    {
        RowErase = 1,
        ColErase = 2,
        RandomErase = 3,
        IncScore = 4,
        IncTime = 5,
        IncStep = 6,
        IncRedProb = 7,
        IncVioletProb = 8,
        IncBlueProb = 9,
        IncGreenProb = 10,
        IncYellowProb = 11
    }
}
