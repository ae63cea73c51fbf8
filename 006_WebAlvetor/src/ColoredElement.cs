/*
 * Plain holder that adds one public color field to OptionsBase.
 */
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ColoredElement : OptionsBase {
    public Color color;
}
