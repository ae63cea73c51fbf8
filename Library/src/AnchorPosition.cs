/// <summary>
/// One of the nine points of a rectangle (XmlValueParser.ParseAlignment reads the short codes).
/// </summary>
internal enum AnchorPosition
{
    TopLeft,
    Top,
    TopRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    BottomRight
}
