using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal static partial class ShapeConverter
{
	/// <summary>
	/// Gives the box one drawing frame over the box's bounds, recording the element's shape kind.
	/// The half of this class that read the shape's stroke, fill, path, rotation, flip, image, text
	/// and shadow settings is absent from every copy, and the attribute names it read lie in the
	/// hidden strings, so this plainest form records the shape with no pen or brush and does not
	/// descend into nested shapes (the stack would hold their drawings).
	/// </summary>
	private static void ConvertShape (ConverterBase converter, BoxFrame box, MetaFrame element, Stack<DrawingFrame> drawings)
	{
		DrawingFrame drawing = new DrawingFrame ();
		drawing.Bounds = box.Bounds;
		DrawShape (box, element, drawing, new Tuple<bool, bool> (false, false), double.NaN, null, LineCap.Flat, LineCap.Flat, null, null, null, FillSettings.Solid, null, 0d, null);
		box.AppendChild (drawing);
	}

	private sealed partial class ShapeCallbacks
	{
		/// <summary>
		/// Keeps the attributes of a node that makes no frame of its own on the element frame being
		/// read, where GetAttribute finds them. Only the registration of this action is left; this
		/// is the plainest reading of it.
		/// </summary>
		internal void HandleAttributes (ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
		{
			MetaFrame element = converter.CurrentFrame () as MetaFrame;
			if (element == null)
				return;
			foreach (KeyValuePair<string, string> attribute in attributes)
				element.Attributes[attribute.Key] = attribute.Value;
		}
	}
}
