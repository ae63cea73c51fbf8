using System;
using System.Buffers;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal sealed class ProbeMatcher : TreeNode
{
	private ProbeMatcher()
	{
	}

	/// <summary>
	/// Matches a binary form with one literal separator between two operands. Both operands must be
	/// of the same kind (Probe, Locate or Scan), tried in that order. The first kind that fully
	/// matches wins.
	/// </summary>
	public static ProbeMatcher TryCreateProbe(SourceCursor a)
	{
		int num = a.Position();
		a.SetPosition(num);
		ProbeMatcher matcher = new ProbeMatcher();
		// Each of the three alternatives is tried from the same start position, and the cursor is
		// rewound before every retry. That way a partly matched earlier alternative never shifts
		// where the next one begins.
		bool flag = matcher.TryAddChild(Prober.TryParse(a)) && TreeNode.Match(a, ResourceStrings.GetString(-1833350867)) && matcher.TryAddChild(Prober.TryParse(a));
		ProbeMatcher result;
		if (flag)
		{
			result = matcher;
		}
		else
		{
			a.SetPosition(num);
			ProbeMatcher matcher2 = new ProbeMatcher();
			bool flag2 = matcher2.TryAddChild(NamedStringRecord.FromSource(a)) && TreeNode.Match(a, ResourceStrings.GetString(-1833350867)) && matcher2.TryAddChild(NamedStringRecord.FromSource(a));
			if (flag2)
			{
				result = matcher2;
			}
			else
			{
				a.SetPosition(num);
				ProbeMatcher matcher3 = new ProbeMatcher();
				bool flag3 = matcher3.TryAddChild(Scanner.Parse(a)) && TreeNode.Match(a, ResourceStrings.GetString(-1833350867)) && matcher3.TryAddChild(Scanner.Parse(a));
				if (flag3)
				{
					result = matcher3;
				}
				else
				{
					// When no alternative matches, the cursor is left where it started and null is
					// returned, so callers can try other node kinds at the same place.
					a.SetPosition(num);
					result = null;
				}
			}
		}
		return result;
	}
}

[DebuggerNonUserCode]
internal sealed class ResourceLoader
{
	public ResourceLoader()
	{
	}

	internal static byte[] ReadEmbeddedBytesA()
	{
		return ResourceLoader.ReadResource(ResourceStrings.GetString(-1833420102));
	}

	internal static byte[] ReadEmbeddedBytesB()
	{
		return ResourceLoader.ReadResource(ResourceStrings.GetString(-1833419918));
	}

	internal static byte[] ReadEmbeddedBytesC()
	{
		return ResourceLoader.ReadResource(ResourceStrings.GetString(-1833420022));
	}

	public string[] ListManifestResources()
	{
		return Assembly.GetExecutingAssembly().GetManifestResourceNames();
	}

	/// <summary>
	/// Reads a whole manifest resource from the executing assembly into a new array sized to the
	/// stream length. It throws if the name is not found.
	/// </summary>
	private static byte[] ReadResource(string a)
	{
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		byte[] result = null;
		using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(a))
		{
			bool flag = manifestResourceStream == null;
			if (flag)
			{
				throw new Exception(ResourceStrings.GetString(-1833419840) + a + ResourceStrings.GetString(-1833429529));
			}
			// The stream's Length must be known, because the array is sized from it before
			// reading.
			result = new byte[manifestResourceStream.Length];
			// Only one Read call is made. A short read is treated as a load failure rather than
			// retried, so the result always holds the full resource or nothing.
			int num = manifestResourceStream.Read(result, 0, result.Length);
			bool flag2 = num != result.Length;
			if (flag2)
			{
				throw new FileLoadException($"{ResourceStrings.GetString(-1833419888)}{a}{ResourceStrings.GetString(-1833419904)}{result.Length}{ResourceStrings.GetString(-1833419854)}{num}{ResourceStrings.GetString(-1833419861)}");
			}
		}
		return result;
	}
}

#if WG_DUPLICATE // PackagePartLoader: a copy of another part's class; the built copy stands elsewhere
internal sealed class PackagePartLoader
{
	private PackagePartLoader()
	{
	}

	/// <summary>
	/// The base URI comes from the same part name that OpenRootStream opens. Relative opens through
	/// OpenStreamFromBase then resolve against the root part.
	/// </summary>
	public PackagePartLoader(PackageSource a)
	{
		this.Package = new ContentPackage(a);
		ContentPackage.ResourceLocator locator = null;
		locator = this.Package.GetLocator(ResourceStrings.GetString(-1833358203));
		this.BaseUri = locator.GetUri();
	}

	public Stream OpenRootStream()
	{
		Stream a = this.Package.OpenStream(ResourceStrings.GetString(-1833358203));
		return this.IndentIfXml(a);
	}

	public Stream OpenStreamFromBase(string a)
	{
		Stream a2 = this.Package.OpenStream(this.BaseUri, a);
		return this.IndentIfXml(a2);
	}

	public Stream OpenRelativeStream(string a)
	{
		Uri b = new Uri(a, UriKind.Relative);
		Stream a2 = this.Package.OpenPartStream(b);
		return this.IndentIfXml(a2);
	}

	/// <summary>
	/// When FormatXml is off, every stream passes through untouched. When it is on, only streams
	/// whose first 16 characters start with the XML marker (compared case-insensitively) are
	/// re-indented. Any other stream is returned as is, and null stays null.
	/// </summary>
	private Stream IndentIfXml(Stream a)
	{
		bool flag = !Options.FormatXml;
		Stream result;
		if (flag)
		{
			result = a;
		}
		else
		{
			bool flag2 = a == null;
			if (flag2)
			{
				result = null;
			}
			else
			{
				// The check depends on PeekString reading ahead and leaving the stream positioned
				// so the whole content can still be read afterwards.
				bool flag3 = !StreamUtil.PeekString(a, 16).StartsWith(ResourceStrings.GetString(-1833386007), StringComparison.InvariantCultureIgnoreCase);
				if (flag3)
				{
					result = a;
				}
				else
				{
					result = PackagePartLoader.IndentXml(a);
				}
			}
		}
		return result;
	}

	private static MemoryStream IndentXml(Stream a)
	{
		bool flag = a == null;
		MemoryStream result;
		if (flag)
		{
			result = null;
		}
		else
		{
			// The whole part is read into memory as UTF-8 and rewritten into a new MemoryStream.
			// The original stream is read to its end.
			result = PackagePartLoader.IndentXml(new StreamReader(a, Encoding.UTF8).ReadToEnd());
		}
		return result;
	}

	private static MemoryStream IndentXml(string a)
	{
		XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
		xmlWriterSettings.OmitXmlDeclaration = false;
		xmlWriterSettings.Indent = true;
		xmlWriterSettings.IndentChars = ResourceStrings.GetString(-1833386091);
		xmlWriterSettings.NewLineOnAttributes = false;
		xmlWriterSettings.Encoding = Encoding.UTF8;
		// XElement.Parse throws on malformed XML. Once a part has passed the prefix check, bad
		// content is reported as an error instead of being passed through.
		XElement xelement = XElement.Parse(a);
		MemoryStream memoryStream = new MemoryStream();
		// The writer must be disposed, which flushes it, before the stream is rewound. Otherwise
		// the buffered output could be missing from what the caller reads.
		using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
		{
			xelement.Save(xmlWriter);
		}
		// The stream is rewound so callers read the indented XML from the start.
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	public readonly ContentPackage Package;
	public readonly Uri BaseUri;
}
#endif

#if WG_DUPLICATE // FieldMatcher: a copy of XmlProbe; the built copy stands elsewhere
internal sealed class FieldMatcher : TreeNode
{
	private FieldMatcher()
	{
	}

	public static FieldMatcher TryCreateField(SourceCursor a)
	{
		int num = a.Position();
		FieldMatcher matcher = new FieldMatcher();
		// A field must start with this literal. If the literal is absent, the cursor is rewound
		// and null is returned without recording anything.
		bool flag = TreeNode.Match(a, ResourceStrings.GetString(-1833391627));
		if (flag)
		{
			bool flag2 = matcher.TryAddChild(FieldParser.Parse(a));
			if (flag2)
			{
				return matcher;
			}
			// The literal matched but the body did not. A checkpoint is recorded before rewinding,
			// so that failure stays visible after the position is restored.
			a.PushContext(ResourceStrings.GetString(-1833391620));
		}
		a.SetPosition(num);
		return null;
	}
}
#endif

#if WG_DUPLICATE // FrameFilters: a copy of another part's class; the built copy stands elsewhere
internal static class FrameFilters
{
    [Serializable]
    private sealed class StyleStubPredicate
    {
        public static Predicate<Frame> StubPredicate;
        public static readonly FrameFilters.StyleStubPredicate Instance = new FrameFilters.StyleStubPredicate();
        public StyleStubPredicate()
        {
        }
        internal bool IsStyleStub(Frame a)
        {
            NullFrame nullFrame = a as NullFrame;
            return nullFrame != null && nullFrame.kind == NullFrame.NullFrameKind.StyleStub;
        }
    }
}
#endif

/// <summary>
/// Holds the floating frames that text must flow around. While bypassed, every query behaves as if
/// there were no frames.
/// </summary>
internal sealed class FrameObstacles
{
    public FrameObstacles()
    {
    }

    /// <summary>
    /// The copy gets its own set, but the Frame objects themselves are shared with the source.
    /// </summary>
    public FrameObstacles(FrameObstacles a)
    {
        foreach (Frame item in a.frames)
        {
            this.frames.Add(item);
        }
        this.SetBypassed(a.IsBypassed());
    }

    public void Clear()
    {
        this.frames.Clear();
    }

    /// <summary>
    /// Frames stay in the set while bypassed. Clearing the bypass makes them obstruct again.
    /// </summary>
    public bool IsUnobstructed()
    {
        return this.IsBypassed() || this.frames.Count == 0;
    }

    public bool IsBypassed()
    {
        return this.bypassed;
    }

    public void SetBypassed(bool a)
    {
        this.bypassed = a;
    }

    public IEnumerable<Tuple<Rect, Frame>> GetFrameRects()
    {
        List<Tuple<Rect, Frame>> list = new List<Tuple<Rect, Frame>>();
        bool flag = !this.IsBypassed();
        if (flag)
        {
            foreach (Frame frame in this.frames)
            {
                list.Add(new Tuple<Rect, Frame>(FrameTreeHelpers.GetMarginBounds(frame), frame));
            }
        }
        return list;
    }

    public void AddFrame(Frame a)
    {
        this.frames.Add(a);
    }

    public bool Intersects(Rect a)
    {
        bool flag = this.IsBypassed() || this.frames.Count == 0;
        bool result;
        if (flag)
        {
            result = false;
        }
        else
        {
            foreach (Frame f in this.frames)
            {
                bool flag2 = Rect.IntersectsWith(FrameTreeHelpers.GetMarginBounds(f), a);
                if (flag2)
                {
                    return true;
                }
            }
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Searches downward for the first point inside c that is clear of frames. Only the starting Y
    /// and the frame tops and bottoms below it are tried, in ascending order. For example, with
    /// start Y 10 and one frame spanning 20 to 40, the candidates are 10, 20 and 40.
    /// </summary>
    public Point SkipFrames(Frame a, Point b, Rect c)
    {
        bool flag = this.IsBypassed() || this.frames.Count == 0;
        Point result;
        if (flag)
        {
            result = b;
        }
        else
        {
            HashSet<double> hashSet = new HashSet<double>();
            hashSet.Add(b.Y);
            foreach (Frame f in this.frames)
            {
                Rect rect = FrameTreeHelpers.GetMarginBounds(f);
                bool flag2 = rect.Top > b.Y;
                if (flag2)
                {
                    hashSet.Add(rect.Top);
                }
                bool flag3 = rect.Bottom > b.Y;
                if (flag3)
                {
                    hashSet.Add(rect.Bottom);
                }
            }
            List<double> list = new List<double>(hashSet);
            list.Sort();
            for (int i = 0; i < list.Count; i++)
            {
                b.Y = list[i];
                foreach (Frame f2 in this.frames)
                {
                    // The frame being placed is skipped, so it never blocks itself.
                    bool flag4 = FrameTreeHelpers.IsSameOrAncestor(f2, a);
                    if (!flag4)
                    {
                        Rect rect2 = FrameTreeHelpers.GetMarginBounds(f2);
                        bool flag5 = RectTests.HitsFrame(b, rect2);
                        if (flag5)
                        {
                            // X is moved to the right edge of each frame that is hit. Frames are
                            // visited in set order, so a frame passed earlier is not checked again
                            // after a later move.
                            b.X = rect2.Right;
                        }
                    }
                }
                bool flag6 = Rect.Contains(c, b, 1E-10);
                if (flag6)
                {
                    return b;
                }
                // Each new Y candidate starts again from the left edge of c.
                b.X = c.Left;
            }
            // When no candidate fits, the result is the bottom-left corner of c, below all of the
            // area.
            result = c.BottomLeft;
        }
        return result;
    }

    /// <summary>
    /// In one pass, a point that hits a frame from the left is moved to X d + c and down to that
    /// frame's bottom. This only applies while d lies right of the frame.
    /// </summary>
    public Point NudgeRightPastFrames(Frame a, Point b, double c, double d)
    {
        bool flag = this.IsBypassed();
        Point result;
        if (flag)
        {
            result = b;
        }
        else
        {
            foreach (Frame f in this.frames)
            {
                bool flag2 = FrameTreeHelpers.IsSameOrAncestor(f, a);
                if (!flag2)
                {
                    Rect rect = FrameTreeHelpers.GetMarginBounds(f);
                    bool flag3 = d > rect.Right && RectTests.HitsFromLeft(b, rect);
                    if (flag3)
                    {
                        b.X = d + c;
                        b.Y = rect.Bottom;
                    }
                }
            }
            result = b;
        }
        return result;
    }

    /// <summary>
    /// Mirror of the rightward nudge: a point that hits a frame from the right is moved to X c and
    /// down to that frame's bottom.
    /// </summary>
    public Point NudgeLeftPastFrames(Frame a, Point b, double c, double d)
    {
        bool flag = this.IsBypassed();
        Point result;
        if (flag)
        {
            result = b;
        }
        else
        {
            foreach (Frame f in this.frames)
            {
                bool flag2 = FrameTreeHelpers.IsSameOrAncestor(f, a);
                if (!flag2)
                {
                    Rect rect = FrameTreeHelpers.GetMarginBounds(f);
                    bool flag3 = d > rect.Left && RectTests.HitsFromRight(b, rect);
                    if (flag3)
                    {
                        b.X = c;
                        b.Y = rect.Bottom;
                    }
                }
            }
            result = b;
        }
        return result;
    }

    public Point SkipFrames(Frame a, Point b, double c, double d, double f)
    {
        bool flag = this.IsBypassed();
        Point result;
        if (flag)
        {
            result = b;
        }
        else
        {
            foreach (Frame g in this.frames)
            {
                bool flag2 = FrameTreeHelpers.IsSameOrAncestor(g, a);
                if (!flag2)
                {
                    Rect rect = FrameTreeHelpers.GetMarginBounds(g);
                    // This is a half-open test. A point exactly on a frame's bottom edge is not
                    // inside it, which stops a point just moved to that bottom from matching the
                    // same frame again.
                    bool flag3 = b.Y >= rect.Top && b.Y < rect.Bottom && d < rect.Right && f > rect.Left;
                    if (flag3)
                    {
                        b.X = d + c;
                        b.Y = rect.Bottom;
                    }
                }
            }
            result = b;
        }
        return result;
    }

    public Point FindFreePosition(Frame a, Rect b)
    {
        return this.FindFreePosition(a, b, true);
    }

    public Point FindFreePosition(Frame a, Rect b, bool c)
    {
        // A zero or negative size is raised to 1E-10, so an empty rectangle can still register an
        // intersection and be pushed clear.
        bool flag = b.Width <= 0.0;
        if (flag)
        {
            b.Width = 1E-10;
        }
        bool flag2 = b.Height <= 0.0;
        if (flag2)
        {
            b.Height = 1E-10;
        }
        Point position = b.Position;
        bool flag3 = this.IsBypassed();
        Point result;
        if (flag3)
        {
            result = position;
        }
        else
        {
            bool flag4 = false;
            // After every move, the scan restarts from the first frame, because the new position
            // may now overlap a frame that was already checked. When c is true, the rectangle
            // moves down to the frame's bottom. Otherwise it moves right to the frame's right
            // edge.
            while (!flag4)
            {
                flag4 = true;
                b.Position = position;
                foreach (Frame f in this.frames)
                {
                    bool flag5 = FrameTreeHelpers.IsSameOrAncestor(f, a);
                    if (!flag5)
                    {
                        Rect rect = FrameTreeHelpers.GetMarginBounds(f);
                        bool flag6 = Rect.IntersectsWith(rect, b);
                        if (flag6)
                        {
                            bool flag7 = c;
                            if (flag7)
                            {
                                position.Y = rect.Bottom;
                            }
                            else
                            {
                                position.X = rect.Right;
                            }
                            flag4 = false;
                            break;
                        }
                    }
                }
            }
            result = position;
        }
        return result;
    }

    private bool bypassed;

    private HashSet<Frame> frames = new HashSet<Frame>();

    private static class SpatialIndexHolder
    {
        public static SeqHelpers.Projection<Rect, Frame> SpatialIndex;
    }
}

/// <summary>
/// Fixed geometry for shape type 78. It has seven formulas and three handles: the first handle
/// limits x, the second limits y, and the third limits both.
/// </summary>
[OfficeShapeType(78U)]
internal sealed class ShapeGeometryType : ShapeType
{
	public ShapeGeometryType()
	{
		this.ShapeConcentricFill = false;
		this.Joins = ShapeType.JoinStyle.miter;
		this.Path = ResourceStrings.GetString(-1833309802);
		this.Formulas = new List<string>();
		this.Formulas.Add(ResourceStrings.GetString(-1833332224));
		this.Formulas.Add(ResourceStrings.GetString(-1833332209));
		this.Formulas.Add(ResourceStrings.GetString(-1833332166));
		this.Formulas.Add(ResourceStrings.GetString(-1833332183));
		this.Formulas.Add(ResourceStrings.GetString(-1833327797));
		this.Formulas.Add(ResourceStrings.GetString(-1833327746));
		this.Formulas.Add(ResourceStrings.GetString(-1833333693));
		this.AdjustmentValues = ResourceStrings.GetString(-1833327851);
		this.ConnectorLocations = ResourceStrings.GetString(-1833310634);
		this.ConnectorAngles = ResourceStrings.GetString(-1833336779);
		this.TextboxRectangle = ResourceStrings.GetString(-1833310594);
		this.Handles = new List<ShapeType.Handle>();
		ShapeType.Handle item = new ShapeType.Handle();
		item.position = ResourceStrings.GetString(-1833333354);
		item.xrange = ResourceStrings.GetString(-1833327670);
		this.Handles.Add(item);
		ShapeType.Handle item2 = new ShapeType.Handle();
		item2.position = ResourceStrings.GetString(-1833325063);
		item2.yrange = ResourceStrings.GetString(-1833327625);
		this.Handles.Add(item2);
		ShapeType.Handle item3 = new ShapeType.Handle();
		item3.position = ResourceStrings.GetString(-1833332045);
		item3.xrange = ResourceStrings.GetString(-1833327715);
		item3.yrange = ResourceStrings.GetString(-1833327636);
		this.Handles.Add(item3);
	}
}

internal sealed class StyleValue
{
	private StyleValue()
	{
	}

	/// <summary>
	/// Only a Value kind is parsed as an integer. The two keywords map to 1 and 0 whatever the
	/// Kind, so a Text value holding a keyword still converts.
	/// </summary>
	public int? AsInt()
	{
		int value = 0;
		// int.TryParse uses the current culture. A value like "3.5" fails this step and yields
		// null unless it matches a keyword.
		bool flag = this.Kind == ResultCode.Value && int.TryParse(this.Value, out value);
		int? result;
		if (flag)
		{
			result = new int?(value);
		}
		else
		{
			bool flag2 = string.Equals(this.Value, ResourceStrings.GetString(-1833392703), StringComparison.InvariantCultureIgnoreCase);
			if (flag2)
			{
				result = new int?(1);
			}
			else
			{
				bool flag3 = string.Equals(this.Value, ResourceStrings.GetString(-1833392694), StringComparison.InvariantCultureIgnoreCase);
				if (flag3)
				{
					result = new int?(0);
				}
				else
				{
					result = null;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike AsInt, anything other than a Value kind gives null. Keywords are checked first. Any
	/// other integer counts as true when it is nonzero, so "2" gives true and "0" gives false.
	/// </summary>
	public bool? AsBool()
	{
		bool? result;
		bool flag = this.Kind != ResultCode.Value;
		if (flag)
		{
			result = null;
		}
		else
		{
			bool flag2 = string.Equals(this.Value, ResourceStrings.GetString(-1833392703), StringComparison.InvariantCultureIgnoreCase);
			if (flag2)
			{
				result = new bool?(true);
			}
			else
			{
				bool flag3 = string.Equals(this.Value, ResourceStrings.GetString(-1833392694), StringComparison.InvariantCultureIgnoreCase);
				if (flag3)
				{
					result = new bool?(false);
				}
				else
				{
					int? num = this.AsInt();
					bool flag4 = num == null;
					if (flag4)
					{
						result = null;
					}
					else
					{
						result = new bool?(num.Value != 0);
					}
				}
			}
		}
		return result;
	}

	public double? AsDouble()
	{
		double value = 0.0;
		// double.TryParse uses the current culture, so the accepted decimal separator depends on
		// it.
		bool flag = this.Kind == ResultCode.Value && double.TryParse(this.Value, out value);
		double? result;
		if (flag)
		{
			result = new double?(value);
		}
		else
		{
			bool flag2 = string.Equals(this.Value, ResourceStrings.GetString(-1833392703), StringComparison.InvariantCultureIgnoreCase);
			if (flag2)
			{
				result = new double?(1.0);
			}
			else
			{
				bool flag3 = string.Equals(this.Value, ResourceStrings.GetString(-1833392694), StringComparison.InvariantCultureIgnoreCase);
				if (flag3)
				{
					result = new double?(0.0);
				}
				else
				{
					result = null;
				}
			}
		}
		return result;
	}

	public static StyleValue CreateNull()
	{
		return new StyleValue
		{
			Kind = ResultCode.Null
		};
	}

	public static StyleValue CreateAuto()
	{
		return new StyleValue
		{
			Kind = ResultCode.Auto
		};
	}

	/// <summary>
	/// This overload ignores the context and always produces Auto.
	/// </summary>
	public static StyleValue Create(EvalContext a)
	{
		return StyleValue.CreateAuto();
	}

	public static StyleValue Create(EvalContext a, string b)
	{
		return new StyleValue
		{
			Kind = ResultCode.Value,
			Value = FieldFormatter.FormatText(a, b)
		};
	}

	public static StyleValue Create(EvalContext a, int b)
	{
		return new StyleValue
		{
			Kind = ResultCode.Value,
			Value = FieldFormatter.FormatNumberByLocale(a, b)
		};
	}

	public static StyleValue Create(EvalContext a, double b)
	{
		return new StyleValue
		{
			Kind = ResultCode.Value,
			Value = FieldFormatter.FormatPercent(a, b)
		};
	}

	/// <summary>
	/// Booleans are stored as the same two keywords that AsInt, AsBool and AsDouble recognise, so
	/// they convert back to true or false.
	/// </summary>
	public static StyleValue Create(EvalContext a, bool b)
	{
		return new StyleValue
		{
			Kind = ResultCode.Value,
			Value = FieldFormatter.FormatText(a, b ? ResourceStrings.GetString(-1833392703) : ResourceStrings.GetString(-1833392694))
		};
	}

	public static StyleValue Create(EvalContext a, DateTime b)
	{
		return new StyleValue
		{
			Kind = ResultCode.Value,
			Value = FieldFormatter.FormatDate(a, b)
		};
	}

	public static StyleValue FromText(string a)
	{
		return new StyleValue
		{
			Kind = ResultCode.Text,
			Value = a
		};
	}

	public static StyleValue FromFrame(Frame a)
	{
		return new StyleValue
		{
			Kind = ResultCode.Frame,
			FrameRef = a
		};
	}

	/// <summary>
	/// Both arguments are ignored. The result is always a Null kind.
	/// </summary>
	public static StyleValue CreateEmpty(EvalContext a, string b)
	{
		return StyleValue.CreateNull();
	}

	public ResultCode Kind;

	public string Value;

	public Frame FrameRef;

	public CascadingStyleStore StyleStore;
}

internal static class ContentFactory
{
	public static ImageSource CreateFromUri(Uri a)
	{
		return new UriResourceLoader(a);
	}

	/// <summary>
	/// The content type is looked up at the part's path resolved against its base. Two specific
	/// types get SpecialPartContent, and every other type gets the generic wrapper.
	/// </summary>
	public static ImageSource CreateForPart(Lookup a, Lookup.LookupResult b)
	{
		string b2 = a.GetContentType(DigitConverter.ResolveUri(b.BaseUri, b.TargetUri));
		bool flag = b2 == ResourceStrings.GetString(-1833355416) || b2 == ResourceStrings.GetString(-1833355645);
		ImageSource result;
		if (flag)
		{
			result = new SpecialPartContent(b);
		}
		else
		{
			result = new GenericPartContent(b);
		}
		return result;
	}

	public static ImageSource CreatePngContent(System.Drawing.Bitmap a)
	{
		return new ImageResource(a, System.Drawing.Imaging.ImageFormat.Png);
	}
}

internal sealed class OffsetBase : PlaceholderShape
{
	public OffsetBase()
	{
	}

	public double OffsetX;

	public double OffsetY;
}
