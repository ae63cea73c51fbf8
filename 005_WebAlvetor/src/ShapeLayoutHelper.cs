/*
 * Turns a parsed shape element into layout frames. InsertTextBox replaces the shape's MetaFrame
 * with a BoxFrame, moves that box out of any enclosing TextRunFrame, and passes it to
 * BuildShapeFrame with an empty stack of drawings. The private helpers draw into a DrawingFrame's
 * RenderingSurface: DrawShape chooses geometry from the shape name, DrawTextPath outlines text,
 * DrawShadow fills offset copies of a path taken from the surface, and ApplyImage sets up an image
 * with crop and level filters. Drawing and text children go on the Text layer and copy the box's
 * z-order. The two public factories create their callbacks once and cache them in static fields of
 * ShapeFactoryCache.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal static partial class ShapeLayoutHelper {
	
	/// <summary>
	/// ApplyImage passes this set to gbj only for relatively positioned images. In every other case
	/// it passes null.
	/// </summary>
	private static HashSet<StyleProperty> RelativePositionProperties = new HashSet<StyleProperty>(new StyleProperty[] { StyleProperty.Flow, StyleProperty.RelativePositionAnchorH, StyleProperty.RelativePositionAnchorV, StyleProperty.RelativePositionOffsetH, StyleProperty.RelativePositionOffsetV, StyleProperty.AnchorAlignmentH, StyleProperty.AnchorAlignmentV });

	/// <summary>
	/// The callback is bound to ApplyShapeAttributes on the shared ShapeFactoryCache instance. It
	/// is created on the first call and stored, and later calls reuse the stored delegate.
	/// </summary>
	public static ActionResult<Element2>.ActionFactory GetAttributeMap() => FrameBindings.WrapAttributeAction(ShapeFactoryCache.PropertyMapFactory ?? (ShapeFactoryCache.PropertyMapFactory = new Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>>(ShapeFactoryCache.Instance.ApplyShapeAttributes)));

	/// <summary>
	/// Same caching as GetAttributeMap, here binding InsertTextBox as the element callback.
	/// </summary>
	public static ActionResult<Element2>.ActionFactory GetElementFactory() => FrameBindings.ElementBlock(ShapeFactoryCache.ElementFactory ?? (ShapeFactoryCache.ElementFactory = new Callbacks.NodeAction<Element2, SourceToken>(ShapeFactoryCache.Instance.InsertTextBox)));

	/// <summary>
	/// Returns true when the container has at least one child that is neither a DrawingFrame nor a
	/// MetaFrame, and false for an empty container. Each such child gets half the padding on every
	/// side, so a padding of 8 gives 4 per side. A padding of zero or less leaves padding unset,
	/// but the child still gets the Text layer and the box's z-order.
	/// </summary>
	private static bool ApplyTextPadding(BoxFrame box, double padding, Frame container) {
		var hasText = false;
		foreach (var child in container.Children) {
			if (child is DrawingFrame || child is MetaFrame) {
				continue;
			}

			hasText = true;

			if (padding > 0) {
				child.StyleStore.gbo(StyleProperty.PaddingLeft, padding / 2);
				child.StyleStore.gbo(StyleProperty.PaddingRight, padding / 2);
				child.StyleStore.gbo(StyleProperty.PaddingTop, padding / 2);
				child.StyleStore.gbo(StyleProperty.PaddingBottom, padding / 2);
			}

			child.StyleStore.gbo(StyleProperty.Layer, FrameKind.Text);
			// The box's z-order is read again for every child, and each child receives the same
			// value.
			var zOrder = box.StyleStore.gci(StyleProperty.ZOrder);
			if (zOrder.HasValue) {
				child.StyleStore.gbo(StyleProperty.ZOrder, zOrder.Value);
			}
		}

		return hasText;
	}

	/// <summary>
	/// Gives the drawing a new surface sized to its bounds and picks geometry by comparing
	/// shape.Name with five fixed names. It returns true for the path, rectangle, rounded
	/// rectangle, oval and line branches, even when nothing is drawn because the path data or pen
	/// is null. It returns false for the fifth fixed name and for unknown names, which are only
	/// tagged. In every case it ends by setting the layer, copying the z-order and storing the
	/// drawing's offset from the box.
	/// </summary>
	private static bool DrawShape(BoxFrame box, MetaFrame shape, DrawingFrame drawing, Tuple<bool, bool> flip, double rotation, string pathData, LineCap startCap, LineCap endCap, Transform transform, Pen pen, Brush brush, BorderStyle fillStyle, PartSource fillImage, double arcSize, FormulaEvaluator formulas) {
		var isShape = true;
		drawing.gel = new RenderingSurface();
		drawing.geh = drawing.Bounds.Size;

		if (shape.Name == jr.cin(301771080)) {
			if (pathData != null) {
				pathData = formulas.Expand(pathData);
				// A path with neither 'n' nor 'N' in it is parsed once and used for both fill and
				// stroke. Any occurrence of either letter switches to separate stroke and fill
				// parses.
				var plainPath = pathData == null || (pathData.IndexOf('n') == -1 && pathData.IndexOf('N') == -1);
				var combinedPath = plainPath ? CssValueParser.ParsePath(pathData, true, true) : null;
				// The stroke path is parsed only when a pen exists and the fill path only when a
				// brush or fill image exists. TransformPath ignores the null ones.
				var strokePath = !plainPath && pen != null ? CssValueParser.ParsePath(pathData, true, false) : null;
				var fillPath = !plainPath && (brush != null || fillImage != null) ? CssValueParser.ParsePath(pathData, false, true) : null;
				TransformPath(combinedPath, drawing.Bounds, transform, flip, rotation);
				TransformPath(strokePath, drawing.Bounds, transform, flip, rotation);
				TransformPath(fillPath, drawing.Bounds, transform, flip, rotation);

				var context = drawing.gel;

				if (plainPath) {
					if (fillImage != null) {
						// Bounds are taken with a zero pen width, so the image fills the geometric
						// shape without the stroke.
						dl.bct(drawing.gel, combinedPath.GetBounds(0), fillStyle, fillImage);
					}

					dl.bcp(context, pen, combinedPath);
					drawing.gel.DrawPath(brush, pen, combinedPath);
				} else {
					dl.bcp(context, pen, strokePath);
					if (brush != null) {
						context.DrawPath(brush, null, fillPath);
					}

					if (fillImage != null) {
						dl.bct(drawing.gel, fillPath.GetBounds(0), fillStyle, fillImage);
					}

					if (pen != null) {
						context.DrawPath(null, pen, strokePath);
					}
				}
			}
		} else if (shape.Name == jr.cin(301771052)) {
			Rect rectangle;
			// The fast path needs no flip and a rotation that is NaN or whose value divided by 180
			// is nearly zero. The rectangle is moved to local coordinates, so bounds at (10,20)
			// with size 50x30 become (0,0,50,30).
			if ((!flip.Item1 && !flip.Item2) && (double.IsNaN(rotation) || AngleMath.AreNearlyEqual(rotation / 180, 0))) {
				rectangle = drawing.Bounds - drawing.Bounds.Position;
				if (fillImage != null) {
					dl.bct(drawing.gel, rectangle, fillStyle, fillImage);
				}

				drawing.gel.DrawRectangle(brush, pen, rectangle);
			} else {
				// Here the rectangle is added at its absolute bounds. TransformPath rotates it
				// about its center, then shifts it to local coordinates and applies the flips.
				var rectanglePath = new GraphicsPath();
				rectanglePath.AddRect(drawing.Bounds);
				TransformPath(rectanglePath, drawing.Bounds, null, flip, rotation);
				if (fillImage != null) {
					dl.bct(drawing.gel, rectanglePath.GetBounds(0), fillStyle, fillImage);
				}

				drawing.gel.DrawPath(brush, pen, rectanglePath);
			}
		} else if (shape.Name == jr.cin(301771013)) {
			var roundRectPath = new GraphicsPath();
			// The corner radius scales with the shorter side. For example, 100x40 with an arcSize
			// of 0.25 gives a radius of 10.
			var radius = Math.Min(drawing.Bounds.Width, drawing.Bounds.Height) * arcSize;
			roundRectPath.AddRoundRect(drawing.Bounds, radius);
			TransformPath(roundRectPath, drawing.Bounds, null, flip, rotation);
			if (fillImage != null) {
				dl.bct(drawing.gel, roundRectPath.GetBounds(0), fillStyle, fillImage);
			}

			drawing.gel.DrawPath(brush, pen, roundRectPath);
		} else if (shape.Name == jr.cin(301771043)) {
			Rect ellipse;
			// Same fast-path test as the rectangle: without flip or rotation the ellipse is drawn
			// directly in local coordinates.
			if ((!flip.Item1 && !flip.Item2) && (double.IsNaN(rotation) || AngleMath.AreNearlyEqual(rotation / 180, 0))) {
				ellipse = drawing.Bounds - drawing.Bounds.Position;
				if (fillImage != null) {
					dl.bct(drawing.gel, ellipse, fillStyle, fillImage);
				}

				drawing.gel.DrawEllipse(brush, pen, ellipse);
			} else {
				var ovalPath = new GraphicsPath();
				ovalPath.AddOval(drawing.Bounds);
				TransformPath(ovalPath, drawing.Bounds, null, flip, rotation);
				if (fillImage != null) {
					dl.bct(drawing.gel, ovalPath.GetBounds(0), fillStyle, fillImage);
				}

				drawing.gel.DrawPath(brush, pen, ovalPath);
			}
		} else if (shape.Name == jr.cin(301771030)) {
			// Without a pen the line branch draws nothing, yet the method still returns true.
			if (pen != null) {
				var startPoint = CssValueParser.ParsePoint(shape.GetAttribute(jr.cin(301783772)));
				var endPoint = CssValueParser.ParsePoint(shape.GetAttribute(jr.cin(301783761)));

				// A box without bounds takes them from the two endpoints. For example, (0,0) to
				// (100,50) gives a 100x50 rectangle at the origin. That rectangle becomes the
				// drawing's bounds, and then the box alone is adjusted by an inset of minus half
				// the pen width.
				if (box.Bounds.IsEmpty) {
					// The position is set to the start point before the unions, so the box begins
					// at that point rather than at its old position.
					box.Bounds.Position = startPoint;
					box.Bounds = Rect.Union(box.Bounds, new Rect(startPoint, default(Size)));
					box.Bounds = Rect.Union(box.Bounds, new Rect(endPoint, default(Size)));
					drawing.Bounds = box.Bounds;
					drawing.geh = drawing.Bounds.Size;
					box.Bounds += new Inset(-pen.Width / 2);
				}

				// The endpoints are converted to drawing-local coordinates before flipping,
				// because FlipPoint mirrors within the drawing's size.
				Point localStart = startPoint + -drawing.Bounds.Position;
				Point localEnd = endPoint + -drawing.Bounds.Position;

				localStart = FlipPoint(localStart, drawing.Bounds.Size, flip);
				localEnd = FlipPoint(localEnd, drawing.Bounds.Size, flip);

				ColorConversion.ToGdiPen(pen);
				ColorConversion.ToGdiBrush(brush);

				// The extra call with both endpoints is made only when at least one end cap is not
				// flat.
				if (startCap != LineCap.Flat || endCap != LineCap.Flat) {
					dl.bcp(drawing.gel, pen, new Point[] { localStart, localEnd });
				}

				drawing.gel.DrawLine(pen, localStart, localEnd);
			}
		} else if (shape.Name == jr.cin(301771070)) {
			isShape = false;

			drawing.SetTag(jr.cin(301772712));
		} else {
			drawing.SetTag(shape.Name);
			isShape = false;
		}

		drawing.StyleStore.gbo(StyleProperty.Layer, FrameKind.Text);
		var zOrder = box.StyleStore.gci(StyleProperty.ZOrder);
		if (zOrder.HasValue) {
			drawing.StyleStore.gbo(StyleProperty.ZOrder, zOrder.Value);
		}

		// Stores the drawing's position relative to the box. For example, a drawing at (15,25) in
		// a box at (10,20) gives (5,5).
		drawing.gen = drawing.Bounds.Position + -box.Bounds.Position;

		return isShape;
	}

	/// <summary>
	/// Points the drawing at the referenced image and falls back to the box's width or height for
	/// any side without an explicit frame size. For relative positioning it records the drawing's
	/// offset from the box and anchors both axes to the parent frame. A crop filter is added only
	/// if any of the four crop values is nonzero. A level filter is added only if the black level
	/// differs from 0 or the gain from 1, which are the defaults. Box style is copied only when an
	/// image source was found. The method always returns true.
	/// </summary>
	private static bool ApplyImage(BoxFrame box, DrawingFrame drawing, MetaFrame shape, bool relative, Element2 element) {
		box.gag(BoxFrame.zy.eub);
		drawing.gei = GetImageSource(shape, element);

		if (!drawing.StyleStore.gcj(StyleProperty.FrameWidth).HasValue) {
			drawing.Bounds.Width = box.Bounds.Width;
		}

		if (!drawing.StyleStore.gcj(StyleProperty.FrameHeight).HasValue) {
			drawing.Bounds.Height = box.Bounds.Height;
		}

		drawing.geh = drawing.Bounds.Size;

		if (relative) {
			drawing.StyleStore.gbo(StyleProperty.RelativePositionOffsetH, drawing.Bounds.X - box.Bounds.X);
			drawing.StyleStore.gbo(StyleProperty.RelativePositionOffsetV, drawing.Bounds.Y - box.Bounds.Y);
			drawing.StyleStore.gbo(StyleProperty.RelativePositionAnchorH, AnchorPoint.ParentFrame);
			drawing.StyleStore.gbo(StyleProperty.RelativePositionAnchorV, AnchorPoint.ParentFrame);
		}

		var cropLeft = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301782027)), 0);
		var cropTop = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301782504)), 0);
		var cropRight = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301782520)), 0);
		var cropBottom = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301782048)), 0);

		if (Math.Abs(cropLeft) > double.Epsilon || Math.Abs(cropTop) > double.Epsilon || Math.Abs(cropRight) > double.Epsilon || Math.Abs(cropBottom) > double.Epsilon) {
			drawing.gek.fkt.Add(ImageCropper.Create(cropLeft, cropTop, cropRight, cropBottom));
		}

		var blackLevel = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301772700)), 0);
		var gain = CssValueParser.ParseLength(shape.GetAttribute(jr.cin(301772687)), 1);

		if (!AngleMath.AreNearlyEqual(blackLevel, 0) || !AngleMath.AreNearlyEqual(gain, 1)) {
			drawing.gek.fkt.Add(new ImageAdjustFilter(blackLevel, gain));
		}

		if (drawing.gei != null) {
			drawing.StyleStore.gbj(box.StyleStore, !relative, relative ? RelativePositionProperties : null);
		}

		return true;
	}

	/// <summary>
	/// Returns null when the reference attribute is missing or the lookup finds nothing. An
	/// absolute URI is loaded directly. A relative result is resolved through the source of the
	/// element's bzl.
	/// </summary>
	private static PartSource GetImageSource(MetaFrame shape, Element2 element) {
		PartSource source = null;
		var reference = shape.GetAttribute(jr.cin(301779742));
		if (reference != null) {
			Lookup.LookupResult result;
			if ((result = element.cav(reference)) != null) {
				if (result.ResolveUri().IsAbsoluteUri) {
					source = ContentFactory.FromUri(result.ResolveUri());
				} else {
					source = ContentFactory.CreateForResponse(element.bzl.Source.dbm, result);
				}
			}
		}

		return source;
	}

	private static void ApplySignatureId(BoxFrame box, DrawingFrame drawing, MetaFrame shape, Element2 element) {
		// The attribute is unquoted before it is stored. When the attribute is missing, no
		// signature ID is set.
		string signatureId = CssValueParser.Unquote(shape.GetAttribute(jr.cin(301793581)));

		if (signatureId != null) {
			drawing.StyleStore.gbo(StyleProperty.SignatureID, signatureId);
		}
	}

	/// <summary>
	/// Returns false and draws nothing when the text is null, empty or whitespace. Otherwise it
	/// builds an outline of the text at the origin from the resolved font's family, style and size.
	/// It then maps the outline's bounds, which include the pen width, onto the drawing's full
	/// rectangle. Width and height are scaled separately, so 200x50 text in a 100x100 drawing is
	/// halved horizontally and doubled vertically.
	/// </summary>
	private static bool DrawTextPath(BoxFrame box, DrawingFrame drawing, MetaFrame shape, Pen pen, Brush brush) {
		shape.GetAttribute(jr.cin(301793581));
		var text = shape.GetAttribute(jr.cin(301783892));
		shape.GetAttribute(jr.cin(301781602));
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301777504)), false);
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301783861)), false);
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301783850)), false);
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301783130)), false);
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301772672)), false);

		if (string.IsNullOrWhiteSpace(text)) {
			return false;
		}

		box.StyleStore.BasedOn = lw.cqd;
		drawing.StyleStore.BasedOn = box.StyleStore;
		drawing.Bounds.Width = box.Bounds.Width;
		drawing.Bounds.Height = box.Bounds.Height;
		drawing.gel = new RenderingSurface();
		drawing.geh = drawing.Bounds.Size;
		drawing.StyleStore.gbj(box.StyleStore);
		var font = lw.cqi(new FontCache(), drawing.GetFrameStyle(), drawing.StyleStore);
		var fontSize = (float)ColorConversion.ToGdiLength(font.Size);

		using (var gdiPath = new System.Drawing.Drawing2D.GraphicsPath()) {
			gdiPath.AddString(text, font.hfh().FontFamily, (int)font.hfh().Style, fontSize, new System.Drawing.PointF(), new System.Drawing.StringFormat());
			var path = ColorConversion.FromGdiPath(gdiPath);
			var bounds = path.GetBounds(pen != null ? pen.Width : 0);
			path.Transform(new Transform(bounds, new Rect(0, 0, drawing.Bounds.Width, drawing.Bounds.Height)));
			drawing.gel.DrawPath(brush, pen, path);
		}

		return true;
	}

	/// <summary>
	/// The opacity is scaled to a byte, so 0.5 gives Math.Round(127.5), which is 128. That alpha is
	/// also applied to the two default colors, gray 128 and gray 203. The default offsets are (2,2)
	/// for the first shadow and (0,0) for the second. The method draws nothing when the shadow is
	/// hidden, fully transparent or has both offsets at zero. It sets cfh to 0 while drawing and to
	/// int.MaxValue afterwards.
	/// </summary>
	private static void DrawShadow(BoxFrame box, DrawingFrame drawing, MetaFrame shape) {
		shape.GetAttribute(jr.cin(301793581));
		var visible = CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301783130)), true);
		var type = CssValueParser.Unquote(shape.GetAttribute(jr.cin(301794426)), jr.cin(301801747)).ToLowerInvariant();
		CssValueParser.ParseBool(shape.GetAttribute(jr.cin(301772663)), false);
		var alpha = (byte)Math.Round(CssValueParser.ParseDouble(shape.GetAttribute(jr.cin(301783966)), 1) * 255);
		var color = CssValueParser.ParseColor(shape.GetAttribute(jr.cin(301794285)), System.Drawing.Color.FromArgb((int)alpha, 128, 128, 128));
		var offset = CssValueParser.ParseSize(shape.GetAttribute(jr.cin(301783170)), drawing.Bounds.Size, new Size(2, 2));
		var secondColor = CssValueParser.ParseColor(shape.GetAttribute(jr.cin(301784061)), System.Drawing.Color.FromArgb((int)alpha, 203, 203, 203));
		var secondOffset = CssValueParser.ParseSize(shape.GetAttribute(jr.cin(301783153)), drawing.Bounds.Size, new Size(0, 0));

		CssValueParser.ParseSize(shape.GetAttribute(jr.cin(301783143)), drawing.Bounds.Size, new Size(0, 0));
		var matrix = CssValueParser.SplitDoubles(shape.GetAttribute(jr.cin(301772644)), jr.cin(301772635), 0, 0);

		if (!visible || alpha == 0 || (offset.IsZero && secondOffset.IsZero)) {
			return;
		}

		var pathContext = new PathRenderingContext();
		drawing.gel.cfl(pathContext);
		drawing.gel.cfh = 0;
		var path = pathContext.GetCurrentPath();

		// A matrix that is missing or has any count other than six leaves the path untransformed.
		if (matrix != null && matrix.Length == 6) {
			// Unless the offset attribute contains the marker, the entries are rescaled by the
			// drawing size. For example, width 100 with matrix[0] = 2 gives 50. A zero skew or
			// perspective entry stays zero.
			if (!(shape.GetAttribute(jr.cin(301783170)) ?? string.Empty).ToLowerInvariant().Contains(jr.cin(301783179))) {
				var width = drawing.Bounds.Width;
				var height = drawing.Bounds.Height;
				matrix[0] = width / matrix[0];
				// For example, width 100, height 50 and an entry of 10 give 5000 / 100 = 50.
				matrix[1] = matrix[1] == 0d ? 0d : width * height / (matrix[1] * matrix[1]);
				matrix[2] = matrix[2] == 0d ? 0d : height * width / (matrix[2] * matrix[2]);
				matrix[3] = height / matrix[3];
				matrix[4] = matrix[4] == 0d ? 0d : width / matrix[4];
				matrix[5] = matrix[5] == 0d ? 0d : height / matrix[5];
			}

			path.Transform(new Transform(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]));
		}

		// The first shadow is drawn before the second, so the second shadow lies on top wherever
		// they overlap.
		DrawShadowOffset(drawing, path, type, color, offset);
		DrawShadowOffset(drawing, path, type, secondColor, secondOffset);

		drawing.gel.cfh = int.MaxValue;
	}

	/// <summary>
	/// A zero offset draws nothing. A type other than the default used when the type attribute is
	/// missing adds a second fill at two more units on each axis, so an offset of (3,3) also draws
	/// at (5,5).
	/// </summary>
	private static void DrawShadowOffset(DrawingFrame drawing, GraphicsPath path, string type, System.Drawing.Color color, Size offset) {
		if (!offset.IsZero) {
			DrawShadowOffset(drawing, path, color, offset);
			if (type != jr.cin(301801747)) {
				DrawShadowOffset(drawing, path, color, offset + new Size(2, 2));
			}
		}
	}

	/// <summary>
	/// Builds a GraphicsPath from the given path, shifts it by the offset and fills it with a solid
	/// brush of the color, without an outline.
	/// </summary>
	private static void DrawShadowOffset(DrawingFrame drawing, GraphicsPath path, System.Drawing.Color color, Size offset) {
		var shadowPath = new GraphicsPath(path);
		shadowPath.hgd(new Point(offset.Width, offset.Height));
		drawing.gel.DrawPath(new Brush(ColorConversion.FromGdiColor(color)), null, shadowPath);
	}

	/// <summary>
	/// Null paths are skipped, which lets DrawShape pass paths it did not parse. The order is
	/// fixed: rotate about the center of the path's own bounds, apply the optional transform, shift
	/// by the drawing's position into local coordinates, then flip within the drawing's size. For
	/// example, a path with bounds (10,10,20,20) rotates about (20,20).
	/// </summary>
	private static void TransformPath(GraphicsPath path, Rect bounds, Transform transform, Tuple<bool, bool> flip, double rotation) {
		if (path == null) {
			return;
		}

		// The rotation is skipped when it is NaN or when its value divided by 360 is nearly zero.
		if (!double.IsNaN(rotation) && !AngleMath.AreNearlyEqual(rotation / 360, 0)) {
			var pathBounds = path.GetBounds(0);
			var center = new Point(pathBounds.Left + (pathBounds.Width / 2), pathBounds.Top + (pathBounds.Height / 2));
			var rotate = new Transform();
			rotate.RotateAbout(rotation, center);
			path.Transform(rotate);
		}

		if (transform != null) {
			path.Transform(transform);
		}

		path.hgd(-bounds.Position);
		path.hge(flip.Item1, flip.Item2, bounds.Size);
	}

	/// <summary>
	/// The child's value wins, even if it is an empty string. The parent is asked only when the
	/// child is null or has no value, and the result is null when neither has one.
	/// </summary>
	private static string GetInheritedAttribute(MetaFrame parent, MetaFrame child, string name) {
		var value = child != null ? child.GetAttribute(name) : null;
		if (value == null && parent != null) {
			return parent.GetAttribute(name);
		}

		return value;
	}

	/// <summary>
	/// Same precedence as GetInheritedAttribute, applied to child elements with the given name.
	/// </summary>
	private static MetaFrame FindInheritedChild(MetaFrame parent, MetaFrame child, string name) {
		var found = MetaFrame.FindChild(child, name);
		if (found != null) {
			return found;
		}

		return MetaFrame.FindChild(parent, name);
	}

	/// <summary>
	/// Mirrors within the given size. For example, a width of 100 turns x = 30 into 70. Each axis
	/// is flipped independently.
	/// </summary>
	private static Point FlipPoint(Point point, Size size, Tuple<bool, bool> flip) {
		if (flip.Item1) {
			point.X = size.Width - point.X;
		}

		if (flip.Item2) {
			point.Y = size.Height - point.Y;
		}

		return point;
	}

	[Serializable]
	private sealed partial class ShapeFactoryCache {
		public static Callbacks.ColorPair<double, string> ValueConverter;
		public static Callbacks.AttributeAction<Element2, SourceToken, Dictionary<string, string>> PropertyMapFactory;
		public static Callbacks.NodeAction<Element2, SourceToken> ElementFactory;
		public static readonly ShapeFactoryCache Instance = new ShapeFactoryCache();

		public ShapeFactoryCache() {
		}

		internal double ParseLength(string text) => CssValueParser.ParseDimension(text);

		/// <summary>
		/// The element's caw() result must be a MetaFrame, or the cast throws. The new box is
		/// registered in element.cad under a fixed key and takes the shape's style. The box is
		/// inserted after the shape before the shape is removed, because the shape is the insertion
		/// reference. If the box then sits inside a TextRunFrame, it is moved to follow that run,
		/// so it ends up as the run's sibling.
		/// </summary>
		internal void InsertTextBox(Element2 element, SourceToken token) {
			MetaFrame shape = (MetaFrame)element.caw();
			var box = new BoxFrame();
			box.gag(BoxFrame.zy.esw);
			box.StyleStore.gat = true;
			element.cad.Add(box, jr.cin(301771093));
			box.StyleStore.gbi(shape.StyleStore);
			shape.Parent.InsertAfter(shape, box);
			shape.Parent.RemoveChild(shape);
			var textRun = box.Parent as TextRunFrame;
			if (textRun != null) {
				textRun.RemoveChild(box);
				textRun.Parent.InsertAfter(textRun, box);
			}

			BuildShapeFrame(element, box, shape, new Stack<DrawingFrame>());

			// For a relative position, any axis without an anchor alignment takes the box's X or Y
			// as its offset.
			if (FrameTreeHelpers.IsRelativePosition(FrameTreeHelpers.GetPositionMode(box))) {
				if (!box.StyleStore.gbz(StyleProperty.AnchorAlignmentH)) {
					box.StyleStore.gbo(StyleProperty.RelativePositionOffsetH, box.Bounds.X);
				}

				if (!box.StyleStore.gbz(StyleProperty.AnchorAlignmentV)) {
					box.StyleStore.gbo(StyleProperty.RelativePositionOffsetV, box.Bounds.Y);
				}
			}
		}
	}
}
