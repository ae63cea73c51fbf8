/*
 * Holds a list of layout frames together with one shared bounding rectangle.
 */
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

sealed class FrameGroup
{
	public Rect Bounds;

	public List<Frame> Frames = new List<Frame>();
}
