/*
 * Runs two rendering steps on a document frame, always in the same fixed order.
 */
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal static partial class DocumentRendering {
	public static void RenderDocumentFrame(DocumentFrame a) {
    csg(a);
    csh(a);
	}
}
