using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using BelnoNo.b2xtranslator.StructuredStorage.Common;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

#if WG_DUPLICATE // FieldCode: a copy of another part's class; the built copy stands elsewhere
internal sealed class FieldCode : ContentBase
{
	private FieldCode(string text) : base(text)
	{
	}

	/// <summary>
	/// On failure the cursor is restored to where it started so other parsers can try the same
	/// text.
	/// </summary>
	public static FieldCode Parse(SourceCursor cursor)
	{
		int num = cursor.Position();
		string text = TreeNode.MatchAny(cursor, new string[] { "-TRIM", "-TRANSPARENT-COLOR", "-FILL", "-FLOODFILL", "-DRAW", "-DISTORT" });
		if (text == null)
		{
			return null;
		}
		FieldCode fieldCode = new FieldCode(text);
		// "-FILL" requires its argument; the other switches accept a missing argument.
		if (fieldCode.GetText() == "-FILL")
		{
			if (fieldCode.TryAddChild(da.baj(cursor)))
			{
				return fieldCode;
			}
		}
		else if (fieldCode.TryAddOptionalChild(ValueReader.bxy(cursor)))
		{
			return fieldCode;
		}
		cursor.PushContext("Unknown of image op replace [" + fieldCode.GetText().ToUpperInvariant() + "], using trim");
		cursor.SetPosition(num);
		return null;
	}

	public override EvalResult Evaluate(ReflowContext context)
	{
		// Child texts are saved into the locator for evaluation and restored in finally, even when
		// evaluation throws.
		NameList saved = CopyWithChildTexts(context.Locator);
		try
		{
			switch (GetText().ToUpperInvariant())
			{
			case "-FILL":
				return context.Content.dij(context);
			case "-TRIM":
			case "-TRANSPARENT-COLOR":
			case "-FLOODFILL":
			case "-DRAW":
			case "-DISTORT":
				return context.Content.dih(context, GetText(), string.Empty);
			default:
				return context.Content.dif(context);
			}
		}
		finally
		{
			CopyChildTexts(context.Locator, saved);
		}
	}
}
#endif

internal sealed class FormulaEvaluator
{
	public MetaFrame Container;

	public int[] Values;

	public Point Origin;

	public Size PageSize;

	public bool IsFirst;

	public bool IsLast;

	private List<string> errors;

	private List<string> references;

	public FormulaEvaluator()
	{
		PageSize = new Size(1000.0, 1000.0);
		errors = new List<string>();
	}

	public string Expand(string textInput0)
	{
		// References are loaded once per instance; children added to Container after the first
		// call are not seen.
		LoadReferences();
		errors.Clear();
		StringBuilder stringBuilder = new StringBuilder();
		int num = 0;
		while (true)
		{
			int input0 = num;
			if (!TextHelpers.FindNext(textInput0, new char[]
			{
				'@',
				'#'
			}, ref input0))
			{
				break;
			}
			// The text between the previous token and this one is copied unchanged.
			stringBuilder.Append(textInput0.Substring(num, input0 - num));
			num = input0;
			int posNumTransform = num + 1;
			// Advances past the digits after the marker; a marker with no digits yields a token of
			// just '@' or '#'.
			TextHelpers.ParseInt(textInput0, ref posNumTransform);
			string textEvery = textInput0.Substring(num, posNumTransform - num);
			int value2 = this.Resolve(textEvery, 0);
			stringBuilder.Append("'");
			stringBuilder.Append(value2);
			stringBuilder.Append("'");
			num = posNumTransform;
		}
		// Repeated messages are reported once; the combined warning is only written when a warning
		// log exists.
		if (errors.Count > 0)
		{
			StringBuilder stringBuilder2 = new StringBuilder();
			stringBuilder2.Append("$(" + textInput0 + ") resulted in the errors:");
			HashSet<string> hashSet = new HashSet<string>();
			foreach (string text in errors)
			{
				if (!hashSet.Contains(text))
				{
					hashSet.Add(text);
					stringBuilder2.Append("'");
					stringBuilder2.Append(text);
				}
			}
			if (Logs.Warning != null)
			{
				Logs.Warning.AppendIfChanged(stringBuilder2.ToString());
			}
		}
		// Input with no tokens is returned as the same string instance.
		if (stringBuilder.Length == 0)
		{
			return textInput0;
		}
		stringBuilder.Append(textInput0.Substring(num));
		return stringBuilder.ToString();
	}

	private void LoadReferences()
	{
		if (references != null)
		{
			return;
		}
		references = new List<string>();
		if (this.Container == null)
		{
			return;
		}
		foreach (MetaFrame element in this.Container.Children)
		{
			// Only children named "sp" count, so reference indices count "sp" children only; a
			// missing "r" attribute keeps its slot as an empty string.
			if (!(element.Name != "sp"))
			{
				string text = element.GetAttribute("r");
				references.Add((text != null) ? text : string.Empty);
			}
		}
	}

	public int Resolve(string expression, int depth)
	{
		// Depth grows by two per reference hop (one here, one in EvaluateReference), so about
		// fifty nested references end the resolution with zero.
		if (depth > 100)
		{
			errors.Add("Too many method calls");
			return 0;
		}
		if (expression == null)
		{
			errors.Add("Text is null");
			return 0;
		}
		if (string.IsNullOrWhiteSpace(expression))
		{
			errors.Add("Text is empty");
			return 0;
		}
		// Names are matched in lower case, so "SpWidth" and "spwidth" resolve the same.
		expression = expression.ToLowerInvariant();
		int num = 0;
		if (expression[0] == '@' || expression[0] == '#')
		{
			int posNumTransform = 1;
			int? num2 = TextHelpers.ParseInt(expression, ref posNumTransform);
			if (!num2.HasValue)
			{
				errors.Add("Invalid text \"" + expression + "\" ends the resolution of '$' operations");
				return 0;
			}
			if (expression[0] == '@')
			{
				num = EvaluateReference(num2.Value, depth + 1);
			}
			else if (expression[0] == '#')
			{
				if (this.Values != null && !(num2 < 0) && !(num2 >= this.Values.Length))
				{
					num = this.Values[num2.Value];
				}
				else
				{
					errors.Add("Index out of range");
				}
			}
		}
		else if (expression == "spwidth")
		{
			num = (int)Math.Round(PageSize.Width);
		}
		else if (expression == "spheight")
		{
			num = (int)Math.Round(PageSize.Height);
		}
		else if (expression == "spcenterx")
		{
			num = (int)Math.Round(this.Origin.X + PageSize.Width / 2.0);
		}
		else if (expression == "spcentery")
		{
			num = (int)Math.Round(Origin.Y + PageSize.Height / 2.0);
		}
		else if (expression == "spcenterphysicalx")
		{
			num = 0;
		}
		else if (expression == "spcenterphysicaly")
		{
			num = 0;
		}
		else if (expression == "sphorizontalflip")
		{
			num = ((this.IsFirst != false) ? 1 : 0);
		}
		else if (expression == "spverticalflip")
		{
			num = ((this.IsLast != false) ? 1 : 0);
		}
		else if (expression == "spdeviceindependentwidth")
		{
			num = 0;
		}
		else if (expression == "spdeviceindependentheight")
		{
			num = 0;
		}
		else if (expression == "framedeviceindependentwidth")
		{
			num = 0;
		}
		else if (expression == "framedeviceindependentheight")
		{
			num = 0;
		}
		else if (expression == "framewidthpercent")
		{
			num = 0;
		}
		else if (expression == "frameheightpercent")
		{
			num = 0;
		}
		else if (expression == "reserved")
		{
			num = 0;
		}
		else
		{
			int? num5 = XmlValueParser.ParseInt(expression);
			if (!num5.HasValue)
			{
				errors.Add("Invalid text \"" + expression + "\" ends the resolution of '$' operations");
			}
			else
			{
				num = num5.Value;
			}
		}
		return num;
	}

	/// <summary>
	/// The reference text holds up to four whitespace-separated tokens: operator and three
	/// operands; operands beyond the operator's arity are ignored.
	/// </summary>
	private int EvaluateReference(int index, int depth)
	{
		if (index < 0 || index >= references.Count)
		{
			errors.Add("'$' reference out of range");
			return 0;
		}
		string text = references[index];
		int start = 0;
		int depth2 = depth + 1;
		TextHelpers.SkipWhitespace(text, ref start);
		string text2 = TextHelpers.ReadToken(text, ref start);
		TextHelpers.SkipWhitespace(text, ref start);
		string text3 = TextHelpers.ReadToken(text, ref start);
		TextHelpers.SkipWhitespace(text, ref start);
		string text4 = TextHelpers.ReadToken(text, ref start);
		TextHelpers.SkipWhitespace(text, ref start);
		string text5 = TextHelpers.ReadToken(text, ref start);
		// Only the first token is taken as the operator, so the two-word cases such as "sin atan2"
		// never match a single token.
		switch (text2.ToLowerInvariant())
		{
		case "add":
			return Resolve(text3, depth2);
		case "sub":
			// Computes a + b - c from three operands, so "sub 5 3 2" gives 6.
			return Resolve(text3, depth2) + Resolve(text4, depth2) - Resolve(text5, depth2);
		case "mul":
		case "multiply":
			// The product is divided by the third operand before rounding; a zero third operand
			// gives an infinite or NaN double, which the int cast does not reject.
			return (int)Math.Round((double)Resolve(text3, depth2) * Resolve(text4, depth2) / (double)Resolve(text5, depth2));
		case "avg":
			// The sum is halved and truncated toward zero, so avg of 3 and 4 gives 3 and avg of -3
			// and -4 gives -3.
			return (int)((double)(Resolve(text3, depth2) + Resolve(text4, depth2)) / 2.0);
		case "abs":
			return Math.Abs(Resolve(text3, depth2));
		case "min":
			return Math.Min(Resolve(text3, depth2), Resolve(text4, depth2));
		case "max":
			return Math.Max(Resolve(text3, depth2), Resolve(text4, depth2));
		// A first operand of zero or less selects the third operand; only a positive value selects
		// the second.
		case "if":
			if (Resolve(text3, depth2) <= 0)
			{
				return Resolve(text5, depth2);
			}
			return Resolve(text4, depth2);
		case "sqrt":
			// Despite the name, this is the length of the three-component vector, floored:
			// operands 3, 4 and 0 give 5.
			return (int)Math.Floor(Math.Sqrt(Math.Pow((double)Resolve(text3, depth2), 2.0) + Math.Pow((double)Resolve(text4, depth2), 2.0) + Math.Pow((double)Resolve(text5, depth2), 2.0)));
		case "arctan":
			// The angle comes back in degrees scaled by 65536, so a result of 90 degrees is
			// 5898240; the second operand is the y argument of Atan2.
			return (int)Math.Floor(Math.Atan2((double)Resolve(text4, depth2), (double)Resolve(text3, depth2)) * 57.29577951308232 * 65536.0);
		case "sin":
			// The angle operand is in 1/65536 degree units: 5898240 becomes 90 degrees before
			// conversion to radians, so "sin 100 5898240" yields 100.
			return (int)Math.Floor((double)Resolve(text3, depth2) * Math.Sin((double)Resolve(text4, depth2) * 1.52587890625E-05 * 0.017453292519943295));
		case "cos":
			return (int)Math.Floor((double)Resolve(text3, depth2) * Math.Cos((double)Resolve(text4, depth2) * 1.52587890625E-05 * 0.017453292519943295));
		case "sin atan2":
			// The cosine under this name and the sine under "cos atan2" are kept as is; swapping
			// them changes every shape that uses these operators.
			return (int)Math.Floor((double)Resolve(text3, depth2) * Math.Cos(Math.Atan2((double)Resolve(text5, depth2), (double)Resolve(text4, depth2))));
		case "cos atan2":
			return (int)Math.Floor((double)Resolve(text3, depth2) * Math.Sin(Math.Atan2((double)Resolve(text5, depth2), (double)Resolve(text4, depth2))));
		case "sqrt sin":
			return (int)Math.Floor(Math.Sqrt((double)Resolve(text3, depth2)));
		case "cenoffsetbylength":
			// The second and third operands are multiplied by 65536 while the first is not, so
			// "cenoffsetbylength 10 2 1" gives 10 + 131072 - 65536 = 65546.
			return (int)Math.Round((double)Resolve(text3, depth2) + (double)Resolve(text4, depth2) * 65536.0 - (double)Resolve(text5, depth2) * 65536.0);
		case "makepointonellipseatangle":
			// The ratio inside the root must stay within -1..1, otherwise Sqrt returns NaN; a zero
			// second operand also divides by zero.
			return (int)Math.Floor((double)Resolve(text5, depth2) * Math.Sqrt(1.0 - Math.Pow((double)Resolve(text3, depth2) / Resolve(text4, depth2), 2.0)));
		case "tan":
			return (int)Math.Floor((double)Resolve(text3, depth2) * Math.Tan((double)Resolve(text4, depth2) * 1.52587890625E-05 * 0.017453292519943295));
		}
		errors.Add("Could not recognize operator [" + text2 + "] - ending expression");
		return 0;
	}
}

#if WG_DUPLICATE // StorageHeader: a copy of another part's class; the built copy stands elsewhere
/// <summary>
/// Header values of a compound file; each setter stores the value before validating it, so a failed
/// set still leaves the rejected value in place.
/// </summary>
internal abstract class StorageHeader
{
	protected ll Source;

	private ushort sectorShift;

	private ushort sectorSize;

	private ushort miniSectorShift;

	private ushort miniSectorSize;

	private uint directorySectorCount;

	private uint fatSectorCount;

	private uint firstDirectorySector;

	private uint miniStreamCutoff;

	private uint firstMiniFatSector;

	private uint miniFatSectorCount;

	private uint firstDifatSector;

	private uint difatSectorCount;

	protected StorageHeader()
	{
	}

	public ushort GetSectorShift()
	{
		return sectorShift;
	}

	public void SetSectorShift(ushort value)
	{
		sectorShift = value;
		// Only shifts 9 and 12 are accepted, giving 512- or 4096-byte sectors.
		sectorSize = (ushort)Math.Pow(2.0, sectorShift);
		if (sectorShift != 9 && sectorShift != 12)
		{
			throw new UnsupportedSizeException("Sector size not supported.");
		}
	}

	public ushort GetSectorSize()
	{
		return sectorSize;
	}

	public ushort GetMiniSectorShift()
	{
		return miniSectorShift;
	}

	public void SetMiniSectorShift(ushort value)
	{
		miniSectorShift = value;
		miniSectorSize = (ushort)Math.Pow(2.0, miniSectorShift);
		if (miniSectorShift != 6)
		{
			throw new UnsupportedSizeException("Mini sector size not supported.");
		}
	}

	public ushort GetMiniSectorSize()
	{
		return miniSectorSize;
	}

	public uint GetNumberOfDirectorySectors()
	{
		return directorySectorCount;
	}

	public void SetNumberOfDirectorySectors(uint value)
	{
		// Files with 512-byte sectors must declare zero directory sectors; this relies on
		// SetSectorShift having run first.
		if (sectorSize == 512 && value != 0u)
		{
			throw new ValueNotZeroException("Number of directory sectors must be zero.");
		}
		directorySectorCount = value;
	}

	public uint GetNumberOfFatSectors()
	{
		return fatSectorCount;
	}

	public void SetNumberOfFatSectors(uint value)
	{
		fatSectorCount = value;
		// Counts and locations are bounded by source length divided by sector size, so the sector
		// shift must be set before these setters or the division is by zero.
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize())
		{
			throw new InvalidValueInHeaderException("Number of FAT sectors too big.");
		}
	}

	public uint GetFirstDirectorySectorLocation()
	{
		return firstDirectorySector;
	}

	public void SetFirstDirectorySectorLocation(uint value)
	{
		firstDirectorySector = value;
		// 4294967294 (0xFFFFFFFE) is the end-of-chain marker and is allowed past the bound.
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize() && value != 4294967294u)
		{
			throw new InvalidValueInHeaderException("First directory sector location too big.");
		}
	}

	public uint GetMiniStreamCutoffSize()
	{
		return miniStreamCutoff;
	}

	public void SetMiniStreamCutoffSize(uint value)
	{
		miniStreamCutoff = value;
		if (value != 4096u)
		{
			throw new UnsupportedSizeException("Mini stream cutoff size not supported.");
		}
	}

	public uint GetFirstMiniFatSectorLocation()
	{
		return firstMiniFatSector;
	}

	public void SetFirstMiniFatSectorLocation(uint value)
	{
		firstMiniFatSector = value;
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize() && value != 4294967294u)
		{
			throw new InvalidValueInHeaderException("First mini FAT sector location too big.");
		}
	}

	public uint GetNumberOfMiniFatSectors()
	{
		return miniFatSectorCount;
	}

	public void SetNumberOfMiniFatSectors(uint value)
	{
		miniFatSectorCount = value;
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize())
		{
			throw new InvalidValueInHeaderException("Number of mini FAT sectors too big.");
		}
	}

	public uint GetFirstDifatSectorLocation()
	{
		return firstDifatSector;
	}

	public void SetFirstDifatSectorLocation(uint value)
	{
		firstDifatSector = value;
		// The DIFAT location also accepts 0xFFFFFFFF, the free-sector marker, used when there are
		// no DIFAT sectors.
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize() && value != 4294967294u && value != 4294967295u)
		{
			throw new InvalidValueInHeaderException("First DIFAT sector location too big.");
		}
	}

	public uint GetNumberOfDifatSectors()
	{
		return difatSectorCount;
	}

	public void SetNumberOfDifatSectors(uint value)
	{
		difatSectorCount = value;
		if (value > this.Source.__n4494e1ad0199207a0e72d981() / this.GetSectorSize())
		{
			throw new InvalidValueInHeaderException("Number of DIFAT sectors too big.");
		}
	}
}
#endif

internal static partial class StyleImporter
{
	/// <summary>
	/// Maps a theme font name such as "majorEastAsia" to a field of the record; the Ascii and HAnsi
	/// variants share a field. Unknown names return null.
	/// </summary>
	private static string ResolveThemeFont(ResourceRecord record, string value)
	{
		if (value.StartsWith("major"))
		{
			switch (value.Substring("major".Length))
			{
			case "Ascii":
				return record.Id;
			case "EastAsia":
				return record.Name;
			case "Bidi":
				return record.Type;
			case "HAnsi":
				return record.Id;
			}
		}
		else if (value.StartsWith("minor"))
		{
			switch (value.Substring("minor".Length))
			{
			case "Ascii":
				return record.Kind;
			case "EastAsia":
				return record.Source;
			case "Bidi":
				return record.Target;
			case "HAnsi":
				return record.Kind;
			}
		}
		return null;
	}

	public static void ApplyStyle(Frame frame, PropertyKey property, ConverterBase element, string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		string text = StyleImporter.ResolveThemeFont(element.can, value);
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		frame.StyleStore.SetTypedValue<string>(property, text);
	}

	public static void ApplyFontFamilies(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
		Frame frame = element.CurrentFrame();
		StyleImporter.ApplyStyle(frame, PropertyKey.FontFamilyAscii, element, MetaFrame.GetValue(attributes, "wAscii"));
		StyleImporter.ApplyStyle(frame, PropertyKey.FontFamilyComplexScript, element, MetaFrame.GetValue(attributes, "wCs"));
		StyleImporter.ApplyStyle(frame, PropertyKey.FontFamilyEastAsia, element, MetaFrame.GetValue(attributes, "wEastAsia"));
		StyleImporter.ApplyStyle(frame, PropertyKey.FontFamilyHighAnsi, element, MetaFrame.GetValue(attributes, "wHAnsi"));
		string text = MetaFrame.GetValue(attributes, "ascii");
		string text2 = MetaFrame.GetValue(attributes, "cs");
		string text3 = MetaFrame.GetValue(attributes, "eastAsia");
		string fontFamilyHighAnsi = MetaFrame.GetValue(attributes, "hAnsi");
		// Explicit font names are applied after the theme names above, so they override them for
		// the same property.
		if (!string.IsNullOrEmpty(text))
		{
			frame.StyleStore.SetTypedValue<string>(PropertyKey.FontFamilyAscii, text);
			List<string> value;
			if (element.cag.TryGetValue(text, out value))
			{
				frame.StyleStore.SetTypedValue<List<string>>(PropertyKey.AltFontFamiliesAscii, value);
			}
		}
		if (!string.IsNullOrEmpty(text2))
		{
			frame.StyleStore.SetTypedValue<string>(PropertyKey.FontFamilyComplexScript, text2);
			List<string> value2;
			if (element.cag.TryGetValue(text2, out value2))
			{
				frame.StyleStore.SetTypedValue<List<string>>(PropertyKey.AltFontFamiliesComplexScript, value2);
			}
		}
		if (!string.IsNullOrEmpty(text3))
		{
			frame.StyleStore.SetTypedValue<string>(PropertyKey.FontFamilyEastAsia, text3);
			List<string> value3;
			if (element.cag.TryGetValue(text3, out value3))
			{
				frame.StyleStore.SetTypedValue<List<string>>(PropertyKey.AltFontFamiliesEastAsia, value3);
			}
		}
		if (!string.IsNullOrEmpty(fontFamilyHighAnsi))
		{
			frame.StyleStore.SetTypedValue<string>(PropertyKey.FontFamilyHighAnsi, fontFamilyHighAnsi);
			List<string> value4;
			if (element.cag.TryGetValue(fontFamilyHighAnsi, out value4))
			{
				frame.StyleStore.SetTypedValue<List<string>>(PropertyKey.AltFontFamiliesHighAnsi, value4);
			}
		}
	}

	private static bool HasSameSetting<T>(PropertyKey property, Frame first, Frame second) where T : struct
	{
		T t = default(T);
		T t2 = default(T);
		bool flag = first.StyleStore.TryGetValue<T>(property, ref t);
		bool flag2 = second.StyleStore.TryGetValue<T>(property, ref t2);
		// Two frames match when neither has the setting, or both have it with equal values.
		return flag == flag2 && (!flag || t.Equals(t2));
	}

	private static bool HasSameAnchoring(BoxFrame first, BoxFrame second)
	{
		return first.Bounds == second.Bounds && StyleImporter.HasSameSetting<PositionReference>(PropertyKey.RelativePositionAnchorH, first, second) && StyleImporter.HasSameSetting<PositionReference>(PropertyKey.RelativePositionAnchorV, first, second) && StyleImporter.HasSameSetting<HorizontalAlign>(PropertyKey.AnchorAlignmentH, first, second) && StyleImporter.HasSameSetting<VerticalAlignment>(PropertyKey.AnchorAlignmentV, first, second) && StyleImporter.HasSameSetting<WrapLayer>(PropertyKey.Layer, first, second) && StyleImporter.HasSameSetting<ShapePositioning>(PropertyKey.Flow, first, second);
	}

	public static bool IsAnchoredToPage(PositionReference anchor)
	{
		switch (anchor)
		{
		case PositionReference.Character:
		case PositionReference.Column:
		case PositionReference.Paragraph:
		case PositionReference.Line:
		case PositionReference.Margin:
		case PositionReference.ParentFrame:
			return false;
		default:
			return true;
		}
	}

	public static void ApplyBasedOnStyle(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
		string text = MetaFrame.GetValue(attributes, "styleId");
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		CascadingStyleStore basedOn;
		if (!element.Styles.stylesByName.TryGetValue(text, out basedOn))
		{
			return;
		}
		element.CurrentFrame().StyleStore.BasedOn = basedOn;
	}

	public static void ApplyFootnoteSeparator(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
		int? num = XmlHelpers.ParseInt(MetaFrame.GetValue(attributes, "id"));
		if (!num.HasValue)
		{
			return;
		}
		BoxContext boxContext;
		if (!element.NoteBoxes.TryGetValue(num.Value, out boxContext))
		{
			return;
		}
		switch (boxContext.Context)
		{
		case ProtectionLevel.Separator:
			element.CurrentFrame().StyleStore.SetTypedValue<BoxFrame>(PropertyKey.FootnoteSeparator, boxContext.Box);
			return;
		case ProtectionLevel.ContinuationSeparator:
			element.CurrentFrame().StyleStore.SetTypedValue<BoxFrame>(PropertyKey.FootnoteContinuationSeparator, boxContext.Box);
			return;
		case ProtectionLevel.ContinuationNotice:
			element.CurrentFrame().StyleStore.SetTypedValue<BoxFrame>(PropertyKey.FootnoteContinuationNotice, boxContext.Box);
			return;
		default:
			return;
		}
	}

	public static void ApplyDoNotShadeFormData(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
		// A missing or unparsable value counts as true.
		bool value = XmlHelpers.ParseBool(MetaFrame.GetValue(attributes, "styleId")).GetValueOrDefault(true);
		element.CurrentFrame().StyleStore.SetTypedValue<bool>(PropertyKey.DoNotShadeFormData, value);
	}

	public static void ApplyCompatibilityFlag(ConverterBase element, ParseState token, Dictionary<string, string> attributes)
	{
		string text = MetaFrame.GetValue(attributes, "name");
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		string text2 = MetaFrame.GetValue(attributes, "styleId");
		if (string.IsNullOrEmpty(text2))
		{
			return;
		}
		// The same value is parsed both as int and bool; which one is used depends on the setting
		// name, and unknown names are ignored.
		int? num = XmlHelpers.ParseInt(text2);
		bool? val = XmlHelpers.ParseBool(text2);
		string text3 = text.ToLowerInvariant();
		if (text3 == "compatibilitymode")
		{
			if (num.HasValue)
			{
				element.CurrentFrame().StyleStore.SetTypedValue<int>(PropertyKey.CompatibilityMode, num.Value);
			}
		}
		else if (text3 == "donotflipmirrorindentsforrtllayout")
		{
			if (val.HasValue)
			{
				element.CurrentFrame().StyleStore.SetTypedValue<bool>(PropertyKey.DoNotFlipMirrorIndents, val.Value);
			}
		}
	}

	private static LengthPair ReadResolution(MetaFrame frame)
	{
		LengthPair result = default(LengthPair);
		// Both resolutions are scaled by 0.05; a missing attribute keeps the default field value.
		double? horizontal = XmlHelpers.ParseDouble(frame.GetAttribute("resSizeX")) * 0.05;
		result.Horizontal = horizontal ?? result.Horizontal;
		double? vertical = XmlHelpers.ParseDouble(frame.GetAttribute("resSizeY")) * 0.05;
		result.Vertical = vertical ?? result.Vertical;
		return result;
	}

	/// <summary>
	/// Any part other than "footer", or a header type other than even or first, maps to the default
	/// header.
	/// </summary>
	public static PropertyKey GetHeaderFooterKind(string part, string type)
	{
		if (part == "footer")
		{
			if (type == "even")
			{
				return PropertyKey.FooterEvenPage;
			}
			if (type == "first")
			{
				return PropertyKey.FooterFirstPage;
			}
			return PropertyKey.FooterDefault;
		}
		if (part == "header")
		{
			if (type == "even")
			{
				return PropertyKey.HeaderEvenPage;
			}
			if (type == "first")
			{
				return PropertyKey.HeaderFirstPage;
			}
		}
		return PropertyKey.HeaderDefault;
	}

	private static Frame LoadFrame(Stream stream, ConverterBase element, PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> definitions)
	{
		Cache<ConverterBase> actionResult = new Cache<ConverterBase>(definitions);
		// A placeholder container is pushed so the parse has a parent; the first child of the
		// popped container is the loaded frame.
		element.FrameStack.Push(new NullFrame(NullFrame.NullFrameKind.DummyContainer));
		actionResult.Dispatch(stream, element);
		return element.PopFrame().Children.First.Value;
	}

	private sealed class FrameLoader
	{
		public ConverterBase Context;

		public Lookup.LookupResult Part;

		internal Frame Load(Stream stream)
		{
			Uri baseUri = this.Context.BaseUri;
			// The base URI is swapped to the part's so relative links resolve against it, then
			// restored; an exception leaves the swapped URI in place.
			this.Context.BaseUri = this.Part.ResolveUri();
			Frame result = StyleImporter.LoadFrame(stream, this.Context, BaseTable.BoxFrameRules);
			this.Context.BaseUri = baseUri;
			return result;
		}
	}

	private static class FrameLookups
	{
		public static SeqHelpers.Projection<LineSpacingRule, string> KindNames;

		public static SeqHelpers.Projection<PositionReference, string> FrameAnchorNames;

		public static SeqHelpers.Projection<HorizontalAlign, string> HorizontalAlignNames;

		public static SeqHelpers.Projection<VerticalAlignment, string> VerticalAlignNames;

		public static SeqHelpers.Projection<TextWrapping, string> FlowNames;

		public static SeqHelpers.Projection<LengthPair, MetaFrame> SpacingAttributes;
	}
}

#if WG_DUPLICATE // PartSource: a copy of another part's class; the built copy stands elsewhere
internal abstract class PartSource
{
	public FlipRotation Document;

	public SectionLayoutBuilder Relationships;

	public ShapeAnchor Parts;

	public EffectApplier Converter;

	public abstract Stream __n7cbad880cb65ec3ec45f3f15(Document p0, Options p1);

	public abstract Uri GetBaseUri();
}
#endif

internal sealed class ZipPackageReader : IPackageAccess, IDisposable
{
	private readonly ZipArchive archive;

	private readonly ContentTypeMap contentTypes;

	private readonly Dictionary<Uri, MemoryStream> streamCache = new Dictionary<Uri, MemoryStream>();

	private readonly Dictionary<Uri, List<Lookup.LookupResult>> relationshipCache = new Dictionary<Uri, List<Lookup.LookupResult>>();

	/// <summary>
	/// Reading the entry count forces the central directory to be parsed, so a non-zip stream fails
	/// here and is reported with its detected format.
	/// </summary>
	public ZipPackageReader(Stream stream)
	{
		try
		{
			this.archive = new ZipArchive(stream, ZipArchiveMode.Read);
			int count = this.archive.Entries.Count;
		}
		catch (Exception ex)
		{
			throw new FileFormatException(StreamUtil.DetectFormat(StreamUtil.ReadHeader(stream)), ex);
		}
		using (Stream stream2 = this.OpenStream(new Uri("\\[Content_Types].xml", UriKind.Relative)))
		{
			if (stream2 == null)
			{
				throw new Exception("Could not get the package relationships");
			}
			this.contentTypes = new ContentTypeMap(stream2);
		}
	}

	private ZipArchiveEntry FindEntry(Uri uri)
	{
		ZipArchiveEntry result;
		try
		{
			// Backslash paths are turned into forward-slash relative URIs so they compare equal to
			// "/" plus the entry name.
			if (uri.OriginalString.Contains("\\"))
			{
				uri = new Uri(uri.OriginalString.Replace('\\', '/'), UriKind.Relative);
			}
			foreach (ZipArchiveEntry zipArchiveEntry in this.archive.Entries)
			{
				if (new Uri("/" + zipArchiveEntry.FullName, UriKind.Relative) == uri)
				{
					return zipArchiveEntry;
				}
			}
			result = null;
		}
		catch (Exception ex)
		{
			throw new FileFormatException("Corrupt zip file", ex);
		}
		return result;
	}

	/// <summary>
	/// Each entry is decompressed once and cached; every call returns a fresh copy so callers may
	/// dispose or read it independently. A missing entry throws rather than returning null.
	/// </summary>
	public Stream OpenStream(Uri uri)
	{
		object obj = this;
		Stream result;
		lock (obj)
		{
			MemoryStream memoryStream = null;
			this.streamCache.TryGetValue(uri, out memoryStream);
			if (memoryStream == null)
			{
				ZipArchiveEntry zipArchiveEntry = this.FindEntry(uri);
				if (zipArchiveEntry == null)
				{
					throw new FileNotFoundException();
				}
				memoryStream = ZipPackageReader.CopyToMemory(zipArchiveEntry.Open());
				this.streamCache[uri] = memoryStream;
			}
			memoryStream.Seek(0L, SeekOrigin.Begin);
			result = ZipPackageReader.CopyToMemory(memoryStream);
		}
		return result;
	}

	public string GetContentType(Uri uri)
	{
		return this.contentTypes.GetContentType(uri);
	}

	public IEnumerable<Lookup.LookupResult> GetEntries()
	{
		return this.GetEntries(new Uri("/", UriKind.Relative));
	}

	/// <summary>
	/// Relationship lists are cached per URI; this cache is not guarded by the lock used for
	/// streams.
	/// </summary>
	public IEnumerable<Lookup.LookupResult> GetEntries(Uri uri)
	{
		List<Lookup.LookupResult> list;
		if (this.relationshipCache.TryGetValue(uri, out list))
		{
			return list;
		}
		Uri baseUri = DigitConverter.GetFolder(uri);
		Uri relativeUri = DigitConverter.ResolveUri(baseUri, new Uri("_rels\\" + DigitConverter.GetFileName(uri) + ".rels", UriKind.Relative));
		using (Stream stream = this.OpenStream(relativeUri))
		{
			if (stream == null)
			{
				throw new InvalidStateException(relativeUri.OriginalString + " not found");
			}
			ManifestReader manifestReader = new ManifestReader(baseUri, stream);
			list = manifestReader.Entries;
			this.relationshipCache.Add(uri, list);
		}
		return list;
	}

	public void Dispose()
	{
		this.archive.Dispose();
	}

	private static MemoryStream CopyToMemory(Stream source)
	{
		MemoryStream memoryStream = new MemoryStream();
		StreamUtil.CopyStream(source, memoryStream);
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}
}
