namespace WebAlvetor.WordGlue4.Layout
{
    /// <summary>
    /// A pair of lengths read from a frame's attributes (each scaled by 0.05); both start at zero.
    /// </summary>
    internal struct LengthPair
    {
        public double Horizontal;
        public double Vertical;
    }
}
