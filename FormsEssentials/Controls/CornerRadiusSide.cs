using System;

namespace FormsEssentials.Controls
{
    /// <summary>Which corners of a card are rounded.</summary>
    [Flags]
    public enum CornerRadiusSide
    {
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        Top = TopLeft | TopRight,
        All = Top | BottomLeft | BottomRight
    }
}
