using System;
using System.Collections.Generic;

namespace WebAlvetor.WordGlue4
{
	/// <summary>
	/// Settings of one document's loading, layout and rendering. The static members are debugging
	/// switches shared by every document in the process.
	/// </summary>
	public class Options
	{
		public bool ClippingEnabled { get; set; } = true;
		public bool ClippingOutlines { get; set; }
		public bool DrawPathPoints { get; set; }
		public bool DrawSignatures { get; set; }
		public bool DrawPilcrows { get; set; }
		public bool DrawSpaces { get; set; }
		public bool DrawTabs { get; set; }
		public bool DrawVerticalRuler { get; set; }
		public bool DrawDocumentGrid { get; set; }
		public bool DrawMarginMarks { get; set; }
		public bool FillMarkedSpace { get; set; }
		public bool FrameTextFragments { get; set; }
		public bool ShowBlankPages { get; set; }
		public double PageBackgroundOpacity { get; set; } = 1.0;
		/// <summary>
		/// Names of the frame types (Type.Name) drawn with debug overlays; null draws none.
		/// </summary>
		public HashSet<string> DrawTypes { get; set; }

		/// <summary>
		/// Added to the time of SetFile or SetStream to give the deadline of the load.
		/// </summary>
		public TimeSpan LoadTimeout { get; set; } = TimeSpan.FromMinutes(1);
		public TimeSpan MetafileTimeout { get; set; } = TimeSpan.FromSeconds(10);
		public bool LoadEmbeddedFonts { get; set; }
		/// <summary>
		/// Fetches the images a document links by absolute URI; while false they are skipped.
		/// </summary>
		internal bool dsh;
		public double ImageDpi { get; set; } = 96;
		/// <summary>
		/// The date that date fields show; null shows the current date.
		/// </summary>
		public DateTime? FieldDateTime { get; set; }

		public ErrorAction OnMultipageError { get; set; }
		public ErrorAction UnsupportedDrawingTypesAction { get; set; }
		public ErrorAction ReflowErrorAction { get; set; }
		public ErrorAction CorruptImagesErrorAction { get; set; }

		/// <summary>
		/// The reflow count after which layout stops; null lays out the whole document.
		/// </summary>
		public int? ReflowStopAt { get; set; }
		/// <summary>
		/// Reflow passes a frame may spend on its children beyond one per child before the reflow
		/// counts as runaway.
		/// </summary>
		public int MaximumFrameReflow { get; set; } = 50;
		/// <summary>
		/// Keeps a copy of the reflow state chain where the reflow stopped or broke.
		/// </summary>
		public bool TrackReflowState { get; set; }

		// Debugger breaks: -1 is off; each break turns itself off once hit.
		public static int BreakAtTimeFrame { get; set; } = -1;
		public static int BreakAtTimeSpan { get; set; }
		public static long BreakOnFrameCreationID { get; set; } = -1L;
		public static long BreakOnAdoptionID { get; set; } = -1L;
		public static long BreakOnFrameReflowID { get; set; } = -1L;
		public static long BreakOnFrameRenderID { get; set; } = -1L;
		public static bool BreakOnDocConversionFailure { get; set; }
		public static bool TrackFrameReflows { get; set; }
		/// <summary>
		/// Indents the XML parts as they are read.
		/// </summary>
		public static bool FormatXml { get; set; }

		private static char? replacementCharacter = null;

		/// <summary>
		/// The character drawn for one that no font has; null when none is set.
		/// </summary>
		public static char? GetReplacementCharacter()
		{
			return replacementCharacter;
		}
	}
}
