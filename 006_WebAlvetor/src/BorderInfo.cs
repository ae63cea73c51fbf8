/// <summary>
/// Holds a payload, weight and source; IsUsable accepts it only when the weight is not nearly zero
/// and the source is a ColoredElement.
/// </summary>
sealed class BorderInfo
{
    public FlagState Payload;
    public double Weight;
    public OptionsBase Source;
    public BorderInfo()
    {
    }
    public bool IsUsable()
    {
        if (AngleMath.AreNearlyEqual(Weight, 0.0))
        {
            return false;
        }
        else
        {
            return (object)Source is ColoredElement;
        }
    }
}
