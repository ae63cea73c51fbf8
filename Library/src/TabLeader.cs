/// <summary>
/// A tab stop's leader setting (TabStop.Owner); a tab draws its leader characters when this is 1.
/// </summary>
internal enum TabLeader
{
}
