/*
 * Static helpers for reading values from XML: booleans, numbers, keyword enums, flags, clamped
 * ranges, point values and hex colors, plus document loading and a shared namespace manager.
 * Keyword parsers lowercase the input with the invariant culture and compare it to fixed strings.
 * Null or empty input returns the caller's default silently. Unknown text also returns the
 * default, after a warning when Logs.Warning is set.
 */
using System;
using System.IO;
using System.Xml;
using WebAlvetor.WordGlue4;
using Color = WebAlvetor.WordGlue4.Rendering.Color;

#nullable disable

internal static class XmlValueParser
{
	/// <summary>
	/// Built once during type initialization on its own NameTable. ReadColor's XPath query uses it.
	/// </summary>
	public static readonly XmlNamespaceManager NamespaceManager = CreateNamespaceManager();

	public static bool ParseBool(XmlNode node, bool defaultValue)
	{
		return ParseBool(XmlHelpers.ReadText(node), defaultValue);
	}

	/// <summary>
	/// Only four lowercased spellings give false: "0", "f" and two resource strings. Any other
	/// non-empty text is true, including unrecognized text such as "x". Example: "F" lowercases to
	/// "f" and gives false.
	/// </summary>
	public static bool ParseBool(string value, bool defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		string text = value.ToLowerInvariant();
		if (text == "0" || text == "f" || text == ResourceStrings.GetString(-1833348832) || text == ResourceStrings.GetString(-1833429725))
		{
			return false;
		}
		return true;
	}

	public static short? ParseShort(string value)
	{
		return XmlHelpers.ParseShort(value);
	}

	public static int? ParseInt(string value)
	{
		return XmlHelpers.ParseInt(value);
	}

	public static double? ParseDouble(string value)
	{
		return XmlHelpers.ParseDouble(value);
	}

	/// <summary>
	/// These overloads only widen the value to double. Long values above 2^53 may lose precision.
	/// </summary>
	public static double? ParseDouble(short value)
	{
		return value;
	}

	public static double? ParseDouble(uint value)
	{
		return value;
	}

	public static double? ParseDouble(long value)
	{
		return value;
	}

	public static double? ParseDouble(int value)
	{
		return value;
	}

	/// <summary>
	/// Null stays null through the lifted multiply. Example: "40" gives 2.0.
	/// </summary>
	public static double? ParsePercent(string value)
	{
		return ParseDouble(value) * 0.05;
	}

	/// <summary>
	/// Single letters and resource strings map to nine anchor positions, tested in order. The first
	/// match wins.
	/// </summary>
	public static AnchorPosition ParseAlignment(string value, AnchorPosition defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		string text = value.ToLowerInvariant();
		if (text == ResourceStrings.GetString(-1833429715))
		{
			return AnchorPosition.TopLeft;
		}
		if (text == "t")
		{
			return AnchorPosition.Top;
		}
		if (text == ResourceStrings.GetString(-1833350667))
		{
			return AnchorPosition.TopRight;
		}
		if (text == "l")
		{
			return AnchorPosition.Left;
		}
		if (text == ResourceStrings.GetString(-1833429537))
		{
			return AnchorPosition.Center;
		}
		if (text == "r")
		{
			return AnchorPosition.Right;
		}
		if (text == ResourceStrings.GetString(-1833429548))
		{
			return AnchorPosition.BottomLeft;
		}
		if (text == "b")
		{
			return AnchorPosition.Bottom;
		}
		if (text == ResourceStrings.GetString(-1833351318))
		{
			return AnchorPosition.BottomRight;
		}
		// The message is built as prefix, then the original text before lowercasing, then suffix.
		if (Logs.Warning != null)
		{
			Logs.Warning.AppendIfChanged(ResourceStrings.GetString(-1833429559) + value + ResourceStrings.GetString(-1833429529));
		}
		return defaultValue;
	}

	public static ParagraphJustification ParseDirection(string value, ParagraphJustification defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		// The first keyword gives Left. The next four give Center, Right, Justify and Distribute.
		// Anything else falls through to the warning.
		string text = value.ToLowerInvariant();
		if (!(text == ResourceStrings.GetString(-1833429522)))
		{
			if (text == ResourceStrings.GetString(-1833429603))
			{
				return ParagraphJustification.Center;
			}
			if (text == ResourceStrings.GetString(-1833429621))
			{
				return ParagraphJustification.Right;
			}
			if (text == ResourceStrings.GetString(-1833429580))
			{
				return ParagraphJustification.Justify;
			}
			if (text == ResourceStrings.GetString(-1833429599))
			{
				return ParagraphJustification.Distribute;
			}
		}
		else
		{
			return ParagraphJustification.Left;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning.AppendIfChanged(ResourceStrings.GetString(-1833429588) + value + ResourceStrings.GetString(-1833429529));
		}
		return defaultValue;
	}

	public static FlagState ParseFlag(string value, FlagState defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		string text = value.ToLowerInvariant();
		// Uses the same resource id as the Center keyword in ParseAlignment. Only two keywords are
		// recognized.
		if (!(text == ResourceStrings.GetString(-1833429537)))
		{
			if (text == ResourceStrings.GetString(-1833430458))
			{
				return FlagState.Off;
			}
		}
		else
		{
			return FlagState.On;
		}
		if (Logs.Warning != null)
		{
			Logs.Warning.AppendIfChanged(ResourceStrings.GetString(-1833430415) + value + ResourceStrings.GetString(-1833429529));
		}
		return defaultValue;
	}

	/// <summary>
	/// Math.Max returns NaN when the value is NaN.
	/// </summary>
	public static double ClampMinZero(double value)
	{
		return Math.Max(0.0, value);
	}

	/// <summary>
	/// Negative values give 0, and values at or above 2.16E+07 give 2.16E+07. Example: 3E+07 gives
	/// 2.16E+07. NaN fails both comparisons and is returned unchanged.
	/// </summary>
	public static double ClampMax(double value)
	{
		if (!(value < 0.0))
		{
			if (!(value >= 2.16E+07))
			{
				return value;
			}
			return 2.16E+07;
		}
		return 0.0;
	}

	/// <summary>
	/// When the value ends with the suffix, its last character is removed and the rest is parsed.
	/// Any other value, or one that fails to parse, gives null. A null value throws at EndsWith.
	/// </summary>
	public static double? ParsePoints(string value)
	{
		double result = 0.0;
		if (value.EndsWith(ResourceStrings.GetString(-1833396370)) && XmlHelpers.TryParseDouble(value.Substring(0, value.Length - 1), out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Keeps values within 0 to 100. Example: 120 gives 100. NaN passes through unchanged.
	/// </summary>
	public static double ClampPercent(double value)
	{
		if (!(value < 0.0))
		{
			if (!(value > 100.0))
			{
				return value;
			}
			return 100.0;
		}
		return 0.0;
	}

	public static Color ReadColor(XmlNode node, Color defaultValue)
	{
		// Looks for the color child through the shared NamespaceManager. When no node is found,
		// the default is returned.
		XmlNode xmlNode = node.SelectSingleNode(ResourceStrings.GetString(-1833388856), NamespaceManager);
		if (xmlNode != null)
		{
			return ParseColor(xmlNode, defaultValue);
		}
		return defaultValue;
	}

	public static Color ParseColor(XmlNode node, Color defaultValue)
	{
		if (node == null)
		{
			return defaultValue;
		}
		string text = XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833349299)]);
		if (text == null)
		{
			return defaultValue;
		}
		int i;
		// Skips leading whitespace and punctuation, such as "#". At least six characters must
		// remain.
		for (i = 0; i < text.Length && (char.IsWhiteSpace(text[i]) || char.IsPunctuation(text[i])); i++)
		{
		}
		if (text.Length - i < 6)
		{
			return defaultValue;
		}
		int red = 0;
		int green = 0;
		int blue = 0;
		// Characters are consumed two each into red, green and blue. Any failing character returns
		// the default. Characters after the sixth are ignored.
		if (!HexDigits.TryAppendHexDigit(text[i++], ref red) || !HexDigits.TryAppendHexDigit(text[i++], ref red) || !HexDigits.TryAppendHexDigit(text[i++], ref green) || !HexDigits.TryAppendHexDigit(text[i++], ref green) || !HexDigits.TryAppendHexDigit(text[i++], ref blue) || !HexDigits.TryAppendHexDigit(text[i++], ref blue))
		{
			return defaultValue;
		}
		// Alpha is always 255.
		return Color.FromArgb(byte.MaxValue, (byte)red, (byte)green, (byte)blue);
	}

	/// <summary>
	/// Each call builds a new manager on a new NameTable with 19 prefix/namespace pairs.
	/// </summary>
	public static XmlNamespaceManager CreateNamespaceManager()
	{
		XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(new NameTable());
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833349630), ResourceStrings.GetString(-1833349580));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833402142), ResourceStrings.GetString(-1833402131));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833386228), ResourceStrings.GetString(-1833348339));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833391447), ResourceStrings.GetString(-1833391277));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833349735), ResourceStrings.GetString(-1833349752));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833339370), ResourceStrings.GetString(-1833339392));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833401690), ResourceStrings.GetString(-1833401519));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833400409), ResourceStrings.GetString(-1833401263));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833339328), ResourceStrings.GetString(-1833339320));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833396869), ResourceStrings.GetString(-1833402292));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833338444), ResourceStrings.GetString(-1833338436));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833402353), ResourceStrings.GetString(-1833402312));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833402024), ResourceStrings.GetString(-1833402046));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833386371), ResourceStrings.GetString(-1833386393));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833386449), ResourceStrings.GetString(-1833386279));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833349861), ResourceStrings.GetString(-1833349873));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833386337), ResourceStrings.GetString(-1833386359));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833430420), ResourceStrings.GetString(-1833430505));
		xmlNamespaceManager.AddNamespace(ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833386127));
		return xmlNamespaceManager;
	}

	/// <summary>
	/// XmlDocument.LoadXml throws XmlException on malformed text.
	/// </summary>
	public static XmlDocument LoadXml(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(xml);
		return xmlDocument;
	}

	/// <summary>
	/// Reads the stream from its current position.
	/// </summary>
	public static XmlDocument LoadXml(Stream stream)
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(stream);
		return xmlDocument;
	}
}
