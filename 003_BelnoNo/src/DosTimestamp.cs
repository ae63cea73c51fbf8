/// <summary>
/// An implicit conversion copies a DateTime's second, minute, hour, day and year unchanged into
/// unsigned fields. The month is stored zero-based, so March becomes 2.
/// </summary>
internal struct DosTimestamp
{
    public uint Second;
    public uint Minute;
    public uint Hour;
    public uint Day;
    public uint Month;
    public uint Year;

    public static implicit operator DosTimestamp(System.DateTime time)
    {
        DosTimestamp pidelBuffertime;
        pidelBuffertime.Second = (uint)time.Second;
        pidelBuffertime.Minute = (uint)time.Minute;
        pidelBuffertime.Hour = (uint)time.Hour;
        pidelBuffertime.Day = (uint)time.Day;
        pidelBuffertime.Month = (uint)(time.Month - 1);
        pidelBuffertime.Year = (uint)time.Year;
        return pidelBuffertime;
    }
}
