using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Inspector.Properties;
using WebAlvetor.WordGlue4;
using Key = System.Windows.Input.Key;

namespace Inspector
{
	/// <summary>
	/// The program's main window: a log of what the page window loads, a status bar, and the place
	/// the options window is opened from. It owns the page window and the options shared with it.
	/// </summary>
	/// <remarks>
	/// The page window is WPF. Every use of it stands in its own method, called only once it
	/// exists, so that where WPF is missing only its creation fails and this window stays usable.
	/// </remarks>
	public class Controller : Form
	{
		/// <summary>
		/// Arrow keys forwarded by the page window move it by this much; Shift+arrows move it by 1
		/// there.
		/// </summary>
		private const int kMoveStep = 10;

		private readonly TextBox _log;
		private readonly ToolStripMenuItem _open;
		private readonly TextBox _find;
		private readonly ToolStripStatusLabel _loadState;
		private readonly ToolStripStatusLabel _hoverState;
		private readonly ToolStripStatusLabel _pageState;
		/// <summary>
		/// The page window, a MainWindow; held under a type every runtime has, since a field of a
		/// type that fails to load makes this class fail to load.
		/// </summary>
		private IDisposable _window;
		private string _loadedPath;

		/// <summary>
		/// The folder whose Word documents the page window opens at start.
		/// </summary>
		public string RootDirectory { get; set; }
		/// <summary>
		/// Shared with the page window, which gives it to every document it loads. It keeps the
		/// reflow state where a reflow step stops, whose cursors the page window draws.
		/// </summary>
		public Options Options { get; } = new Options { TrackReflowState = true };
		/// <summary>
		/// Style entries set after each load, by the ID of the CascadingStyleStore they go to; null
		/// sets none. The page window clears them when it opens another document.
		/// </summary>
		public Dictionary<long, Dictionary<string, string>> Overrides { get; set; }
		/// <summary>
		/// The open options window; null while none is open.
		/// </summary>
		public ViewOptions ViewOptions { get; set; }

		public Controller()
		{
			_log = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f), HideSelection = false };
			_open = new ToolStripMenuItem("Open...", null, (s, e) => OpenDocument()) { ShortcutKeys = Keys.Control | Keys.O };
			_find = new TextBox { Dock = DockStyle.Top };
			_find.KeyDown += (s, e) =>
			{
				if (e.KeyCode == Keys.Enter)
				{
					FindNext();
					e.SuppressKeyPress = true;
				}
			};
			var menu = new MenuStrip();
			menu.Items.AddRange(new ToolStripItem[] {
				_open,
				new ToolStripMenuItem("Options...", null, (s, e) => ShowOptions()),
				new ToolStripMenuItem("Help", null, (s, e) => ShowHelp()) { ShortcutKeys = Keys.F1 },
				new ToolStripMenuItem("Find", null, (s, e) => ShowFind()) { ShortcutKeys = Keys.Control | Keys.F } });
			var status = new StatusStrip();
			_loadState = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
			_hoverState = new ToolStripStatusLabel();
			_pageState = new ToolStripStatusLabel();
			status.Items.AddRange(new ToolStripItem[] { _loadState, _hoverState, _pageState });

			// The log is added first so that it fills what the menu, the find box and the status bar
			// leave; the find box, added before the menu, stands below it.
			Controls.Add(_log);
			Controls.Add(_find);
			Controls.Add(menu);
			Controls.Add(status);
			MainMenuStrip = menu;
			Text = "Inspector";
			ClientSize = new System.Drawing.Size(640, 480);
			LoadOptions();
		}

		/// <summary>
		/// Fills Options from the settings that the options window saves.
		/// </summary>
		private void LoadOptions()
		{
			var settings = Settings.Default;
			// One box drives pilcrows, spaces and tabs together.
			Options.DrawPilcrows = Options.DrawSpaces = Options.DrawTabs = settings.ShowFormattingSymbols;
			Options.DrawVerticalRuler = settings.DebugDrawRuler;
			Options.FillMarkedSpace = settings.DebugFillMarkedSpace;
			Options.FrameTextFragments = settings.DebugDrawTextFragments;
			Options.DrawDocumentGrid = settings.DebugDrawDocumentGrids;
			Options.ClippingEnabled = settings.DebugClippingEnabled;
			Options.ClippingOutlines = settings.DebugClippingOutlines;
			Options.DrawMarginMarks = settings.RenderMarginMarks;
			Options.ShowBlankPages = settings.DebugShowBlankPages;
			Options.DrawSignatures = settings.DrawSignatures;
			Options.DrawTypes = new HashSet<string>(settings.DebugMarkTypes.Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries));
			WebAlvetor.WordGlue4.Options.BreakOnDocConversionFailure = settings.DebugBreakOnFail;
		}

		/// <summary>
		/// Creates the page window and opens RootDirectory in it. A failure is written to the log,
		/// and this window goes on without a page window.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				CreatePageWindow();
			}
			catch (Exception ex)
			{
				_open.Enabled = false;
				WriteLine(Exceptions.GetMessage("The page window could not be created.", " ", ex));
				return;
			}
			OpenRootDirectory();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (_window != null)
				ClosePageWindow();
		}

		public void WriteLine()
		{
			_log.AppendText(Environment.NewLine);
		}

		public void WriteLine(string s)
		{
			_log.AppendText(s + Environment.NewLine);
		}

		/// <summary>
		/// Called by the page window after each load. Another document starts at its first page
		/// unless Keep on Same Page is set; loading the same one again keeps its page.
		/// </summary>
		public void SetLoadState(string path, bool gotoActiveFrame)
		{
			if (path != _loadedPath && !Settings.Default.KeepOnSamePage)
				GoToFirstPage();
			_loadedPath = path;
			_loadState.Text = gotoActiveFrame ? string.Format("{0} (reflow stopped at step {1})", path, ReflowStopPoint()) : path;
		}

		/// <summary>
		/// x and y are in document points; color is the pixel under the pointer.
		/// </summary>
		public void SetHoverState(double x, double y, Color color)
		{
			_hoverState.Text = string.Format("{0:0.0}, {1:0.0} pt #{2:X2}{3:X2}{4:X2}", x, y, color.R, color.G, color.B);
		}

		public void SetPageState(int page, int count)
		{
			_pageState.Text = string.Format("Page {0} of {1}", page, count);
		}

		/// <summary>
		/// Brings this window forward with the find box focused; Enter there selects the next
		/// match in the log.
		/// </summary>
		public void ShowFind()
		{
			Activate();
			_find.Focus();
		}

		/// <summary>
		/// Finds the text of the find box in the log, case-insensitively, after the current
		/// selection, going on from the start when the end is reached.
		/// </summary>
		internal void FindNext()
		{
			var text = _find.Text;
			if (text.Length == 0)
				return;
			var from = Math.Min(_log.SelectionStart + _log.SelectionLength, _log.TextLength);
			var i = _log.Text.IndexOf(text, from, StringComparison.OrdinalIgnoreCase);
			if (i < 0)
				i = _log.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase);
			if (i < 0)
				return;
			_log.Select(i, text.Length);
			_log.ScrollToCaret();
		}

		/// <summary>
		/// Writes the keys of the page window to the log.
		/// </summary>
		public void ShowHelp()
		{
			Activate();
			WriteLine("Keys of the page window:");
			WriteLine("  Ctrl+O   open a document          Ctrl+S  save as XPS, PDF, ABCpdf, SVG, PNG or DOCX");
			WriteLine("  Ctrl+F   find in this log         Ctrl+F1  this help");
			WriteLine("  H, L     previous, next document  J, K, PgDn, PgUp, wheel  next, previous page");
			WriteLine("  F5       reload (Shift: full reflow)");
			WriteLine("  F6, F7   reflow step back, forward (Shift: 10 steps)   F8  step forward and break");
			WriteLine("  `        WPF or GDI drawing       Space  translucent page");
			WriteLine("  Enter    add a marker             Shift+Enter  remove the last marker");
			WriteLine("  W        open in its own program  X  follow the page in Word, on or off");
			WriteLine("  Shift+arrows  move the page window by 1; arrows and number pad keys  move it by " + kMoveStep);
			WriteLine("  Number pad 5  centre the page window; 0  put it beside this window");
			WriteLine("  Double-click  zoom in (Shift: out)   drag  move the page window   Esc  hide it");
			WriteLine();
		}

		/// <summary>
		/// Keys the page window forwards: arrows and the number pad move it.
		/// </summary>
		public void OnKeyDown(Key k, bool isShiftDown, bool isCtrlDown)
		{
			if (_window == null)
				return;
			switch (k)
			{
				case Key.Up: case Key.NumPad8: MovePageWindow(0, -kMoveStep); break;
				case Key.Down: case Key.NumPad2: MovePageWindow(0, kMoveStep); break;
				case Key.Left: case Key.NumPad4: MovePageWindow(-kMoveStep, 0); break;
				case Key.Right: case Key.NumPad6: MovePageWindow(kMoveStep, 0); break;
				case Key.NumPad1: MovePageWindow(-kMoveStep, kMoveStep); break;
				case Key.NumPad3: MovePageWindow(kMoveStep, kMoveStep); break;
				case Key.NumPad9: MovePageWindow(kMoveStep, -kMoveStep); break;
				case Key.NumPad5: CentrePageWindow(Screen.FromControl(this).WorkingArea); break;
				case Key.NumPad0: PlacePageWindow(Right, Top); break;
			}
		}

		/// <summary>
		/// Saves the settings and shows the options in the page window: the document is loaded
		/// again, since some options act on the layout.
		/// </summary>
		public void UpdateAndSave()
		{
			Settings.Default.Save();
			if (_window != null)
				UpdatePageWindow();
		}

		private void ShowOptions()
		{
			if (ViewOptions == null)
			{
				ViewOptions = new ViewOptions { Controller = this };
				ViewOptions.Show(this);
			}
			ViewOptions.Activate();
		}

		private void OpenDocument()
		{
			if (_window != null)
				OpenDocumentInPageWindow();
		}

		#region Page window

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreatePageWindow()
		{
			_window = new MainWindow { Controller = this };
		}

		/// <summary>
		/// The page window lists the Word documents in the folder of the path it is given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenRootDirectory()
		{
			((MainWindow)_window).OpenDocument(RootDirectory == null ? null : Path.Combine(RootDirectory, "."));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenDocumentInPageWindow()
		{
			((MainWindow)_window).OpenDocument(null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClosePageWindow()
		{
			((MainWindow)_window).Close();
			_window.Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdatePageWindow()
		{
			var window = (MainWindow)_window;
			if (window.Doc != null)
				window.ReloadDocument();
			else
				window.InvalidateVisual();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GoToFirstPage()
		{
			((MainWindow)_window).Page = 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int? ReflowStopPoint()
		{
			return ((MainWindow)_window).ReflowStopPoint;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MovePageWindow(int dx, int dy)
		{
			var window = (MainWindow)_window;
			window.Left += dx;
			window.Top += dy;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CentrePageWindow(Rectangle area)
		{
			var window = (MainWindow)_window;
			PlacePageWindow(area.Left + (area.Width - window.Width) / 2, area.Top + (area.Height - window.Height) / 2);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PlacePageWindow(double left, double top)
		{
			var window = (MainWindow)_window;
			window.Left = left;
			window.Top = top;
		}

		#endregion
	}
}
