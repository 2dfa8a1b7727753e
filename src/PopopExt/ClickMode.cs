namespace ZenmeRa.PopopExt
{
    /// <summary>
    /// What a tap on a star does: pop its group, recolour it, or erase the 3x3 block around it.
    /// </summary>
    public enum ClickMode
    {
        Normal,
        ChangeColor,
        Erase
    }
}
