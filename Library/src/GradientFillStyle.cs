using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// The gradient part of a drawing's parts (DrawingXmlParser.ReadGradientFill): an anchor, five
/// lengths and angles, a flag, two scales (1.0 when absent) and a colour.
/// </summary>
internal sealed class GradientFillStyle : PlaceholderShape
{
    public AnchorPosition bti;
    public double btj;
    public double btk;
    public double btl;
    public double btm;
    public double btn;
    public bool bto;
    public double btp;
    public double btq;
    public Color btr;
}
