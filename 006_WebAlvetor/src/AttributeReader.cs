/*
 * Reads an XML element's attributes into a name-to-value dictionary and provides extension helpers
 * that turn XML node values and strings into nullable numbers, booleans or structs. A null node or
 * null string yields null, and so does text that fails to parse.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System;

internal static class AttributeReader
{
    /// <summary>
    /// Dictionary from attribute names to attribute values.
    /// </summary>
    public static Dictionary<string, string> ReadAttributes(System.Xml.XmlReader elemAttributes)
    {
        Dictionary<string, string> attributesDict = new Dictionary<string, string>();
        // With no attributes the reader never leaves the element, so it can return without
        // MoveToElement.
        if (elemAttributes.AttributeCount == 0)
            return attributesDict;
        while (elemAttributes.MoveToNextAttribute())
            attributesDict[elemAttributes.Name] = elemAttributes.Value;
        // Moves the reader back from the last attribute to its element, so the caller can keep
        // reading from there.
        elemAttributes.MoveToElement();
        return attributesDict;
    }

    public static double? GetDoubleValue(this System.Xml.XmlNode node)
    {
        if (node != null)
            return node.Value.ParseDouble();
        return null;
    }

    public static int? GetIntValue(this System.Xml.XmlNode node)
    {
        if (node != null)
            return node.Value.ParseInt();
        return null;
    }

    public static string GetStringValue(this System.Xml.XmlNode node)
    {
        if (node != null)
            return node.Value;
        return null;
    }

    public static bool TryParseDouble(string str, out double val)
    {
        if (str == null)
        {
            val = 0d;
            return false;
        }
        // The invariant culture means "1.5" parses the same on every machine. NumberStyles.Float
        // allows a sign, a decimal point and an exponent, but no thousands separators.
        return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out val);
    }

    public static double? ParseDouble(this string str)
    {
        double val;
        if (TryParseDouble(str, out val))
            return val;
        return null;
    }

    public static int? ParseInt(this string str)
    {
        if (str == null)
            return null;

        int val;
        // No culture is passed here, so the current culture applies. Out-of-range text such as
        // "3000000000" returns null.
        if (int.TryParse(str, out val))
            return val;
        return null;
    }

    public static short? ParseShort(this string str)
    {
        if (str == null)
            return null;

        short val;
        if (short.TryParse(str, out val))
            return val;
        return null;
    }

    public static bool? ParseBool(this string str)
    {
        // The comparisons are exact and case-sensitive. Any other text, including null, falls
        // through to null.
        if (str == ResourceStrings.GetString(-1833352323) || str == ResourceStrings.GetString(-1833334002))
            return true;
        if (str == ResourceStrings.GetString(-1833349869) || str == ResourceStrings.GetString(-1833348832))
            return false;
        return null;
    }

    public static T? ParseStruct<T>(this string str) where T: struct, System.IConvertible
    {
        if (str == null)
            return null;

        T val = default(T);
        if (ParseHelper.cbx<T>(str, ref val) == false)
            return null;

        return val;
    }
}
