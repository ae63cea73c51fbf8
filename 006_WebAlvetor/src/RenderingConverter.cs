/*
 * Converts WordGlue4 rendering values (points, sizes, rects, transforms, pens, brushes, colors and
 * paths) into their WPF and System.Drawing forms, and converts System.Drawing paths, points and
 * colors back. By default, coordinate conversions toward WPF or System.Drawing multiply by 4/3 and
 * the From methods divide by it, so ToDrawingPointF followed by FromDrawingPointF gives back the
 * input up to float rounding. FromDrawingPathUnscaled instead copies coordinates unchanged. Color
 * text is resolved by ParseColor against the shared NamedColors table. The class holds no state
 * apart from that table, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using Rendering = WebAlvetor.WordGlue4.Rendering;
using Color = System.Drawing.Color;
using Point = WebAlvetor.WordGlue4.Point;
using Rect = WebAlvetor.WordGlue4.Rect;
using Size = WebAlvetor.WordGlue4.Size;
using Transform = WebAlvetor.WordGlue4.Rendering.Transform;
using Brush = WebAlvetor.WordGlue4.Rendering.Brush;
using Pen = WebAlvetor.WordGlue4.Rendering.Pen;
using GraphicsPath = WebAlvetor.WordGlue4.Rendering.GraphicsPath;
using Logs = WebAlvetor.WordGlue4.Logs;

/// <exclude />
internal static class RenderingConverter{
	/// <summary>
	/// Maps color names, read from ResourceStrings when the class initializes, to opaque colors
	/// with alpha 255. Lookups ignore case under the invariant culture, so names that differ only
	/// in letter case find the same entry. Because the entries use index initializers, a key that
	/// resolves to the same text as an earlier key replaces that entry instead of throwing. The
	/// field is public and writable, so entries added at run time also become visible to
	/// ParseColor.
	/// </summary>
	public static Dictionary<string,Color> NamedColors=new Dictionary<string, Color>(StringComparer.InvariantCultureIgnoreCase){
		[ResourceStrings.GetString(-1833412379)]=Color.FromArgb(255,240,248,255),
		[ResourceStrings.GetString(-1833412459)]=Color.FromArgb(255,250,235,215),
		[ResourceStrings.GetString(-1833412474)]=Color.FromArgb(255,0,255,255),
		[ResourceStrings.GetString(-1833412429)]=Color.FromArgb(255,127,255,212),
		[ResourceStrings.GetString(-1833412446)]=Color.FromArgb(255,240,255,255),
		[ResourceStrings.GetString(-1833412434)]=Color.FromArgb(255,245,245,220),
		[ResourceStrings.GetString(-1833412262)]=Color.FromArgb(255,255,228,196),
		[ResourceStrings.GetString(-1833425599)]=Color.FromArgb(255,0,0,0),
		[ResourceStrings.GetString(-1833412279)]=Color.FromArgb(255,255,235,205),
		[ResourceStrings.GetString(-1833412228)]=Color.FromArgb(255,0,0,255),
		[ResourceStrings.GetString(-1833412247)]=Color.FromArgb(255,138,43,226),
		[ResourceStrings.GetString(-1833412328)]=Color.FromArgb(255,165,42,42),
		[ResourceStrings.GetString(-1833412348)]=Color.FromArgb(255,222,184,135),
		[ResourceStrings.GetString(-1833412300)]=Color.FromArgb(255,95,158,160),
		[ResourceStrings.GetString(-1833412316)]=Color.FromArgb(255,127,255,0),
		[ResourceStrings.GetString(-1833412137)]=Color.FromArgb(255,210,105,30),
		[ResourceStrings.GetString(-1833412153)]=Color.FromArgb(255,255,127,80),
		[ResourceStrings.GetString(-1833412109)]=Color.FromArgb(255,100,149,237),
		[ResourceStrings.GetString(-1833412122)]=Color.FromArgb(255,255,248,220),
		[ResourceStrings.GetString(-1833412201)]=Color.FromArgb(255,220,20,60),
		[ResourceStrings.GetString(-1833412219)]=Color.FromArgb(255,0,255,255),
		[ResourceStrings.GetString(-1833412210)]=Color.FromArgb(255,0,0,139),
		[ResourceStrings.GetString(-1833412161)]=Color.FromArgb(255,0,139,139),
		[ResourceStrings.GetString(-1833412180)]=Color.FromArgb(255,184,134,11),
		[ResourceStrings.GetString(-1833413056)]=Color.FromArgb(255,169,169,169),
		[ResourceStrings.GetString(-1833413007)]=Color.FromArgb(255,0,100,0),
		[ResourceStrings.GetString(-1833413023)]=Color.FromArgb(255,169,169,169),
		[ResourceStrings.GetString(-1833413010)]=Color.FromArgb(255,189,183,107),
		[ResourceStrings.GetString(-1833413090)]=Color.FromArgb(255,139,0,139),
		[ResourceStrings.GetString(-1833413072)]=Color.FromArgb(255,85,107,47),
		[ResourceStrings.GetString(-1833413081)]=Color.FromArgb(255,255,140,0),
		[ResourceStrings.GetString(-1833412906)]=Color.FromArgb(255,153,50,204),
		[ResourceStrings.GetString(-1833412919)]=Color.FromArgb(255,139,0,0),
		[ResourceStrings.GetString(-1833412873)]=Color.FromArgb(255,233,150,122),
		[ResourceStrings.GetString(-1833412890)]=Color.FromArgb(255,143,188,143),
		[ResourceStrings.GetString(-1833412965)]=Color.FromArgb(255,72,61,139),
		[ResourceStrings.GetString(-1833412977)]=Color.FromArgb(255,47,79,79),
		[ResourceStrings.GetString(-1833412957)]=Color.FromArgb(255,47,79,79),
		[ResourceStrings.GetString(-1833412777)]=Color.FromArgb(255,0,206,209),
		[ResourceStrings.GetString(-1833412789)]=Color.FromArgb(255,148,0,211),
		[ResourceStrings.GetString(-1833412742)]=Color.FromArgb(255,255,20,147),
		[ResourceStrings.GetString(-1833412757)]=Color.FromArgb(255,0,191,255),
		[ResourceStrings.GetString(-1833412835)]=Color.FromArgb(255,105,105,105),
		[ResourceStrings.GetString(-1833412853)]=Color.FromArgb(255,105,105,105),
		[ResourceStrings.GetString(-1833412807)]=Color.FromArgb(255,0,0,139),
		[ResourceStrings.GetString(-1833412828)]=Color.FromArgb(255,0,139,139),
		[ResourceStrings.GetString(-1833412653)]=Color.FromArgb(255,184,134,11),
		[ResourceStrings.GetString(-1833412667)]=Color.FromArgb(255,169,169,169),
		[ResourceStrings.GetString(-1833412624)]=Color.FromArgb(255,0,100,0),
		[ResourceStrings.GetString(-1833412610)]=Color.FromArgb(255,169,169,169),
		[ResourceStrings.GetString(-1833412627)]=Color.FromArgb(255,189,183,107),
		[ResourceStrings.GetString(-1833412709)]=Color.FromArgb(255,139,0,139),
		[ResourceStrings.GetString(-1833412725)]=Color.FromArgb(255,85,107,47),
		[ResourceStrings.GetString(-1833412676)]=Color.FromArgb(255,255,140,0),
		[ResourceStrings.GetString(-1833412691)]=Color.FromArgb(255,153,50,204),
		[ResourceStrings.GetString(-1833413542)]=Color.FromArgb(255,139,0,0),
		[ResourceStrings.GetString(-1833413562)]=Color.FromArgb(255,233,150,122),
		[ResourceStrings.GetString(-1833413513)]=Color.FromArgb(255,143,188,139),
		[ResourceStrings.GetString(-1833413530)]=Color.FromArgb(255,72,61,139),
		[ResourceStrings.GetString(-1833413608)]=Color.FromArgb(255,47,79,79),
		[ResourceStrings.GetString(-1833413622)]=Color.FromArgb(255,47,79,79),
		[ResourceStrings.GetString(-1833413572)]=Color.FromArgb(255,0,206,209),
		[ResourceStrings.GetString(-1833413586)]=Color.FromArgb(255,148,0,211),
		[ResourceStrings.GetString(-1833413409)]=Color.FromArgb(255,30,144,255),
		[ResourceStrings.GetString(-1833413426)]=Color.FromArgb(255,178,34,34),
		[ResourceStrings.GetString(-1833413378)]=Color.FromArgb(255,255,250,240),
		[ResourceStrings.GetString(-1833413488)]=Color.FromArgb(255,34,139,34),
		[ResourceStrings.GetString(-1833413502)]=Color.FromArgb(255,255,0,255),
		[ResourceStrings.GetString(-1833413456)]=Color.FromArgb(255,220,220,220),
		[ResourceStrings.GetString(-1833413472)]=Color.FromArgb(255,248,248,255),
		[ResourceStrings.GetString(-1833413293)]=Color.FromArgb(255,255,215,0),
		[ResourceStrings.GetString(-1833413284)]=Color.FromArgb(255,218,165,32),
		[ResourceStrings.GetString(-1833413300)]=Color.FromArgb(255,128,128,128),
		[ResourceStrings.GetString(-1833413255)]=Color.FromArgb(255,0,128,0),
		[ResourceStrings.GetString(-1833413275)]=Color.FromArgb(255,173,255,47),
		[ResourceStrings.GetString(-1833413353)]=Color.FromArgb(255,128,128,128),
		[ResourceStrings.GetString(-1833413376)]=Color.FromArgb(255,240,255,240),
		[ResourceStrings.GetString(-1833413327)]=Color.FromArgb(255,255,105,180),
		[ResourceStrings.GetString(-1833413313)]=Color.FromArgb(255,205,92,92),
		[ResourceStrings.GetString(-1833413329)]=Color.FromArgb(255,75,0,130),
		[ResourceStrings.GetString(-1833413158)]=Color.FromArgb(255,255,255,240),
		[ResourceStrings.GetString(-1833413178)]=Color.FromArgb(255,240,230,140),
		[ResourceStrings.GetString(-1833413134)]=Color.FromArgb(255,230,230,250),
		[ResourceStrings.GetString(-1833413149)]=Color.FromArgb(255,255,240,245),
		[ResourceStrings.GetString(-1833413225)]=Color.FromArgb(255,124,252,0),
		[ResourceStrings.GetString(-1833413241)]=Color.FromArgb(255,255,250,205),
		[ResourceStrings.GetString(-1833413192)]=Color.FromArgb(255,173,216,230),
		[ResourceStrings.GetString(-1833413208)]=Color.FromArgb(255,240,128,128),
		[ResourceStrings.GetString(-1833414053)]=Color.FromArgb(255,224,255,255),
		[ResourceStrings.GetString(-1833414069)]=Color.FromArgb(255,250,250,210),
		[ResourceStrings.GetString(-1833414044)]=Color.FromArgb(255,211,211,211),
		[ResourceStrings.GetString(-1833414124)]=Color.FromArgb(255,144,238,144),
		[ResourceStrings.GetString(-1833414137)]=Color.FromArgb(255,211,211,211),
		[ResourceStrings.GetString(-1833414089)]=Color.FromArgb(255,255,182,193),
		[ResourceStrings.GetString(-1833414105)]=Color.FromArgb(255,255,160,122),
		[ResourceStrings.GetString(-1833413927)]=Color.FromArgb(255,32,178,170),
		[ResourceStrings.GetString(-1833413939)]=Color.FromArgb(255,135,206,250),
		[ResourceStrings.GetString(-1833413890)]=Color.FromArgb(255,119,136,153),
		[ResourceStrings.GetString(-1833413995)]=Color.FromArgb(255,119,136,153),
		[ResourceStrings.GetString(-1833414008)]=Color.FromArgb(255,176,196,222),
		[ResourceStrings.GetString(-1833413953)]=Color.FromArgb(255,255,255,224),
		[ResourceStrings.GetString(-1833413807)]=Color.FromArgb(255,0,255,0),
		[ResourceStrings.GetString(-1833413798)]=Color.FromArgb(255,50,205,50),
		[ResourceStrings.GetString(-1833413814)]=Color.FromArgb(255,250,240,230),
		[ResourceStrings.GetString(-1833413770)]=Color.FromArgb(255,173,216,230),
		[ResourceStrings.GetString(-1833413787)]=Color.FromArgb(255,240,128,128),
		[ResourceStrings.GetString(-1833413869)]=Color.FromArgb(255,224,255,255),
		[ResourceStrings.GetString(-1833413858)]=Color.FromArgb(255,250,250,120),
		[ResourceStrings.GetString(-1833413834)]=Color.FromArgb(255,211,211,211),
		[ResourceStrings.GetString(-1833413851)]=Color.FromArgb(255,144,238,144),
		[ResourceStrings.GetString(-1833413677)]=Color.FromArgb(255,211,211,211),
		[ResourceStrings.GetString(-1833413666)]=Color.FromArgb(255,255,182,193),
		[ResourceStrings.GetString(-1833413683)]=Color.FromArgb(255,255,160,122),
		[ResourceStrings.GetString(-1833413638)]=Color.FromArgb(255,32,178,170),
		[ResourceStrings.GetString(-1833413651)]=Color.FromArgb(255,135,206,250),
		[ResourceStrings.GetString(-1833413731)]=Color.FromArgb(255,119,136,153),
		[ResourceStrings.GetString(-1833413745)]=Color.FromArgb(255,119,136,153),
		[ResourceStrings.GetString(-1833413727)]=Color.FromArgb(255,176,196,222),
		[ResourceStrings.GetString(-1833414573)]=Color.FromArgb(255,255,255,224),
		[ResourceStrings.GetString(-1833414592)]=Color.FromArgb(255,255,0,255),
		[ResourceStrings.GetString(-1833414578)]=Color.FromArgb(255,128,0,0),
		[ResourceStrings.GetString(-1833414531)]=Color.FromArgb(255,102,205,170),
		[ResourceStrings.GetString(-1833414639)]=Color.FromArgb(255,0,0,205),
		[ResourceStrings.GetString(-1833414625)]=Color.FromArgb(255,102,205,170),
		[ResourceStrings.GetString(-1833414604)]=Color.FromArgb(255,0,0,205),
		[ResourceStrings.GetString(-1833414617)]=Color.FromArgb(255,186,85,211),
		[ResourceStrings.GetString(-1833414440)]=Color.FromArgb(255,147,112,219),
		[ResourceStrings.GetString(-1833414451)]=Color.FromArgb(255,60,179,113),
		[ResourceStrings.GetString(-1833414432)]=Color.FromArgb(255,123,104,238),
		[ResourceStrings.GetString(-1833414506)]=Color.FromArgb(255,0,250,154),
		[ResourceStrings.GetString(-1833414514)]=Color.FromArgb(255,72,209,204),
		[ResourceStrings.GetString(-1833414492)]=Color.FromArgb(255,199,21,133),
		[ResourceStrings.GetString(-1833414310)]=Color.FromArgb(255,186,85,211),
		[ResourceStrings.GetString(-1833414326)]=Color.FromArgb(255,147,112,219),
		[ResourceStrings.GetString(-1833414278)]=Color.FromArgb(255,60,179,113),
		[ResourceStrings.GetString(-1833414292)]=Color.FromArgb(255,123,104,238),
		[ResourceStrings.GetString(-1833414399)]=Color.FromArgb(255,0,250,154),
		[ResourceStrings.GetString(-1833414348)]=Color.FromArgb(255,72,209,204),
		[ResourceStrings.GetString(-1833414359)]=Color.FromArgb(255,199,21,133),
		[ResourceStrings.GetString(-1833414182)]=Color.FromArgb(255,25,25,112),
		[ResourceStrings.GetString(-1833414193)]=Color.FromArgb(255,245,255,250),
		[ResourceStrings.GetString(-1833414145)]=Color.FromArgb(255,255,228,225),
		[ResourceStrings.GetString(-1833414161)]=Color.FromArgb(255,255,228,181),
		[ResourceStrings.GetString(-1833414244)]=Color.FromArgb(255,255,222,173),
		[ResourceStrings.GetString(-1833414258)]=Color.FromArgb(255,0,0,128),
		[ResourceStrings.GetString(-1833414213)]=Color.FromArgb(255,253,245,230),
		[ResourceStrings.GetString(-1833414231)]=Color.FromArgb(255,128,128,0),
		[ResourceStrings.GetString(-1833415083)]=Color.FromArgb(255,107,142,35),
		[ResourceStrings.GetString(-1833415099)]=Color.FromArgb(255,255,165,0),
		[ResourceStrings.GetString(-1833415056)]=Color.FromArgb(255,255,69,0),
		[ResourceStrings.GetString(-1833415072)]=Color.FromArgb(255,218,112,214),
		[ResourceStrings.GetString(-1833415057)]=Color.FromArgb(255,238,232,170),
		[ResourceStrings.GetString(-1833415165)]=Color.FromArgb(255,152,251,152),
		[ResourceStrings.GetString(-1833415117)]=Color.FromArgb(255,175,238,238),
		[ResourceStrings.GetString(-1833415129)]=Color.FromArgb(255,219,112,147),
		[ResourceStrings.GetString(-1833414949)]=Color.FromArgb(255,255,239,213),
		[ResourceStrings.GetString(-1833414966)]=Color.FromArgb(255,255,218,185),
		[ResourceStrings.GetString(-1833414918)]=Color.FromArgb(255,205,133,63),
		[ResourceStrings.GetString(-1833414937)]=Color.FromArgb(255,255,192,203),
		[ResourceStrings.GetString(-1833415024)]=Color.FromArgb(255,221,160,221),
		[ResourceStrings.GetString(-1833415011)]=Color.FromArgb(255,176,224,230),
		[ResourceStrings.GetString(-1833415028)]=Color.FromArgb(255,128,0,128),
		[ResourceStrings.GetString(-1833414981)]=Color.FromArgb(255,255,0,0),
		[ResourceStrings.GetString(-1833415003)]=Color.FromArgb(255,188,143,143),
		[ResourceStrings.GetString(-1833414827)]=Color.FromArgb(255,65,105,225),
		[ResourceStrings.GetString(-1833414843)]=Color.FromArgb(255,139,69,19),
		[ResourceStrings.GetString(-1833414793)]=Color.FromArgb(255,250,128,114),
		[ResourceStrings.GetString(-1833414814)]=Color.FromArgb(255,244,164,96),
		[ResourceStrings.GetString(-1833414891)]=Color.FromArgb(255,46,139,87),
		[ResourceStrings.GetString(-1833414910)]=Color.FromArgb(255,255,245,238),
		[ResourceStrings.GetString(-1833414861)]=Color.FromArgb(255,160,82,45),
		[ResourceStrings.GetString(-1833414850)]=Color.FromArgb(255,192,192,192),
		[ResourceStrings.GetString(-1833414867)]=Color.FromArgb(255,135,206,235),
		[ResourceStrings.GetString(-1833414693)]=Color.FromArgb(255,106,90,205),
		[ResourceStrings.GetString(-1833414709)]=Color.FromArgb(255,112,128,144),
		[ResourceStrings.GetString(-1833414661)]=Color.FromArgb(255,112,128,144),
		[ResourceStrings.GetString(-1833414677)]=Color.FromArgb(255,255,250,250),
		[ResourceStrings.GetString(-1833414764)]=Color.FromArgb(255,0,255,127),
		[ResourceStrings.GetString(-1833414778)]=Color.FromArgb(255,70,130,180),
		[ResourceStrings.GetString(-1833430776)]=Color.FromArgb(255,210,180,140),
		[ResourceStrings.GetString(-1833414730)]=Color.FromArgb(255,0,128,128),
		[ResourceStrings.GetString(-1833414749)]=Color.FromArgb(255,216,191,216),
		[ResourceStrings.GetString(-1833415599)]=Color.FromArgb(255,255,99,71),
		[ResourceStrings.GetString(-1833415588)]=Color.FromArgb(255,64,224,208),
		[ResourceStrings.GetString(-1833415604)]=Color.FromArgb(255,238,130,238),
		[ResourceStrings.GetString(-1833415557)]=Color.FromArgb(255,245,222,179),
		[ResourceStrings.GetString(-1833415577)]=Color.FromArgb(255,255,255,255),
		[ResourceStrings.GetString(-1833415661)]=Color.FromArgb(255,245,245,245),
		[ResourceStrings.GetString(-1833431480)]=Color.FromArgb(255,255,255,0),
		[ResourceStrings.GetString(-1833415678)]=Color.FromArgb(255,154,205,50),
		[ResourceStrings.GetString(-1833415628)]=Color.FromArgb(255,128,128,0)
	};
	#region Color
	/// <summary>
	/// Accepts only the ASCII digits and the letters a to f in either case, so full-width or other
	/// Unicode digits fail.
	/// </summary>
	static bool IsHexDigit(char ch){
		return (ch>='0'&&ch<='9')||(ch>='a'&&ch<='f')||(ch>='A'&&ch<='F');
	}
	/// <summary>
	/// Text counts as hex only when it is exactly 3 or 6 characters long and each character is a
	/// hex digit. For example, "1a2" passes, "1a2b" fails on its length and "12g" fails on the
	/// digit check. The text must not be null; ParseColor rules that out before calling here.
	/// </summary>
	static bool IsHexColor(string text){
		if(text.Length!=6&&text.Length!=3){ return false; }
		for(int i=0;i<text.Length;i++){
			if(!IsHexDigit(text[i])){ return false; }
		}
		return true;
	}
	/// <summary>
	/// Behaves like the two-argument form with Transparent as the fallback, which gives the same
	/// results as passing null.
	/// </summary>
	public static Color ParseColor(string text){
		return ParseColor(text,Color.Transparent);
	}
	/// <summary>
	/// The checks run in a fixed order. Null or empty text gives Transparent even when a fallback
	/// is given, and text equal to one resource string gives the fallback. Text of 3 or 6 hex
	/// digits goes to ColorTranslator.FromHtml after a resource-string prefix; any other text is
	/// looked up in the name table. Because the hex test comes first, a name made only of 3 or 6
	/// hex digits never reaches the table. Unknown text yields the fallback, or Transparent when
	/// the fallback is null.
	/// </summary>
	public static Color ParseColor(string text, Color? fallback){
		if(string.IsNullOrEmpty(text)){ return Color.Transparent; }
		if(text==ResourceStrings.GetString(-1833341974)){ return fallback??Color.Transparent; }
		if(IsHexColor(text)){ return System.Drawing.ColorTranslator.FromHtml(ResourceStrings.GetString(-1833396195)+text); }
		// This initial value never reaches the caller. TryGetValue assigns the out variable
		// whether it finds the key or not, and a miss returns the fallback.
		Color named=Color.Green;
		if(NamedColors.TryGetValue(text,out named)){ return named; }
		return fallback??Color.Transparent;
	}
	#endregion
	#region System.Windows.Media
	/// <summary>
	/// Only the offsets are scaled by 4/3; the 2x2 part is copied as is. Scaling both coordinate
	/// spaces by the same factor s leaves the linear part unchanged: s(Ap + t) = A(sp) + st. For
	/// example, a translation of (3, 6) becomes (4, 8). Null in gives null out.
	/// </summary>
	public static System.Windows.Media.Transform ToWpfTransform(Transform transform){
		if(transform==null){ return null; }
		return new System.Windows.Media.MatrixTransform(transform.M11,transform.M12,transform.M21,transform.M22,transform.OffsetX*(4d/3d),transform.OffsetY*(4d/3d));
	}
	/// <summary>
	/// Reads only the brush color, so every brush comes out as a solid WPF brush.
	/// </summary>
	public static System.Windows.Media.Brush ToWpfBrush(Brush brush){
		if(brush==null){ return null; }
		return new System.Windows.Media.SolidColorBrush(ToWpfColor(brush.Color));
	}
	/// <summary>
	/// The width is scaled by 4/3, so 1.5 becomes 2. Dash values pass through float before being
	/// stored as doubles, so they carry float rounding, and the dash offset is passed unscaled. The
	/// dash cap is copied whether or not the pen is dashed.
	/// </summary>
	public static System.Windows.Media.Pen ToWpfPen(Pen pen){
		if(pen==null){ return null; }
		System.Windows.Media.Pen result=new System.Windows.Media.Pen(ToWpfBrush(new Brush(pen.Color)),pen.Width*(4d/3d));
		if(pen.Dashed){
			var dashes=new List<double>();
			foreach(double dash in pen.DashPattern){ float single=(float)dash; dashes.Add(single); }
			result.DashStyle=new System.Windows.Media.DashStyle(dashes,pen.DashOffset);
		}
		result.DashCap=pen.DashCap;
		return result;
	}
	/// <summary>
	/// System.Windows.Rect throws on a negative width or height, so after scaling the span is
	/// normalized by moving the origin. For example, X 3 with width -6 scales to X 4 with width -8,
	/// which becomes X -4 with width 8 and covers the same span.
	/// </summary>
	public static System.Windows.Rect ToWpfRect(Rect rect){
		double x=rect.X*(4d/3d),y=rect.Y*(4d/3d),width=rect.Width*(4d/3d),height=rect.Height*(4d/3d);
		if(width<0){ x+=width; width=-width; }
		if(height<0){ y+=height; height=-height; }
		return new System.Windows.Rect(x,y,width,height);
	}
	/// <summary>
	/// Copies all four channels unchanged, alpha included; the overload below does the same for
	/// WordGlue4 colors.
	/// </summary>
	public static System.Windows.Media.Color ToWpfColor(Color color){
		return System.Windows.Media.Color.FromArgb(color.A,color.R,color.G,color.B);
	}
	public static System.Windows.Media.Color ToWpfColor(Rendering.Color color){
		return System.Windows.Media.Color.FromArgb(color.A,color.R,color.G,color.B);
	}
	/// <summary>
	/// Scales both coordinates by 4/3, so (3, 1.5) becomes (4, 2).
	/// </summary>
	public static System.Windows.Point ToWpfPoint(Point point){
		return new System.Windows.Point(point.X*(4d/3d),point.Y*(4d/3d));
	}
	/// <summary>
	/// Applies the same 4/3 factor as the point conversions, for lengths such as widths; 12 becomes
	/// 16.
	/// </summary>
	public static double ToWpfLength(double value){
		return value*(4d/3d);
	}
	/// <summary>
	/// Returns the same value as ToWpfLength.
	/// </summary>
	public static double ToPixels(double value){
		return value*(4d/3d);
	}
	#endregion
	#region System.Drawing
	/// <summary>
	/// The cast truncates toward zero after scaling, so X 2 (2.67 once scaled) becomes 2 and X -2
	/// becomes -2. ToDrawingPointF keeps the fraction.
	/// </summary>
	public static System.Drawing.Point ToDrawingPoint(Point point){
		return new System.Drawing.Point((int)(point.X*(4d/3d)),(int)(point.Y*(4d/3d)));
	}
	/// <summary>
	/// Scales in double precision and only then narrows to float.
	/// </summary>
	public static System.Drawing.PointF ToDrawingPointF(Point point){
		return new System.Drawing.PointF((float)(point.X*(4d/3d)),(float)(point.Y*(4d/3d)));
	}
	/// <summary>
	/// Truncates the same way as ToDrawingPoint, so a 2 by 2 size becomes 2 by 2.
	/// </summary>
	public static System.Drawing.Size ToDrawingSize(Size size){
		return new System.Drawing.Size((int)(size.Width*(4d/3d)),(int)(size.Height*(4d/3d)));
	}
	/// <summary>
	/// Reverses ToDrawingPointF by dividing by 4/3, so (4, 8) becomes (3, 6). The float input is
	/// widened to double, so rounding that happened on the way out is not undone.
	/// </summary>
	public static Point FromDrawingPointF(System.Drawing.PointF point){
		return new Point(point.X/(4d/3d),point.Y/(4d/3d));
	}
	/// <summary>
	/// X and Y are truncated with a plain cast. Width and height go through ToDrawingInt, so
	/// infinite sizes clamp and NaN throws.
	/// </summary>
	public static System.Drawing.Rectangle ToDrawingRectangle(Rect rect){
		return new System.Drawing.Rectangle((int)(rect.X*(4d/3d)),(int)(rect.Y*(4d/3d)),ToDrawingInt(rect.Width*(4d/3d)),ToDrawingInt(rect.Height*(4d/3d)));
	}
	/// <summary>
	/// Does no clamping, so infinities and NaN pass through as float values.
	/// </summary>
	public static System.Drawing.RectangleF ToDrawingRectangleF(Rect rect){
		return new System.Drawing.RectangleF((float)(rect.X*(4d/3d)),(float)(rect.Y*(4d/3d)),(float)(rect.Width*(4d/3d)),(float)(rect.Height*(4d/3d)));
	}
	/// <summary>
	/// Positive infinity maps to int.MaxValue, negative infinity maps to int.MinValue, and NaN
	/// throws ArithmeticException. Finite values are truncated toward zero, so 7.9 gives 7 and -7.9
	/// gives -7.
	/// </summary>
	static int ToDrawingInt(double value){
		if(double.IsPositiveInfinity(value)){ return int.MaxValue; }
		if(double.IsNegativeInfinity(value)){ return int.MinValue; }
		if(double.IsNaN(value)){ throw new ArithmeticException(ResourceStrings.GetString(-1833415641)); }
		return (int)value;
	}
	/// <summary>
	/// Uses the default 4/3 scale.
	/// </summary>
	public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(Transform transform){
		return ToDrawingMatrix(transform,4d/3d);
	}
	/// <summary>
	/// Only the offsets are multiplied by scale, for the same reason as in ToWpfTransform; a scale
	/// of 1 copies the transform as is. All six values are narrowed to float, and the transform
	/// must not be null.
	/// </summary>
	public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(Transform transform, double scale){
		return new System.Drawing.Drawing2D.Matrix((float)transform.M11,(float)transform.M12,(float)transform.M21,(float)transform.M22,(float)(transform.OffsetX*scale),(float)(transform.OffsetY*scale));
	}
	/// <summary>
	///		Converts a WordGlue4 GraphicsPath into a System.Drawing GraphicsPath.
	/// </summary>
	public static System.Drawing.Drawing2D.GraphicsPath ToDrawingPath(GraphicsPath path){
		var result=new System.Drawing.Drawing2D.GraphicsPath();
		// Holds the end point of the open figure, which the next Line or Curve uses as its start.
		// Null means no figure is open, either before the first entry or after CloseSubpath.
		Point? current=null;
		foreach(var entry in path.Entries){
			switch(entry.Type){
			case GraphicsPath.EntryType.Move:
				// A Move while a figure is open ends that figure first, leaving it open. The next
				// segments then begin a separate figure instead of joining to the previous end point.
				if(current.HasValue){ result.StartFigure(); }
				// A Move adds no point of its own; it only sets where the next segment starts. A
				// Move followed by another Move, or by the end of the entries, leaves nothing in
				// the result.
				current=entry.Points[0];
				break;
			case GraphicsPath.EntryType.Line:
				// If no Move came first, GetValueOrDefault supplies the default Point as the
				// start. Each line's start repeats the previous end, so successive segments form
				// one connected run.
				result.AddLine(ToDrawingPointF(current.GetValueOrDefault()),ToDrawingPointF(entry.Points[0]));
				current=entry.Points[0];
				break;
			case GraphicsPath.EntryType.Curve:
				// A Curve entry holds two control points and an end point. Together with the start
				// taken from current, they make the four points AddBezier needs, and the end point
				// becomes the new current.
				result.AddBezier(ToDrawingPointF(current.GetValueOrDefault()),ToDrawingPointF(entry.Points[0]),ToDrawingPointF(entry.Points[1]),ToDrawingPointF(entry.Points[2]));
				current=entry.Points[2];
				break;
			case GraphicsPath.EntryType.CloseSubpath:
				result.CloseFigure();
				// After a close, the next Move does not call StartFigure as well.
				current=null;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Reads the GDI+ type byte of each point: the low three bits give the kind (0 start, 1 line, 3
	/// Bézier point), and the 0x80 bit marks the last point of a closed figure. Points are divided
	/// by 4/3 through FromDrawingPointF, which reverses the scaling in ToDrawingPath. Kinds other
	/// than 0, 1 and 3 add no entry, though their close bit is still checked.
	/// </summary>
	public static GraphicsPath FromDrawingPath(System.Drawing.Drawing2D.GraphicsPath path){
		var result=new GraphicsPath();
		byte[] types=path.PathTypes;
		System.Drawing.PointF[] points=path.PathPoints;
		for(int i=0;i<types.Length;i++){
			switch(types[i]&0x7){
			case 0:
				result.AddEntry(GraphicsPath.EntryType.Move,FromDrawingPointF(points[i])); break;
			case 1:
				result.AddEntry(GraphicsPath.EntryType.Line,FromDrawingPointF(points[i])); break;
			case 3:
				// A Bézier needs three consecutive points, so i+2 must be below the length; with 7
				// points, i=4 is the last valid start. When too few points remain, the assertion
				// fires and continue moves on to the next point, skipping the close check for this
				// one.
				if(i+2>=points.Length){ Assertions.Fail(ResourceStrings.GetString(-1833415473)); continue; }
				Point point1=FromDrawingPointF(points[i]);
				// Advancing i past the two extra points makes the loop's own increment land on the
				// next unread point. It also makes the close check below read the type byte of the
				// curve's last point.
				i++;
				Point point2=FromDrawingPointF(points[i]);
				i++;
				Point point3=FromDrawingPointF(points[i]);
				result.AddEntry(GraphicsPath.EntryType.Curve,point1,point2,point3);
				break;
			}
			// Runs after every handled point, so a close flag on a start, a line or a final curve
			// point adds CloseSubpath right after that entry.
			if((types[i]&0x80)!=0){ result.AddEntry(GraphicsPath.EntryType.CloseSubpath); }
		}
		return result;
	}
	/// <summary>
	/// Copies the four channels unchanged.
	/// </summary>
	public static System.Drawing.Color ToDrawingColor(Rendering.Color color){
		return System.Drawing.Color.FromArgb(color.A,color.R,color.G,color.B);
	}
	/// <summary>
	/// The width is used as given and narrowed to float. Dashed pens get a Custom dash style whose
	/// pattern is converted to floats, and only dashed pens get a dash cap. Null in gives null out.
	/// </summary>
	public static System.Drawing.Pen ToDrawingPen(Pen pen){
		if(pen==null){ return null; }
		System.Drawing.Pen result=new System.Drawing.Pen(ToDrawingColor(pen.Color),(float)pen.Width);
		if(pen.Dashed){
			result.DashCap=pen.DashCap;
			result.DashStyle=System.Drawing.Drawing2D.DashStyle.Custom;
			result.DashPattern=ToSingleArray(pen.DashPattern);
		}
		return result;
	}
	/// <summary>
	/// Produces a solid brush from the brush color; null in gives null out.
	/// </summary>
	public static System.Drawing.Brush ToDrawingBrush(Brush brush){
		if(brush==null){ return null; }
		return new System.Drawing.SolidBrush(ToDrawingColor(brush.Color));
	}
	/// <summary>
	/// Reverses ToDrawingColor by copying ARGB unchanged.
	/// </summary>
	public static Rendering.Color FromDrawingColor(Color color){
		return Rendering.Color.FromArgb(color.A,color.R,color.G,color.B);
	}
	#endregion
	#region GDI+ to WPF conversion
	/// <summary>
	/// Each Move opens a new PathFigure at its scaled point and adds it to the geometry at once, so
	/// segments appended later still land in it. Lines and curves go into the open figure; with no
	/// figure open they are dropped, and a warning is written when Logs.Warning is set.
	/// CloseSubpath marks the figure closed and clears it, so segments after a close with no new
	/// Move are dropped as well. Unlike ToDrawingPath, a lone Move here still produces an empty
	/// figure.
	/// </summary>
	public static System.Windows.Media.PathGeometry ToWpfPathGeometry(GraphicsPath path){
		var geometry=new System.Windows.Media.PathGeometry();
		System.Windows.Media.PathFigure figure=null;
		foreach(var entry in path.Entries){
			switch(entry.Type){
			case GraphicsPath.EntryType.Move:
				figure=new System.Windows.Media.PathFigure();
				figure.StartPoint=ToWpfPoint(entry.Points[0]);
				geometry.Figures.Add(figure);
				break;
			case GraphicsPath.EntryType.Line:
				var line=new System.Windows.Media.LineSegment();
				line.Point=ToWpfPoint(entry.Points[0]);
				if(figure!=null){ figure.Segments.Add(line); } else if(Logs.Warning!=null){ Logs.Warning.WriteLine(ResourceStrings.GetString(-1833415531)); }
				break;
			case GraphicsPath.EntryType.Curve:
				var bezier=new System.Windows.Media.BezierSegment();
				bezier.Point1=ToWpfPoint(entry.Points[0]);
				bezier.Point2=ToWpfPoint(entry.Points[1]);
				bezier.Point3=ToWpfPoint(entry.Points[2]);
				if(figure!=null){ figure.Segments.Add(bezier); } else if(Logs.Warning!=null){ Logs.Warning.WriteLine(ResourceStrings.GetString(-1833415512)); }
				break;
			case GraphicsPath.EntryType.CloseSubpath:
				if(figure!=null){ figure.IsClosed=true; }
				figure=null;
				break;
			}
		}
		return geometry;
	}
	#endregion
	#region Double <-> Single
	/// <summary>
	/// Null maps to null and an empty array to an empty array. Each value is rounded to the nearest
	/// float, so a value such as 0.1 does not come back exactly.
	/// </summary>
	public static float[] ToSingleArray(double[] values){
		if(values==null){ return null; }
		var result=new float[values.Length];
		for(int i=0;i<values.Length;i++){
			result[i]=(float)values[i];
		}
		return result;
	}
	/// <summary>
	/// Widening from float to double is exact, so passing the result to ToSingleArray returns the
	/// original values.
	/// </summary>
	public static double[] ToDoubleArray(float[] values){
		if(values==null){ return null; }
		var result=new double[values.Length];
		for(int i=0;i<values.Length;i++){
			result[i]=values[i];
		}
		return result;
	}
	#endregion
	#region Graphics paths
	/// <summary>
	/// Walks the path the same way as FromDrawingPath, but copies coordinates without dividing by
	/// 4/3, so the result stays in the System.Drawing path's own units. A curve cut short at the
	/// end is skipped silently, without the assertion that FromDrawingPath raises.
	/// </summary>
	public static GraphicsPath FromDrawingPathUnscaled(System.Drawing.Drawing2D.GraphicsPath path){
		var result=new GraphicsPath();
		byte[] types=path.PathTypes;
		System.Drawing.PointF[] points=path.PathPoints;
		for(int i=0;i<types.Length;i++){
			switch(types[i]&0x7/*mask*/){
			case 0: //MoveTo
				result.AddEntry(GraphicsPath.EntryType.Move,new Point(points[i].X,points[i].Y)); break;
			case 1: //LineTo
				result.AddEntry(GraphicsPath.EntryType.Line,new Point(points[i].X,points[i].Y)); break;
			case 3: //Curve
				// Continue also skips the close-flag check at the bottom of the loop for this
				// point.
				if(i+2>=points.Length){ continue; } //Not enough entries left
				Point point1=new Point(points[i].X,points[i].Y);
				// After both increments, i sits on the curve's end point, whose type byte the
				// close check below reads; the loop's own increment then moves to the next unread
				// point.
				i++;
				Point point2=new Point(points[i].X,points[i].Y);
				i++;
				Point point3=new Point(points[i].X,points[i].Y);
				result.AddEntry(GraphicsPath.EntryType.Curve,point1,point2,point3);
				break;
			}
			if((types[i]&0x80/*close subpath*/)!=0){ result.AddEntry(GraphicsPath.EntryType.CloseSubpath); }
		}
		return result;
	}
	#endregion
}
