using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal static partial class BorderRendering {
	/// <summary>
	/// The border box over the given edges, with the paragraph border lines of the frame's style
	/// (any of them may be missing). Nothing left shows which style keys the original read for
	/// frames other than pages; the paragraph ones are the plainest reading.
	/// </summary>
	public static BorderSpec CreateFrameBox(Frame a, double top, double bottom, double left, double right) {
		return CreateBox(a.StyleStore, top, bottom, left, right, PropertyKey.ParagraphBorderTop, PropertyKey.ParagraphBorderBottom, PropertyKey.ParagraphBorderLeft, PropertyKey.ParagraphBorderRight);
	}

	/// <summary>
	/// The border box over the given edges, with the page border lines of the page's style.
	/// </summary>
	public static BorderSpec CreatePageBox(PageFrame a, double top, double bottom, double left, double right) {
		return CreateBox(a.StyleStore, top, bottom, left, right, PropertyKey.PageBorderTop, PropertyKey.PageBorderBottom, PropertyKey.PageBorderLeft, PropertyKey.PageBorderRight);
	}

	private static BorderSpec CreateBox(CascadingStyleStore a, double top, double bottom, double left, double right, PropertyKey topKey, PropertyKey bottomKey, PropertyKey leftKey, PropertyKey rightKey) {
		// The constructor takes the links in the order top, left, bottom, right.
		return new BorderSpec(new Rect(left, top, right - left, bottom - top), a.GetValue<BorderLine>(topKey, null), a.GetValue<BorderLine>(leftKey, null), a.GetValue<BorderLine>(bottomKey, null), a.GetValue<BorderLine>(rightKey, null));
	}
}
