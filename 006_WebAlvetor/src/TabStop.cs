/*
 * Plain data for one tab stop, with nothing here checking any field.
 */
using System.Runtime.CompilerServices;

internal sealed class TabStop
{
    public TabAlignment Tag;

    public double Offset;

    public TabLeader Owner;

    public char Marker;

    public bool IsClosed;
}
