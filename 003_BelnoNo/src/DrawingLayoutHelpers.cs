/*
 * Turns a parsed drawing element into layout frames and recorded vector output. InsertInlineAnchor
 * swaps the current DocumentElement for a floating anchor BoxFrame, moves that box out of any
 * enclosing TextRunFrame and passes it to BuildShapeFrames. The private helpers then fill
 * DrawingFrame objects, either recording shapes, fitted text or shadows into a RecordingContext or
 * attaching an image with crop and brightness effects. Drawn frames and text children take
 * Layer.Text and copy the box's ZOrder. DrawShadow has to run after the shape is recorded, because
 * it replays that recording to get the outline and inserts the shadow ahead of it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

internal static partial class DrawingLayoutHelpers
{
    /// <summary>
    /// Flow and relative-position styles that are withheld when a relatively positioned image
    /// inherits its box's styles in ApplyImage. That image receives its own offsets and
    /// parent-frame anchors instead of the box's.
    /// </summary>
    private static HashSet<Styles> NotToInherit = new HashSet<Styles>(new Styles[] {
        Styles.Flow,
        Styles.RelativePositionAnchorH,
        Styles.RelativePositionAnchorV,
        Styles.RelativePositionOffsetH,
        Styles.RelativePositionOffsetV,
        Styles.AnchorAlignmentH,
        Styles.AnchorAlignmentV
    });

    /// <summary>
    /// Wraps ReadAttributeMap as an attribute rule, so the pipeline calls it with the conversion
    /// context, the parse context and a string-to-string map.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate GetDictionaryFactory()
    {
        return StyleRules.CreateAttributeRule(new SeqHelpers.Callback3<ConversionContext, ParseContext2, Dictionary<string, string>>(ReadAttributeMap));
    }

    /// <summary>
    /// Wraps InsertInlineAnchor as a group rule for the conversion pipeline.
    /// </summary>
    public static DelegateHost<ConversionContext>.FactoryDelegate GetFactory()
    {
        return StyleRules.CreateGroupRule(new SeqHelpers.Callback2<ConversionContext, ParseContext2>(InsertInlineAnchor));
    }

    private static double ParseDouble(string value)
    {
        return ValueParser.ParseDouble(value);
    }

    /// <summary>
    /// Expects the current conversion item to be a DocumentElement; the cast throws
    /// InvalidCastException otherwise.
    /// </summary>
    private static void InsertInlineAnchor(ConversionContext context, ParseContext2 parse)
    {
        DocumentElement element = (DocumentElement)context.GetCurrent();
        BoxFrame box = new BoxFrame();
        box.SetKind(BoxFrame.BoxKind.Anchor);
        box.StyleStore.Floating = true;
        context.Frames.Add(box, StringTable.Get(1755482296));
        // Styles are copied from the element before it is detached, so the box still carries them
        // after the element leaves the tree.
        box.StyleStore.Assign(element.StyleStore);
        // InsertBeside followed by Remove puts the box exactly where the element stood.
        element.Parent.InsertBeside(element, box);
        element.Parent.Remove(element);
        // The anchor box must not stay nested in a text run. When its new parent is a
        // TextRunFrame, the box is moved up to sit beside that run.
        TextRunFrame run = box.Parent as TextRunFrame;
        if (run != null)
        {
            run.Remove(box);
            run.Parent.InsertBeside(run, box);
        }
        // The box's bounds are read below, after BuildShapeFrames has run with a fresh, empty
        // stack of drawing frames.
        BuildShapeFrames(context, box, element, new Stack<DrawingFrame>());
        // Under relative flow, an axis with no explicit anchor alignment is placed by offset
        // instead. A box with Bounds.X of 30 and no horizontal alignment gets
        // RelativePositionOffsetH = 30.
        if (FrameUtils.IsRelativeFlow(FrameUtils.GetFlow(box)))
        {
            if (!box.StyleStore.IsSet(Styles.AnchorAlignmentH))
            {
                box.StyleStore.Set(Styles.RelativePositionOffsetH, box.Bounds.X);
            }
            if (!box.StyleStore.IsSet(Styles.AnchorAlignmentV))
            {
                box.StyleStore.Set(Styles.RelativePositionOffsetV, box.Bounds.Y);
            }
        }
    }

    /// <summary>
    /// Marks each child of the container that is neither a DrawingFrame nor a DocumentElement as
    /// text-layer content with the box's z-order. The padding is split evenly across its four
    /// sides, so padding 8 gives 4 on each side. A zero or negative padding leaves the existing
    /// padding untouched. Returns whether at least one such child was found.
    /// </summary>
    private static bool PrepareTextChildren(BoxFrame box, double padding, Frame container)
    {
        bool found = false;
        foreach (Frame child in container.Children)
        {
            if (!(child is DrawingFrame) && !(child is DocumentElement))
            {
                found = true;
                if (padding > 0d)
                {
                    child.StyleStore.Set(Styles.PaddingLeft, padding / 2d);
                    child.StyleStore.Set(Styles.PaddingRight, padding / 2d);
                    child.StyleStore.Set(Styles.PaddingTop, padding / 2d);
                    child.StyleStore.Set(Styles.PaddingBottom, padding / 2d);
                }
                child.StyleStore.Set<Layer>(Styles.Layer, Layer.Text);
                int? zOrder = box.StyleStore.GetInt(Styles.ZOrder);
                if (zOrder.HasValue)
                {
                    child.StyleStore.Set(Styles.ZOrder, zOrder.Value);
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Records the element's geometry into a new RecordingContext on the drawing frame, choosing
    /// the branch by the element's tag name. Drawing happens in frame-local coordinates after any
    /// rotation and flip. Returns false only in the last two branches, where nothing is recorded
    /// and a preset name is set instead. A missing path or pen leaves the recording empty but still
    /// returns true.
    /// </summary>
    private static bool DrawShape(BoxFrame box, DocumentElement element, DrawingFrame drawing, Tuple<bool, bool> flip, double rotation, string pathData,
                                  LineCap startCap, LineCap endCap, Transform transform, Pen pen, Brush brush, BorderStyle2 fillStyle,
                                  ResourceLoader fillImage, double cornerRatio, TextNormalizer normalizer)
    {
        bool drawn = true;
        drawing.Drawing = new RecordingContext();
        // ContentSize matches the bounds at this point. The line branch recomputes both when it
        // derives the bounds from its endpoints.
        drawing.ContentSize = drawing.Bounds.Size;
        if (element.TagName == StringTable.Get(1755482283))
        {
            if (pathData != null)
            {
                pathData = normalizer.Normalize(pathData);
                // An 'n' or 'N' in the path data separates subpaths, so outline and fill are
                // parsed separately, each only when a pen, brush or image fill needs it. A null
                // path also counts as single.
                bool singlePath = pathData == null || pathData.IndexOf('n') == -1 && pathData.IndexOf('N') == -1;
                GraphicsPath combined = singlePath ? ValueParser.ParsePath(pathData, true, true) : null;
                GraphicsPath outline = !singlePath && pen != null ? ValueParser.ParsePath(pathData, true, false) : null;
                GraphicsPath fill = !singlePath && (brush != null || fillImage != null) ? ValueParser.ParsePath(pathData, false, true) : null;
                // TransformPath ignores null, so the paths that were not parsed for this case are
                // skipped.
                TransformPath(combined, drawing.Bounds, transform, flip, rotation);
                TransformPath(outline, drawing.Bounds, transform, flip, rotation);
                TransformPath(fill, drawing.Bounds, transform, flip, rotation);
                IRenderingContext context = drawing.Drawing;
                // With one combined path, the image fill is drawn first, then the line ends, then
                // the brush and pen together, so the image lies under the brushed fill.
                if (singlePath)
                {
                    if (fillImage != null)
                    {
                        ShapeDrawer.DrawImageFill(drawing.Drawing, combined.GetBounds(0d), fillStyle, fillImage);
                    }
                    ShapeDrawer.DrawLineEnds(context, pen, combined);
                    drawing.Drawing.DrawPath(brush, pen, combined);
                }
                else
                {
                    // With separate subpaths, the order is line ends, brush fill, image fill, then
                    // the outline. The stroke is therefore painted over both fills, and the image
                    // over the brush.
                    ShapeDrawer.DrawLineEnds(context, pen, outline);
                    if (brush != null)
                    {
                        context.DrawPath(brush, null, fill);
                    }
                    if (fillImage != null)
                    {
                        ShapeDrawer.DrawImageFill(drawing.Drawing, fill.GetBounds(0d), fillStyle, fillImage);
                    }
                    if (pen != null)
                    {
                        context.DrawPath(null, pen, outline);
                    }
                }
            }
        }
        else if (element.TagName == StringTable.Get(1755483983))
        {
            // Fast path for no flip and a rotation that is NaN or close to zero: the axis-aligned
            // bounds are drawn directly in local coordinates, so bounds (10, 20, 50, 30) become
            // (0, 0, 50, 30).
            if (!flip.Item1 && !flip.Item2 && (double.IsNaN(rotation) || FloatMath.IsClose(rotation / 180d, 0d)))
            {
                Rect bounds = drawing.Bounds - drawing.Bounds.Position;
                if (fillImage != null)
                {
                    ShapeDrawer.DrawImageFill(drawing.Drawing, bounds, fillStyle, fillImage);
                }
                drawing.Drawing.DrawRectangle(brush, pen, bounds);
            }
            else
            {
                // Otherwise the rectangle is built at the frame's absolute bounds. TransformPath
                // can then rotate it about its centre, move it to local coordinates and flip it.
                // The image fill uses the transformed path's bounds.
                GraphicsPath path = new GraphicsPath();
                path.AddRect(drawing.Bounds);
                TransformPath(path, drawing.Bounds, null, flip, rotation);
                if (fillImage != null)
                {
                    ShapeDrawer.DrawImageFill(drawing.Drawing, path.GetBounds(0d), fillStyle, fillImage);
                }
                drawing.Drawing.DrawPath(brush, pen, path);
            }
        }
        else if (element.TagName == StringTable.Get(1755484008))
        {
            GraphicsPath path = new GraphicsPath();
            // The corner radius scales with the shorter side: 100 × 40 bounds with a cornerRatio
            // of 0.25 give a radius of 10.
            double radius = Math.Min(drawing.Bounds.Width, drawing.Bounds.Height) * cornerRatio;
            path.AddRoundRect(drawing.Bounds, radius);
            TransformPath(path, drawing.Bounds, null, flip, rotation);
            if (fillImage != null)
            {
                ShapeDrawer.DrawImageFill(drawing.Drawing, path.GetBounds(0d), fillStyle, fillImage);
            }
            drawing.Drawing.DrawPath(brush, pen, path);
        }
        else if (element.TagName == StringTable.Get(1755484018))
        {
            // Same fast path and fallback as the rectangle branch, but drawing an ellipse or an
            // oval path.
            if (!flip.Item1 && !flip.Item2 && (double.IsNaN(rotation) || FloatMath.IsClose(rotation / 180d, 0d)))
            {
                Rect bounds = drawing.Bounds - drawing.Bounds.Position;
                if (fillImage != null)
                {
                    ShapeDrawer.DrawImageFill(drawing.Drawing, bounds, fillStyle, fillImage);
                }
                drawing.Drawing.DrawEllipse(brush, pen, bounds);
            }
            else
            {
                GraphicsPath path = new GraphicsPath();
                path.AddOval(drawing.Bounds);
                TransformPath(path, drawing.Bounds, null, flip, rotation);
                if (fillImage != null)
                {
                    ShapeDrawer.DrawImageFill(drawing.Drawing, path.GetBounds(0d), fillStyle, fillImage);
                }
                drawing.Drawing.DrawPath(brush, pen, path);
            }
        }
        else if (element.TagName == StringTable.Get(1755484005))
        {
            // Without a pen, nothing is recorded for this tag.
            if (pen != null)
            {
                Point from = ValueParser.ParsePoint(element.GetAttribute(StringTable.Get(1755511615)));
                Point to = ValueParser.ParsePoint(element.GetAttribute(StringTable.Get(1755511588)));
                // When the box has no bounds yet, they are derived from the two endpoints. From
                // (10, 10) and to (50, 30) give drawing bounds of (10, 10, 40, 20). The drawing
                // copies the bounds before the box is adjusted by a negative inset of half the pen
                // width, which leaves room for the stroke.
                if (box.Bounds.IsEmpty)
                {
                    box.Bounds.Position = from;
                    box.Bounds = Rect.Union(box.Bounds, new Rect(from, default(Size)));
                    box.Bounds = Rect.Union(box.Bounds, new Rect(to, default(Size)));
                    drawing.Bounds = box.Bounds;
                    drawing.ContentSize = drawing.Bounds.Size;
                    box.Bounds += new Inset(-pen.Width / 2d);
                }
                // Endpoints are made local to the drawing and then mirrored within its size. Under
                // a horizontal flip, a local start of (0, 0) in a 40 × 20 frame becomes (40, 0).
                Point start = from + -drawing.Bounds.Position;
                Point end = to + -drawing.Bounds.Position;
                start = FlipPoint(start, drawing.Bounds.Size, flip);
                end = FlipPoint(end, drawing.Bounds.Size, flip);
                ColorParser.ToNative(pen);
                ColorParser.ToNative(brush);
                // Line ends are drawn only when at least one end has a cap.
                if (startCap != LineCap.None || endCap != LineCap.None)
                {
                    ShapeDrawer.DrawLineEnds((IRenderingContext)drawing.Drawing, pen, new Point[] { start, end });
                }
                drawing.Drawing.DrawLine(pen, start, end);
            }
        }
        else if (element.TagName == StringTable.Get(1755483997))
        {
            // This tag records nothing and gets a fixed preset name from the string table.
            drawn = false;
            drawing.SetPresetName(StringTable.Get(1755483851));
        }
        else
        {
            // Any other tag is kept as the preset name, with nothing recorded.
            drawing.SetPresetName(element.TagName);
            drawn = false;
        }
        // The drawing frame goes on the text layer and takes the box's z-order, as text children
        // do in PrepareTextChildren.
        drawing.StyleStore.Set<Layer>(Styles.Layer, Layer.Text);
        int? zOrder = box.StyleStore.GetInt(Styles.ZOrder);
        if (zOrder.HasValue)
        {
            drawing.StyleStore.Set(Styles.ZOrder, zOrder.Value);
        }
        // Offset is the drawing's position relative to the box: a drawing at (15, 25) inside a box
        // at (10, 20) gives (5, 5).
        drawing.Offset = drawing.Bounds.Position + -box.Bounds.Position;
        return drawn;
    }

    /// <summary>
    /// Turns the box into a normal box holding an image. The drawing keeps an explicitly styled
    /// frame width or height and otherwise takes the box's size. Crop and brightness/gain effects
    /// are added only when they differ from their neutral values. Box styles are inherited only if
    /// an image was loaded, and every path returns true.
    /// </summary>
    private static bool ApplyImage(BoxFrame box, DrawingFrame drawing, DocumentElement element, bool relative, ConversionContext context)
    {
        box.SetKind(BoxFrame.BoxKind.Normal);
        drawing.ImageSource = LoadImage(element, context);
        if (!drawing.StyleStore.GetDouble(Styles.FrameWidth).HasValue)
        {
            drawing.Bounds.Width = box.Bounds.Width;
        }
        if (!drawing.StyleStore.GetDouble(Styles.FrameHeight).HasValue)
        {
            drawing.Bounds.Height = box.Bounds.Height;
        }
        drawing.ContentSize = drawing.Bounds.Size;
        // Relative images are placed by offset from the box, with both anchors set to the parent
        // frame. A drawing X of 25 in a box at X 10 gives RelativePositionOffsetH = 15.
        if (relative)
        {
            drawing.StyleStore.Set(Styles.RelativePositionOffsetH, drawing.Bounds.X - box.Bounds.X);
            drawing.StyleStore.Set(Styles.RelativePositionOffsetV, drawing.Bounds.Y - box.Bounds.Y);
            drawing.StyleStore.Set<RelativePositionAnchor>(Styles.RelativePositionAnchorH, RelativePositionAnchor.ParentFrame);
            drawing.StyleStore.Set<RelativePositionAnchor>(Styles.RelativePositionAnchorV, RelativePositionAnchor.ParentFrame);
        }
        // Each crop side defaults to 0 when its attribute is absent.
        double cropLeft = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755509866)), 0d);
        double cropTop = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755509771)), 0d);
        double cropRight = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755509787)), 0d);
        double cropBottom = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755509875)), 0d);
        // A crop effect is added only if at least one side is nonzero beyond double.Epsilon.
        if (Math.Abs(cropLeft) > double.Epsilon || Math.Abs(cropTop) > double.Epsilon || Math.Abs(cropRight) > double.Epsilon || Math.Abs(cropBottom) > double.Epsilon)
        {
            drawing.Effects.Items.Add(ShapeFactory.CreateCrop(cropLeft, cropTop, cropRight, cropBottom));
        }
        // Brightness defaults to 0 and gain to 1, the neutral pair. The effect is added only when
        // either one differs, e.g. a gain of 1.5 with brightness 0.
        double brightness = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755483903)), 0d);
        double gain = ValueParser.ParseValue(element.GetAttribute(StringTable.Get(1755483886)), 1d);
        if (!FloatMath.IsClose(brightness, 0d) || !FloatMath.IsClose(gain, 1d))
        {
            drawing.Effects.Items.Add(new ImageFillCommand(brightness, gain));
        }
        if (drawing.ImageSource != null)
        {
            // When relative, NotToInherit keeps the box from supplying the positioning styles just
            // set above, and the second argument is false.
            drawing.StyleStore.Inherit(box.StyleStore, !relative, relative ? NotToInherit : null);
        }
        return true;
    }

    /// <summary>
    /// Resolves the element's image reference through the context's resources. Absolute URIs are
    /// loaded directly, and relative ones against the source's base path. Returns null when the
    /// attribute is missing or no resource matches.
    /// </summary>
    private static ResourceLoader LoadImage(DocumentElement element, ConversionContext context)
    {
        ResourceLoader loader = null;
        string reference = element.GetAttribute(StringTable.Get(1755507069));
        if (reference != null)
        {
            ResourceCache.ResourceReference resource;
            if ((resource = context.FindResource(reference)) != null)
            {
                if (resource.Resolve().IsAbsoluteUri)
                {
                    loader = ImageLoader.FromUri(resource.Resolve());
                }
                else
                {
                    loader = ImageLoader.FromReference(context.Settings.Source.BasePath, resource);
                }
            }
        }
        return loader;
    }

    /// <summary>
    /// Copies a parsed string attribute to the drawing's SignatureID style. The style stays unset
    /// when the attribute yields null.
    /// </summary>
    private static void ApplySignatureId(BoxFrame box, DrawingFrame drawing, DocumentElement element, ConversionContext context)
    {
        string signatureId = ValueParser.ParseString(element.GetAttribute(StringTable.Get(1755522880)));
        if (signatureId != null)
        {
            drawing.StyleStore.Set<string>(Styles.SignatureID, signatureId);
        }
    }

    /// <summary>
    /// Draws the element's text as glyph outlines fitted to the frame. Returns false without
    /// drawing when the text is null, empty or whitespace.
    /// </summary>
    private static bool DrawTextPath(BoxFrame box, DrawingFrame drawing, DocumentElement element, Pen pen, Brush brush)
    {
        element.GetAttribute(StringTable.Get(1755522880));
        string text = element.GetAttribute(StringTable.Get(1755511463));
        element.GetAttribute(StringTable.Get(1755509681));
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755505587)), false);
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755511128)), false);
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755511113)), false);
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755511225)), false);
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755483795)), false);
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }
        // The style chain runs drawing → box → FontService.DefaultStyle, so the font lookup falls
        // back to the default settings.
        box.StyleStore.BasedOn = FontService.DefaultStyle;
        drawing.StyleStore.BasedOn = box.StyleStore;
        drawing.Bounds.Width = box.Bounds.Width;
        drawing.Bounds.Height = box.Bounds.Height;
        drawing.Drawing = new RecordingContext();
        drawing.ContentSize = drawing.Bounds.Size;
        drawing.StyleStore.Inherit(box.StyleStore);
        Font font = FontService.GetFont(new FontRequest(), drawing.GetGraphics(), drawing.StyleStore);
        float emSize = (float)ColorParser.ToNative(font.Size);
        // GDI+ builds the glyph outlines at the origin. The using block disposes that native path
        // once it has been converted.
        using (System.Drawing.Drawing2D.GraphicsPath glyphs = new System.Drawing.Drawing2D.GraphicsPath())
        {
            glyphs.AddString(text, font.ToGdiFont().FontFamily, (int)font.ToGdiFont().Style, emSize, default(System.Drawing.PointF), new System.Drawing.StringFormat());
            GraphicsPath path = ColorParser.FromNative(glyphs);
            // The measured bounds include the pen width. The transform is built from them and the
            // frame's local rectangle, so the stroked glyphs are mapped onto the whole frame.
            Rect textBounds = path.GetBounds(pen != null ? pen.Width : 0d);
            path.Transform(new Transform(textBounds, new Rect(0d, 0d, drawing.Bounds.Width, drawing.Bounds.Height)));
            drawing.Drawing.DrawPath(brush, pen, path);
        }
        return true;
    }

    /// <summary>
    /// Adds up to two translated copies of the recorded outline beneath the shape as shadow layers.
    /// Alpha comes from a fraction: 0.5 gives 128, and the default of 1 gives 255. That alpha feeds
    /// the default grey colours, which an explicit colour attribute replaces. Nothing happens when
    /// the shadow is hidden, the alpha is 0, or both offsets are zero.
    /// </summary>
    private static void DrawShadow(BoxFrame box, DrawingFrame drawing, DocumentElement element)
    {
        element.GetAttribute(StringTable.Get(1755522880));
        bool visible = ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755511225)), true);
        string type = ValueParser.ParseString(element.GetAttribute(StringTable.Get(1755522457)), StringTable.Get(1755514722)).ToLowerInvariant();
        ValueParser.ParseBool(element.GetAttribute(StringTable.Get(1755483782)), false);
        byte alpha = (byte)Math.Round(ValueParser.ParseFraction(element.GetAttribute(StringTable.Get(1755511549)), 1d) * 255d);
        System.Drawing.Color color = ValueParser.ParseColor(element.GetAttribute(StringTable.Get(1755521536)), System.Drawing.Color.FromArgb(alpha, 128, 128, 128));
        // The first offset defaults to (2, 2) and the second to zero, so by default only one layer
        // is drawn.
        Size offset = ValueParser.ParseOffset(element.GetAttribute(StringTable.Get(1755511185)), drawing.Bounds.Size, new Size(2d, 2d));
        System.Drawing.Color secondColor = ValueParser.ParseColor(element.GetAttribute(StringTable.Get(1755511312)), System.Drawing.Color.FromArgb(alpha, 203, 203, 203));
        Size secondOffset = ValueParser.ParseOffset(element.GetAttribute(StringTable.Get(1755511172)), drawing.Bounds.Size, new Size(0d, 0d));
        ValueParser.ParseOffset(element.GetAttribute(StringTable.Get(1755511222)), drawing.Bounds.Size, new Size(0d, 0d));
        double[] matrix = ValueParser.ParseNumberList(element.GetAttribute(StringTable.Get(1755483831)), StringTable.Get(1755483834), 0d, 0);
        if (!visible || alpha == 0 || offset.IsZero && secondOffset.IsZero)
        {
            return;
        }
        // Replaying the existing recording into a PathCollector yields the outline of everything
        // drawn so far. InsertPosition 0 makes the shadow commands go before that content. It is
        // set back to int.MaxValue at the end for later drawing.
        PathCollector collector = new PathCollector();
        drawing.Drawing.Replay(collector);
        drawing.Drawing.InsertPosition = 0;
        GraphicsPath outline = collector.GetPath();
        // The matrix is used only when exactly six numbers were parsed.
        if (matrix != null && matrix.Length == 6)
        {
            // Unless the offset attribute contains the marker substring, matrix entries are
            // rescaled by the frame's width and height before use; a zero skew or perspective
            // entry stays zero.
            if (!(element.GetAttribute(StringTable.Get(1755511185)) ?? string.Empty).ToLowerInvariant().Contains(StringTable.Get(1755511274)))
            {
                double width = drawing.Bounds.Width;
                double height = drawing.Bounds.Height;
                // With width 100 and height 50, an entry 0 of 2 becomes 50, and an entry 1 of 10
                // becomes 5000 / 100 = 50.
                matrix[0] = width / matrix[0];
                matrix[1] = matrix[1] == 0d ? 0d : width * height / (matrix[1] * matrix[1]);
                matrix[2] = matrix[2] == 0d ? 0d : height * width / (matrix[2] * matrix[2]);
                matrix[3] = height / matrix[3];
                matrix[4] = matrix[4] == 0d ? 0d : width / matrix[4];
                matrix[5] = matrix[5] == 0d ? 0d : height / matrix[5];
            }
            outline.Transform(new Transform(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]));
        }
        DrawShadowLayer(drawing, outline, type, color, offset);
        DrawShadowLayer(drawing, outline, type, secondColor, secondOffset);
        drawing.Drawing.InsertPosition = int.MaxValue;
    }

    /// <summary>
    /// Draws nothing for a zero offset. For any type other than the default one, a second copy is
    /// drawn 2 units further along each axis, so an offset of (3, 3) gives copies at (3, 3) and (5,
    /// 5).
    /// </summary>
    private static void DrawShadowLayer(DrawingFrame drawing, GraphicsPath outline, string type, System.Drawing.Color color, Size offset)
    {
        if (!offset.IsZero)
        {
            DrawShadowLayer(drawing, outline, color, offset);
            if (type != StringTable.Get(1755514722))
            {
                DrawShadowLayer(drawing, outline, color, offset + new Size(2d, 2d));
            }
        }
    }

    /// <summary>
    /// Translates a copy, so the shared outline stays in place for the next layer, then fills it
    /// with the colour and no pen.
    /// </summary>
    private static void DrawShadowLayer(DrawingFrame drawing, GraphicsPath outline, System.Drawing.Color color, Size offset)
    {
        GraphicsPath shadow = new GraphicsPath(outline);
        shadow.Translate(new Point(offset.Width, offset.Height));
        drawing.Drawing.DrawPath(new Brush(ColorParser.FromNative(color)), null, shadow);
    }

    /// <summary>
    /// Applies four steps in order. First, rotation about the path's own bounds centre, skipped for
    /// NaN or near-zero angles. Then the optional extra transform, a translation into frame-local
    /// coordinates, and a flip within the frame size. A frame at (10, 20) moves the point (10, 20)
    /// to (0, 0), and a 90° turn of bounds (0, 0, 40, 20) pivots on (20, 10). Null paths are
    /// ignored.
    /// </summary>
    private static void TransformPath(GraphicsPath path, Rect frameBounds, Transform transform, Tuple<bool, bool> flip, double rotation)
    {
        if (path == null)
        {
            return;
        }
        if (!double.IsNaN(rotation) && !FloatMath.IsClose(rotation / 360d, 0d))
        {
            Rect bounds = path.GetBounds(0d);
            Point center = new Point(bounds.Left + bounds.Width / 2d, bounds.Top + bounds.Height / 2d);
            Transform rotate = new Transform();
            rotate.Rotate(rotation, center);
            path.Transform(rotate);
        }
        if (transform != null)
        {
            path.Transform(transform);
        }
        path.Translate(-frameBounds.Position);
        path.Flip(flip.Item1, flip.Item2, frameBounds.Size);
    }

    /// <summary>
    /// The shape's own attribute wins. The shape type is consulted only when the shape is null or
    /// lacks the attribute, so an empty string on the shape still overrides the type.
    /// </summary>
    private static string GetInheritedAttribute(DocumentElement shapeType, DocumentElement shape, string name)
    {
        string value = shape != null ? shape.GetAttribute(name) : null;
        if (value == null && shapeType != null)
        {
            return shapeType.GetAttribute(name);
        }
        return value;
    }

    /// <summary>
    /// Child lookup with the same precedence: a child on the shape wins, otherwise the shape type's
    /// child, otherwise null.
    /// </summary>
    private static DocumentElement FindInheritedChild(DocumentElement shapeType, DocumentElement shape, string name)
    {
        DocumentElement child = DocumentElement.FindChild(shape, name);
        if (child != null)
        {
            return child;
        }
        return DocumentElement.FindChild(shapeType, name);
    }

    /// <summary>
    /// Mirrors a local point within the size on each flipped axis: X 10 in a width of 40 becomes
    /// 30.
    /// </summary>
    private static Point FlipPoint(Point point, Size size, Tuple<bool, bool> flip)
    {
        if (flip.Item1)
        {
            point.X = size.Width - point.X;
        }
        if (flip.Item2)
        {
            point.Y = size.Height - point.Y;
        }
        return point;
    }
}
