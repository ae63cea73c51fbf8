namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The ends of each dash. The values are those of System.Windows.Media.PenLineCap and
    /// System.Drawing.Drawing2D.DashCap, so a cast converts to either.
    /// </summary>
    public enum DashCap
    {
        Flat = 0,
        Round = 2
    }
}
