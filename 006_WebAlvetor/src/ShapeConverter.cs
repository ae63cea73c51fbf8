/*
 * Turns a shape element of the frame tree into a BoxFrame whose drawing content is painted by the
 * helpers here. ConvertFrame swaps the element for a new box, lifts that box out of an enclosing
 * text run and passes it to ConvertShape. From there, paths, rectangles, rounded rectangles,
 * ovals, lines, images, text outlines and shadows are drawn into a DeferredRenderingContext. Most
 * of these helpers take the box, its DrawingFrame and the source element, and store positions
 * relative to the box bounds. The converter's callback delegates are built once and kept in static
 * fields of ShapeCallbacks.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

/// <summary>
/// Converts drawing shapes and pictures into drawing frames.
/// </summary>
internal static partial class ShapeConverter
{
	/// <summary>
	/// SetupImage passes this set to Merge when the image drawing is positioned, and passes null
	/// otherwise.
	/// </summary>
	private static HashSet<PropertyKey> positionProperties = new HashSet<PropertyKey> (new PropertyKey[] { PropertyKey.Flow, PropertyKey.RelativePositionAnchorH, PropertyKey.RelativePositionAnchorV, PropertyKey.RelativePositionOffsetH, PropertyKey.RelativePositionOffsetV, PropertyKey.AnchorAlignmentH, PropertyKey.AnchorAlignmentV });

	public static Cache<ConverterBase>.CacheEntry GetStringCache ()
	{
		// The delegate is created on first use and stored in StringMapCache, so every later call
		// hands the same instance to InvokeWithAttributes.
		return FrameDirectives.InvokeWithAttributes (ShapeCallbacks.StringMapCache ?? (ShapeCallbacks.StringMapCache = new SeqHelpers.Callback3<ConverterBase, ParseState, Dictionary<string, string>> (ShapeCallbacks.Instance.HandleAttributes)));
	}

	public static Cache<ConverterBase>.CacheEntry GetFrameCallback ()
	{
		// Like GetStringCache, this builds the ConvertFrame delegate once and keeps it in
		// FrameCallbackCache.
		return FrameDirectives.CreateBlockWith (ShapeCallbacks.FrameCallbackCache ?? (ShapeCallbacks.FrameCallbackCache = new SeqHelpers.Callback2<ConverterBase, ParseState> (ShapeCallbacks.Instance.ConvertFrame)));
	}

	/// <summary>
	/// Returns true when at least one child is neither a DrawingFrame nor a MetaFrame. Each such
	/// child gets half the inset as padding on all four sides, so an inset of 10 gives 5 per side.
	/// An inset of zero or less leaves padding unchanged.
	/// </summary>
	private static bool PrepareTextChildren (BoxFrame box, double inset, Frame container)
	{
		bool found = false;
		foreach (Frame child in container.Children)
		{
			if (!(child is DrawingFrame) && !(child is MetaFrame))
			{
				found = true;
				if (inset > 0d)
				{
					child.StyleStore.SetTypedValue (PropertyKey.PaddingLeft, inset / 2d);
					child.StyleStore.SetTypedValue (PropertyKey.PaddingRight, inset / 2d);
					child.StyleStore.SetTypedValue (PropertyKey.PaddingTop, inset / 2d);
					child.StyleStore.SetTypedValue (PropertyKey.PaddingBottom, inset / 2d);
				}
				// The child is put on the text layer and copies the box's z-order only when the
				// box has one, matching what DrawShape does for the drawing.
				child.StyleStore.SetTypedValue <WrapLayer> (PropertyKey.Layer, WrapLayer.Text);
				int? zOrder = box.StyleStore.GetNullableInt (PropertyKey.ZOrder);
				if (zOrder.HasValue)
					child.StyleStore.SetTypedValue (PropertyKey.ZOrder, zOrder.Value);
			}
		}
		return found;
	}

	/// <summary>
	/// Chooses what to draw by comparing the element name with several resource strings. Returns
	/// false only for the last named case and for unknown names, which record a summary text
	/// instead of drawing.
	/// </summary>
	private static bool DrawShape (BoxFrame box, MetaFrame element, DrawingFrame drawing, Tuple<bool, bool> flip, double rotation, string pathData, LineCap startCap, LineCap endCap, Transform transform, Pen pen, Brush brush, FillSettings fill, ImageSource image, double arcSize, FormulaEvaluator formulas)
	{
		bool drawn = true;
		// Each call starts from a new rendering context, so earlier content of the drawing is
		// replaced, and the content size follows the current bounds.
		drawing.drawingContent = new DeferredRenderingContext ();
		drawing.contentSize = drawing.Bounds.Size;
		if (element.Name == ResourceStrings.GetString (-1833376444))
		{
			if (pathData != null)
			{
				pathData = formulas.Expand (pathData);
				// A path with no 'n' or 'N' command is parsed once for both stroke and fill.
				// Otherwise separate stroke and fill paths are parsed, each only when its pen, or
				// its brush or image, exists.
				bool combined = pathData == null || pathData.IndexOf ('n') == -1 && pathData.IndexOf ('N') == -1;
				GraphicsPath path = combined ? CssValueParser.ParsePath (pathData, true, true) : null;
				GraphicsPath strokePath = !combined && pen != null ? CssValueParser.ParsePath (pathData, true, false) : null;
				GraphicsPath fillPath = !combined && (brush != null || image != null) ? CssValueParser.ParsePath (pathData, false, true) : null;
				// AdjustPath returns at once for a null path, so only the paths that were actually
				// parsed get transformed.
				AdjustPath (path, drawing.Bounds, transform, flip, rotation);
				AdjustPath (strokePath, drawing.Bounds, transform, flip, rotation);
				AdjustPath (fillPath, drawing.Bounds, transform, flip, rotation);
				IRenderingContext context = drawing.drawingContent;
				if (combined)
				{
					// In the combined case the image is drawn before the line caps and the filled,
					// stroked path. In the separate case it is drawn after the fill and before the
					// stroke.
					if (image != null)
						BorderRendering.DrawImage (drawing.drawingContent, path.GetBounds (0d), fill, image);
					BorderRendering.DrawLineCaps (context, pen, path);
					drawing.drawingContent.DrawPath (brush, pen, path);
				}
				else
				{
					BorderRendering.DrawLineCaps (context, pen, strokePath);
					if (brush != null)
						context.DrawPath (brush, null, fillPath);
					if (image != null)
						BorderRendering.DrawImage (drawing.drawingContent, fillPath.GetBounds (0d), fill, image);
					if (pen != null)
						context.DrawPath (null, pen, strokePath);
				}
			}
		}
		else if (element.Name == ResourceStrings.GetString (-1833376416))
		{
			// Shortcut when nothing is flipped and the rotation is NaN or nearly zero. The bounds
			// are shifted to start at 0,0 because drawing content is local to the frame.
			if (!flip.Item1 && !flip.Item2 && (double.IsNaN (rotation) || AngleMath.AreNearlyEqual (rotation / 180d, 0d)))
			{
				Rect bounds = drawing.Bounds - drawing.Bounds.Position;
				if (image != null)
					BorderRendering.DrawImage (drawing.drawingContent, bounds, fill, image);
				drawing.drawingContent.DrawRectangle (brush, pen, bounds);
			}
			else
			{
				// With a flip or rotation the rectangle is built in absolute coordinates, and
				// AdjustPath then rotates, translates and flips it.
				GraphicsPath rectPath = new GraphicsPath ();
				rectPath.AddRect (drawing.Bounds);
				AdjustPath (rectPath, drawing.Bounds, null, flip, rotation);
				if (image != null)
					BorderRendering.DrawImage (drawing.drawingContent, rectPath.GetBounds (0d), fill, image);
				drawing.drawingContent.DrawPath (brush, pen, rectPath);
			}
		}
		else if (element.Name == ResourceStrings.GetString (-1833376503))
		{
			GraphicsPath roundPath = new GraphicsPath ();
			// The corner radius is arcSize times the shorter side. For example, 200 by 100 with
			// arcSize 0.25 gives a radius of 25.
			double radius = Math.Min (drawing.Bounds.Width, drawing.Bounds.Height) * arcSize;
			roundPath.AddRoundRect (drawing.Bounds, radius);
			AdjustPath (roundPath, drawing.Bounds, null, flip, rotation);
			if (image != null)
				BorderRendering.DrawImage (drawing.drawingContent, roundPath.GetBounds (0d), fill, image);
			drawing.drawingContent.DrawPath (brush, pen, roundPath);
		}
		else if (element.Name == ResourceStrings.GetString (-1833376401))
		{
			if (!flip.Item1 && !flip.Item2 && (double.IsNaN (rotation) || AngleMath.AreNearlyEqual (rotation / 180d, 0d)))
			{
				Rect bounds = drawing.Bounds - drawing.Bounds.Position;
				if (image != null)
					BorderRendering.DrawImage (drawing.drawingContent, bounds, fill, image);
				drawing.drawingContent.DrawEllipse (brush, pen, bounds);
			}
			else
			{
				GraphicsPath ovalPath = new GraphicsPath ();
				ovalPath.AddOval (drawing.Bounds);
				AdjustPath (ovalPath, drawing.Bounds, null, flip, rotation);
				if (image != null)
					BorderRendering.DrawImage (drawing.drawingContent, ovalPath.GetBounds (0d), fill, image);
				drawing.drawingContent.DrawPath (brush, pen, ovalPath);
			}
		}
		else if (element.Name == ResourceStrings.GetString (-1833376486))
		{
			// Without a pen nothing is drawn, but the method still returns true.
			if (pen != null)
			{
				Point from = CssValueParser.ParsePoint (element.GetAttribute (ResourceStrings.GetString (-1833396624)));
				Point to = CssValueParser.ParsePoint (element.GetAttribute (ResourceStrings.GetString (-1833396611)));
				// When the box has no bounds yet, they are grown from zero-size rectangles at both
				// end points. The drawing takes those bounds, and the box is then changed by a
				// negative inset of half the pen width.
				if (box.Bounds.IsEmpty)
				{
					box.Bounds.Position = from;
					box.Bounds = Rect.Union (box.Bounds, new Rect (from, default (Size)));
					box.Bounds = Rect.Union (box.Bounds, new Rect (to, default (Size)));
					drawing.Bounds = box.Bounds;
					drawing.contentSize = drawing.Bounds.Size;
					box.Bounds += new Inset (-pen.Width / 2d);
				}
				// The end points are made relative to the drawing origin before flipping, so
				// FlipPoint mirrors them within the drawing size.
				Point start = from + -drawing.Bounds.Position;
				Point end = to + -drawing.Bounds.Position;
				start = FlipPoint (start, drawing.Bounds.Size, flip);
				end = FlipPoint (end, drawing.Bounds.Size, flip);
				// Line caps are drawn only when at least one end is not flat.
				if (startCap != LineCap.Flat || endCap != LineCap.Flat)
					BorderRendering.DrawLineCaps (drawing.drawingContent, pen, new Point[] { start, end });
				drawing.drawingContent.DrawLine (pen, start, end);
			}
		}
		else if (element.Name == ResourceStrings.GetString (-1833376398))
		{
			// This named element is not drawn; a fixed summary text is recorded in its place.
			drawn = false;
			drawing.SetExtraSummary (ResourceStrings.GetString (-1833377052));
		}
		else
		{
			// An unrecognised element records its own name as the summary.
			drawing.SetExtraSummary (element.Name);
			drawn = false;
		}
		drawing.StyleStore.SetTypedValue <WrapLayer> (PropertyKey.Layer, WrapLayer.Text);
		int? zOrder = box.StyleStore.GetNullableInt (PropertyKey.ZOrder);
		if (zOrder.HasValue)
			drawing.StyleStore.SetTypedValue (PropertyKey.ZOrder, zOrder.Value);
		// Records where the drawing sits inside the box, as the drawing position minus the box
		// position.
		drawing.contentOffset = drawing.Bounds.Position + -box.Bounds.Position;
		return drawn;
	}

	/// <summary>
	/// Loads the image and gives the drawing the box's width or height wherever no explicit frame
	/// size is set. When positioned, it stores the drawing's offset from the box against the parent
	/// frame. Then it adds crop and offset filters when their values differ from the defaults, and
	/// always returns true.
	/// </summary>
	private static bool SetupImage (BoxFrame box, DrawingFrame drawing, MetaFrame element, bool positioned, ConverterBase converter)
	{
		box.SetState (BoxFrame.BoxState.Normal);
		drawing.imageSource = LoadImage (element, converter);
		if (!drawing.StyleStore.GetNullableDouble (PropertyKey.FrameWidth).HasValue)
			drawing.Bounds.Width = box.Bounds.Width;
		if (!drawing.StyleStore.GetNullableDouble (PropertyKey.FrameHeight).HasValue)
			drawing.Bounds.Height = box.Bounds.Height;
		drawing.contentSize = drawing.Bounds.Size;
		if (positioned)
		{
			drawing.StyleStore.SetTypedValue (PropertyKey.RelativePositionOffsetH, drawing.Bounds.X - box.Bounds.X);
			drawing.StyleStore.SetTypedValue (PropertyKey.RelativePositionOffsetV, drawing.Bounds.Y - box.Bounds.Y);
			drawing.StyleStore.SetTypedValue <PositionReference> (PropertyKey.RelativePositionAnchorH, PositionReference.ParentFrame);
			drawing.StyleStore.SetTypedValue <PositionReference> (PropertyKey.RelativePositionAnchorV, PositionReference.ParentFrame);
		}
		double left = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833396057)), 0d);
		double top = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833395900)), 0d);
		double right = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833395884)), 0d);
		double bottom = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833396084)), 0d);
		// A crop effect is added only when at least one of the four values is nonzero. Missing
		// values count as 0.
		if (Math.Abs (left) > double.Epsilon || Math.Abs (top) > double.Epsilon || Math.Abs (right) > double.Epsilon || Math.Abs (bottom) > double.Epsilon)
			drawing.shapes.filters.Add (ImageCropper.Create (left, top, right, bottom));
		double shift = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833377136)), 0d);
		// The factor defaults to 1 and the shift to 0, so with neither attribute present no
		// ShapeOffset filter is added.
		double factor = CssValueParser.ParseDouble (element.GetAttribute (ResourceStrings.GetString (-1833377149)), 1d);
		if (!AngleMath.AreNearlyEqual (shift, 0d) || !AngleMath.AreNearlyEqual (factor, 1d))
			drawing.shapes.filters.Add (new ShapeOffset (shift, factor));
		// Box style is merged in only when an image was actually loaded.
		if (drawing.imageSource != null)
			drawing.StyleStore.Merge (box.StyleStore, !positioned, positioned ? positionProperties : null);
		return true;
	}

	/// <summary>
	/// Returns null when the id attribute is missing or the converter can't resolve it. An absolute
	/// URI is loaded directly, and any other location is read from the source package store.
	/// </summary>
	private static ImageSource LoadImage (MetaFrame element, ConverterBase converter)
	{
		ImageSource image = null;
		string id = element.GetAttribute (ResourceStrings.GetString (-1833400424));
		if (id != null)
		{
			Lookup.LookupResult locator;
			if ((locator = converter.ResolveResource (id)) != null)
			{
				if (locator.ResolveUri ().IsAbsoluteUri)
					image = ContentFactory.CreateFromUri (locator.ResolveUri ());
				else
					image = ContentFactory.CreateForPart (converter.Context.Source.store, locator);
			}
		}
		return image;
	}

	private static void ApplySignature (BoxFrame box, DrawingFrame drawing, MetaFrame element, ConverterBase converter)
	{
		// The signature ID is set only when the attribute is present.
		string id = CssValueParser.Unquote (element.GetAttribute (ResourceStrings.GetString (-1833349759)));
		if (id != null)
			drawing.StyleStore.SetTypedValue <string> (PropertyKey.SignatureID, id);
	}

	/// <summary>
	/// Returns false for a missing or blank text. Otherwise it builds the glyph outline with
	/// System.Drawing and stretches it so its bounds fill the drawing rectangle.
	/// </summary>
	private static bool DrawTextPath (BoxFrame box, DrawingFrame drawing, MetaFrame element, Pen pen, Brush brush)
	{
		string text = element.GetAttribute (ResourceStrings.GetString (-1833396232));
		if (string.IsNullOrWhiteSpace (text))
			return false;
		// The style chain runs default style, then box, then drawing, and the box style is also
		// merged into the drawing, so the font lookup sees the box's font settings.
		box.StyleStore.BasedOn = StyleDefaults.DefaultStyle;
		drawing.StyleStore.BasedOn = box.StyleStore;
		drawing.Bounds.Width = box.Bounds.Width;
		drawing.Bounds.Height = box.Bounds.Height;
		drawing.drawingContent = new DeferredRenderingContext ();
		drawing.contentSize = drawing.Bounds.Size;
		drawing.StyleStore.Merge (box.StyleStore);
		Font font = StyleDefaults.GetFont (new FontCache2 (), drawing.GetStyleLink (), drawing.StyleStore);
		float size = (float)ColorConversion.ToGdiLength (font.Size);
		using (System.Drawing.Drawing2D.GraphicsPath outline = new System.Drawing.Drawing2D.GraphicsPath ())
		{
			outline.AddString (text, font.ToDrawingFont ().FontFamily, (int)font.ToDrawingFont ().Style, size, default (System.Drawing.PointF), new System.Drawing.StringFormat ());
			GraphicsPath path = ColorConversion.FromGdiPath (outline);
			// The bounds are widened by the pen width when there is a pen, so the stroke also fits
			// after scaling.
			Rect bounds = path.GetBounds (pen != null ? pen.Width : 0d);
			path.Transform (new Transform (bounds, new Rect (0d, 0d, drawing.Bounds.Width, drawing.Bounds.Height)));
			drawing.drawingContent.DrawPath (brush, pen, path);
		}
		return true;
	}

	private static void ApplyShadow (BoxFrame box, DrawingFrame drawing, MetaFrame element)
	{
		bool on = CssValueParser.ParseBool (element.GetAttribute (ResourceStrings.GetString (-1833397002)), true);
		string type = CssValueParser.Unquote (element.GetAttribute (ResourceStrings.GetString (-1833350954)), ResourceStrings.GetString (-1833341505)).ToLowerInvariant ();
		// Opacity is scaled to a byte, so 0.5 gives Math.Round(127.5), which is 128.
		byte alpha = (byte)Math.Round (CssValueParser.ParseLength (element.GetAttribute (ResourceStrings.GetString (-1833396430)), 1d) * 255d);
		System.Drawing.Color color = CssValueParser.ParseColor (element.GetAttribute (ResourceStrings.GetString (-1833349311)), System.Drawing.Color.FromArgb (alpha, 128, 128, 128));
		Size offset = CssValueParser.ParseSize (element.GetAttribute (ResourceStrings.GetString (-1833397202)), drawing.Bounds.Size, new Size (2d, 2d));
		System.Drawing.Color secondColor = CssValueParser.ParseColor (element.GetAttribute (ResourceStrings.GetString (-1833396399)), System.Drawing.Color.FromArgb (alpha, 203, 203, 203));
		Size secondOffset = CssValueParser.ParseSize (element.GetAttribute (ResourceStrings.GetString (-1833397027)), drawing.Bounds.Size, new Size (0d, 0d));
		double[] matrix = CssValueParser.SplitDoubles (element.GetAttribute (ResourceStrings.GetString (-1833377112)), ResourceStrings.GetString (-1833376937), 0d, 0);
		// Every attribute is parsed first. No shadow is drawn when shadows are off, alpha is 0, or
		// both offsets are zero.
		if (!on || alpha == 0 || offset.IsZero && secondOffset.IsZero)
			return;
		// The existing drawing is replayed into a recorder to get the outline that gets shadowed.
		// insertIndex is 0 while the shadow copies are drawn and int.MaxValue afterwards.
		PathRecorder recorder = new PathRecorder ();
		drawing.drawingContent.Replay (recorder);
		drawing.drawingContent.insertIndex = 0;
		GraphicsPath outline = recorder.GetPath ();
		// The matrix is applied only when it has exactly six entries.
		if (matrix != null && matrix.Length == 6)
		{
			if (!(element.GetAttribute (ResourceStrings.GetString (-1833397202)) ?? string.Empty).ToLowerInvariant ().Contains (ResourceStrings.GetString (-1833397209)))
			{
				double width = drawing.Bounds.Width;
				double height = drawing.Bounds.Height;
				// Unless the offset text contains the marker string, the matrix entries are turned
				// from ratios into scales of the drawing size. For example, width 200 with
				// matrix[0] 2 gives 100. A zero skew or perspective entry stays zero.
				matrix[0] = width / matrix[0];
				// For example, width 200 and height 100 with an entry of 100 give 20000 / 10000 =
				// 2.
				matrix[1] = matrix[1] == 0d ? 0d : width * height / (matrix[1] * matrix[1]);
				matrix[2] = matrix[2] == 0d ? 0d : height * width / (matrix[2] * matrix[2]);
				matrix[3] = height / matrix[3];
				matrix[4] = matrix[4] == 0d ? 0d : width / matrix[4];
				matrix[5] = matrix[5] == 0d ? 0d : height / matrix[5];
			}
			outline.Transform (new Transform (matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]));
		}
		// The first shadow uses the main colour and offset, and the second uses the second colour
		// and offset. Each is skipped when its own offset is zero.
		DrawShadow (drawing, outline, type, color, offset);
		DrawShadow (drawing, outline, type, secondColor, secondOffset);
		drawing.drawingContent.insertIndex = int.MaxValue;
	}

	private static void DrawShadow (DrawingFrame drawing, GraphicsPath outline, string type, System.Drawing.Color color, Size offset)
	{
		if (!offset.IsZero)
		{
			DrawShadowCopy (drawing, outline, color, offset);
			// Unless the type equals the default type string, a second copy is drawn 2 units
			// further along both axes.
			if (type != ResourceStrings.GetString (-1833341505))
				DrawShadowCopy (drawing, outline, color, offset + new Size (2d, 2d));
		}
	}

	private static void DrawShadowCopy (DrawingFrame drawing, GraphicsPath outline, System.Drawing.Color color, Size offset)
	{
		// Each shadow translates a copy, so the shared outline stays unchanged for the next
		// DrawShadow call.
		GraphicsPath copy = new GraphicsPath (outline);
		copy.Translate (new Point (offset.Width, offset.Height));
		drawing.drawingContent.DrawPath (new Brush (ColorConversion.FromGdiColor (color)), null, copy);
	}

	/// <summary>
	/// Rotates about the centre of the path's own bounds, skipped when the rotation is NaN or
	/// nearly zero. It then applies the optional transform and translates to the drawing origin.
	/// Flipping comes last because it mirrors within bounds.Size, which needs the path at the
	/// origin.
	/// </summary>
	private static void AdjustPath (GraphicsPath path, Rect bounds, Transform transform, Tuple<bool, bool> flip, double rotation)
	{
		if (path == null)
			return;
		if (!double.IsNaN (rotation) && !AngleMath.AreNearlyEqual (rotation / 360d, 0d))
		{
			Rect pathBounds = path.GetBounds (0d);
			Point center = new Point (pathBounds.Left + pathBounds.Width / 2d, pathBounds.Top + pathBounds.Height / 2d);
			Transform rotate = new Transform ();
			rotate.RotateAbout (rotation, center);
			path.Transform (rotate);
		}
		if (transform != null)
			path.Transform (transform);
		path.Translate (-bounds.Position);
		path.Flip (flip.Item1, flip.Item2, bounds.Size);
	}

	private static string GetInheritedValue (MetaFrame template, MetaFrame element, string name)
	{
		// The element's own attribute wins; the template's is used only when the element has none
		// or is null.
		string value = element != null ? element.GetAttribute (name) : null;
		if (value == null && template != null)
			return template.GetAttribute (name);
		return value;
	}

	private static MetaFrame FindChild (MetaFrame template, MetaFrame element, string name)
	{
		// The same precedence as GetInheritedValue, for child frames: the element first, then the
		// template.
		MetaFrame found = MetaFrame.FindChild (element, name);
		if (found != null)
			return found;
		return MetaFrame.FindChild (template, name);
	}

	private static Point FlipPoint (Point point, Size size, Tuple<bool, bool> flip)
	{
		// Mirrors within the size, so with width 100 an X of 30 becomes 70.
		if (flip.Item1)
			point.X = size.Width - point.X;
		if (flip.Item2)
			point.Y = size.Height - point.Y;
		return point;
	}

	private sealed partial class ShapeCallbacks
	{
		public static SeqHelpers.Projection<double, string> LengthCache;
		public static SeqHelpers.Callback3<ConverterBase, ParseState, Dictionary<string, string>> StringMapCache;
		public static SeqHelpers.Callback2<ConverterBase, ParseState> FrameCallbackCache;
		/// <summary>
		/// A single shared instance whose methods are the targets of the cached delegates.
		/// </summary>
		public static readonly ShapeCallbacks Instance = new ShapeCallbacks ();

		internal double ParseDouble (string text)
		{
			return CssValueParser.ParseLength (text);
		}

		/// <summary>
		/// Replaces the current element with a shape box that copies its style. If the box ends up
		/// inside a text run, it is moved to just after that run. After ConvertShape runs, a
		/// relative-positioned box takes its bounds as offsets on each axis that has no local
		/// anchor alignment.
		/// </summary>
		internal void ConvertFrame (ConverterBase converter, ParseState state)
		{
			MetaFrame element = (MetaFrame)converter.CurrentFrame ();
			BoxFrame box = new BoxFrame ();
			box.SetState (BoxFrame.BoxState.Shape);
			box.StyleStore.blocksInherit = true;
			converter.FrameNames.Add (box, ResourceStrings.GetString (-1833376423));
			box.StyleStore.CopyFrom (element.StyleStore);
			// The box is inserted after the element before the element is removed, so it takes the
			// element's place among its siblings.
			element.Parent.InsertChildAfterFrame (element, box);
			element.Parent.RemoveChild (element);
			TextRunFrame run = box.Parent as TextRunFrame;
			if (run != null)
			{
				run.RemoveChild (box);
				run.Parent.InsertChildAfterFrame (run, box);
			}
			// Each conversion starts with a new, empty stack of drawing frames.
			ConvertShape (converter, box, element, new Stack<DrawingFrame> ());
			if (FrameTreeHelpers.IsRelativePosition(FrameTreeHelpers.GetPositionMode(box)))
			{
				if (!box.StyleStore.HasLocalValue (PropertyKey.AnchorAlignmentH))
					box.StyleStore.SetTypedValue (PropertyKey.RelativePositionOffsetH, box.Bounds.X);
				if (!box.StyleStore.HasLocalValue (PropertyKey.AnchorAlignmentV))
					box.StyleStore.SetTypedValue (PropertyKey.RelativePositionOffsetV, box.Bounds.Y);
			}
		}
	}
}
