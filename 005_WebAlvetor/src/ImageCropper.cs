using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;

// Crops a shape image by fractional margins
internal sealed class ImageCropper : NodeVisitorBase
{
	private double leftMargin;
	private double rightMargin;
	private double topMargin;
	private double bottomMargin;

	public ImageCropper()
	{
	}

	/// <summary>
	/// Arguments are fractions of the image size: left, top, right and bottom margins.
	/// </summary>
	public static ImageCropper Create(double xoffset, double yoffset, double xwidth, double ywidth)
	{
		ImageCropper toReturn = new ImageCropper();
		toReturn.leftMargin = xoffset;
		toReturn.topMargin = yoffset;
		toReturn.rightMargin = xwidth;
		toReturn.bottomMargin = ywidth;
		return toReturn;
	}

	public void Apply(RenderTarget target)
	{
		Bitmap original = target.PeekLayer().GetImage();

		if (ReferenceEquals(original, null))
		{
			return;
		}

		// Margins of 0.1 on a 200-pixel-wide image give x 20 and width 160.
		Rectangle r = new Rectangle(Convert.ToInt32(original.Width * leftMargin), Convert.ToInt32(original.Height * topMargin),
			Convert.ToInt32(original.Width * (1 - leftMargin - rightMargin)), Convert.ToInt32(original.Height * (1 - topMargin - bottomMargin)));

		// Margin sums above 1 give a negative size; the rectangle is clipped to the image before
		// use.
		GraphicsUtil.ClipToImage(original, ref r);

		// A zero-area crop gives a null image but keeps the original bounds.
		bool empty = (r.Width * r.Height) == 0;
		target.PushLayer(
			(empty ? null : original.Clone(r, original.PixelFormat)),
			target.PeekLayer().GetBounds()
		);
	}
}

// Records drawing operations as text
internal sealed class VectorPathWriter
{
	private StyleSheetBuilder builder;
	private System.Text.StringBuilder output;

	private VectorPathWriter()
	{
	}

	public VectorPathWriter(StyleSheetBuilder r)
	{
		this.builder = r;
		this.output = new StringBuilder();
	}

	/// <summary>
	/// Removes a dot followed by ten digits from text passed to ShowText.
	/// </summary>
	private static readonly Regex escapePattern = new Regex(@"\.[0-9]{10}", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

	internal StringBuilder Output()
	{
		return this.output;
	}

	public void MoveTo(double x, double y)
	{
		this.WriteNumber(x);
		this.WriteNumber(y);

		this.output.Append(" m");
	}

	public void LineTo(double x, double y)
	{
		this.WriteNumber(x);
		this.WriteNumber(y);

		this.output.Append(" l");
	}

	public void QuadTo(double fromx, double fromy, double tox, double toy)
	{
		this.WriteNumber(fromx);
		this.WriteNumber(fromy);
		this.WriteNumber(tox);
		this.WriteNumber(toy);

		this.output.Append(" c");
	}

	public void CubicTo(double x1, double y1, double x2, double y2, double x3, double y3)
	{
		this.WriteNumber(x1);
		this.WriteNumber(y1);
		this.WriteNumber(x2);
		this.WriteNumber(y2);
		this.WriteNumber(x3);
		this.WriteNumber(y3);

		this.output.Append(" ab");
	}

	public void ClosePath()
	{
		this.output.Append(" x");
	}

	// The stroke operator's text is known only as a hidden string (the other part's copy of this
	// writer reads it there), so stroking fails at run time.
	public void Stroke()
	{
		this.output.Append(ResourceStrings.GetString(-1833425490));
	}

	public void SaveState()
	{
		this.output.Append(" nf");
	}

	public void RestoreState()
	{
		this.output.Append(" ns");
	}

	public void BeginGroup()
	{
		this.output.Append(" e");
	}

	public void EndGroup()
	{
		this.output.Append(" end");
	}

	public void BeginLayer()
	{
		this.output.Append(" f");
	}

	public void EndLayer()
	{
		this.output.Append(" st");
	}

	public void ResetTransform()
	{
		this.output.Append(" fs");
	}

	public void BeginClip()
	{
		this.output.Append(" ear");
	}

	public void EndClip()
	{
		this.output.Append(" map");
	}

	public void SetLineWidth(double width)
	{
		this.WriteNumber(width);
		this.output.Append(" vc");
	}

	public void SetLineCap(int a)
	{
		this.WriteNumber(a);
		this.output.Append(" sz");
	}

	public void SetLineJoin(int a)
	{
		this.WriteNumber(a);
		this.output.Append(" sh");
	}

	public void SetMiterLimit(double limit)
	{
		this.WriteNumber(limit);
		this.output.Append(" sa");
	}

	public void SetDashPattern(double[] array, float origin)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(" c:");
		foreach (double d in array)
		{
			sb.Append(FormatNumber(d));
		}
		sb.Append(" o:");
		sb.Append(FormatNumber(origin));
		this.SetDashPattern(sb.ToString());
	}

	public void SetDashPattern(string rawxaml)
	{
		this.output.Append(" X").Append(rawxaml).Append(" X");
	}

	public void SetOpacity(double opacity)
	{
		this.WriteNumber(opacity);
		this.output.Append(StringTable.cin(301756332));
	}

	public void Rotate(double angle)
	{
		this.WriteNumber(angle);
		this.output.Append(StringTable.cin(301756327));
	}

	public void SetFillRgb(double red, double green, double blue)
	{
		this.WriteNumber(red);
		this.WriteNumber(green);
		this.WriteNumber(blue);
		this.output.Append(StringTable.cin(301756318));
	}

	public void SetStrokeRgb(double red, double green, double blue)
	{
		this.WriteNumber(red);
		this.WriteNumber(green);
		this.WriteNumber(blue);
		this.output.Append(StringTable.cin(301756304));
	}

	public void SetFillCmyk(double cyan, double magenta, double yellow, double black)
	{
		this.WriteNumber(cyan);
		this.WriteNumber(magenta);
		this.WriteNumber(yellow);
		this.WriteNumber(black);
		this.output.Append(StringTable.cin(301756298));
	}

	public void SetStrokeCmyk(double cyan, double magenta, double yellow, double black)
	{
		this.WriteNumber(cyan);
		this.WriteNumber(magenta);
		this.WriteNumber(yellow);
		this.WriteNumber(black);
		this.output.Append(StringTable.cin(301756285));
	}

	public void SetMatrix(double a, double b, double c, double d, double e, double f)
	{
		this.WriteNumber(a);
		this.WriteNumber(b);
		this.WriteNumber(c);
		this.WriteNumber(d);
		this.WriteNumber(e);
		this.WriteNumber(f);
		this.output.Append(StringTable.cin(301758891));
	}

	public void AppendArc(double a, double b, double cx, double cy, double ex, double ey, double a1, bool FlipBool)
	{
		a1 = (a1 / 180.0 * Math.PI);
		a = (a / 180.0 * Math.PI);
		b = (b / 180.0 * Math.PI);

		// Splits the arc into 7 cubic segments; k is the standard Bezier control-point distance
		// for each segment's angle.
		double _delta = (b - a) / 7.0;
		double k = (4.0 * (1.0 - Math.Cos(_delta / 2.0)) / (3.0 * Math.Sin(_delta / 2.0)));
		// 22 points: 7 segments of 3 points each, plus the start point.
		double[] ax = new double[22];
		double[] ay = new double[22];

		double xval = 0;
		double yval = 0;
		double x = 0;
		double y = 0;
		int i = 0;
		int j = 0;

		for (i = 0; i < 8; i++)
		{
			j = i * 3;
			xval = Math.Cos(i * _delta + a);
			yval = Math.Sin(i * _delta + a);

			// ex and ey are the ellipse radii; each control point sits along the tangent, scaled
			// by k.
			ax[j] = ex * xval;
			ay[j] = ey * yval;
			yval = k * ex * yval;
			xval = k * ey * xval;

			if (j + 1 < 22)
				ax[j + 1] = ax[j] - yval;

			if (j + 1 < 22)
				ay[j + 1] = ay[j] + xval;

			if (j > 0)
				ax[j - 1] = ax[j] + yval;

			if (j > 0)
				ay[j - 1] = ay[j] - xval;
		}

		xval = Math.Cos(a1);
		yval = Math.Sin(a1);

		// Rotates all points by a1 and moves them to the centre (cx, cy).
		for (i = 0; i < 22; i++)
		{
			x = ax[i] * xval - ay[i] * yval + cx;
			y = ax[i] * yval + ay[i] * xval + cy;
			ax[i] = x;
			ay[i] = y;
		}

		// FlipBool starts a new subpath; otherwise the arc continues from the current point.
		if (FlipBool)
			this.MoveTo(ax[0], ay[0]);

		for (i = 0; i < 7; i++)
		{
			j = i * 3;
			this.CubicTo(ax[j + 1], ay[j + 1], ax[j + 2], ay[j + 2], ax[j + 3], ay[j + 3]);
		}
	}

	public void Append2(VectorPathWriter p)
	{
		this.output.Append(p.output.ToString());
	}

	public void Flush()
	{
	}

	public void AppendCommandNumber(double a)
	{
		string str = "xr:" + FormatNumber(a);
		this.AppendImageReference(str);
	}

	public void AppendNumber(double a)
	{
		string str = "yr:" + FormatNumber(a);
		this.AppendImageReference(str);
	}

	public void AppendName(string a)
	{
		string str = "captures:" + a;
		this.AppendImageReference(str);
	}

	public void AppendImageReference(string a)
	{
		// Registers the reference text as a numbered class; the mapping is kept only if the
		// document has a table for it.
		int i = this.builder.GetSourceDocument().GetOrAddString(a);
		string uniqueshapeid = this.builder.RegisterClass(StringTable.cin(301756195), i);

		if (this.builder.GetSourceDocument().GetProperties() != null)
		{
			this.builder.GetSourceDocument().GetProperties()[uniqueshapeid] = a;
		}

		this.output.Append(" cap(").Append(uniqueshapeid).Append(")");
	}

	public void AppendRaw(string id)
	{
		this.output.Append(" cap(").Append(id).Append(")");
	}

	public void AppendIndexed(int type)
	{
		string shapeid = this.builder.RegisterClass(StringTable.cin(301755638), type);
		this.output.Append(" cap(").Append(shapeid).Append(")");
	}

	public void BeginText()
	{
		this.output.Append(" id");
	}

	public void EndText()
	{
		this.output.Append(" run");
	}

	public void SetTextMode(PathCommand2 a)
	{
		this.WriteNumber((int)a);
		this.output.Append(" font");
	}

	public void SetCharSpacing(double a)
	{
		this.WriteNumber(a);
		this.output.Append(" ps");
	}

	public void SetWordSpacing(double a)
	{
		this.WriteNumber(a);
		this.output.Append(" sx");
	}

	public void SetHorizontalScale(double a)
	{
		this.WriteNumber(a);
		this.output.Append(" sy");
	}

	public void SetLeading(double a)
	{
		this.WriteNumber(a);
		this.output.Append(" kx");
	}

	public void SetRise(double a)
	{
		this.WriteNumber(a);
		this.output.Append(" ky");
	}

	public void ShowText(string a)
	{
		this.output.AppendFormat(" str '{0}' str ", EscapeString(a));
	}

	public void SetFont(int fontIndex, double size)
	{
		string name = this.builder.RegisterClass(StringTable.cin(301757951), fontIndex);
		// The reference is closed; the size and " colormod" follow after it.
		this.output.Append(" cap(").Append(name).Append(")");
		this.WriteNumber(size);
		this.output.Append(" colormod");
	}

	public void SetTextMatrix(double a, double d, double g, double h, double i, double j)
	{
		this.WriteNumber(a);
		this.WriteNumber(d);
		this.WriteNumber(g);
		this.WriteNumber(h);
		this.WriteNumber(i);
		this.WriteNumber(j);
		this.output.Append(" path_od");
	}

	public void NextLine()
	{
		this.output.Append(" pick_df");
	}

	public void MoveTextPosition(double a, double c)
	{
		this.WriteNumber(a);
		this.WriteNumber(c);
		this.output.Append(" xy");
	}

	private void WriteNumber(double a)
	{
		// The truncated value is not used; output comes from FormatNumber alone.
		double _x = Math.Truncate(a);
		this.output.Append(FormatNumber(a));
	}

	public static string FormatNumber(double a)
	{
		return string.Format(NumberFormatInfo.InvariantInfo, StringTable.cin(301760150), a);
	}

	public static string EscapeString(string a)
	{
		return escapePattern.Replace(a, string.Empty);
	}
}

#if WG_DUPLICATE // ConcentricFillShapeType2: a copy of another part's class; the built copy stands elsewhere
[BelnoNo.b2xtranslator.OfficeDrawing.OfficeShapeType(15)]
internal sealed class ConcentricFillShapeType2 : BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes.ShapeType
{
	public ConcentricFillShapeType2()
	{
		this.ShapeConcentricFill = true;
		Joins = JoinStyle.miter;
		Path = "m0@0l@4@0l@5@1l@1@1l@1@4l@0@4l@0@9l@2@9l@3@10l@4@9l@1@9l@1@8@6@1l@7@1l@7@0l@8@0l@8@1l@6@1l@6@5l@7@5l@7@3l@8@3l@8@0xem@1,l@1,nfl@0,l@1,l@1,2147483646e@7,2147483646l@7,e@6,0em@0@7l@9,@9l@10,@8xe";
		Formulas = new List<string>();
		Formulas.Add("val 7200");
		Formulas.Add("sum @0 1 0");

		AdjustmentValues = "13500";
		ConnectorLocations = "14718,0;0,7200;7200,14400;14400,7200";
		ConnectorAngles = "270,180,90,0";
		TextboxRectangle = "@0,@0,@5,@4";

		Handles = new List<Handle>();
		var x = new Handle();
		x.position = "@6,0";
		x.xrange = "0,10800";
		Handles.Add(x);
	}
}
#endif

#if WG_DUPLICATE // PropertyReader: a copy of another part's class; the built copy stands elsewhere
// Reads the properties of a CustomRC object through reflection
internal sealed class PropertyReader
{
	private readonly object obj;
	private readonly Type t;
	private readonly System.Reflection.PropertyInfo nameProperty;
	private readonly System.Reflection.PropertyInfo countProperty;
	private readonly System.Reflection.PropertyInfo enabledProperty;
	private readonly System.Reflection.PropertyInfo valuesProperty;

	public PropertyReader(object input)
	{
		try
		{
			obj = input;
			t = obj.GetType();

			// Only objects whose type is named CustomRC within a TextBoxCommonRCClasses namespace
			// are accepted; anything else fails in the constructor.
			if (t.Name != "CustomRC" || !t.FullName.Contains("TextBoxCommonRCClasses"))
			{
				throw new System.ArgumentException("Not valid");
			}

			// A property missing from the type gives null here, and the matching getter later
			// throws.
			nameProperty = t.GetProperty("SelectionValues");
			countProperty = t.GetProperty("SelectAll");
			enabledProperty = t.GetProperty("EnableInsert");
			valuesProperty = t.GetProperty("TopMenuPositions");
		}
		catch (Exception x)
		{
			throw new Exception("Cannot bind to CustomRC object", x);
		}
	}

	public string GetName()
	{
		return (string)nameProperty.GetValue(obj, null);
	}

	public int GetCount()
	{
		return (int)countProperty.GetValue(obj, null);
	}

	public bool GetEnabled()
	{
		return (bool)enabledProperty.GetValue(obj, null);
	}

	public int[] GetValues()
	{
		return (int[])valuesProperty.GetValue(obj, null);
	}
}
#endif
