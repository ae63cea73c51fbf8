namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The shape drawn at the start or end of a line (BorderRendering.GetCapPath draws each).
    /// </summary>
    public enum LineCap
    {
        None,
        Flat,
        Square,
        Circle,
        Diamond,
        OpenArrow,
        ClosedArrow,
        Arrowhead,
        Butt,
        BigButt,
        ReverseOpenArrow,
        ReverseClosedArrow,
        Slash
    }
}
