/*
 * Builds a content string in one StringBuilder. Most drawing methods append their operands,
 * formatted by FormatNumber, then an operator string from ResourceStrings, so output order is
 * exactly call order. Methods that name resources ask owner for the name. AppendArc turns an
 * elliptical arc into seven cubic curves. Nothing checks nesting, so callers keep pairs such as
 * SaveGraphicsState and RestoreGraphicsState, or BeginText and EndText, balanced.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
internal sealed class PdfContentWriter {
private DashPatternOwner owner;
private StringBuilder content;
private PdfContentWriter() {}
public PdfContentWriter(DashPatternOwner owner) {
    this.owner=owner;
    content=new StringBuilder();
}
/// <summary>
/// Compiled once and shared by all instances. EscapeText replaces every match with one fixed
/// replacement string.
/// </summary>
private static readonly Regex escapePattern=new Regex(ResourceStrings.GetString(-1833425507),RegexOptions.Compiled|RegexOptions.Singleline|RegexOptions.CultureInvariant);
/// <summary>
/// Returns the live builder, not a copy, so text appended through it lands in the same output as
/// later calls.
/// </summary>
internal StringBuilder GetContentBuilder() {
    return content;
}
public void MoveTo(double x,double y) {
    AppendNumber(x);
    AppendNumber(y);
    content.Append(ResourceStrings.GetString(-1833425526));
}
public void LineTo(double x,double y) {
    AppendNumber(x);
    AppendNumber(y);
    content.Append(ResourceStrings.GetString(-1833425483));
}
public void QuadraticCurveTo(double x1,double y1,double x2,double y2) {
    AppendNumber(x1);
    AppendNumber(y1);
    AppendNumber(x2);
    AppendNumber(y2);
    content.Append(ResourceStrings.GetString(-1833421602));
}
public void CurveTo(double x1,double y1,double x2,double y2,double x3,double y3) {
    AppendNumber(x1);
    AppendNumber(y1);
    AppendNumber(x2);
    AppendNumber(y2);
    AppendNumber(x3);
    AppendNumber(y3);
    content.Append(ResourceStrings.GetString(-1833425476));
}
public void ClosePath() {
    content.Append(ResourceStrings.GetString(-1833425497));
}
public void StrokePath() {
    content.Append(ResourceStrings.GetString(-1833425490));
}
public void SaveGraphicsState() {
    content.Append(ResourceStrings.GetString(-1833426343));
}
public void RestoreGraphicsState() {
    content.Append(ResourceStrings.GetString(-1833426368));
}
public void BeginText() {
    content.Append(ResourceStrings.GetString(-1833426358));
}
public void EndText() {
    content.Append(ResourceStrings.GetString(-1833426315));
}
public void FillPathEvenOdd() {
    content.Append(ResourceStrings.GetString(-1833426305));
}
public void FillPath() {
    content.Append(ResourceStrings.GetString(-1833426328));
}
public void ClipPathNonZero() {
    content.Append(ResourceStrings.GetString(-1833426412));
}
public void ClipPathEvenOdd() {
    content.Append(ResourceStrings.GetString(-1833426401));
}
public void SetLineWidth(double width) {
    AppendNumber(width);
    content.Append(ResourceStrings.GetString(-1833426426));
}
public void SetLineCap(int cap) {
    AppendNumber(cap);
    content.Append(ResourceStrings.GetString(-1833426383));
}
public void SetLineJoin(int join) {
    AppendNumber(join);
    content.Append(ResourceStrings.GetString(-1833426376));
}
public void SetMiterLimit(double limit) {
    AppendNumber(limit);
    content.Append(ResourceStrings.GetString(-1833426397));
}
/// <summary>
/// Assembles the prefix, each dash in array order, a separator and the phase, then hands the result
/// to the string overload, which wraps it in two more resource strings. An empty array still writes
/// the prefix, separator and phase. A null array throws NullReferenceException at the foreach.
/// </summary>
public void SetDashPattern(double[] dashes,float phase) {
    var pattern=new StringBuilder();
    pattern.Append(ResourceStrings.GetString(-1833384959));
    foreach (var dash in dashes) {
        pattern.Append(FormatNumber(dash));
    }
    pattern.Append(ResourceStrings.GetString(-1833426390));
    pattern.Append(FormatNumber(phase));
    SetDashPattern(pattern.ToString());
}
public void SetDashPattern(string pattern) {
    content.Append(ResourceStrings.GetString(-1833394194)).Append(pattern).Append(ResourceStrings.GetString(-1833426219));
}
public void SetFlatness(double flatness) {
    AppendNumber(flatness);
    content.Append(ResourceStrings.GetString(-1833426212));
}
public void SetRenderingIntent(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833426233));
}
public void SetFillColorRgb(double red,double green,double blue) {
    AppendNumber(red);
    AppendNumber(green);
    AppendNumber(blue);
    content.Append(ResourceStrings.GetString(-1833426226));
}
public void SetStrokeColorRgb(double red,double green,double blue) {
    AppendNumber(red);
    AppendNumber(green);
    AppendNumber(blue);
    content.Append(ResourceStrings.GetString(-1833426184));
}
public void SetStrokeColorCmyk(double cyan,double magenta,double yellow,double black) {
    AppendNumber(cyan);
    AppendNumber(magenta);
    AppendNumber(yellow);
    AppendNumber(black);
    content.Append(ResourceStrings.GetString(-1833426206));
}
public void SetFillColorCmyk(double cyan,double magenta,double yellow,double black) {
    AppendNumber(cyan);
    AppendNumber(magenta);
    AppendNumber(yellow);
    AppendNumber(black);
    content.Append(ResourceStrings.GetString(-1833426195));
}
public void ConcatMatrix(double a,double b,double c,double d,double e,double f) {
    AppendNumber(a);
    AppendNumber(b);
    AppendNumber(c);
    AppendNumber(d);
    AppendNumber(e);
    AppendNumber(f);
    content.Append(ResourceStrings.GetString(-1833421595));
}
/// <summary>
/// Angles are in degrees and converted to radians. The sweep is split into seven equal steps, and
/// kappa = 4(1 - cos(step/2)) / (3 sin(step/2)) sets the control-point distance for one step.
/// Example: 0 to 210 gives a 30-degree step and kappa of about 0.1755. Equal angles make step 0 and
/// kappa 0/0, which is NaN.
/// </summary>
public void AppendArc(double startAngle,double endAngle,double centerX,double centerY,double radiusX,double radiusY,double rotation,bool moveToStart) {
    rotation=rotation/180.0*Math.PI;
    startAngle=startAngle/180.0*Math.PI;
    endAngle=endAngle/180.0*Math.PI;
    var step=(endAngle-startAngle)/7.0;
    var kappa=(4.0*(1.00-Math.Cos(step/2.00)))/(3.0*Math.Sin(step/2.00));
    int index;
    int offset;
    // The eight points on the arc sit at offsets 0, 3, ..., 21. Each point's following control
    // point is at offset+1 and its preceding one at offset-1. The guards skip the slot before the
    // first point and after the last.
    var xs=new double[22];
    var ys=new double[22];
    var cos=0.0;
    var sin=0.0;
    var newX=0.0;
    var newY=0.0;
    index=0;
    while (index<8) {
        offset=index*3;
        cos=Math.Cos((index*step)+startAngle);
        sin=Math.Sin((index*step)+startAngle);
        xs[offset]=(radiusX*cos);
        ys[offset]=(radiusY*sin);
        // sin and cos are reused to hold kappa times the tangent (-radiusX·sin, radiusY·cos). The
        // next control point adds this vector and the previous one subtracts it.
        sin=((kappa*radiusX)*sin);
        cos=((kappa*radiusY)*cos);
        if ((offset+1)<22) {xs[offset+1]=xs[offset]-sin;}
        if ((offset+1)<22) {ys[offset+1]=ys[offset]+cos;}
        if (offset>0) {xs[offset-1]=xs[offset]+sin;}
        if (offset>0) {ys[offset-1]=ys[offset]-cos;}
        index++;
    }
    // All 22 points are rotated about the origin, then shifted to the centre, so the ellipse is
    // built around 0,0 first.
    cos=Math.Cos(rotation);
                sin=Math.Sin(rotation);
    index=0;
    while (index<22) {
        newX=(xs[index]*cos)-(ys[index]*sin)+centerX;
                newY=(xs[index]*sin)+(ys[index]*cos)+centerY;
        xs[index]=newX;
        ys[index]=newY;
        index++;
    }
                // With moveToStart false, nothing moves to xs[0], so the first curve begins at
                // whatever point the preceding content left.
                if (moveToStart) {MoveTo(xs[0],ys[0]);}
    index=0;
    // Segment i uses slots 3i+1 and 3i+2 as controls and 3i+3 as its end, so the last curve ends
    // at slot 21.
    while (index<7) {
        offset=index*3;
        CurveTo(xs[offset+1],ys[offset+1],xs[offset+2],ys[offset+2],xs[offset+3],ys[offset+3]);
        index++;
    }
}
/// <summary>
/// Copies the other writer's current text; later writes to that writer do not show up here.
/// </summary>
public void AppendContent(PdfContentWriter other) {
    content.Append(other.content.ToString());
}
public void Reset() {
}
public void SetExtendedStateValue(double value) {
    var entry=ResourceStrings.GetString(-1833426284)+FormatNumber(value);
    WriteResourceReference(entry);
}
public void SetTextLeading(double value) {
    var entry=ResourceStrings.GetString(-1833426256)+FormatNumber(value);
    WriteResourceReference(entry);
}
public void SetNamedColorSpace(string name) {
    var entry=ResourceStrings.GetString(-1833426260)+name;
    WriteResourceReference(entry);
}
/// <summary>
/// Gets an index for entry from owner.dkn().ajr, and owner.dkt turns that index into a name. The
/// name-to-entry pair is recorded in ajl() when that map exists, and the name is appended between
/// two resource strings. SetExtendedStateValue, SetTextLeading and SetNamedColorSpace all go
/// through here.
/// </summary>
public void WriteResourceReference(string entry) {
    var index=owner.dkn().ajr(entry);
    var name=owner.dkt(ResourceStrings.GetString(-1833426101),index);
    if (owner.dkn().ajl()!=null) {owner.dkn().ajl()[name]=entry;}
    content.Append(ResourceStrings.GetString(-1833426053)).Append(name).Append(ResourceStrings.GetString(-1833426078));
}
public void WriteNamedOperand(string name) {
    content.Append(ResourceStrings.GetString(-1833426053)).Append(name).Append(ResourceStrings.GetString(-1833426068));
}
/// <summary>
/// Uses owner.dkt with a different prefix from WriteResourceReference and records nothing in ajl().
/// </summary>
public void SetFontResource(int index) {
    var name=owner.dkt(ResourceStrings.GetString(-1833426154),index);
    content.Append(ResourceStrings.GetString(-1833426053)).Append(name).Append(ResourceStrings.GetString(-1833426172));
}
public void BeginMarkedContent() {
    content.Append(ResourceStrings.GetString(-1833426162));
}
public void EndMarkedContent() {
    content.Append(ResourceStrings.GetString(-1833426120));
}
/// <summary>
/// Writes the enum's integer value, not a name.
/// </summary>
public void SetBlendMode(BlendMode mode) {
    AppendNumber((int)mode);
    content.Append(ResourceStrings.GetString(-1833426142));
}
public void SetOpacity(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833426132));
}
public void SetTextRise(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833425962));
}
public void SetWordSpacing(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833425984));
}
public void SetHorizontalScale(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833425974));
}
public void SetCharacterSpacing(double value) {
    AppendNumber(value);
    content.Append(ResourceStrings.GetString(-1833425932));
}
/// <summary>
/// The text is escaped first and passed as a format argument, so braces inside it are not read as
/// format items.
/// </summary>
public void WriteTextString(string text) {
    content.AppendFormat(ResourceStrings.GetString(-1833425922),EscapeText(text));
}
public void WriteTextOffset(int index,double size) {
    var name=owner.dkt(ResourceStrings.GetString(-1833420787),index);
    content.AppendFormat(ResourceStrings.GetString(-1833426053)+name);
    AppendNumber(size);
    content.Append(ResourceStrings.GetString(-1833425938));
}
public void CurveToMirrored(double a,double b,double c,double d,double e,double f) {
    AppendNumber(a);
    AppendNumber(b);
    AppendNumber(c);
    AppendNumber(d);
    AppendNumber(e);
    AppendNumber(f);
    content.Append(ResourceStrings.GetString(-1833426024));
}
public void EndPathNoPaint() {
    content.Append(ResourceStrings.GetString(-1833426046));
}
public void LineToRelative(double x,double y) {
    AppendNumber(x);
    AppendNumber(y);
    content.Append(ResourceStrings.GetString(-1833426036));
}
/// <summary>
/// The truncated value is not used, and Math.Truncate does not throw, so every value, NaN and
/// infinity included, reaches FormatNumber.
/// </summary>
private void AppendNumber(double value) {
    _=Math.Truncate(value);
    content.Append(FormatNumber(value));
}
/// <summary>
/// Uses invariant culture, so the decimal separator does not follow the thread's current culture.
/// </summary>
public static string FormatNumber(double value) {
    return string.Format(NumberFormatInfo.InvariantInfo,ResourceStrings.GetString(-1833421416),value);
}
/// <summary>
/// A null text makes Regex.Replace throw ArgumentNullException.
/// </summary>
public static string EscapeText(string text) {
    return escapePattern.Replace(text,ResourceStrings.GetString(-1833425994));
}
}
