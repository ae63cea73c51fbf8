/*
 * Stateless OptionsBase subtype that ReadFill returns for the first fill element it checks.
 */
using WebAlvetor.WordGlue4.Layout;
using drawingFont=System.Drawing.Font;
internal sealed class EmptyFillStyle : OptionsBase {
public EmptyFillStyle() : base() {}
}
