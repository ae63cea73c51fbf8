using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Named HTML colors and their hex encodings
/// </summary>
internal static class ColorNames {
	private static Dictionary<string, string> nameToColor;
	private static Dictionary<string, string> colorToName;

	static ColorNames()
	{
		// Lookups ignore case, so "Red" and "RED" both resolve.
		nameToColor = new Dictionary<string, string> ( StringComparer.InvariantCultureIgnoreCase );
		nameToColor["aqua"] = "#00ffff";
		nameToColor["darkorchid"] = "#9932cc";
		nameToColor["lightyellow"] = "#ffffe0";
		nameToColor["cyan"] = "#00ffff";
		nameToColor["darkred"] = "#8b0000";
		nameToColor["lime"] = "#00ff00";
		nameToColor["red"] = "#ff0000";
		nameToColor["yellow"] = "#ffff00";
		nameToColor["darkcyan"] = "#008b8b";
		nameToColor["darksalmon"] = "#e9967a";
		nameToColor["magenta"] = "#ff00ff";
		nameToColor["maroon"] = "#800000";
		nameToColor["fuchsia"] = "#ff00ff";
		nameToColor["dimgray"] = "#696969";
		nameToColor["blue"] = "#0000ff";
		nameToColor["dimgrey"] = "#696969";
		nameToColor["darkseagreen"] = "#8fbc8f";
		nameToColor["darkslateblue"] = "#483d8b";
		nameToColor["darkslategray"] = "#2f4f4f";
		nameToColor["navy"] = "#000080";
		nameToColor["purple"] = "#800080";
		nameToColor["darkslategrey"] = "#2f4f4f";
		nameToColor["darkturquoise"] = "#00ced1";
		nameToColor["orange"] = "#ffa500";
		nameToColor["darkviolet"] = "#9400d3";
		nameToColor["deeppink"] = "#ff1493";
		nameToColor["deepskyblue"] = "#00bfff";
		nameToColor["silver"] = "#c0c0c0";
		nameToColor["white"] = "#ffffff";
		nameToColor["honeydew"] = "#f0fff0";
		nameToColor["dodgerblue"] = "#1e90ff";
		nameToColor["forestgreen"] = "#228b22";
		nameToColor["mintcream"] = "#f5fffa";
		nameToColor["mistyrose"] = "#ffe4e1";
		nameToColor["firebrick"] = "#b22222";
		nameToColor["black"] = "#000000";
		nameToColor["floralwhite"] = "#fffaf0";
		nameToColor["gainsboro"] = "#dcdcdc";
		nameToColor["ghostwhite"] = "#f8f8ff";
		nameToColor["gold"] = "#ffd700";
		nameToColor["goldenrod"] = "#daa520";
		nameToColor["gray"] = "#808080";
		nameToColor["green"] = "#008000";
		nameToColor["grey"] = "#808080";
		nameToColor["indianred"] = "#cd5c5c";
		nameToColor["indigo"] = "#4b0082";
		nameToColor["ivory"] = "#fffff0";
		nameToColor["khaki"] = "#f0e68c";
		nameToColor["lavender"] = "#e6e6fa";
		nameToColor["lavenderblush"] = "#fff0f5";
		nameToColor["lawngreen"] = "#7cfc00";
		nameToColor["lemonchiffon"] = "#fffacd";
		nameToColor["lightblue"] = "#add8e6";
		nameToColor["lightcoral"] = "#f08080";
		nameToColor["lightcyan"] = "#e0ffff";
		nameToColor["lightgoldenrodyellow"] = "#fafad2";
		nameToColor["lightgray"] = "#d3d3d3";
		nameToColor["lightgreen"] = "#90ee90";
		nameToColor["lightgrey"] = "#d3d3d3";
		nameToColor["lightpink"] = "#ffb6c1";
		nameToColor["lightsalmon"] = "#ffa07a";
		nameToColor["lightseagreen"] = "#20b2aa";
		nameToColor["lightskyblue"] = "#87cefa";
		nameToColor["lightslategray"] = "#778899";
		nameToColor["lightslategrey"] = "#778899";
		nameToColor["lightsteelblue"] = "#b0c4de";
		nameToColor["saddlebrown"] = "#8b4513";
		nameToColor["salmon"] = "#fa8072";
		nameToColor["sandybrown"] = "#f4a460";
		nameToColor["seagreen"] = "#2e8b57";
		nameToColor["seashell"] = "#fff5ee";
		nameToColor["sienna"] = "#a0522d";
		nameToColor["skyblue"] = "#87ceeb";
		nameToColor["slateblue"] = "#6a5acd";
		nameToColor["slategray"] = "#708090";
		nameToColor["slategrey"] = "#708090";
		nameToColor["snow"] = "#fffafa";
		nameToColor["tan"] = "#d2b48c";
		nameToColor["teal"] = "#008080";
		nameToColor["thistle"] = "#d8bfd8";
		nameToColor["tomato"] = "#ff6347";
		nameToColor["whitesmoke"] = "#f5f5f5";
		nameToColor["aliceblue"] = "#f0f8ff";
		nameToColor["antiquewhite"] = "#faebd7";
		// This misspelt key maps to the same hex as lightgoldenrodyellow and so competes with it
		// in the reverse map.
		nameToColor["lightgotenrodyellow"] = "#fafad2";
		nameToColor["orangered"] = "#ff4500";
		nameToColor["violetred"] = "#d02090";
		nameToColor["mediumvioletred"] = "#c71585";
		nameToColor["beige"] = "#f5f5dc";
		nameToColor["bisque"] = "#ffe4c4";
		nameToColor["blanchedalmond"] = "#ffebcd";
		nameToColor["blueviolet"] = "#8a2be2";
		nameToColor["brown"] = "#a52a2a";
		nameToColor["burlywood"] = "#deb887";
		nameToColor["cadetblue"] = "#5f9ea0";
		nameToColor["chartreuse"] = "#7fff00";
		nameToColor["chocolate"] = "#d2691e";
		nameToColor["coral"] = "#ff7f50";
		nameToColor["cornflowerblue"] = "#6495ed";
		nameToColor["cornsilk"] = "#fff8dc";
		nameToColor["crimson"] = "#dc143c";
		nameToColor["peru"] = "#cd853f";
		nameToColor["pink"] = "#ffc0cb";
		nameToColor["mediumaquamarine"] = "#66cdaa";
		nameToColor["mediumblue"] = "#0000cd";
		nameToColor["mediumorchid"] = "#ba55d3";
		nameToColor["mediumpurple"] = "#9370d8";
		nameToColor["mediumseagreen"] = "#3cb371";
		nameToColor["mediumslateblue"] = "#7b68ee";
		nameToColor["mediumspringgreen"] = "#00fa9a";
		nameToColor["mediumturquoise"] = "#48d1cc";
		nameToColor["midnightblue"] = "#191970";
		nameToColor["moccasin"] = "#ffe4b5";
		nameToColor["navajowhite"] = "#ffdead";
		nameToColor["oldlace"] = "#fdf5e6";
		nameToColor["olive"] = "#808000";
		nameToColor["olivedrab"] = "#6b8e23";
		nameToColor["orchid"] = "#da70d6";
		nameToColor["palegoldenrod"] = "#eee8aa";
		nameToColor["palegreen"] = "#98fb98";
		nameToColor["paleturquoise"] = "#afeeee";
		nameToColor["palevioletred"] = "#d87093";
		nameToColor["papayawhip"] = "#ffefd5";
		nameToColor["peachpuff"] = "#ffdab9";
		nameToColor["plum"] = "#dda0dd";
		nameToColor["powderblue"] = "#b0e0e6";
		nameToColor["rosybrown"] = "#bc8f8f";
		nameToColor["royalblue"] = "#4169e1";
		nameToColor["steelblue"] = "#4682b4";
		nameToColor["turquoise"] = "#40e0d0";
		nameToColor["violet"] = "#ee82ee";
		nameToColor["wheat"] = "#f5deb3";
		nameToColor["aquamarine"] = "#7fffd4";
		nameToColor["azure"] = "#f0ffff";

		colorToName = new Dictionary<string, string> ( StringComparer.InvariantCultureIgnoreCase );
		// Several names share one hex value, e.g. aqua and cyan, so the last one enumerated wins
		// in the reverse map.
		foreach (KeyValuePair <string, string> pair in nameToColor)
		{
			colorToName[pair.Value] = pair.Key;
		}
	}

	/// <summary>
	/// Encodes the color in a string-form that ColorNames.ParseColor can read
	/// </summary>
	public static string ToHtmlColor(Color color)
	{
		// Lower-case hex matches the table values, though the reverse lookup also ignores case.
		string use = String.Format ("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
		use = HexToName(use);
		if (color.A != 255)
		{
			// Non-opaque alpha is appended after '*', e.g. red at alpha 128 gives "red*#80", the
			// form ParseColor splits on.
			return use + String.Format("*#{0:x2}", color.A);
		}
		return use;
	}
	/// <summary>
	/// Parses a CSS format string as a Color
	/// </summary>
	public static Color ParseColor(string buffer)
	{
		buffer = buffer.Trim();
		try
		{
			// Everything from the '*' on is treated as alpha, in the form "*#aa"; the digits are
			// read from offsets 2 and 3.
			int alphaMark = buffer.IndexOf ('*');
			string alphaString = null;
			if (alphaMark >= 0)
			{
				alphaString = buffer.Substring (alphaMark);
				buffer = buffer.Substring (0, alphaMark);
			}
			buffer = NameToHex(buffer);
			// After name lookup the value must be "#rrggbb"; offsets 1, 3 and 5 skip the leading
			// '#'.
			byte red = Convert.ToByte(buffer.Substring(1,2), 16);
			byte green = Convert.ToByte(buffer.Substring(3,2), 16);
			byte blue = Convert.ToByte(buffer.Substring(5,2), 16);
			int alpha;
			if (alphaString != null)
			{
				alpha = Convert.ToByte(alphaString.Substring(2, 2), 16);
			}
			else
			{
				alpha = 255; // Default is opaque
			}
			return Color.FromArgb (alpha, red, green, blue);
		}
		catch (System.Exception exc)
		{
			throw new FormatException ("Invalid color", exc);
		}
	}

	/// <summary>
	/// Some standard HTML colors can be resolved by name. This method takes the hex-form
	/// string and returns any name if it exists, returning the original string if it does not exist
	/// </summary>
	public static string HexToName(string hex)
	{
		string returnResult = null;
		if (colorToName.TryGetValue(hex, out returnResult))
		{
			hex = returnResult;
		}
		return hex;
	}

	/// <summary>
	/// Some standard HTML colors can be resolved by name. This method takes a name and returns
	/// a hex encoding RGB. If there is no name in the buffer, then it returns the original string
	/// </summary>
	public static string NameToHex(string name)
	{
		string returnResult = null;
		if (nameToColor.TryGetValue(name, out returnResult))
		{
			name = returnResult;
		}
		return name;
	}

	/// <summary>
	/// Some standard HTML colors can be resolved by name. This method takes the hex-form string
	/// and tests if there is a name, returning any it finds in the out parameter
	/// </summary>
	public static bool TryHexToName (string hex, out string name)
	{
		name = null;
		return colorToName.TryGetValue (hex, out name);
	}

	/// <summary>
	/// Some standard HTML colors can be resolved by name. This method takes a name and tests if
	/// there is a hex encoding RGB, returning any it finds in the out parameter
	/// </summary>
	public static bool TryNameToHex (string colorName, out string hex)
	{
		hex = null;
		return nameToColor.TryGetValue (colorName, out hex);
	}
}
