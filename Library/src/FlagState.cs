/// <summary>
/// A two-state setting read from a drawing attribute (XmlValueParser.ParseFlag).
/// </summary>
internal enum FlagState
{
    Off,
    On
}
