/*
 * Plain holder for a layer and a BoxFrame, with no behavior.
 */
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class LayoutBoxInfo
{
	public dl layer;
	public WebAlvetor.WordGlue4.Layout.BoxFrame frame;
	public LayoutBoxInfo()
	{
	}
}
