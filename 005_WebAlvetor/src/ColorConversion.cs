/*
 * Converts colors, points, sizes, rectangles, transforms, pens, brushes and paths between the
 * program's own rendering types and their System.Drawing (GDI+) and WPF counterparts, and parses
 * color strings. Color parsing tries 3- or 6-digit hex first, then a case-insensitive name table
 * that the static constructor fills once. Most conversions toward GDI+ or WPF multiply
 * coordinates, lengths and transform offsets by 4/3, and FromGdiPointF and FromGdiPath divide by
 * it, so a round trip returns the input apart from float rounding. FromGdiPathExact and the width
 * in ToGdiPen are not scaled. The path converters walk entries in order, carrying the current
 * point or figure from one entry to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using Size = WebAlvetor.WordGlue4.Size;
using Logs = WebAlvetor.WordGlue4.Logs;
using Rendering = WebAlvetor.WordGlue4.Rendering;

	/// <summary>
	/// Holds only static members, so the name table and every converter are shared process-wide
	/// state with no instance setup.
	/// </summary>
	static class ColorConversion
	{
		/// <summary>
		/// The comparer ignores case, so "Red", "RED" and "red" all hit one entry. It is a public
		/// mutable field, so anything that writes to it changes what ParseColor returns everywhere.
		/// </summary>
		public static Dictionary<string,Color> NamedColors = new Dictionary<string, Color>(
StringComparer.InvariantCultureIgnoreCase );
/// <summary>
/// Runs once before first use. It fills the table with indexer assignment, which replaces an
/// existing entry instead of throwing, so a repeated key keeps the value of its last assignment.
/// </summary>
static ColorConversion()
{
NamedColors["aliceblue"]=Color.FromArgb(255, 240, 248, 255);
NamedColors["antiquewhite"]=Color.FromArgb(255, 250, 235, 215);
NamedColors["aqua"]=Color.FromArgb(255, 0, 255, 255);
NamedColors["aquamarine"]=Color.FromArgb(255, 127, 255, 212);
NamedColors["azure"]=Color.FromArgb(255, 240, 255, 255);
NamedColors["beige"]=Color.FromArgb(255, 245, 245, 220);
NamedColors["bisque"]=Color.FromArgb(255, 255, 228, 196);
NamedColors["black"]=Color.FromArgb(255, 0, 0, 0);
NamedColors["blanchedalmond"]=Color.FromArgb(255, 255, 235, 205);
NamedColors["blue"]=Color.FromArgb(255, 0, 0, 255);
NamedColors["blueviolet"]=Color.FromArgb(255, 138, 43, 226);
NamedColors["brown"]=Color.FromArgb(255, 165, 42, 42);
NamedColors["burlywood"]=Color.FromArgb(255, 222, 184, 135);
NamedColors["cadetblue"]=Color.FromArgb(255, 95, 158, 160);
NamedColors["chartreuse"]=Color.FromArgb(255, 127, 255, 0);
NamedColors["chocolate"]=Color.FromArgb(255, 210, 105, 30);
NamedColors["coral"]=Color.FromArgb(255, 255, 127, 80);
NamedColors["cornflowerblue"]=Color.FromArgb(255, 100, 149, 237);
NamedColors["cornsilk"]=Color.FromArgb(255, 255, 248, 220);
NamedColors["crimson"]=Color.FromArgb(255, 220, 20, 60);
NamedColors["cyan"]=Color.FromArgb(255, 0, 255, 255);
NamedColors["darkblue"]=Color.FromArgb(255, 0, 0, 139);
NamedColors["darkcyan"]=Color.FromArgb(255, 0, 139, 139);
NamedColors["darkgoldenrod"]=Color.FromArgb(255, 184, 134, 11);
NamedColors["darkgray"]=Color.FromArgb(255, 169, 169, 169);
NamedColors["darkgreen"]=Color.FromArgb(255, 0, 100, 0);
NamedColors["darkgrey"]=Color.FromArgb(255, 169, 169, 169);
NamedColors["darkkhaki"]=Color.FromArgb(255, 189, 183, 107);
NamedColors["darkmagenta"]=Color.FromArgb(255, 139, 0, 139);
NamedColors["darkolivegreen"]=Color.FromArgb(255, 85, 107, 47);
NamedColors["darkorange"]=Color.FromArgb(255, 255, 140, 0);
NamedColors["darkorchid"]=Color.FromArgb(255, 153, 50, 204);
NamedColors["darkred"]=Color.FromArgb(255, 139, 0, 0);
NamedColors["darksalmon"]=Color.FromArgb(255, 233, 150, 122);
NamedColors["darkseagreen"]=Color.FromArgb(255, 143, 188, 143);
NamedColors["darkslateblue"]=Color.FromArgb(255, 72, 61, 139);
NamedColors["darkslategray"]=Color.FromArgb(255, 47, 79, 79);
NamedColors["darkslategrey"]=Color.FromArgb(255, 47, 79, 79);
NamedColors["darkturquoise"]=Color.FromArgb(255, 0, 206, 209);
NamedColors["darkviolet"]=Color.FromArgb(255, 148, 0, 211);
NamedColors["deeppink"]=Color.FromArgb(255, 255, 20, 147);
NamedColors["deepskyblue"]=Color.FromArgb(255, 0, 191, 255);
NamedColors["dimgray"]=Color.FromArgb(255, 105, 105, 105);
NamedColors["dimgrey"]=Color.FromArgb(255, 105, 105, 105);
NamedColors["dodgerblue"]=Color.FromArgb(255, 30, 144, 255);
NamedColors["firebrick"]=Color.FromArgb(255, 178, 34, 34);
NamedColors["floralwhite"]=Color.FromArgb(255, 255, 250, 240);
NamedColors["forestgreen"]=Color.FromArgb(255, 34, 139, 34);
NamedColors["fuchsia"]=Color.FromArgb(255, 255, 0, 255);
NamedColors["gainsboro"]=Color.FromArgb(255, 220, 220, 220);
NamedColors["ghostwhite"]=Color.FromArgb(255, 248, 248, 255);
NamedColors["gold"]=Color.FromArgb(255, 255, 215, 0);
NamedColors["goldenrod"]=Color.FromArgb(255, 218, 165, 32);
NamedColors["gray"]=Color.FromArgb(255, 128, 128, 128);
NamedColors["green"]=Color.FromArgb(255, 0, 128, 0);
NamedColors["greenyellow"]=Color.FromArgb(255, 173, 255, 47);
NamedColors["grey"]=Color.FromArgb(255, 128, 128, 128);
NamedColors["honeydew"]=Color.FromArgb(255, 240, 255, 240);
NamedColors["hotpink"]=Color.FromArgb(255, 255, 105, 180);
NamedColors["indianred"]=Color.FromArgb(255, 205, 92, 92);
NamedColors["indigo"]=Color.FromArgb(255, 75, 0, 130);
NamedColors["ivory"]=Color.FromArgb(255, 255, 255, 240);
NamedColors["khaki"]=Color.FromArgb(255, 240, 230, 140);
NamedColors["lavender"]=Color.FromArgb(255, 230, 230, 250);
NamedColors["lightblue"]=Color.FromArgb(255, 173, 216, 230);
NamedColors["lightcoral"]=Color.FromArgb(255, 240, 128, 128);
NamedColors["lightcyan"]=Color.FromArgb(255, 224, 255, 255);
NamedColors["lightgoldenrodyellow"]=Color.FromArgb(255, 250, 250, 210);
NamedColors["lightgray"]=Color.FromArgb(255, 211, 211, 211);
NamedColors["lightgreen"]=Color.FromArgb(255, 144, 238, 144);
NamedColors["lightgrey"]=Color.FromArgb(255, 211, 211, 211);
NamedColors["lightpink"]=Color.FromArgb(255, 255, 182, 193);
NamedColors["lightsalmon"]=Color.FromArgb(255, 255, 160, 122);
NamedColors["lightseagreen"]=Color.FromArgb(255, 32, 178, 170);
NamedColors["lightskyblue"]=Color.FromArgb(255, 135, 206, 250);
NamedColors["lightslategray"]=Color.FromArgb(255, 119, 136, 153);
NamedColors["lightslategrey"]=Color.FromArgb(255, 119, 136, 153);
NamedColors["lightsteelblue"]=Color.FromArgb(255, 176, 196, 222);
NamedColors["lightyellow"]=Color.FromArgb(255, 255, 255, 224);
NamedColors["lime"]=Color.FromArgb(255, 0, 255, 0);
NamedColors["limegreen"]=Color.FromArgb(255, 50, 205, 50);
NamedColors["linen"]=Color.FromArgb(255, 250, 240, 230);
NamedColors["magenta"]=Color.FromArgb(255, 255, 0, 255);
NamedColors["maroon"]=Color.FromArgb(255, 128, 0, 0);
NamedColors["mediumaquamarine"]=Color.FromArgb(255, 102, 205, 170);
NamedColors["mediumblue"]=Color.FromArgb(255, 0, 0, 205);
NamedColors["mediumorchid"]=Color.FromArgb(255, 186, 85, 211);
NamedColors["mediumpurple"]=Color.FromArgb(255, 147, 112, 219);
NamedColors["mediumseagreen"]=Color.FromArgb(255, 60, 179, 113);
NamedColors["mediumslateblue"]=Color.FromArgb(255, 123, 104, 238);
NamedColors["mediumspringgreen"]=Color.FromArgb(255, 0, 250, 154);
NamedColors["mediumturquoise"]=Color.FromArgb(255, 72, 209, 204);
NamedColors["mediumvioletred"]=Color.FromArgb(255, 199, 21, 133);
NamedColors["midnightblue"]=Color.FromArgb(255, 25, 25, 112);
NamedColors["mintcream"]=Color.FromArgb(255, 245, 255, 250);
NamedColors["mistyrose"]=Color.FromArgb(255, 255, 228, 225);
NamedColors["moccasin"]=Color.FromArgb(255, 255, 228, 181);
NamedColors["navajowhite"]=Color.FromArgb(255, 255, 222, 173);
NamedColors["navy"]=Color.FromArgb(255, 0, 0, 128);
NamedColors["oldlace"]=Color.FromArgb(255, 253, 245, 230);
NamedColors["olive"]=Color.FromArgb(255, 128, 128, 0);
NamedColors["olivedrab"]=Color.FromArgb(255, 107, 142, 35);
NamedColors["orange"]=Color.FromArgb(255, 255, 165, 0);
NamedColors["orangered"]=Color.FromArgb(255, 255, 69, 0);
NamedColors["orchid"]=Color.FromArgb(255, 218, 112, 214);
NamedColors["palegoldenrod"]=Color.FromArgb(255, 238, 232, 170);
NamedColors["palegreen"]=Color.FromArgb(255, 152, 251, 152);
NamedColors["paleturquoise"]=Color.FromArgb(255, 175, 238, 238);
NamedColors["palevioletred"]=Color.FromArgb(255, 219, 112, 147);
NamedColors["papayawhip"]=Color.FromArgb(255, 255, 239, 213);
NamedColors["peachpuff"]=Color.FromArgb(255, 255, 218, 185);
NamedColors["peru"]=Color.FromArgb(255, 205, 133, 63);
NamedColors["pink"]=Color.FromArgb(255, 255, 192, 203);
NamedColors["plum"]=Color.FromArgb(255, 221, 160, 221);
NamedColors["powderblue"]=Color.FromArgb(255, 176, 224, 230);
NamedColors["purple"]=Color.FromArgb(255, 128, 0, 128);
NamedColors["red"]=Color.FromArgb(255, 255, 0, 0);
NamedColors["rosybrown"]=Color.FromArgb(255, 188, 143, 143);
NamedColors["royalblue"]=Color.FromArgb(255, 65, 105, 225);
NamedColors["saddlebrown"]=Color.FromArgb(255, 139, 69, 19);
NamedColors["salmon"]=Color.FromArgb(255, 250, 128, 114);
NamedColors["sandybrown"]=Color.FromArgb(255, 244, 164, 96);
NamedColors["seagreen"]=Color.FromArgb(255, 46, 139, 87);
NamedColors["seashell"]=Color.FromArgb(255, 255, 245, 238);
NamedColors["sienna"]=Color.FromArgb(255, 160, 82, 45);
NamedColors["silver"]=Color.FromArgb(255, 192, 192, 192);
NamedColors["skyblue"]=Color.FromArgb(255, 135, 206, 235);
NamedColors["slateblue"]=Color.FromArgb(255, 106, 90, 205);
NamedColors["slategray"]=Color.FromArgb(255, 112, 128, 144);
NamedColors["slategrey"]=Color.FromArgb(255, 112, 128, 144);
NamedColors["snow"]=Color.FromArgb(255, 255, 250, 250);
NamedColors["springgreen"]=Color.FromArgb(255, 0, 255, 127);
NamedColors["steelblue"]=Color.FromArgb(255, 70, 130, 180);
NamedColors["tan"]=Color.FromArgb(255, 210, 180, 140);
NamedColors["teal"]=Color.FromArgb(255, 0, 128, 128);
NamedColors["thistle"]=Color.FromArgb(255, 216, 191, 216);
NamedColors["tomato"]=Color.FromArgb(255, 255, 99, 71);
NamedColors["turquoise"]=Color.FromArgb(255, 64, 224, 208);
NamedColors["violet"]=Color.FromArgb(255, 238, 130, 238);
NamedColors["wheat"]=Color.FromArgb(255, 245, 222, 179);
NamedColors["white"]=Color.FromArgb(255, 255, 255, 255);
NamedColors["whitesmoke"]=Color.FromArgb(255, 245, 245, 245);
NamedColors["yellow"]=Color.FromArgb(255, 255, 255, 0);
NamedColors["yellowgreen"]=Color.FromArgb(255, 154, 205, 50);
// Alpha 0 makes this entry invisible whatever its RGB channels are. ParseColor handles the exact
// lowercase spelling before the lookup, so only other casings of the word reach this entry.
NamedColors["transparent"]=Color.FromArgb(0, 255, 255, 255);
// Because of the case-insensitive comparer, keys in this block that differ from earlier ones only
// by case overwrite those entries rather than adding new ones.
NamedColors["aliceBlue"]=Color.FromArgb(255, 240, 248, 255);
NamedColors["antiqueWhite"]=Color.FromArgb(255, 250, 235, 215);
NamedColors["blanchedAlmond"]=Color.FromArgb(255, 255, 235, 205);
NamedColors["blueViolet"]=Color.FromArgb(255, 138, 43, 226);
NamedColors["cadetBlue"]=Color.FromArgb(255, 95, 158, 160);
NamedColors["cornflowerBlue"]=Color.FromArgb(255, 100, 149, 237);
NamedColors["darkBlue"]=Color.FromArgb(255, 0, 0, 139);
NamedColors["darkCyan"]=Color.FromArgb(255, 0, 139, 139);
NamedColors["darkGoldenrod"]=Color.FromArgb(255, 184, 134, 11);
NamedColors["darkGray"]=Color.FromArgb(255, 169, 169, 169);
NamedColors["darkGreen"]=Color.FromArgb(255, 0, 100, 0);
NamedColors["darkKhaki"]=Color.FromArgb(255, 189, 183, 107);
NamedColors["darkMagenta"]=Color.FromArgb(255, 139, 0, 139);
NamedColors["darkOliveGreen"]=Color.FromArgb(255, 85, 107, 47);
NamedColors["darkOrchid"]=Color.FromArgb(255, 153, 50, 204);
NamedColors["dark.ORchid"]=Color.FromArgb(255, 176, 224, 230);
NamedColors["darkRed"]=Color.FromArgb(255, 139, 0, 0);
NamedColors["darkSalmon"]=Color.FromArgb(255, 233, 150, 122);
NamedColors["darkSeaGreen"]=Color.FromArgb(255, 143, 188, 143);
NamedColors["darkSlateBlue"]=Color.FromArgb(255, 72, 61, 139);
NamedColors["darkSlateGray"]=Color.FromArgb(255, 47, 79, 79);
NamedColors["darkSlatqGrey"]=Color.FromArgb(255, 250, 128, 114);
NamedColors["darkTurquoise"]=Color.FromArgb(255, 0, 206, 209);
NamedColors["dark.VIolet"]=Color.FromArgb(255, 46, 139, 87);
NamedColors["deepPink"]=Color.FromArgb(255, 255, 20, 147);
NamedColors["deepSkyBlue"]=Color.FromArgb(255, 0, 191, 255);
NamedColors["dimGray"]=Color.FromArgb(255, 105, 105, 105);
NamedColors["dimGrey"]=Color.FromArgb(255, 105, 105, 105);
NamedColors["dodgerBlue"]=Color.FromArgb(255, 30, 144, 255);
NamedColors["firebrick"]=Color.FromArgb(255, 178, 34, 34);
NamedColors["floralwhite"]=Color.FromArgb(255, 255, 250, 240);
NamedColors["forestgreen"]=Color.FromArgb(255, 34, 139, 34);
NamedColors["fuchsia"]=Color.FromArgb(255, 255, 0, 255);
NamedColors["gainsboro"]=Color.FromArgb(255, 220, 220, 220);
NamedColors["ghostwhite"]=Color.FromArgb(255, 248, 248, 255);
NamedColors["gold"]=Color.FromArgb(255, 255, 215, 0);
NamedColors["goldenrod"]=Color.FromArgb(255, 218, 165, 32);
NamedColors["gray"]=Color.FromArgb(255, 128, 128, 128);
NamedColors["green"]=Color.FromArgb(255, 0, 128, 0);
NamedColors["greenyellow"]=Color.FromArgb(255, 173, 255, 47);
NamedColors["grey"]=Color.FromArgb(255, 128, 128, 128);
NamedColors["honeydew"]=Color.FromArgb(255, 240, 255, 240);
NamedColors["hotpink"]=Color.FromArgb(255, 255, 105, 180);
NamedColors["indianred"]=Color.FromArgb(255, 205, 92, 92);
NamedColors["indigo"]=Color.FromArgb(255, 75, 0, 130);
NamedColors["ivory"]=Color.FromArgb(255, 255, 255, 240);
}
/// <summary>
/// Accepts only ASCII 0-9, a-f and A-F, so full-width or other Unicode digits are rejected.
/// </summary>
private static bool IsHexDigit(char a)
{
if ( a >= '0' && a <= '9' ) return true;
if ( a >= 'a' && a <= 'f' ) return true;
if ( a >= 'A' && a <= 'F' ) return true;
return false;
}
/// <summary>
/// Expects the digits without a leading '#'. Only lengths 3 and 6 pass, so 4- or 8-digit forms with
/// alpha fall through to the name lookup.
/// </summary>
private static bool IsHexColor(string a)
{
if ( a.Length != 6 && a.Length != 3 ) return false;
for ( int b =0;b<a.Length;b ++)
{
if ( IsHexDigit( a[b] ) == false ) return false;
}
return true;
}
/// <summary>
/// Uses Color.Transparent as the fallback, so an unknown string gives the same result as an empty
/// one.
/// </summary>
public static Color ParseColor(string a)
{
return ParseColor(a, Color.Transparent );
}
/// <summary>
/// Order of checks: empty, the exact word "transparent", hex, then the name table, then the
/// fallback b, or Transparent when b is null.
/// </summary>
public static Color ParseColor(string a, Color? b)
{
// Null or empty input returns Transparent even when a fallback b is supplied.
if ( string.IsNullOrEmpty(a) ) return Color.Transparent;
// The comparison is case-sensitive, so only lowercase "transparent" returns the caller's fallback
// here. "Transparent" skips this branch and resolves through the table to alpha 0.
if ( a == "transparent" ) { if ( b.HasValue == false ) return Color.Transparent; return (Color)b; }
// Hex is tried before names, so any 3- or 6-character string made only of hex letters is read as a
// color code. FromHtml expands the short form by doubling each digit, so "f80" gives the same
// color as "ff8800".
if ( IsHexColor(a) ) return System.Drawing.ColorTranslator.FromHtml("#" + a);
// The initial Green is never returned, because TryGetValue overwrites the out variable whether or
// not it finds the key.
Color c =Color.Green;
if ( NamedColors.TryGetValue(a, out c) ) return c;
if ( b.HasValue == false ) return Color.Transparent; return (Color)b;
}
	#region Converters

	/// <summary>
	/// Only the translation is scaled. The four matrix elements pass through unchanged, so OffsetX
	/// 3 becomes 4 while a scale factor of 2 stays 2. Null in gives null out.
	/// </summary>
	public static System.Windows.Media.Transform ToWpfTransform(WebAlvetor.WordGlue4.Rendering.Transform a)
	{
		if (a == null)
			return null;
		return new System.Windows.Media.MatrixTransform(
			a.M11,
			a.M12,
			a.M21,
			a.M22,
			a.OffsetX * (4.0 / 3.0),
			a.OffsetY * (4.0 / 3.0)
			);
	}

	/// <summary>
	/// Uses only the source color, so the result is always a solid brush.
	/// </summary>
	public static System.Windows.Media.Brush ToWpfBrush(WebAlvetor.WordGlue4.Rendering.Brush a)
	{
		if (a == null)
			return null;
		return new System.Windows.Media.SolidColorBrush(ToWpfColor(a.Color));
	}

	/// <summary>
	/// The stroke width is scaled by 4/3 (width 3 becomes 4), but dash lengths and the dash offset
	/// are copied unscaled.
	/// </summary>
	public static System.Windows.Media.Pen ToWpfPen(WebAlvetor.WordGlue4.Rendering.Pen a)
	{
		if (a == null)
			return null;
		// The pen color is wrapped in a temporary Rendering.Brush so the brush converter does the
		// color conversion.
		var q = new System.Windows.Media.Pen(
			ToWpfBrush(new Rendering.Brush(a.Color)),
			a.Width * (4.0 / 3.0));
		if (a.Dashed)
		{
			var dashes = new List<double>();
			foreach (double d in a.DashPattern)
			{
				// Each dash value is narrowed to float before it is stored as a double, so values
				// lose precision beyond float range.
				float f = (float)d;
				dashes.Add(f);
			}
			q.DashStyle = new System.Windows.Media.DashStyle(
				dashes,
				a.DashOffset
				);
		}
		// An enum cast, so it assumes the two PenLineCap enums share numeric values. It runs
		// whether or not the pen is dashed.
		q.DashCap = (System.Windows.Media.PenLineCap)a.DashCap;
		return q;
	}

	/// <summary>
	/// Scales all four values by 4/3, then normalizes so the result has non-negative size. Example:
	/// X 10, Width -4 become 13.33 and -5.33, then X 8 and Width 5.33.
	/// </summary>
	public static System.Windows.Rect ToWpfRect(Rect a)
	{
		double x = a.X * (4.0 / 3.0);
		double y = a.Y * (4.0 / 3.0);
		double w = a.Width * (4.0 / 3.0);
		double h = a.Height * (4.0 / 3.0);
		// Keeps the rectangle's far edge fixed: it moves the origin to the near edge and flips the
		// sign.
		if ( w < 0 )
		{
			x += w;
			w = -w;
		}
		if ( h < 0 )
		{
			y += h;
			h = -h;
		}
		return new System.Windows.Rect(
			x,y,w,h);
	}

	/// <summary>
	/// Copies channels one to one with no premultiplication or color-space change.
	/// </summary>
	public static System.Windows.Media.Color ToWpfColor(System.Drawing.Color a)
	{
		return System.Windows.Media.Color.FromArgb(
			a.A,
			a.R,
			a.G,
			a.B
			);
	}

	public static System.Windows.Media.Color ToWpfColor(WebAlvetor.WordGlue4.Rendering.Color a)
	{
		return System.Windows.Media.Color.FromArgb(
			a.A,
			a.R,
			a.G,
			a.B
			);
	}

	/// <summary>
	/// No rounding here, so WPF receives the full double values after scaling.
	/// </summary>
	public static System.Windows.Point ToWpfPoint(Point a)
	{
		return new System.Windows.Point(a.X * (4.0 / 3.0), a.Y * (4.0 / 3.0));
	}

	/// <summary>
	/// Identical scaling to ToGdiLength. Example: 6 becomes 8.
	/// </summary>
	public static double ToWpfLength(double a)
	{
		return (double)(a * (4.0 / 3.0));
	}
	
	public static double ToGdiLength(double a)
	{
		return a * (4.0 / 3.0);
	}

	/// <summary>
	/// The int cast truncates toward zero, so 1 becomes 1.33 and then 1, and -1 becomes -1.33 and
	/// then -1, rather than rounding.
	/// </summary>
	public static System.Drawing.Point ToGdiPoint(Point a)
	{
		return new System.Drawing.Point(
			(int)(a.X * (4.0 / 3.0)),
			(int)(a.Y * (4.0 / 3.0)));
	}

	public static System.Drawing.PointF ToGdiPointF(Point a)
	{
		return new System.Drawing.PointF(
			(float)(a.X * (4.0 / 3.0)),
			(float)(a.Y * (4.0 / 3.0)));
	}

	/// <summary>
	/// Truncates like ToGdiPoint and does not normalize negative sizes.
	/// </summary>
	public static System.Drawing.Size ToGdiSize(Size a)
	{
		return new System.Drawing.Size(
			(int)(a.Width * (4.0 / 3.0)),
			(int)(a.Height * (4.0 / 3.0)));
	}

	/// <summary>
	/// The inverse of ToGdiPointF: 8 divided by 4/3 gives 6.
	/// </summary>
	public static Point FromGdiPointF(System.Drawing.PointF a)
	{
		return new Point(
			a.X / (4.0 / 3.0),
			a.Y / (4.0 / 3.0));
	}

	/// <summary>
	/// X and Y are cast directly, while width and height go through ClampToInt so infinite sizes
	/// become int.MaxValue or int.MinValue. Negative sizes are kept as-is.
	/// </summary>
	public static System.Drawing.Rectangle ToGdiRectangle(Rect a)
	{
		return new System.Drawing.Rectangle(
			(int)(a.X * (4.0 / 3.0)),
			(int)(a.Y * (4.0 / 3.0)),
			ClampToInt(a.Width  * (4.0/3.0)),
			ClampToInt( a.Height * (4.0/3.0) ));
	}

	/// <summary>
	/// Unlike ToWpfRect, negative width or height is not normalized.
	/// </summary>
	public static System.Drawing.RectangleF ToGdiRectangleF(Rect a)
	{
		return new System.Drawing.RectangleF(
			(float)(a.X * (4.0/3.0)),
			(float)(a.Y * (4.0/3.0)),
			(float)(a.Width  * (4.0/3.0)),
			(float)(a.Height * (4.0/3.0)));
	}
	
	/// <summary>
	/// Infinities map to the int extremes. NaN throws ArithmeticException instead of producing an
	/// arbitrary integer.
	/// </summary>
	static int ClampToInt(double a)
	{
		if ( double.IsPositiveInfinity(a) ) return int.MaxValue;
		if ( double.IsNegativeInfinity(a) ) return int.MinValue;
		if ( double.IsNaN(a) ) throw new ArithmeticException("Value is not a number.");
		return (int)a;
	}

	/// <summary>
	/// Uses the same 4/3 factor as the other GDI+ converters.
	/// </summary>
	public static System.Drawing.Drawing2D.Matrix ToGdiMatrix(Rendering.Transform a)
	{
		return ToGdiMatrix(a, 4.0/3.0);
	}
	/// <summary>
	/// Only OffsetX and OffsetY are multiplied by scale. The linear part is passed through so
	/// rotation and scale factors are preserved.
	/// </summary>
	public static System.Drawing.Drawing2D.Matrix ToGdiMatrix(Rendering.Transform a, double scale)
	{
		return new System.Drawing.Drawing2D.Matrix(
			(float)a.M11,
			(float)a.M12,
			(float)a.M21,
			(float)a.M22,
			(float)(a.OffsetX * scale),
			(float)(a.OffsetY * scale)
			);
	}

	/// <summary>
	/// Rebuilds the path as GDI+ figures, scaling every point by 4/3.
	/// </summary>
	public static System.Drawing.Drawing2D.GraphicsPath ToGdiPath(Rendering.GraphicsPath a)
	{
		var p = new System.Drawing.Drawing2D.GraphicsPath();
		// Holds the current pen position. It is null before the first Move and after each
		// CloseSubpath.
		Point? 
			start = null;
		foreach (var e in a.Entries)
		{
			switch (e.Type)
			{
				case Rendering.GraphicsPath.EntryType.Move:
					// A Move while a figure is still open ends that figure, leaving it open, so each
					// Move begins a separate figure.
					if (start.HasValue)
						p.StartFigure();
					start = e.Points[0];
					break;
				case Rendering.GraphicsPath.EntryType.Line:
					// A line runs from the current position to the new point. With no current
					// position, GetValueOrDefault supplies the default Point as the start.
					p.AddLine(ToGdiPointF(start.GetValueOrDefault()), ToGdiPointF(e.Points[0]));
					start = e.Points[0];
					break;
				case Rendering.GraphicsPath.EntryType.Curve:
					// A curve's start is the current position. Points[0] and Points[1] are the
					// control points and Points[2] is the end, which becomes the new position.
					p.AddBezier(
						ToGdiPointF(start.GetValueOrDefault()),
						ToGdiPointF(e.Points[0]),
						ToGdiPointF(e.Points[1]),
						ToGdiPointF(e.Points[2] ));
					start = e.Points[2];
					break;
				// Clearing start here stops the next Move from calling StartFigure a second time
				// on a figure that is already closed.
				case Rendering.GraphicsPath.EntryType.CloseSubpath:
					p.CloseFigure();
					start = null;
					break;
			}
		}
		return p;
	}

	/// <summary>
	/// Reads the GDI+ point-type bytes. The low three bits give the point kind (0 start, 1 line, 3
	/// Bezier) and bit 0x80 marks a point that closes its subpath. Points are scaled back by 3/4.
	/// </summary>
	public static Rendering.GraphicsPath FromGdiPath(System.Drawing.Drawing2D.GraphicsPath a)
	{
		Rendering.GraphicsPath p = new Rendering.GraphicsPath();
		// PathTypes and PathPoints are parallel arrays, so index f addresses the same point in
		// both.
		byte[] t = a.PathTypes;
		System.Drawing.PointF[] pp = a.PathPoints;
		for ( int f=0;f<t.Length;f ++)
		{
			// Other low-bit values match no case and add no entry, though their close flag is
			// still honoured.
			switch ( t[f] & 7 )
			{
				case 0: // moveto
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Move,
						FromGdiPointF( pp[f])));
					break;
				case 1: // lineto
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Line,
						FromGdiPointF(pp[f])));
					break;
				case 3: // bezier
					// A Bezier needs three points from f onward. If fewer remain, the point is
					// skipped, and continue also bypasses its close-flag check.
					if ( f+2 >= pp.Length )
					{
						Assert.LogOnce( "Truncated Shape Path.");
						continue;
					}
					// The two ++f steps consume the control points and the end point, so the for
					// loop resumes after the curve. The close test below then reads the flag on
					// the curve's last point, where GDI+ stores it.
					Point
			p1 = FromGdiPointF(pp[f]),
			p2 = FromGdiPointF(pp[++f]),
			p3 = FromGdiPointF(pp[++f]);
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Curve,
						p1,p2,p3
						));
					break;
			}
			// Bit 0x80 can sit on a line or curve point, so a CloseSubpath entry is appended right
			// after that point's entry.
			if ( (t[f] & 128) != 0 )
				p.Entries.Add(new Rendering.GraphicsPath.Entry(
					Rendering.GraphicsPath.EntryType.CloseSubpath));
		}
		return p;
	}

	public static System.Drawing.Color ToGdiColor(Rendering.Color a)
	{
		return System.Drawing.Color.FromArgb(
			(int)a.A,
			(int)a.R,
			(int)a.G,
			(int)a.B
			);
	}

	/// <summary>
	/// Width is passed through without the 4/3 factor that ToWpfPen applies. DashCap and the custom
	/// pattern are set only for dashed pens, so solid pens keep the GDI+ defaults.
	/// </summary>
	public static System.Drawing.Pen ToGdiPen(Rendering.Pen a)
	{
		if (a == null)
			return null;
		System.Drawing.Pen p = new System.Drawing.Pen(
			ToGdiColor(a.Color),
			(float)a.Width);
		if (a.Dashed)
		{
			p.DashCap = (System.Drawing.Drawing2D.DashCap)a.DashCap;
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
			p.DashPattern = ToSingleArray(a.DashPattern);
		}
		return p;
	}

	/// <summary>
	/// Like ToWpfBrush, only the color is used, giving a solid brush.
	/// </summary>
	public static System.Drawing.Brush ToGdiBrush(Rendering.Brush a)
	{
		if (a == null)
			return null;
		return new System.Drawing.SolidBrush(ToGdiColor(a.Color));
	}

	/// <summary>
	/// Copies the ARGB channels with no scaling.
	/// </summary>
	public static Rendering.Color FromGdiColor(System.Drawing.Color a)
	{
		return Rendering.Color.FromArgb(a.A, a.R, a.G, a.B);
	}


	/// <summary>
	/// Each Move opens a new figure and adds it at once, so later segments mutate a figure already
	/// in the geometry.
	/// </summary>
	public static System.Windows.Media.PathGeometry ToWpfGeometry(Rendering.GraphicsPath a)
	{
		var p = new System.Windows.Media.PathGeometry();
		System.Windows.Media.PathFigure
			figure = null;
		foreach (var e in a.Entries)
		{
			switch (e.Type)
			{
				case Rendering.GraphicsPath.EntryType.Move:
					// A Move without a preceding CloseSubpath leaves the previous figure open.
					figure = new System.Windows.Media.PathFigure();
					figure.StartPoint = ToWpfPoint(e.Points[0]);
					p.Figures.Add(figure);
					break;
				case Rendering.GraphicsPath.EntryType.Line:
					var l = new System.Windows.Media.LineSegment();
					l.Point = ToWpfPoint(e.Points[0]);
					// Segments with no current figure (before any Move, or after a close) are
					// dropped. A warning is logged only when Logs.Warning is set.
					if (figure != null)
						figure.Segments.Add(l);
					else
					{
						if (Logs.Warning != null)
							Logs.Warning.AppendLine("Line without Move.");
					}
					break;
				case Rendering.GraphicsPath.EntryType.Curve:
					var t = new System.Windows.Media.BezierSegment();
					t.Point1 = ToWpfPoint(e.Points[0]);
					t.Point2 = ToWpfPoint(e.Points[1]);
					t.Point3 = ToWpfPoint(e.Points[2]);
					if (figure != null)
						figure.Segments.Add(t);
					else
					{
						if (Logs.Warning != null)
							Logs.Warning.AppendLine("Curve without Move.");
					}
					break;
				case Rendering.GraphicsPath.EntryType.CloseSubpath:
					// Resetting figure to null forces the next segment to follow a Move. Otherwise
					// it is dropped as orphaned.
					if (figure != null)
						figure.IsClosed = true;
					figure = null;
					break;
			}
		}
		return p;
	}

	/// <summary>
	/// Null in gives null out. Each element is narrowed to float, so precision beyond float range
	/// is lost.
	/// </summary>
	public static float[] ToSingleArray(double[] a)
	{
		if (a == null)
			return null;
		float[] p = new float[a.Length];
		for (int f = 0; f < a.Length; f++)
			p[f] = (float)a[f];
		return p;
	}

	/// <summary>
	/// Null in gives null out. Widening float to double is exact, so the intermediate float cast
	/// changes nothing.
	/// </summary>
	public static double[] ToDoubleArray(float[] a)
	{
		if (a == null)
			return null;
		double[] p = new double[a.Length];
		for (int f = 0; f < a.Length; f++)
			p[f] = (float)a[f];
		return p;
	}

	/// <summary>
	/// Same walk as FromGdiPath but copies coordinates unchanged. It drops truncated Bezier runs
	/// silently, without logging.
	/// </summary>
	public static Rendering.GraphicsPath FromGdiPathExact(GraphicsPath a)
	{
		Rendering.GraphicsPath p = new Rendering.GraphicsPath();
		byte[] t = a.PathTypes;
		System.Drawing.PointF[] pp = a.PathPoints;
		for (int f = 0; f < t.Length; f++)
		{
			switch (t[f] & 7)
			{
				case 0: // moveto
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Move,
						new Point(pp[f].X, pp[f].Y)));
					break;
				case 1: // lineto
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Line,
						new Point(pp[f].X, pp[f].Y)));
					break;
				case 3: // bezier
					if (f + 2 >= pp.Length)
					{
						continue;
					}
					// Arguments evaluate left to right, so ++f runs before pp[f].Y is read, and
					// both coordinates come from the same advanced point.
					Point
						p1 = new Point(pp[f].X, pp[f].Y),
						p2 = new Point(pp[++f].X, pp[f].Y),
						p3 = new Point(pp[++f].X, pp[f].Y);
					p.Entries.Add(new Rendering.GraphicsPath.Entry(
						Rendering.GraphicsPath.EntryType.Curve,
						p1, p2, p3
						));
					break;
			}
			// As in FromGdiPath, after a curve f indexes its end point, so the close flag is read
			// from there.
			if ((t[f] & 128) != 0)
				p.Entries.Add(new Rendering.GraphicsPath.Entry(
					Rendering.GraphicsPath.EntryType.CloseSubpath));
		}
		return p;
	}
	#endregion
	}
