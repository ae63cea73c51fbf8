/*
 * Small parsing helpers for XML readers and nodes. One collects an element's attributes and one
 * returns a node's raw text. The others turn a node value or a string into a nullable number, bool
 * or value of T through EnumNameMap, returning null for null input or a failed parse instead of
 * throwing.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO.Compression;

static class XmlHelpers
{
	public static Dictionary<string, string> ReadAttributes(System.Xml.XmlReader reader)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (reader.AttributeCount == 0)
		{
			return dictionary;
		}
		while (reader.MoveToNextAttribute())
		{
			dictionary[reader.Name] = reader.Value;
		}
		// Moving back to the element leaves the caller's Read loop where it was. With no
		// attributes, the reader never moved at all.
		reader.MoveToElement();
		return dictionary;
	}

	public static double? ReadDouble(System.Xml.XmlNode node)
	{
		if (node != null)
		{
			return XmlHelpers.ParseDouble(node.Value);
		}
		return null;
	}

	public static int? ReadInt(System.Xml.XmlNode node)
	{
		if (node != null)
		{
			return XmlHelpers.ParseInt(node.Value);
		}
		return null;
	}

	public static string ReadText(System.Xml.XmlNode node)
	{
		if (node != null)
		{
			return node.Value;
		}
		return null;
	}

	public static bool TryParseDouble(string value, out double dvalue)
	{
		if (value == null)
		{
			dvalue = 0.0;
			return false;
		}
		// Invariant culture with NumberStyles.Float accepts exponents and a dot as the decimal
		// separator, but no thousands separators.
		return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dvalue);
	}

	public static double? ParseDouble(string value)
	{
		double value2;
		if (XmlHelpers.TryParseDouble(value, out value2))
		{
			return new double?(value2);
		}
		return null;
	}

	public static int? ParseInt(string value)
	{
		if (value == null)
		{
			return null;
		}
		int value2;
		// Unlike the double parsers, the int and short parsers use the current culture.
		if (!int.TryParse(value, out value2))
		{
			return null;
		}
		return new int?(value2);
	}

	public static short? ParseShort(string value)
	{
		if (value == null)
		{
			return null;
		}
		short value2;
		if (!short.TryParse(value, out value2))
		{
			return null;
		}
		return new short?(value2);
	}

	public static bool? ParseBool(string value)
	{
		// Matching is exact and case-sensitive, so any other string, including null, gives null.
		if (value == StringTable.cin(301797329) || value == StringTable.cin(301844386))
		{
			return new bool?(true);
		}
		if (value == StringTable.cin(301793727) || value == StringTable.cin(301800844))
		{
			return new bool?(false);
		}
		return null;
	}

	public static T? ParseNullable<T>(string value) where T : struct, IConvertible
	{
		if (value == null)
		{
			return null;
		}
		T value2;
		value2 = default(T);
		if (!EnumNameMap.TryGetEnumValue<T>(value, ref value2))
		{
			return null;
		}
		return new T?(value2);
	}
}
