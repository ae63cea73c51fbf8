/// <summary>
/// The font settings a layout carries (LayoutContext.Registry) and hands to its line breakers.
/// </summary>
internal sealed class FontSettings
{
}
