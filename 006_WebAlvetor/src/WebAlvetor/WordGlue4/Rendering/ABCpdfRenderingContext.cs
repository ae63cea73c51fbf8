using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// An implementation of IRenderingContext that uses ABCpdf to render to a Doc.
    /// </summary>
    public class ABCpdfRenderingContext: IRenderingContext, IDisposable
    {
        //used to implement drawing string (fully embedded font)
        private sealed class CachedFont
        {
            public int              fontHandle;
            public TempFile         fontFile;
            public string           tempFilePath;
            public bool             isObliqueSimulated;
            public bool             isBoldSimulated;
        }

//----------------------------------------------------------------------------
// Private members
//----------------------------------------------------------------------------  

        private PdfDocumentHandle                           doc;
        private PdfBinding                                  objectSoup = null;
        private double[]                                    oldTransform;
        private string                                      oldFontName;
        private string                                      oldRectString;
        private string                                      oldMediaBoxString;
        private bool                                        oldSmoothing;
        private int                                         oldCodePage;
        private string[]                                    monospaceFontNames = null;
        private Dictionary<Font, CachedFont>                embeddedFonts = new Dictionary<Font, CachedFont>(new FontComparer());
        private Dictionary<string, Dictionary<string, bool>>    loadedFonts = new Dictionary<string, Dictionary<string, bool>>();
        private Transform                                   lastTransform = null;
        private bool                                        disposed = false;
        private Dictionary<string,int>                      namedDestinations = new Dictionary<string,int>();
        private Document                                    documentSource;

        private bool _AddHyperlinks = true;
        private bool _PreferEmbeddedFonts = true;
        private bool _LoadPrivateFonts = true;

//----------------------------------------------------------------------------
// Constructor
//----------------------------------------------------------------------------

        /// <summary>
        /// Creates a new ABCpdfRenderingContext around an existing PDF document.
        /// </summary>
        /// <param name="pdfDoc">Doc (specified as an object so WordGlue4 
        /// development infrastructure does not have an explicit dependency on
        /// ABCpdf). Must be an ABCpdf.Doc.</param>
        public ABCpdfRenderingContext(object pdfDoc)
        {
            // Holds the same Doc for the whole lifetime of this context; all drawing state changes
            // go through this handle.
            this.doc = new PdfDocumentHandle(pdfDoc);
            // Binding may be null for a Doc type it does not recognise, in which case no object
            // soup settings are applied and embedded font files are not registered with it.
            this.objectSoup = PdfBinding.TryCreate(pdfDoc.GetType());
            if (this.objectSoup != null)
            {
                this.doc.SetNestedValue(this.objectSoup);
                this.objectSoup.SetFlag(true);
            }
            // Must run after the handle exists and before any drawing, because every draw call
            // depends on the Helvetica font, reset Rect and MediaBox and the unsmoothed state set
            // there, and Dispose restores exactly what is captured here.
            SaveDocState();
        }

        /// <summary>
        /// This is intended for internal use or extensions.
        /// </summary>
        internal PdfDocumentHandle GetDocument()
        {
            return doc;
        }

        /// <summary>
        /// Takes the source of the document about to be rendered: LoadEmbedded looks up the file
        /// of a font in its private fonts.
        /// </summary>
        internal void hdq(WebAlvetor.WordGlue4.Layout.DocumentFrame frame)
        {
            documentSource = frame.GetSourceDocument();
        }

//----------------------------------------------------------------------------
// Public properties
//----------------------------------------------------------------------------

        /// <summary>
        /// Whether the ABCpdfRenderingContext should add hyperlink annotations.
        /// Default: true.
        /// </summary>
        public bool AddHyperlinks
        {
          get { return _AddHyperlinks; }
          set { _AddHyperlinks = value; }
        }

        /// <summary>
        /// Whether to embed the fonts used for text rather than refer to fonts
        /// installed on the machine.  Embedded fonts generate larger files.
        /// Default: true.
        /// </summary>
        public bool PreferEmbeddedFonts
        {
          get { return _PreferEmbeddedFonts; }
          set { _PreferEmbeddedFonts = value; }
        }

        /// <summary>
        /// Whether fonts installed just for the current user may be loaded.
        /// Default: true.
        /// </summary>
        public bool LoadPrivateFonts
        {
          get { return _LoadPrivateFonts; } 
          set { _LoadPrivateFonts = value; }
        }

//----------------------------------------------------------------------------
// Public methods
//----------------------------------------------------------------------------

        //------------------------------------------------
        //
        // Internal implementation details
        //
        //------------------------------------------------

        internal void WriteNamedDestinations()
        {
            foreach (KeyValuePair<string, int> ext in namedDestinations)
            {
                // Selecting the page by number is what makes doc.Page return that page's object
                // id, so this assignment has to come before the id is read.
                doc.PageNumber = ext.Value;
                int pageId = doc.Page;
                int rootId = doc.Root;
                // The key is written as a PDF name, so it is escaped byte by byte first; for
                // example "a b" becomes "/a#20b".
                string uri = "/" + EscapeName(ext.Key);
                doc.SetInfo(rootId, uri, ResourceStrings.GetString(-1833421107) + pageId + ResourceStrings.GetString(-1833421068));
            }
        }  

        #region IDisposable Members

        /// <summary>
        /// Call this to cleanup temporary PDF objects created by RenderContext.
        /// </summary>
        public void Dispose()
        {
            // Dispose can be called more than once; only the first call deletes temp font files
            // and restores the Doc, so a second call leaves the Doc's later state alone.
            if (!disposed)
            {
                foreach (KeyValuePair<Font, CachedFont> ef in embeddedFonts)
                {
                    if (ef.Value.fontFile != null)
                        ef.Value.fontFile.Dispose();
                }
                // The cache is cleared because its font handles refer to temp files that no longer
                // exist.
                embeddedFonts.Clear();
                RestoreDocState();
                disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Saves the current state of certain global doc properties. 
        /// This is called by the constructor.
        /// </summary>
        private void SaveDocState()
        {
            // The matrix captured here also serves as the base that UpdateTransform appends to, so
            // it has to hold the Doc's transform as it was before this context changed anything.
            oldTransform = doc.Transform.Matrix;
            oldFontName = doc.FontName;
            oldRectString = doc.Rect.String;
            oldMediaBoxString = doc.MediaBox.String;
            oldSmoothing = doc.FontSmoothing;
            oldCodePage = doc.GetInfoInt(0, "Font.CodePage");
            doc.FontName = "Helvetica";
            doc.Rect.String = "Left";
            doc.MediaBox.String = "Left";
            doc.FontSmoothing = false;
            // The code page is only changed and later restored when it was non-zero to begin with,
            // so a Doc that started at zero is never touched.
            if (oldCodePage != 0)
                doc.SetInfo(0, "Font.CodePage", ResourceStrings.GetString(-1833349869));
        }    

        /// <summary>
        /// Restores the state of certain global doc properties to
        /// that saved by SaveDocState. This is called by Dispose().
        /// </summary>
        private void RestoreDocState()
        {
            doc.Transform.Matrix = oldTransform;
            doc.FontName = oldFontName;
            doc.Rect.String = oldRectString;
            doc.MediaBox.String = oldMediaBoxString;
            doc.FontSmoothing = oldSmoothing;
            if (oldCodePage != 0)
                doc.SetInfo(0, "Font.CodePage", oldCodePage.ToString());
        }

        /// <summary>
        /// Sets the color of a solid brush for any subsequent drawing.
        /// </summary>
        /// <param name="brush">A System.Drawing.SolidBrush to use and/or set stroke/fill color in a PDF file.
        /// If it's not a SolidBrush then ignore it.</param>
        private void UpdateBrush(System.Drawing.Brush brush)
        {
            System.Drawing.SolidBrush b = brush as System.Drawing.SolidBrush;
            if (b == null)
                return;
            // Alpha is set separately from the colour; both assignments together give the full
            // ARGB value.
            doc.Color.Color = b.Color;
            doc.Color.Alpha = b.Color.A;
        }

        /// <summary>
        /// Sets the color for any subsequent drawing.
        /// </summary>
        /// <param name="c">The color to use for stroke/fill in a PDF file.</param>
        private void UpdateBrush(Color c)
        {
            doc.Color.Color = ColorConversion.ToGdiColor(c);
            doc.Color.Alpha = c.A;
        }

        /// <summary>
        /// Sets the color, width and dash pattern of a Pen for any subsequent drawing.
        /// </summary>
        /// <param name="pen">The Pen to use to set stroke color and width in a PDF file.
        /// </param>
        private void UpdatePen(Pen pen)
        {
            UpdateBrush(pen.Color);

            // Width is always applied, but a dash pattern is only set for dashed pens; callers
            // reset DashPattern afterwards so a dash does not carry over into later solid strokes.
            doc.LineWidth = pen.Width;

            if (pen.Dashed)
            {
                VectorPathWriter dash = new VectorPathWriter((StyleSheetBuilder)null);
                dash.SetDashPattern(pen.DashPattern, 0f);
                switch (pen.DashCap)
                {
                    // Any other DashCap value leaves the line cap unset in the dash string.
                    case DashCap.Flat: dash.SetLineCap(0); break;
                    case DashCap.Round: dash.SetLineCap(1); break;
                }
                doc.DashPattern = dash.Output().ToString();
            }
        }

        /// <summary>
        /// Applies any transforms that have been set. If a transform has been
        /// set, then we apply it in this method.
        /// </summary>
        private void UpdateTransform()
        {
            // When no transform has been set, the Doc's matrix is left unchanged, which is
            // normally the matrix captured at construction.
            if (lastTransform == null) return;

            double canvasHeight = doc.MediaBox.Height;
            System.Windows.Media.Matrix m = lastTransform.ToWpfMatrix();
            // Flips the y axis about the page height and then applies the saved base matrix. With
            // an identity base and a page height of 792, a point at y=0 ends up at y=792, so
            // coordinates measured from the top are placed correctly.
            m.Append(new System.Windows.Media.Matrix(oldTransform[0], oldTransform[1],
                        -oldTransform[2], -oldTransform[3],
                        canvasHeight * oldTransform[2] + oldTransform[4],
                        canvasHeight * oldTransform[3] + oldTransform[5]
                        ));
            doc.Transform.Matrix = new double[] { m.M11, m.M12, m.M21, m.M22, m.OffsetX, m.OffsetY };
        }

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="pen">The Pen to use for drawing the line.</param>
        /// <param name="p0">Start coordinates for the line.</param>
        /// <param name="p1">End coordinates for the line.</param>
        public void DrawLine(Pen pen, Point p0, Point p1)
        {
            try
            {
                // Point of the upper left corner of the drawing area
                p0 = PointFromFrame(p0);
                p1 = PointFromFrame(p1);

                // Set the color and thickness of the line
                UpdatePen(pen);

                UpdateTransform();

                // Draw the line
                doc.AddLine(p0.X, p0.Y, p1.X, p1.Y);
            }
            catch (Exception)
            { }
            finally
            {
                // Always cleared, even after a failure, so that a dashed pen never affects later
                // drawing calls.
                doc.DashPattern = string.Empty;
            }
        }

        /// <summary>
        /// Draw a rectangle.
        /// </summary>
        /// <param name="brush">The Brush to use for filling the rectangle. If null the rectangle is not filled.</param>
        /// <param name="pen">The Pen to use for outlining the rectangle. If null the rectangle is not outlined.</param>
        /// <param name="r">The rectangular area to draw. Upper left corner defined upper left corner of drawing area.</param>
        public void DrawRectangle(Brush brush, Pen pen, Rect r)
        {
            try
            {
                // Point of the upper left corner of the drawing area
                r = RectFromFrame(r);

                UpdateTransform();

                if (brush != null)
                {
                    UpdateBrush(brush.Color);
                    // The fill uses the full rectangle and is drawn before the outline, so the
                    // stroke paints on top of the fill.
                    doc.Rect.SetRect(r.X, r.Y, r.Width, r.Height);
                    doc.FillRect();
                }
                if (pen != null)
                {
                    UpdatePen(pen);
                    double lw = doc.LineWidth;
                    double h = lw / 2;
                    // The frame is inset by half the line width so that the stroke stays inside r.
                    // For example, r of 100x50 with a 4pt pen gives a frame of 96x46 offset by 2.
                    // A pen wider than r gives a negative size.
                    doc.Rect.SetRect(r.X + h, r.Y + h, r.Width - lw, r.Height - lw);
                    doc.FrameRect();
                }
            }
            catch (Exception)
            { }
            finally
            {
                doc.DashPattern = string.Empty;
            }
        }

        /// <summary>
        /// Draw an ellipse.
        /// </summary>
        /// <param name="brush">The Brush to use for filling the ellipse. If null the ellipse is not filled.</param>
        /// <param name="pen">The Pen to use for outlining the ellipse. If null the ellipse is not outlined.</param>
        /// <param name="r">The rectangle that defines the size and bounds of the
        /// ellipse. Upper left corner of ellipse defined by upper left corner of rectangle.</param>
        public void DrawEllipse(Brush brush, Pen pen, Rect r)
        {
            try
            {
                // Point of the lower left corner of the rectangle and the 
                // drawing area.
                r = RectFromFrame(r);

                // The rectangle is set once and used for both the filled oval and the outlined
                // oval.
                doc.Rect.SetRect(r.X, r.Y, r.Width, r.Height);

                UpdateTransform();

                if ( brush != null)
                {
                    UpdateBrush(brush.Color);
                    doc.AddOval(true);
                }
                if ( pen != null)
                {
                    UpdatePen(pen);
                    doc.AddOval(false);
                }
            }
            catch (Exception)
            { }
            finally
            {
                doc.DashPattern = string.Empty;
            }
        }

        /// <summary>
        /// Draw a path.
        /// </summary>
        /// <param name="brush">The Brush to use for filling the path.</param>
        /// <param name="pen">The Pen to use for outlining the path.</param>
        /// <param name="path">The GraphicsPath to draw.</param>
        public void DrawPath(Brush brush, Pen pen, GraphicsPath path)
        {
            try
            {
                // The path is rendered through a separate PDF writer on a page of the same size,
                // and only the resulting content stream is copied into the Doc's own page.
                SourceDocument writer = new SourceDocument(new MemoryStream());
                writer.SetProperties(new Dictionary<string, string>());
                GlueRenderingContext renderer = new GlueRenderingContext(writer);
                writer.WriteHeader();
                writer.BeginPage(new Size(doc.MediaBox.Width, doc.MediaBox.Height));
                renderer.DrawPath(brush, pen, path);
                string content = writer.GetCurrentPage().GetBitWriter().Output().ToString();
                // FrameRect is used only to obtain a new object id, and its Path is then replaced
                // with the rendered content.
                doc.SetInfo(doc.FrameRect(), "Path", content);
                // Each metadata entry the renderer produced becomes its own object and is linked
                // from the current page under its key.
                foreach (KeyValuePair<string, string> entry in writer.GetProperties())
                {
                    int id = doc.AddObject(ResourceStrings.GetString(-1833393739) + entry.Value + ResourceStrings.GetString(-1833393732));
                    doc.SetInfo(doc.Page, ResourceStrings.GetString(-1833420973) + entry.Key + ResourceStrings.GetString(-1833420943), id.ToString());
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Render a TextRun into the PDF drawing context.
        /// </summary>
        /// <param name="run">Text to render.</param>
        /// <param name="p">Position at which to render text.</param>
        public void DrawText(TextRun run, Point p)
        {
            // A run without a brush draws nothing and leaves the Doc state unchanged.
            if (run.Brush == null) return;

            // The matrix and the synthetic bold and oblique flags are saved because the code below
            // changes them; the finally block restores all three.
            double[] oldPathMatrix = doc.Transform.Matrix;
            bool oldBold = doc.Text.BoldSynthetic;
            bool oldOblique = doc.Text.ObliqueSynthetic;

            try
            {
                // The text area is widened to the whole page so that AddText is not clipped by
                // whatever rectangle an earlier call left behind.
                doc.Rect.Rectangle = doc.MediaBox.Rectangle;
                p = PointFromFrame(p);
                doc.Pos.X = p.X;
                doc.Pos.Y = p.Y;
                UpdateBrush(run.Brush.Color);
                string name = run.Font.Name;
                bool symbolFont = name == "Wingdings" || name == "Webdings" || name == "Symbol" || name == "ZapfDingbats";
                string text = run.Text;

                // Transform text and co-ordinates to encode Unicode chars which have been remapped
                // by ABCpdf into a (different) Windows codepage for use with standard fonts.
                if (symbolFont || !LoadEmbedded(run))
                    text = RemapUnicode(run, text);

                // Transform and render text
                doc.Transform.Magnify(run.CharScale, 1, p.X, p.Y);
                doc.Text.CharSpacing = run.CharSpacing;
                doc.Text.Size = run.Font.Size;
                // The cell ascent is scaled to units per 1000 em. For example, an ascent of 1854
                // in an em of 2048 gives about 905.
                double pointAscent = run.Font.ToDrawingFont().FontFamily.GetCellAscent(run.Font.ToDrawingFont().Style) * 1000 / run.Font.ToDrawingFont().FontFamily.GetEmHeight(run.Font.ToDrawingFont().Style);
                double unitsAscent = doc.GetInfoDouble(doc.FontID, ResourceStrings.GetString(-1833420995));
                // CharShift makes up for the difference between the System.Drawing ascent and the
                // ascent the PDF font reports, so that baselines match. Rise moves the text by the
                // PDF ascent at the current size.
                doc.Text.CharShift = (int)(pointAscent - unitsAscent);
                doc.Text.Rise = unitsAscent * doc.TextSize / 1000;

                UpdateTransform();
                doc.AddText(text);
            }
            catch (Exception)
            { }
            finally
            {
                doc.Transform.Matrix = oldPathMatrix;
                doc.Text.BoldSynthetic = oldBold;
                doc.Text.ObliqueSynthetic = oldOblique;
            }
        }

        /// <summary>
        /// Select an embedded TTF font for the text run.
        /// </summary>
        /// <param name="a">The text run object.</param>
        /// <returns>True if an embedded font carrying all characters was selected.</returns>
        bool LoadEmbedded(TextRun a)
        {
            CachedFont emf = null;
            // The cache is keyed by Font through FontComparer. Only successful loads are stored,
            // so a failed font is tried again on every run that uses it.
            if (!embeddedFonts.TryGetValue(a.Font, out emf))
            {
                emf = new CachedFont();
                //try to load embedded font files using a typeface.
                System.Windows.Media.FontFamily family = new System.Windows.Media.FontFamily(a.Font.Name);
                System.Windows.FontStyle style = a.Font.Italic ? 
                    System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
                System.Windows.FontWeight weight = a.Font.Bold ? 
                    System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
                System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface(family,style,weight,System.Windows.FontStretches.Normal);  
                
                emf.isBoldSimulated = typeface.IsBoldSimulated;
                emf.isObliqueSimulated = typeface.IsObliqueSimulated;

                System.Windows.Media.GlyphTypeface face = null;
                bool gotGlyph = typeface.TryGetGlyphTypeface(out face);
                // When WPF cannot resolve the typeface, the font file is loaded directly from its
                // path. In that case the simulation flags are worked out by comparing the
                // requested style with the face's own weight and style.
                if (!gotGlyph || face == null)
                {
                    //try to load a system font file directly from the cache
                    string path = documentSource.Buffer.GetFontFilePath(a.Font.ToDrawingFont());
                    try
                    {
                          if (File.Exists(path))
                        { 
                            face = new System.Windows.Media.GlyphTypeface(new Uri("file://" + path));
                            emf.isBoldSimulated = a.Font.Bold && (face.Weight < System.Windows.FontWeights.Bold);
                            emf.isObliqueSimulated = a.Font.Italic && (face.Style != System.Windows.FontStyles.Italic);
                        }
                    }
                    catch
                    {

                    }
                    gotGlyph = face != null;
                }
                
                if (!gotGlyph || face == null) 
                {
                    Assert.LogOnce("Can't get typeface from font file");
                    return false;
                }

                IDictionary<int,ushort> map = face.CharacterToGlyphMap;
      
                string charString = a.Text;
                // Fails as soon as one UTF-16 code unit is missing from the map. Surrogate pairs
                // are checked per half, so text outside the BMP always fails here.
                for(int j=0;j<charString.Length;j++)
                {
                    char ch = charString[j];
                    if (!map.ContainsKey((int)ch)) 
                    {
                        // required glyph not present try another...
                        return false;
                    }
                }
                
                Stream fontStream = face.GetFontStream();
    
                //check the font format is a TrueType
                byte[] fontpeek = StreamUtil.PeekBytes(fontStream, 4);
                Array.Reverse(fontpeek);
                int test32bit = BitConverter.ToInt32(fontpeek, 0);
                if(test32bit != 0x00010000 && test32bit != 0x4F54544F/* "OTTO" */) 
                {
                    Assert.LogOnce("Font format was not in a supported format");
                    return false;
                }
            
                // The font data is written to a temp file because AddFont takes a file path. The
                // file must live until Dispose, which deletes it.
                TempFile.CleanupOldFiles();

                emf.fontFile = new TempFile(ResourceStrings.GetString(-1833385575));
                emf.tempFilePath = emf.fontFile.Path();
                StreamUtil.SaveToFile(fontStream, emf.tempFilePath);
                
                if (objectSoup != null)
                    objectSoup.SetOption(emf.fontFile.Uri(), true);

                // Identity-H encoding with the font embedded allows any Unicode character in the
                // run to be drawn. A handle of 0 means the font was not added.
                emf.fontHandle = doc.AddFont(emf.tempFilePath, "Identity-H", false, true, false);
                if (emf.fontHandle == 0)
                {
                    Assert.LogOnce("Embedding of the font didn't work");
                    return false;
                }
                embeddedFonts[a.Font] = emf;
            }
            // These assignments run both for cached fonts and for fonts loaded just now, so the
            // Doc always reflects this run's font.
            doc.FontID = emf.fontHandle;
            doc.Text.BoldSynthetic = emf.isBoldSimulated;
            doc.Text.ObliqueSynthetic = emf.isObliqueSimulated;
            return true;
        }

        /// <summary>
        /// Chooses a font able to render the text run and selects it in the Doc.
        /// Characters in the Symbol range (0xF000) are mapped back to single-byte
        /// codes when a symbol font is used.
        /// </summary>
        /// <param name="a">The text run object.</param>
        /// <param name="b">The string of text.</param>
        /// <returns>The text as a string ready for rendering.</returns>
        string RemapUnicode(TextRun a, string b)
        {
            ReflectionBridge locator = ReflectionBridge.GetInstance(doc.GetTargetType());
           
            // A weight of 700 asks for bold and 400 for regular. If a bold or italic variant
            // cannot be found, the regular face is tried next.
            PropertyReader font = locator.Resolve(a.Font.Name, a.Font.Bold ? 700 : 400, a.Font.Italic);
            
            if (font == null)
            {
                if (a.Font.Bold || a.Font.Italic)
                {
                    font = locator.Resolve(a.Font.Name, 400, false);
                }
            }
            
            //find the first character outside the single-byte range
            int at = 0; 
            // After this loop, at is the index of the first character above 0xFF, or b.Length when
            // the text fits in a single byte.
            for (; at < b.Length; at++)
            {
                if (b[at] > 0xFF) break;
            }

            // Any character beyond the single-byte range forces an embedded font, even when
            // embedding is not preferred.
            bool ensureFontEmbed = PreferEmbeddedFonts || (at < b.Length);

            //Detect and reverse symbol glyph encoding (0xF000 - after coversion)
            string symbolString = null;

            if (at < b.Length && font != null)
            {
                if (font.GetText() == "Wingdings" || font.GetText() == "Webdings" || font.GetText() == "Symbol" || font.GetText() == "ZapfDingbats")
                {
                    symbolString = SymbolString(b, at);
                    b = symbolString;
                }
            }

            // Fallback order: the resolved font, then fonts already found to work for this font
            // name, then a fixed list, then every name the locator returns. A font that succeeds
            // is recorded for later runs.
            if (ensureFontEmbed)
            {
                if (!TestCharacterSet(font, b))
                {
                    // The text is put back to the unmapped original before the fallback fonts are
                    // tested.
                    b = a.Text;
                    font = null;
                }

                // If we don't have a font, try using one we know works for the characters
                if (font == null)
                {
                    // Keep record of which fonts have which characters
                    Dictionary<string, bool> coverage;
                    if (!loadedFonts.TryGetValue(a.Font.Name, out coverage))
                    {
                        coverage = new Dictionary<string,bool>();
                        loadedFonts[a.Font.Name] = coverage;
                    }
                    // Try any font we've used before for missing characters 
                    Dictionary<string, bool>.KeyCollection names = coverage.Keys;
                    if (names.Count > 0)
                    {
                        string[] namesArray = new string[names.Count];
                        names.CopyTo(namesArray, 0);
                        if (font == null)
                            font = EnsureCharacterSet(namesArray, b, a.Font.Bold, a.Font.Italic, locator);
                        if (font == null)
                            font = EnsureCharacterSet(namesArray, b, false, false, locator);
                    }
                }

                // Attempt to ensure that we have a font available that carries the characters
                if (font == null)   
                {
                    // Japenese - Korean - Chinese - Wide range
                    string[] fixedWidth = new string[] {
                         "MS Mincho",
                         "Webdings",
                         "SimSun",
                         "MingLiU",
                         "Gulim",
                         "Batang",
                         "Sylfaen",
                         "David",
                         "Tahoma" };

                    if (font == null)   // Specified name, bold, italic
                        font = EnsureCharacterSet(fixedWidth, b, a.Font.Bold, a.Font.Italic, locator);
                    if (font == null)  // Specified name
                        font = EnsureCharacterSet(fixedWidth, b, false, false, locator);
                    string[] names = null;
                    if (font == null)   // Fixed width variable name
                    {
                        if (monospaceFontNames == null)
                            monospaceFontNames = locator.GetNames();
                        names = monospaceFontNames;
                    }
                    if (font == null)  // Fixed width variable name
                        font = EnsureCharacterSet2(names, b, false, false, locator);
                    if (font != null)
                        loadedFonts[a.Font.Name][font.GetText()] = true;
                }
            }

            // Make sure Doc has suggested bold and italic level
            doc.Text.BoldSynthetic = a.Font.Bold && (font == null || font.GetInt() < 500);
            doc.Text.ObliqueSynthetic = a.Font.Italic && (font == null || !font.GetBool());

            // Choose the font we are going to use to render.
            string name = font != null ? font.GetText() : a.Font.Name;

            // Wingdings is drawn from single-byte codes, so any characters in the 0xF000 range are
            // shifted down before its font is added.
            if (name == "Wingdings")
            {
                // Decode symbol text codes
                if (at < b.Length)
                {
                    if (symbolString == null)
                        symbolString = SymbolString(b, at);
                    b = symbolString;
                }

                // Use the standard font
                doc.FontID = doc.AddFont(name);
            }
            else if (ensureFontEmbed)
            {
                // Use an embedded TTF
                doc.FontID = doc.AddFont(name, "Identity-H", false, true, false);
            }
            else
            {
                // Use a font already installed
                doc.FontID = doc.AddFont(name);
            }

            return b;
        }

        public void DrawImage(Bitmap bmp, Rect bounds)
        {
            try
            {
                bounds = RectFromFrame(bounds);

                doc.Rect.SetRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);

                // Try to draw image directly
                if (!bmp.Modified)
                {
                    string ext = bmp.Uri != null ? Path.GetExtension(bmp.Uri.OriginalString) : string.Empty;
                    if (ext.Equals(".jpg", StringComparison.InvariantCultureIgnoreCase)
                        || ext.Equals(".jpeg", StringComparison.InvariantCultureIgnoreCase)
                        || ext.Equals(".jpe", StringComparison.InvariantCultureIgnoreCase)
                        )
                    {
                        byte[] data = new byte[bmp.Stream.Length];
                        bmp.Stream.Position = 0;
                        int read = bmp.Stream.Read(data, 0, data.Length);
                        // Keeps reading until the buffer is full or a read returns 0, because a
                        // single Stream.Read may return fewer bytes than requested.
                        for (int br = read; read < data.Length && br > 0; br = bmp.Stream.Read(data, read, data.Length - read), read += br);
                        // The data is only passed through when it starts with the JPEG SOI marker
                        // FF D8. If AddImageData returns 0 or less, the decoded bitmap is drawn
                        // instead.
                        if (read > 2 && data[0] == 0xFF && data[1] == 0xD8)
                        {
                            UpdateTransform();
                            if (doc.AddImageData(data) > 0)
                                return;
                        }
                    }
                }
                // If otherwise fails, draw in memory image
                UpdateTransform();
                doc.AddImageObject(bmp.DrawingBitmap, true);
            }
            catch (Exception)
            { }
        }

        public void PushClip(Rect r)
        {
            // Point of the lower left corner of the rectangle and the 
            // drawing area.
            r = RectFromFrame(r);
            // Uses the same half-line-width inset as DrawRectangle, based on whatever line width
            // was last set.
            double h = doc.LineWidth / 2;
            doc.Rect.SetRect(r.X + h, r.Y + h, r.Width - h * 2, r.Height - h * 2);
            UpdateTransform();

            int nest = doc.FrameRect();
            string path = doc.GetInfo(nest, "Path");
            // The clip path is built from the frame's path: move-to lines are collected, and at
            // the first line ending in " n" the clip is closed with "q W n" and stored. If there
            // is no such line, no clip is set.
            StringBuilder clip = new StringBuilder("Clip.QRq");
            // Clipping operator inserted before painting operator
            char[] lineBreaks = new char[] { '\r', '\n' };
            for (int at = 0; at < path.Length; )
            {
                int oneAt = path.IndexOfAny(lineBreaks, at);
                if (oneAt < 0)
                    oneAt = path.Length;

                string one = oneAt > at ? path.Substring(at, oneAt - at).Trim() : null;
                if (one != null)
                {
                    if (one.EndsWith(" n"))
                    {
                        if (clip == null)
                        {
                            doc.SetInfo(nest, "Clip.Path", "Clip.QRq" + one + " q W n");
                            return;
                        }
                        clip.Append(one).Append(" q W n");
                        doc.SetInfo(nest, "Clip.Path", clip.ToString());
                        return;
                    }
                    else if (one.EndsWith(" m"))
                    {
                        if (clip == null)
                            clip = new StringBuilder("Clip.QRq");
                        clip.Append(one).Append("\r\n");
                    }
                }
                at = oneAt + 1;
            }
        }

        public void PopClip()
        {
            // Writes a restore operator, which should pair with the "q" written by the most recent
            // PushClip.
            doc.SetInfo(doc.FrameRect(), "Path", "Clip.Q");
        }

        public void FrameStart(WebAlvetor.WordGlue4.Layout.Frame frame)
        {

        }

        public void FrameEnd(WebAlvetor.WordGlue4.Layout.Frame frame)
        {

        }

        // Whether the font has a glyph for every character of the text
        static bool TestCharacterSet(PropertyReader f, string s)
        {
            if (f == null)
                return false;
            int[] cmap = f.GetArray();
            foreach (char ch in s)
            {
                // A character beyond the end of the cmap, or one whose cmap entry is negative,
                // counts as missing.
                if (ch >= cmap.Length || cmap[ch] < 0)
                    return false;
            }
            return true;
        }

        // Return the first named font that can represent a given string of text
        static PropertyReader EnsureCharacterSet(string[] fonts, string text, bool bold, bool italic, ReflectionBridge locator)
        {
            foreach (string fixedWidth in fonts)
            {
                PropertyReader newFont = locator.Resolve(fixedWidth, bold ? 700 : 400, italic);
                if (TestCharacterSet(newFont, text))
                    return newFont;
            }
            return null;
        }

        // Return the first named font that can represent a given string of text
        static PropertyReader EnsureCharacterSet2(string[] fonts, string text, bool bold, bool italic, ReflectionBridge locator)
        {
            foreach (string fixedWidth in fonts)
            {
                // This matches EnsureCharacterSet except that it resolves through
                // ResolveSecondary.
                PropertyReader newFont = locator.ResolveAlternate(fixedWidth, bold ? 700 : 400, italic);
                if (TestCharacterSet(newFont, text))
                    return newFont;
            }
            return null;
        }

        // Map symbol range characters (0xF000 - 0xF0FF) to single-byte codes
        static string SymbolString(string text, int at)
        {
            StringBuilder symbol = null;
            for (int i = at; i < text.Length; i++)
            {
                char ch = text[i];
                // Only characters from at onwards are shifted, so 0xF04A becomes 0x4A. The
                // original string is returned unchanged when nothing falls in the range.
                if (ch >= 0xF000 && ch < 0xF100)
                {
                    if (symbol == null)
                        symbol = new StringBuilder(text);
                    symbol[i] = (char)(ch - 0xF000);
                }
            }

            if (symbol != null)
                return symbol.ToString();

            return text;
        }

        private Point PointFromFrame(Point a)
        {
            // Converts a top-down y coordinate to PDF's bottom-up y. For example, on a page of
            // height 792, y=100 becomes 692.
            return new Point(a.X, doc.MediaBox.Height - a.Y);
        }
        private Rect RectFromFrame(Rect a)
        {
            // The bottom edge is used. For example, with height 792, y=100 and h=50, the result
            // has y=642.
            return new Rect(a.X, doc.MediaBox.Height - a.Y - a.Height, a.Width, a.Height);
        }
        static string ToConvert(double a)
        {
            return String.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", a);
        }
        string EscapeName(string a)
        {
            StringBuilder b = new StringBuilder();
            foreach (byte f in Encoding.UTF8.GetBytes(a))
            {
                // Printable ASCII is kept as is. All other bytes, including the space and
                // multi-byte UTF-8 sequences, become #XX. Delimiter characters in that range are
                // not escaped.
                if (f >= 33 && f <= 126)
                    b.Append((char)f);
                else
                    b.Append("#" + f.ToString("X2"));
            }
            return b.ToString();
        }
    }
}
