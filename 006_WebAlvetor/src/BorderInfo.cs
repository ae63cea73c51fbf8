sealed class BorderInfo
{
    public FlagState Payload;
    public double Weight;
    public FillStyle Source;
    public BorderInfo()
    {
    }
    public bool IsUsable()
    {
        // A near-zero weight is never usable, whatever the source.
        if (FloatUtil.ApproxEquals(Weight, 0.0))
        {
            return false;
        }
        else
        {
            // A null source fails this type test, so it also counts as unusable.
            return (object)Source is ColoredElement;
        }
    }
}
