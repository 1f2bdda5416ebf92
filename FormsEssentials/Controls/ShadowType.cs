namespace FormsEssentials.Controls
{
    /// <summary>Where a card casts its shadow.</summary>
    public enum ShadowType
    {
        None,
        Bottom,
        BottomOnly,
        Outer,
        Custom,
        Single,
        Rounded
    }
}
