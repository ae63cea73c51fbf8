/*
 * Shows one page of a laid-out document in a borderless, transparent window and acts as a viewer
 * for inspecting its layout engine. A document is loaded from a temporary copy, using options and
 * style overrides taken from the Controller, and its parse, reflow and style timings are written
 * back to the Controller. Keys and mouse actions change page, zoom, move the window, step the
 * reflow stop point forward or back, and switch between sibling files of the same directory. Each
 * of these steps reloads the document from scratch. OnRender draws the page through WPF or GDI+ at
 * the current scale, overlays the reflow cursor chain, markers and a HUD, and keeps a GDI+ bitmap
 * for sampling the colour under the mouse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Forms = System.Windows.Forms;
using System.IO;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Layout;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using Brush = System.Windows.Media.Brush;
using Pen = System.Windows.Media.Pen;

namespace Inspector
{
    public class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Laid-out document currently shown. It is null before the first load and after a failed
        /// one, and OnRender then draws nothing.
        /// </summary>
        public Doc Doc { get; private set; }
        /// <summary>
        /// Proxies the options' reflow stop step. ReloadDocument hands the document the
        /// Controller's options object, so a value set here survives reloads. Without a document it
        /// reads null and writes are dropped.
        /// </summary>
        public int? ReflowStopPoint { get { return Doc == null ? (int?)null : Doc.Options.ReflowStopAt; } set { if (Doc != null) Doc.Options.ReflowStopAt = value; } }
        /// <summary>
        /// Reflow step count of the last load that ran without a stop point. Later stop points are
        /// clamped to it, and opening or switching files resets it to zero.
        /// </summary>
        public int DocReflowCount { get; set; }
        public Controller Controller { get; set; }

        /// <summary>
        /// Converts points to WPF units: 72 pt becomes 96 units, so a 612 pt wide page is 816 units
        /// at scale 1.
        /// </summary>
        public const double kPtToWpf = 96d / 72d;
        public const double kWpfToPt = 72d / 96d;
        /// <summary>
        /// Zoom factor that OnRender applies on top of the point conversion. Each double click
        /// multiplies it by 1.2 or divides it by 1.2.
        /// </summary>
        public double Scale { get; set; } = 1d;
        /// <summary>
        /// Text listing the reflow cursors. It is rebuilt on every render and stays empty when no
        /// overlay was drawn.
        /// </summary>
        public string CursorInfo { get; set; } = "";
        /// <summary>
        /// Reads the selected entry of the sibling file list. Setting it rebuilds the list from the
        /// value's directory, which can open a file dialog, and the setter ignores whether a file
        /// was chosen.
        /// </summary>
        public string CurrentPath { get { return _fileNames == null ? null : _fileNames[_fileNameIndex]; } set { RefreshFileNames(value, ref _fileNames, ref _fileNameIndex); } }
        public bool Rendering { get; set; }

        /// <summary>
        /// Points in window coordinates, added with Return at the mouse position and drawn unscaled
        /// by RenderHud.
        /// </summary>
        private readonly List<Point> _markers = new List<Point>();
        /// <summary>
        /// Sorted document paths from one directory and the index of the shown one. The index wraps
        /// in both directions.
        /// </summary>
        private string[] _fileNames; private int _fileNameIndex;
        /// <summary>
        /// Page the reflow stopped on, taken from the document status. The cursor overlay appears
        /// only while this page is shown.
        /// </summary>
        private int _activePage = 1;
        /// <summary>
        /// Requested page, stored raw; the Page getter clamps it to the current page count.
        /// </summary>
        private int _page = 1;
        private bool _translucent;
        private Point _mousePosition;
        private bool _useWpfNotGdi = true;
        private WordController _wordController;
        /// <summary>
        /// GDI+ rendering of the current page at window size. It is replaced after each render and
        /// read by OnMouseMove for the colour under the pointer.
        /// </summary>
        private System.Drawing.Bitmap _bm;
        /// <summary>
        /// One-shot flag set by F8: the next reload passes the stop point to
        /// Options.BreakAtTimeFrame and then clears the flag.
        /// </summary>
        private bool _breakOnReflow;
        /// <summary>
        /// Holds at most the two latest click messages, each prefixed with a running number.
        /// </summary>
        private List<string> _clickLogs = new List<string>(2);
        private const double kGuiFontSize = 16d;
        private static Typeface sGuiTypeface = new Typeface("Segoe UI");
        private static Brush sGuiFontBrush = Brushes.Brown;
        /// <summary>
        /// Temporary copy that Doc reads from. It is replaced on every reload and deleted in
        /// Dispose.
        /// </summary>
        private ShadowFile _shadow;
        private int _clickCount;

        /// <summary>
        /// Writes each page from start to last to its own file, inserting the page number before
        /// the extension: out.png page 3 becomes out-3.png in the same directory.
        /// </summary>
        private void SavePages(string fn, int start, int last)
        {
            for (int p = start; p <= last; p++)
            {
                var dir = Path.GetDirectoryName(fn);
                var name = Path.GetFileNameWithoutExtension(fn);
                var ext = Path.GetExtension(fn);
                var path = Path.Combine(dir, string.Format("{0}-{1}{2}", name, p, ext));
                this.Doc.SaveAs(path, p);
            }
        }

        /// <summary>
        /// Exports only the current page as SVG at its page size and unit scale, with frame IDs
        /// attached and images referenced by href to their originals.
        /// </summary>
        private void SaveSvg(string path)
        {
            var page = this.Page;
            var src = new SvgRenderingContext(this.Doc.GetPageSize(page), SvgRenderingContext.ImageHandling.HrefToOriginal, 1d);
            src.AddFrameIDs = true;
            this.Doc.Render(src, page);
            src.Save(path);
        }

        /// <summary>
        /// Replaces the chosen extension with .abc.pdf (x.abcpdf becomes x.abc.pdf). It then
        /// renders a new document loaded from a fresh temporary copy of the current file,
        /// independent of the document on screen.
        /// </summary>
        private void SaveABCpdf(string fn)
        {
            fn = fn.Substring(0, fn.Length-Path.GetExtension(fn).Length)+".abc.pdf";
            using (var sf = new ShadowFile(this.CurrentPath))
            using (var d = new Doc())
            {
                d.SetFile(sf.FileName);
                var pages = d.PageCount;
                using (var g = new WebAlvetor.ABCpdf9.Doc())
                using (d.Render(g))
                    g.Save(fn);
            }
        }

        private void SaveDocx(string fn)
        {
            var ext = Path.GetExtension(this.CurrentPath);
            // Word Open XML input is copied byte for byte; other formats are converted. An
            // existing target is overwritten.
            if (string.Compare(ext, ".docx", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(ext, ".dotx", StringComparison.OrdinalIgnoreCase) == 0)
            {
                File.Copy(this.CurrentPath, fn, true);
            }
            else
            {
                // Other input is read from a temporary copy and written in the target format
                // through SaveAs.
                using (var sf = new ShadowFile(this.CurrentPath))
                using (var d = new Doc(sf.FileName))
                    d.SaveAs(fn);
            }
        }

        /// <summary>
        /// Chooses the exporter from the target's extension, ignoring case. A .png target writes
        /// one file per page, and any extension not listed throws NotSupportedException.
        /// </summary>
        public void Save(string fn)
        {
            switch (Path.GetExtension(fn).ToLowerInvariant())
            {
                case ".xps": this.Doc.SaveAs(fn); break;
                case ".png": this.SavePages(fn, 1, this.PageCount); break;
                case ".svg": this.SaveSvg(fn); break;
                case ".pdf": this.Doc.SaveAs(fn); break;
                case ".abcpdf": this.SaveABCpdf(fn); break;
                case ".docx":
                case ".dotx":
                    this.SaveDocx(fn);
                    break;
                default: throw new NotSupportedException("Unsupported output format");
            }
        }

        /// <summary>
        /// Reloads without jumping to the active page and shows load failures in a message box
        /// instead of throwing.
        /// </summary>
        public void ReloadDocument()
        {
            try { this.ReloadDocument(false); }
            catch (Exception e) { System.Windows.MessageBox.Show(Exceptions.GetMessage("Could not load document.", " ", e)); }
        }

        /// <summary>
        /// Rebuilds the document from scratch. It disposes the previous document and temporary
        /// copy, loads a new copy with the Controller's options, resets tracking and logs, applies
        /// style overrides, then reports timings and counts to the Controller. On failure Doc is
        /// left null and the exception is rethrown; the wait cursor is restored in every case.
        /// </summary>
        public void ReloadDocument(bool gotoActiveFrame)
        {
            try
            {
                Forms.Cursor.Current = Forms.Cursors.WaitCursor;
                // Releases the old document and deletes its temporary copy before a new copy is
                // made.
                this.Dispose();
                _shadow = new ShadowFile(this.CurrentPath);
                Doc = new Doc();
                // The options object is shared with the Controller, so settings such as the stop
                // point carry from one reload to the next.
                Doc.Options = this.Controller.Options;
                Doc.SetFile(_shadow.FileName);
                Frame.TrackAll(true);
                CascadingStyleStore.TrackAll(true);
                // Fresh log instances on each load keep messages from an earlier document out of
                // this one's logs.
                Logs.Layout = new WebAlvetor.WordGlue4.Utilities.Log();
                Logs.Warning = new WebAlvetor.WordGlue4.Utilities.Log();
                Logs.Reflow = new WebAlvetor.WordGlue4.Utilities.Log();
                Logs.PDF = new WebAlvetor.WordGlue4.Utilities.Log();
                CascadingStyleStore.StartTimers();
                var df = Doc.DocumentFrame;

                // apply overrides
                var overrides = Controller.Overrides;
                // Each override maps a style-store key to entry values. An assignment that throws
                // is skipped, so the remaining entries are still applied.
                if (overrides != null)
                {
                    foreach (var entry in overrides)
                    {
                        var css = CascadingStyleStore.All[entry.Key];
                        foreach (var union in entry.Value)
                        {
                            try { css.Entries[union.Key] = union.Value; }
                            catch { }
                        }
                    }
                }
                // Breaks only on an F8 reload with a stop point set; otherwise the value is -1.
                // Clearing the flag makes later reloads run without breaking.
                Options.BreakAtTimeFrame = _breakOnReflow && this.ReflowStopPoint.HasValue ? this.ReflowStopPoint.Value : -1;
                _breakOnReflow = false;

                var pages = Doc.PageCount;
                // With a stop point, the point is capped at the step count of the last full run: a
                // stop at 500 after a 320-step run becomes 320. Without one, this run's total is
                // recorded as that cap.
                if (Doc.Options.ReflowStopAt.HasValue)
                    Doc.Options.ReflowStopAt = Math.Min(Doc.Options.ReflowStopAt.Value, this.DocReflowCount);
                else
                    this.DocReflowCount = Doc.Status.ReflowCount;
                Controller.WriteLine(CurrentPath);
                Controller.WriteLine(string.Format("Parsing completed in {0} ms", (int)Doc.Status.Timers[Activity.Parsing].ElapsedMilliseconds));
                Controller.WriteLine(string.Format("Reflow completed in {0} ms", (int)Doc.Status.Timers[Activity.Reflow].ElapsedMilliseconds));
                Controller.WriteLine(string.Format("Took {0} reflow steps", this.DocReflowCount));
                Controller.WriteLine(string.Format("Frame Count {0}", Doc.Status.FrameCount));

                Controller.WriteLine();
                Controller.WriteLine("Reflow count by frame type:");
                // Frame types are listed in ascending order of reflow count, so the busiest types
                // appear last.
                var list = new List<KeyValuePair<Type, int>>(Doc.Status.ReflowCounts);
                list.Sort(delegate (KeyValuePair<Type, int> pair1, KeyValuePair<Type, int> pair2) { return pair1.Value.CompareTo(pair2.Value); });
                foreach (var pair in list)
                {
                    Controller.WriteLine(string.Format("{0}: {1}", pair.Key.Name, pair.Value));
                }

                Controller.WriteLine();
                // Stops the style timers against the reflow time. The CSS section is printed only
                // when the returned report has visible text.
                var msix = CascadingStyleStore.StopTimers("%Reflow", Doc.Status.Timers[Activity.Reflow].Elapsed);
                if (!string.IsNullOrWhiteSpace(msix))
                {
                    Controller.WriteLine("CSS Timings:");
                    Controller.WriteLine(msix);
                }
                // A running WordController is reopened on the current file.
                if (_wordController != null)
                    _wordController.Open(CurrentPath);

                Controller.SetLoadState(CurrentPath, gotoActiveFrame);

                this.Title = Path.GetFileName(CurrentPath);
                // The page where reflow stopped becomes the active page; only a stepping reload
                // jumps to it.
                _activePage = Doc.Status.CurrentPage;
                if (gotoActiveFrame)
                    this.Page = _activePage;

                this.InvalidateVisual();
            }
            catch
            {
                Doc = null;
                throw;
            }
            finally
            {
                Forms.Cursor.Current = Forms.Cursors.Default;
            }
        }


        /// <summary>
        /// Moves to the previous sibling file, wrapping from the first to the last. The step count,
        /// stop point and overrides are cleared first, so the new file loads fully.
        /// </summary>
        private void PreviousDocument()
        {
            DocReflowCount = 0;
            ReflowStopPoint = null;
            Controller.Overrides = null;
            _fileNameIndex--;
            if (_fileNameIndex < 0) _fileNameIndex = _fileNames.Length - 1;
            this.ReloadDocument();
        }

        /// <summary>
        /// Moves to the next sibling file, wrapping from the last to the first, after the same
        /// reset as PreviousDocument.
        /// </summary>
        private void NextDocument()
        {
            DocReflowCount = 0;
            ReflowStopPoint = null;
            Controller.Overrides = null;
            _fileNameIndex++;
            if (_fileNameIndex > _fileNames.Length - 1) _fileNameIndex = 0;
            this.ReloadDocument();
        }

        /// <summary>
        /// Opens the given path, or prompts for one when it is null. The window is shown only when
        /// a file list could be built, and state is reset first as with navigation.
        /// </summary>
        public void OpenDocument(string fileOrDirectory)
        {
            DocReflowCount = 0;
            ReflowStopPoint = null;
            Controller.Overrides = null;
            if (RefreshFileNames(fileOrDirectory, ref _fileNames, ref _fileNameIndex))
            {
                ReloadDocument();
                this.Show();
            }
        }

        /// <summary>
        /// Builds a sorted list of .doc, .docx, .dot and .dotx files in the path's directory and
        /// selects the one with the path's file name, defaulting to index 0. When the directory is
        /// missing or holds no matching files, a file dialog repeats until a usable directory is
        /// chosen. Cancelling returns false and leaves both ref arguments unchanged.
        /// </summary>
        private static bool RefreshFileNames(string fileOrDir, ref string[] fileNames, ref int fileNameIndex)
        {
            List<string> list = null;
            var dir = fileOrDir != null ? Path.GetDirectoryName(fileOrDir) : null;
            var fn = fileOrDir != null ? Path.GetFileName(fileOrDir) : null;
            while (list == null || list.Count == 0)
            {
                if (dir == null || !Directory.Exists(dir))
                {
                    using (var od = new Forms.OpenFileDialog())
                    {
                        od.Filter = "Word Documents|*.doc;*.docx|Word Templates|*.dot;*.dotx";
                        if (od.ShowDialog() != Forms.DialogResult.OK ||
                            string.IsNullOrEmpty(od.FileName)
                            || !File.Exists(od.FileName))
                            return false;
                        fn = Path.GetFileName(od.FileName);
                        dir = Path.GetDirectoryName(od.FileName);
                    }
                }

                var pathSet = new HashSet<string>();
                // The pattern *.doc also returns .docx files, because a three-letter extension
                // pattern matches longer extensions, so the set removes duplicates. Paths
                // containing a tilde are skipped.
                foreach (var pattern in new[] { "*.doc", "*.docx", "*.dot", "*.dotx" })
                    foreach (var path in Directory.GetFiles(dir, pattern))
                        if (!path.Contains("~"))
                            pathSet.Add(path);
                list = new List<string>(pathSet);
                // Clearing dir forces the dialog on the next pass if this directory produced no
                // files.
                dir = null;
            }
            list.Sort();
            fileNames = list.ToArray();
            fileNameIndex = 0;
            for(int i = 0; i < list.Count; i++)
            {
                // Matching is by file name only and ignores case.
                if (string.Compare(Path.GetFileName(list[i]), fn, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    fileNameIndex = i;
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Offers the current path with its extension replaced by .xps as the default name, then
        /// saves through Save, which picks the format from the chosen extension.
        /// </summary>
        public void SaveDocument()
        {
            using (var ofd = new Forms.SaveFileDialog())
            {
                ofd.Filter = "XPS (*.xps)|*.xps|PDF (*.pdf)|*.pdf|ABCpdf (*.abcpdf)|*.abcpdf|SVG (*.svg)|*.svg|PNG (*.png)|*.png|DOCX (*.docx)|*.docx";
                ofd.DefaultExt = "xps";
                var oldExt = Path.GetExtension(this.CurrentPath);
                ofd.FileName = this.CurrentPath.Substring(0, this.CurrentPath.Length - (oldExt == null ? 0 : oldExt.Length)) + "." + ofd.DefaultExt;
                ofd.AddExtension = true;
                if (ofd.ShowDialog() == Forms.DialogResult.OK)
                {
                    this.Save(ofd.FileName);
                }
            }
        }

        /// <summary>
        /// Moves the reflow stop point by dt, counting from 0 when unset and clamping at 0, then
        /// reloads and jumps to the active page: from unset, F6 gives -1, which is clamped to 0.
        /// </summary>
        void Step(int dt)
        {
            this.ReflowStopPoint = (this.ReflowStopPoint ?? 0) + dt;
            if (this.ReflowStopPoint < 0) this.ReflowStopPoint = 0;
            this.ReloadDocument(true);
        }

        static int MaxAbs(int x, int cap)
        {
            var c = Math.Abs(x) > Math.Abs(cap) ? Math.Abs(x) : Math.Abs(cap);
            return x < 0 ? -c : c;
        }

        /// <summary>
        /// Wheel up goes to the previous page and wheel down to the next; Page wraps at either end.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            this.Page += e.Delta > 0 ? -1 : 1;
        }

        private static bool IsShiftDown(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift);
        }
        private static bool IsCtrlDown(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _mousePosition = e.GetPosition(this);
            // The window has no border, so dragging with the left button moves it.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
            else if (e.RightButton == MouseButtonState.Pressed)
                this.InvalidateVisual();

            System.Drawing.Color color;
            // The colour comes from the last GDI+ bitmap, with coordinates capped at its last
            // column and row. Without a bitmap it is the empty colour.
            if (_bm == null)
                color = new System.Drawing.Color();
            else color =
                _bm.GetPixel(Math.Min(Convert.ToInt32(_mousePosition.X), _bm.Width - 1), Math.Min(Convert.ToInt32(_mousePosition.Y), _bm.Height - 1));
            // Converts window units to page points and undoes the zoom: at scale 2, x = 192 gives
            // 192 × 0.75 / 2 = 72 pt.
            double x = (this._mousePosition.X * kWpfToPt) / this.Scale;
            double y = (this._mousePosition.Y * kWpfToPt) / this.Scale;
            this.Controller.SetHoverState(x, y, color);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            this.InvalidateVisual();
        }

        /// <summary>
        /// A double click zooms in by 1.2 and Shift zooms out by the same factor, then the window
        /// redraws at the new size.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            var shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            this.Scale *= shift ? 1.0 / 1.2 : 1.2;
            base.OnMouseDoubleClick(e);
            this.InvalidateVisual();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            OnKeyDown(e.Key, IsShiftDown(e), IsCtrlDown(e));
        }

        /// <summary>
        /// Handles a key here or forwards it to the Controller. Returns true when the key was
        /// handled here, with every Ctrl shortcut returning at once, and false when the key was
        /// unknown or forwarded. Ctrl with any other key falls through to the plain-key cases.
        /// </summary>
        public bool OnKeyDown(Key k, bool isShiftDown, bool isCtrlDown)
        {
            var broadcast = false;
            if (isCtrlDown)
                switch (k)
                {
                    case Key.O: OpenDocument(null); return true;
                    case Key.S: SaveDocument(); return true;
                    case Key.F: this.Controller.ShowFind(); return true;
                    case Key.F1: Controller.ShowHelp(); return true;
                }

            switch (k)
            {
                case Key.Oem3:
                    // Switches OnRender between drawing through WPF and drawing into a GDI+
                    // bitmap.
                    this._useWpfNotGdi = !this._useWpfNotGdi;
                    this.InvalidateVisual();
                    break;

                case Key.W:
                    // Opens the file with the shell's associated program; the returned process
                    // handle is disposed at once.
                    using (var x = System.Diagnostics.Process.Start(CurrentPath)) { }
                    break;
                case Key.X:
                    // Toggles the WordController: it is disposed if present, otherwise one is
                    // created and opened on the current file.
                    if (_wordController != null)
                        _wordController = DisposeAndNullify(_wordController);
                    else
                    {
                        _wordController = new WordController();
                        _wordController.Open(CurrentPath);
                    }
                    break;

                // With Shift the arrows nudge the window by one unit; without Shift they go to the
                // Controller.
                case Key.Up:
                    if (isShiftDown) Top -= 1; else broadcast = true; break;
                case Key.Down:
                    if (isShiftDown) Top += 1; else broadcast = true; break;
                case Key.Left:
                    if (isShiftDown) Left -= 1; else broadcast = true; break;
                case Key.Right:
                    if (isShiftDown) Left += 1; else broadcast = true; break;

                case Key.Space:
                    _translucent = !_translucent;
                    // Lowers the page background opacity to 0.4 so that, with the transparent
                    // window, what lies behind can show through.
                    this.Controller.Options.PageBackgroundOpacity = _translucent ? 0.4 : 1.0;
                    this.InvalidateVisual();
                    break;

                case Key.L: NextDocument(); break;
                case Key.H: PreviousDocument(); break;

                case Key.J:
                case Key.Next:
                    this.Page++;
                    break;

                case Key.K:
                case Key.Prior:
                    this.Page--;
                    break;

                case Key.Return:
                    var mc = _markers.Count;
                    // Shift+Return removes the last marker and plain Return adds one at the mouse
                    // position. A redraw happens only when the count changed.
                    if (isShiftDown) { if (_markers.Count > 0) _markers.RemoveAt(_markers.Count - 1); }
                    else _markers.Add(_mousePosition);
                    if (mc != _markers.Count)
                        this.InvalidateVisual();
                    break;

                // F6 steps back one reflow step, or ten with Shift, and F7 steps forward. F8 steps
                // forward and requests a break at the new stop point.
                case Key.F6:
                    this.Step(isShiftDown ? -10 : -1);
                    break;
                case Key.F7:
                    this.Step(isShiftDown ? +10 : +1);
                    break;
                case Key.F8:
                    _breakOnReflow = true;
                    this.Step(isShiftDown ? +10 : +1);
                    break;
                case Key.F5:
                    // Shift+F5 clears the stop point, so the reload runs the full reflow and
                    // records its step count.
                    if (isShiftDown) this.ReflowStopPoint = null;
                    ReloadDocument();
                    break;

                // Hides rather than closes, so OpenDocument can show the window again.
                case Key.Escape:
                    this.Hide();
                    break;

                // The listed number pad keys are forwarded to the Controller.
                case Key.NumPad0: case Key.NumPad1: case Key.NumPad2: case Key.NumPad3: case Key.NumPad4: case Key.NumPad5: case Key.NumPad6:
                case Key.NumPad8: case Key.NumPad9:
                    broadcast = true;
                    break;
                default:
                    return false;
            }
            if (broadcast)
                this.Controller.OnKeyDown(k, isShiftDown, isCtrlDown);
            return !broadcast;
        }

        /// <summary>
        /// Messages are numbered by a running counter, and only the latest two are kept.
        /// </summary>
        void AddClickLog(string m)
        {
            _clickLogs.Add(_clickCount + ". " + m);
            if (_clickLogs.Count > 2)
                _clickLogs.RemoveRange(0, _clickLogs.Count - 2);
            _clickCount++;
        }

        private FormattedText MakeGuiText(string s)
        {
            return MakeGuiText(s, 1.0, sGuiFontBrush);
        }

        /// <summary>
        /// GUI text uses the invariant culture, left-to-right flow and a size of 16 units times
        /// scale.
        /// </summary>
        private FormattedText MakeGuiText(string s, double scale, Brush brush)
        {
            return new FormattedText(s, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, sGuiTypeface, kGuiFontSize * scale, brush);
        }

        private Rect ActualRect { get { return new Rect(0, 0, this.ActualWidth, this.ActualHeight); } }
        /// <summary>
        /// Draws unscaled overlays: a window border, a repeated warning line when clipping is off,
        /// and the markers. One marker is a 5×5 red square; two or more are joined in order by a
        /// red polyline. It also updates the Controller's page display.
        /// </summary>
        private void RenderHud(System.Windows.Media.DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, new Pen(Brushes.Black, 1), this.ActualRect);
            if (!this.Controller.Options.ClippingEnabled)
            {
                var s = "";
                for (int c = 0; c < 10; c++)
                    s += "*** CLIPPING DISABLED ";
                drawingContext.DrawText(MakeGuiText(s), new Point(0, 0));
            }
            if (_markers.Count == 1)
                drawingContext.DrawRectangle(Brushes.Red, null, new Rect(_markers[0], new Size(5, 5)));
            else if (_markers.Count > 1)
                for (int i = 0; i < _markers.Count - 1; i++)
                    drawingContext.DrawLine(new Pen(Brushes.Red, 1.5), _markers[i], _markers[i + 1]);

            this.Controller.SetPageState(Page, PageCount);

        }

        /// <summary>
        /// Draws the current page and resizes the window to it: the size is page points × kPtToWpf
        /// × Scale, so 612 pt at scale 1.5 gives 1224 units. The page and reflow overlay are drawn
        /// under a scale transform, which is popped before the HUD so the HUD stays unscaled. A
        /// GDI+ copy of the page is then made for colour sampling, and Rendering stays true
        /// throughout.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            try
            {
                Rendering = true;
                this.CursorInfo = "";
                base.OnRender(drawingContext);
                if (Doc == null)
                    return;
                var page = this.Page;
                var sz = Doc.GetPageSize(page);
                this.Width = sz.Width * kPtToWpf * Scale;
                this.Height = sz.Height * kPtToWpf * Scale;
                drawingContext.PushTransform(new ScaleTransform(Scale, Scale));
                if (this._useWpfNotGdi)
                {
                    var x = new WpfRenderingContext(drawingContext);
                    Doc.Render(x, page);
                }
                else
                {
                    // The GDI+ path renders into a 96 dpi bitmap of the window's size and draws it
                    // over the whole window.
                    using (var bm = new System.Drawing.Bitmap((int)this.Width, (int)this.Height))
                    {
                        bm.SetResolution(96F, 96F);
                        using (var graphics = System.Drawing.Graphics.FromImage(bm))
                        {
                            var x = new GdiRenderingContext(graphics);
                            Doc.Render(x, page);
                        }
                        using (var x = new WebAlvetor.WordGlue4.Rendering.Bitmap())
                        {
                            x.DrawingBitmap = bm;
                            drawingContext.DrawImage(x.BitmapSource, this.ActualRect);
                        }
                    }
                }

                // The reflow overlay appears only while a stop point is set and only on the page
                // the reflow stopped on.
                if (this.ReflowStopPoint.HasValue && page == _activePage)
                {
                    // Walks from the current reflow state, or the root when none is current,
                    // outward through Parent. Level n gets a red dot of radius 3n, a dashed blue
                    // constraint rectangle with a 1.5n pen, and its cursor in the text list.
                    var r = this.Doc.DocumentFrame.ReflowState.Current;
                    r = r != null ? r : Doc.DocumentFrame.ReflowState;
                    int n = 1;
                    var sb = new StringBuilder();
                    sb.Append("Cursors: ");
                    while (r != null)
                    {
                        if (n != 1)
                            sb.Append(", ");
                        sb.Append(string.Format("{0}", r.Cursor));
                        var d = 3 * n;
                        // ToWpf converts points only; the pushed transform supplies the zoom.
                        drawingContext.DrawEllipse(Brushes.Red, null, this.ToWpf(r.Cursor), d, d);
                        if (r.Notes != null)
                        {
                            // Notes are drawn to the right of the dot, offset by its radius, at
                            // twice the GUI text size.
                            var p = r.Cursor + new WebAlvetor.WordGlue4.Point(d, 0);
                            drawingContext.DrawText(MakeGuiText(r.Notes, 2, Brushes.DarkGray), this.ToWpf(p));
                        }

                        var pen = new Pen(Brushes.Blue, 1.5 * n);
                        if (n > 0)
                            pen.DashStyle = new DashStyle(new double[] { 1, 2 }, 0);

                        drawingContext.DrawRectangle(null, pen, this.ToWpf(r.Constraint));
                        r = r.Parent;
                        n++;
                    }

                    this.CursorInfo = sb.ToString();
                }

                drawingContext.Pop();

                RenderHud(drawingContext);
                if (_wordController != null)
                    _wordController.GoToPage(page);

                // The previous sampling bitmap is disposed before a new GDI+ rendering at the
                // window's actual size replaces it.
                _bm = DisposeAndNullify(_bm);
                if (Doc != null)
                {
                    var bm = new System.Drawing.Bitmap(Convert.ToInt32(this.ActualWidth), Convert.ToInt32(this.ActualHeight));
                    using (var graphics = System.Drawing.Graphics.FromImage(bm))
                    {
                        var x = new GdiRenderingContext(graphics);
                        Doc.Render(x, page);
                    }
                    _bm = bm;
                }
            }
            finally
            {
                Rendering = false;
            }
        }


        /// <summary>
        /// Reports 1 when no document is loaded, so the Page arithmetic has a non-zero divisor
        /// then.
        /// </summary>
        public int PageCount
        {
            get { return Doc == null ? 1 : Doc.PageCount; }
        }

        /// <summary>
        /// Frame of the displayed page; it needs a loaded document.
        /// </summary>
        internal PageFrame PageFrame
        {
            get { return this.Doc.DocumentFrame.GetPage(this.Page); }
        }

        public int Page
        {
            // Clamped into 1..PageCount, so a stale _page after loading a shorter document reads
            // as the last page.
            get { return Math.Max(Math.Min(_page, this.PageCount), 1); }
            set
            {
                // Wraps in both directions: with 5 pages, 6 becomes 1, and 0 becomes (-1 % 5) + 1
                // = 0, then 5. The redraw and page report happen only when the page changes and a
                // document is loaded.
                int i = ((value - 1) % this.PageCount) + 1;
                if (i <= 0) i += this.PageCount;
                if (_page != i)
                {
                    _page = i;
                    if (Doc != null)
                    {
                        this.InvalidateVisual();
                        Controller.SetPageState(Page, this.PageCount);
                    }
                }
            }
        }

        /// <summary>
        /// Converts points to units without Scale, because callers draw inside the scale transform.
        /// </summary>
        private Point ToWpf(WebAlvetor.WordGlue4.Point p)
        {
            return new Point(p.X * kPtToWpf, p.Y * kPtToWpf);
        }
        private Rect ToWpf(WebAlvetor.WordGlue4.Rect r)
        {
            return new Rect(r.X * kPtToWpf, r.Y * kPtToWpf, r.Width * kPtToWpf, r.Height * kPtToWpf);
        }



        /// <summary>
        /// Sets up a borderless, transparent window; WPF requires WindowStyle None when
        /// AllowsTransparency is true.
        /// </summary>
        public MainWindow()
        {
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.Background = System.Windows.Media.Brushes.Transparent;
            this.Width = 830;
            this.Height = 1050;
            this.AllowsTransparency = true;
        }

        /// <summary>
        /// Loads at initialization only when a file list already points at an existing file.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (CurrentPath != null && File.Exists(CurrentPath))
                this.ReloadDocument();
        }

        #region IDisposable Members
        /// <summary>
        /// Releases the document before deleting its temporary copy. Both fields end null, so a
        /// second call finds nothing to dispose.
        /// </summary>
        public void Dispose()
        {
            Doc = DisposeAndNullify(Doc);
            _shadow = DisposeAndNullify(_shadow);
        }

        /// <summary>
        /// Disposes a non-null object and returns null, so callers can write field =
        /// DisposeAndNullify(field).
        /// </summary>
        static T DisposeAndNullify<T>(T x) where T : class, IDisposable
        {
            if (x != null)
                x.Dispose();
            return null;
        }
        #endregion

    }
}
