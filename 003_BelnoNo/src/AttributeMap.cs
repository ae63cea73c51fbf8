using System;
using System.Collections.Generic;

using WebAlvetor.WordGlue4.Layout;
using FontStyle = WebAlvetor.WordGlue4.Rendering.FontStyle;
using Rect = WebAlvetor.WordGlue4.Rect;

/// <summary>
/// A preprocessed HTML frame.
/// Contains attributes and supported CSS styles extracted from the HTML/CSS source.
/// </summary>
///
internal sealed partial class AttributeMap
{
  /// <summary>
  /// A value indicating which parser is used for the length values of the bounds.
  /// </summary>
  public bool UsePercent;

  /// <summary>
  /// The attributes, keyed case-insensitively.
  /// </summary>
  public IDictionary<string, string> Attributes;

  /// <summary>
  /// Initializes a new instance of the <see cref="AttributeMap"/> class.
  /// </summary>
  public AttributeMap()
  {
    Attributes = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
  }

  /// <summary>
  /// Gets the bounds of the frame, resolved using the style information.
  /// </summary>
  /// <returns>
  /// The frame bounds.
  /// </returns>
  public Rect ReadBounds()
  {
    var bounds = new Rect();

    string value;
    if (Attributes.TryGetValue("F-X", out value))
    {
      // Despite its name, UsePercent picks the points parser with a zero base; otherwise values
      // are read as millimetres.
      bounds.X = this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    if (Attributes.TryGetValue("F-Y", out value))
    {
      bounds.Y = this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    if (Attributes.TryGetValue("L-X", out value))
    {
      // L-X and L-Y are offsets added to F-X and F-Y; without the F values they stand alone from
      // zero.
      bounds.X += this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    if (Attributes.TryGetValue("L-Y", out value))
    {
      bounds.Y += this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    if (Attributes.TryGetValue("width", out value))
    {
      bounds.Width = this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    if (Attributes.TryGetValue("height", out value))
    {
      bounds.Height = this.UsePercent ? ValueParser.LengthValueInPointsToFloat(value, 0) : ValueParser.LengthValueInMillimetersToFloat(value);
    }

    return bounds;
  }

  /// <summary>
  /// Merges an attributes collection with this instance.
  /// </summary>
  /// <param name="ff">
  /// Another attribute map
  /// </param>
  public void CopyFrom(AttributeMap ff)
  {
    foreach (var pair in ff.Attributes)
    {
      // Incoming values overwrite existing keys; keys present only here are kept.
      Attributes[pair.Key] = pair.Value;
    }
  }

  /// <summary>
  /// Merges an attributes collection with this instance only if the predicate accepts the attribute name.
  /// </summary>
  /// <param name="ff">
  ///  Another attribute map.
  /// </param>
  /// <param name="predicate">
  /// A predicate function.
  /// </param>
  public void CopyFromWhere(AttributeMap ff, Predicate<string> predicate)
  {
    foreach (var pair in ff.Attributes)
    {
      if (predicate(pair.Key))
      {
        Attributes[pair.Key] = pair.Value;
      }
    }
  }

  /// <summary>
  /// Parses an integer as described by https://www.w3.org/TR/CSS22/syndata.html#value-def-integer
  /// </summary>
  ///
  /// <param name="value">
  /// The string to parse
  /// </param>
  ///
  /// <returns>
  /// The parsed integer (or null).
  /// </returns>
  private static Nullable<int> ParseInt(string value)
  {
    int numDigits = 0;

    // An empty string has no first character to read and yields null.
    if (value.Length > 0 && value[0] == '-')
    {
      numDigits = 1;
    }

    // Only leading digits count, so "12px" gives 12; a lone "-" reaches TryParse and yields null.
    while (numDigits < value.Length && char.IsDigit(value[numDigits]))
    {
      ++numDigits;
    }

    if (numDigits == 0)
    {
      return null;
    }
    else
    {
      int rtn;
      // TryParse returns null for digit runs that overflow an int.
      if (int.TryParse(value.Substring(0, numDigits), out rtn))
      {
        return rtn;
      }
      else
      {
        return null;
      }
    }
  }

  /// <summary>
  /// Build the style store.
  /// </summary>
  ///
  /// <param name="frame">
  /// The frame.
  /// </param>
  public void ApplyToFrame(Frame frame)
  {
    frame.Bounds = ReadBounds();

    ApplyStyles(frame.StyleStore);
  }

  /// <summary>
  /// Build the style store.
  /// </summary>
  ///
  /// <param name="styleStore">
  /// The style store.
  /// </param>
  public void ApplyStyles(CascadingStyleStore styleStore)
  {
    // {,z-}index
    var layer = Layer.Text;
    Flow flow = Flow.Inline;

    string str;

    if (Attributes.TryGetValue("F-X", out str))
    {
      styleStore.SetValue(Styles.FrameX, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("F-Y", out str))
    {
      styleStore.SetValue(Styles.FrameY, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("width", out str))
    {
      styleStore.SetValue(Styles.FrameWidth, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("height", out str))
    {
      styleStore.SetValue(Styles.FrameHeight, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("z-index", out str))
    {
      Nullable<int> v = ParseInt(str);

      // A null result fails both comparisons, so the layer stays Text and no ZOrder is set; zero
      // also keeps Text but is stored.
      if (v > 0)
      {
        layer = Layer.AboveText;
      }
      else if (v < 0)
      {
        layer = Layer.BelowText;
      }

      if (v != null)
      {
        styleStore.SetValue(Styles.ZOrder, (int)v);
      }
    }

    // position
    if (Attributes.TryGetValue("position", out str))
    {
      if (str == "relative")
      {
        flow = Flow.Relative;
        // Relative positioning anchors vertically to the paragraph by default; a later Vert-Ref
        // overwrites this.
        styleStore.SetValue(Styles.RelativePositionAnchorV, RelativePositionAnchor.Paragraph);
      }
    }

    // Horz-Ref and Vert-Ref
    if (Attributes.TryGetValue("Horz-Ref", out str))
    {
      styleStore.SetValue(Styles.RelativePositionAnchorH, ValueParser.HorzLookup(str));
    }

    if (Attributes.TryGetValue("Vert-Ref", out str))
    {
      styleStore.SetValue(Styles.RelativePositionAnchorV, ValueParser.VertLookup(str));
    }

    // Horz-Align
    if (Attributes.TryGetValue("Horz-Align", out str))
    {
      HorizontalAlignment? ha = ValueParser.GetHorizontalAlignment(str);

      if (ha != null)
      {
        styleStore.SetValue(Styles.AnchorAlignmentH, (HorizontalAlignment)ha);
      }
    }

    // Vert-Align
    if (Attributes.TryGetValue("Vert-Align", out str))
    {
      VerticalAlignment? va = ValueParser.GetVerticalAlignment(str);

      if (va != null)
      {
        styleStore.SetValue(Styles.AnchorAlignmentV, (VerticalAlignment)va);
      }
    }

    // NoWrap
    if (Attributes.TryGetValue("NoWrap", out str))
    {
      if (ValueParser.ParseBool(str, false))
      {
        styleStore.SetFlag(Styles.BoxAttrs, BoxAttrs.FlexibleHeight);
        styleStore.SetFlag(Styles.BoxAttrs, BoxAttrs.FitToText);
      }
    }

    // Margin
    if (Attributes.TryGetValue("Margin-Left", out str))
    {
      styleStore.SetValue(Styles.MarginLeft, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("Margin-Right", out str))
    {
      styleStore.SetValue(Styles.MarginRight, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("Margin-Top", out str))
    {
      styleStore.SetValue(Styles.MarginTop, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("Margin-Bottom", out str))
    {
      styleStore.SetValue(Styles.MarginBottom, ValueParser.LengthValueInMillimetersToFloat(str));
    }

    if (Attributes.TryGetValue("T-Pos", out str))
    {
      styleStore.SetValue(Styles.TextBoxAlignmentV, ValueParser.TopLookup(str));
    }

    // Layer and Flow are always written, with defaults Text and Inline when no attribute overrides
    // them.
    styleStore.SetValue(Styles.Layer, layer);

    styleStore.SetValue(Styles.Flow, flow);

    if (Attributes.TryGetValue("font-family", out str))
    {
      if (str != null)
      {
        styleStore.SetValue<string>(Styles.FontFamilyAscii, str);
      }
    }

    if (Attributes.TryGetValue("font-size", out str))
    {
      if (str != null)
      {
        double f = ValueParser.LengthValueInMillimetersToFloat(str);

        styleStore.SetValue(Styles.FontSize, f);
      }
    }

    if (Attributes.TryGetValue("font-style", out str))
    {
      if (str != null)
      {
        FontStyle val = ValueParser.GetCssItalic(str);
        // font-italic is applied after font-style, so its flag wins when both are present.
        styleStore.SetFlag(Styles.FontStyle, val);
      }
    }

    if (Attributes.TryGetValue("font-italic", out str))
    {
      if (str != null)
      {
        FontStyle val = ValueParser.GetCssItalic2(str);
        styleStore.SetFlag(Styles.FontStyle, val);
      }
    }

    if (Attributes.TryGetValue("font-weight", out str))
    {
      if (str != null)
      {
        // Weights of 700 or more set Bold; lighter weights clear it explicitly.
        if (ValueParser.GetCssBoldness(str) >= 700)
        {
          styleStore.SetFlag(Styles.FontStyle, FontStyle.Bold);
        }
        else
        {
          styleStore.SetFlag(Styles.FontStyle, FontStyle.Bold, false);
        }
      }
    }
  }

  /// <summary>
  /// To use in Postprocessing style inheritance.
  /// </summary>
  ///
  /// <param name="name">
  /// The style name.
  /// </param>
  ///
  /// <param name="value">
  /// The style value.
  /// </param>
  public void SetAttribute(string name, string value)
  {
    // Null values are ignored, so an existing attribute is never removed this way.
    if (value != null)
    {
      Attributes[name] = value;
    }
  }

  /// <summary>
  /// Gets the value for a css style name.
  /// </summary>
  ///
  /// <param name="name">
  /// The style name.
  /// </param>
  ///
  /// <param name="def">
  /// The default value.
  /// </param>
  ///
  /// <returns>
  /// The attribute value, or default if none is present.
  /// </returns>
  public string GetAttribute(string name, string def)
  {
    string v = null;

    Attributes.TryGetValue(name, out v);

    return v == null ? def : v;
  }

  /// <summary>
  /// Determines the text alignment from the text-align attribute.
  /// </summary>
  /// <returns>
  /// The text alignment.
  /// </returns>
  public LengthMode GetLengthMode()
  {
    string value = GetAttribute("text-align", "unspecified").ToLowerInvariant();

    switch (value)
    {
      case "unspecified":
        return LengthMode.Default;

      case "left":
        return LengthMode.Left;

      case "center":
        return LengthMode.Center;

      // "centre" maps to Default, not Center.
      case "centre":
        return LengthMode.Default;

      default:
        break;
    }

    // Any other value, including "right" and "justify", throws.
    throw new Exception("Unsupported css text alignment [" + value + "]");
  }
}
