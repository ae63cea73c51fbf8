using System.Collections.Generic;
using WebAlvetor.WordGlue4.Layout;

internal static partial class StyleImporter
{
	/// <summary>
	/// The flow of a frame that has a horizontal or vertical anchor (or both): an axis anchored to
	/// the page (IsAnchoredToPage) is placed absolutely on that axis, both such axes give
	/// Absolute, one gives AbsoluteX or AbsoluteY; with neither, two anchors give Relative and one
	/// gives InlineRelative, which keeps the frame's inline place on the other axis. Only the
	/// callers and IsAnchoredToPage are left of this; it is the plainest rule they need.
	/// </summary>
	public static ShapePositioning ResolveFlow(Frame frame, bool hasAnchorH, bool hasAnchorV)
	{
		PositionReference anchor = PositionReference.Character;
		bool pageH = hasAnchorH && frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorH, ref anchor) && StyleImporter.IsAnchoredToPage(anchor);
		anchor = PositionReference.Character;
		bool pageV = hasAnchorV && frame.StyleStore.TryGetValue<PositionReference>(PropertyKey.RelativePositionAnchorV, ref anchor) && StyleImporter.IsAnchoredToPage(anchor);
		if (pageH && pageV)
		{
			return ShapePositioning.Absolute;
		}
		if (pageH)
		{
			return ShapePositioning.AbsoluteX;
		}
		if (pageV)
		{
			return ShapePositioning.AbsoluteY;
		}
		return hasAnchorH && hasAnchorV ? ShapePositioning.Relative : ShapePositioning.InlineRelative;
	}

	/// <summary>
	/// The action for one element of the document settings. Its element name lies in the hidden
	/// strings and no copy keeps its body, so nothing shows which property it sets: it sets none.
	/// </summary>
	public static void ApplyDocumentSetting(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
	}
}
