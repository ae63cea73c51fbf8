/*
 * Turns drawing XML into rendering objects. ReadImage resolves a picture from an embedded or
 * linked relationship id, then attaches four optional records built by ReadTransform, ReadParts,
 * ReadBorder and ReadLayer. ReadParts sends each recognised child element to a small reader that
 * fills one effect or metrics object. Every element and attribute name comes from ResourceStrings,
 * and every XPath query uses XmlValueParser.NamespaceManager. Numbers are either divided by 12700,
 * divided by 60000 or multiplied by 0.00001. A missing attribute takes the default passed to
 * GetValueOrDefault.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
internal static class DrawingXmlParser {
    /// <summary>
    /// Sets the frame's image from ReadImage. When the first selector finds a child, it also adds a
    /// crop filter built from four of that child's attributes. A null node leaves the frame
    /// untouched.
    /// </summary>
    private static void ReadFrame(DrawingFrame frame, ConverterBase converter, XmlNode node) {
        if (node == null) {return;}
        frame.imageSource = ReadImage(converter, node);
        XmlNode transform = node.SelectSingleNode(ResourceStrings.GetString(-1833374689), XmlValueParser.NamespaceManager);
        if (transform != null) {
            Nullable<double> first,second,third,fourth;
            Nullable<double> raw = XmlHelpers.ReadDouble((XmlNode)transform.Attributes[ResourceStrings.GetString(-1833396917)]);
            // Each raw value is scaled by 0.00001, so 25000 becomes 0.25; a missing attribute
            // stays null here.
            if (raw == null) {first = null;} else {first = raw.GetValueOrDefault() * 0.00001;}
            raw = XmlHelpers.ReadDouble((XmlNode)transform.Attributes[ResourceStrings.GetString(-1833349735)]);
            if (raw == null) {second = null;} else {second = raw.GetValueOrDefault() * 0.00001;}
            raw = XmlHelpers.ReadDouble((XmlNode)transform.Attributes[ResourceStrings.GetString(-1833351334)]);
            if (raw == null) {third = null;} else {third = raw.GetValueOrDefault() * 0.00001;}
            raw = XmlHelpers.ReadDouble((XmlNode)transform.Attributes[ResourceStrings.GetString(-1833349326)]);
            if (raw == null) {fourth = null;} else {fourth = raw.GetValueOrDefault() * 0.00001;}
            // GetValueOrDefault turns any missing value into 0. The values are passed in the order
            // first, third, second, fourth, so the second and third attributes swap places in this
            // call.
            frame.shapes.filters.Add((NodeVisitorBase)ImageCropper.Create(first.GetValueOrDefault(),third.GetValueOrDefault(),second.GetValueOrDefault(),fourth.GetValueOrDefault()));
        }
    }
/// <summary>
/// Returns null when there is no picture reference, or when neither relationship id leads to an
/// image. Otherwise the image also carries the transform, parts, border and layer records read from
/// the same node.
/// </summary>
private static ImageSource ReadImage(ConverterBase converter, XmlNode node) {
    if (node==null) {return null;}
    XmlNode blip=node.SelectSingleNode(ResourceStrings.GetString(-1833374662),XmlValueParser.NamespaceManager);
    string embedAttribute=ResourceStrings.GetString(-1833374508);
    // Handles a node that is itself the picture reference. When no child matches but the node's
    // name contains the resource substring, the node is used directly and the embed id is read
    // from a different attribute name.
    if ((blip==null)&&(node.Name.IndexOf(ResourceStrings.GetString(-1833374526))!=(-1))) {blip=node;embedAttribute=ResourceStrings.GetString(-1833400424);}
    if (blip==null) {return null;}
    var embedId=XmlHelpers.ReadText(blip.Attributes[embedAttribute]);
    var linkId=XmlHelpers.ReadText(blip.Attributes[ResourceStrings.GetString(-1833374480)]);
    ImageSource image=null;
            // The embed id is tried before the link id. The link id is only used when the embed id
            // is empty or yields no image.
            if ((image==null)&&(!string.IsNullOrEmpty(embedId))) {
                var embedded=converter.ResolveResource(embedId);
                if (embedded!=null) {
                    image=ContentFactory.CreateForPart(converter.Context.Source.store,embedded);
                }
            }
            if ((image==null)&&(!string.IsNullOrEmpty(linkId))) {
                var linked=converter.ResolveResource(linkId);
                if (linked!=null) {
                    // A relative target is loaded as a part from the source store. An absolute
                    // target is fetched by URI only when converter.dza.dsh is true; otherwise the
                    // image stays null.
                    if (!linked.TargetUri.IsAbsoluteUri) {
                        image=ContentFactory.CreateForPart(converter.Context.Source.store,linked);
                    } else if (converter.dza.dsh) {
                        image=ContentFactory.CreateFromUri(linked.TargetUri);
                    }
                }
            }
            if (image!=null) {
                // The three selectors run against the node, not the picture reference, while
                // ReadLayer reads the picture reference. Any record whose element is absent is set
                // to null.
                image.Document=ReadTransform(node.SelectSingleNode(ResourceStrings.GetString(-1833374465),XmlValueParser.NamespaceManager));image.Theme=ReadParts(node.SelectSingleNode(ResourceStrings.GetString(-1833374571),XmlValueParser.NamespaceManager));image.Options=ReadBorder(node.SelectSingleNode(ResourceStrings.GetString(-1833374578),XmlValueParser.NamespaceManager));image.Metrics=ReadLayer(blip);
            }
            return image;
}
/// <summary>
/// Builds transform settings from one element; both flip flags default to false. Rotation and the
/// two optional child elements overwrite a field only when their value is present and non-zero, so
/// zero and missing look the same to callers.
/// </summary>
private static ShapeTransformSettings ReadTransform(XmlNode node) {
    if (node==null) {return null;}
    var settings=new ShapeTransformSettings();
    settings.FlipHorizontal=XmlValueParser.ParseBool((XmlNode)node.Attributes[ResourceStrings.GetString(-1833374558)],false);
    settings.FlipVertical=XmlValueParser.ParseBool((XmlNode)node.Attributes[ResourceStrings.GetString(-1833374546)],false);
    var rotation=XmlHelpers.ReadInt((XmlNode)node.Attributes[ResourceStrings.GetString(-1833387886)]);
            // Rotation is read as an integer and scaled by 1/60000, so 5400000 gives 90. A value
            // of 0 leaves Rotation as the new settings object holds it.
            if (rotation!=null && rotation.Value!=0) {
                settings.Rotation=(1.00/60000.00)*rotation.Value;
    }
            double? value;XmlNode child=node.SelectSingleNode(ResourceStrings.GetString(-1833374374),XmlValueParser.NamespaceManager);
            if (child!=null) {
                // The first child supplies X and Y, each divided by 12700, so 914400 gives 72.
                value=XmlHelpers.ReadDouble((XmlNode)child.Attributes[ResourceStrings.GetString(-1833341650)]);if (value!=null && value.Value!=0) {
    settings.Bounds.X=value.Value*(1.00/12700.00);
}value=XmlHelpers.ReadDouble((XmlNode)child.Attributes[ResourceStrings.GetString(-1833341482)]);if (value!=null && value.Value!=0) {
    settings.Bounds.Y=value.Value*(1.00/12700.00);
}
}child=node.SelectSingleNode(ResourceStrings.GetString(-1833374394),XmlValueParser.NamespaceManager);
            if (child!=null) {
                // The second child supplies Width and Height with the same scale. Either child may
                // be absent on its own.
                value=XmlHelpers.ReadDouble((XmlNode)child.Attributes[ResourceStrings.GetString(-1833400395)]);if (value!=null && value.Value!=0) {
    settings.Bounds.Width=value.Value*(1.00/12700.00);
}value=XmlHelpers.ReadDouble((XmlNode)child.Attributes[ResourceStrings.GetString(-1833400388)]);if (value!=null && value.Value!=0) {
    settings.Bounds.Height=value.Value*(1.00/12700.00);
}
}return settings;
}
/// <summary>
/// Walks only direct children and compares their lower-cased names with eight resource names, so a
/// resource name containing upper case never matches. Unknown children are skipped, and a repeated
/// child overwrites the earlier result. The builder is returned even when nothing matched.
/// </summary>
private static SectionLayoutBuilder ReadParts(XmlNode node) {
    if (node==null) {return null;}
    var parts=new SectionLayoutBuilder();
    foreach (XmlNode child in node.ChildNodes) {
        string name=child.Name.ToLowerInvariant();
        if (name==ResourceStrings.GetString(-1833374350)) {
                parts.Heading=ReadLayoutHints(child);
        } else if (name==ResourceStrings.GetString(-1833374356)) {
                parts.Caption=ReadHeaderSet(child);
        } else if (name==ResourceStrings.GetString(-1833374367)) {
                parts.Footnote=ReadEndnoteSet(child);
        } else if (name==ResourceStrings.GetString(-1833374464)) {
                parts.Preamble=ReadLineMetrics(child);
        } else if (name==ResourceStrings.GetString(-1833374414)) {
                parts.Appendix=ReadGradientFill(child);
        } else if (name==ResourceStrings.GetString(-1833374428)) {
                parts.Body=ReadBlurEffect(child);
        } else if (name==ResourceStrings.GetString(-1833374266)) {
                parts.Trailer=ReadShapeRenderState(child);
        } else if (name==ResourceStrings.GetString(-1833374249)) {
                parts.Summary=ReadInnerShadow(child);
        }
    }
    return parts;
}
/// <summary>
/// Weight passes through ClampMinZero before scaling by 1/12700, and a missing attribute reads as
/// 0. Source comes from ReadFill on the same node. Payload falls back to the default FlagState.
/// </summary>
private static BorderInfo ReadBorder(XmlNode node) {
    if (node==null) {return null;}
    return new BorderInfo() {Payload=XmlValueParser.ParseFlag(XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833374213)]),default(FlagState)),Weight=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833349630)]).GetValueOrDefault(0))*(1.00/12700.00),Source=ReadFill(node)};
}
/// <summary>
/// Keeps the last matching child in Entry. It counts matches so that a picture reference with none
/// yields null rather than an empty LayerInfo.
/// </summary>
private static LayerInfo ReadLayer(XmlNode node) {
    if (node==null) {return null;}
    var layer=new LayerInfo();
    int count=0;
    foreach (XmlNode child in node.ChildNodes) {
        if (child.Name.ToLowerInvariant()==ResourceStrings.GetString(-1833374236)) {
            layer.Entry=ReadOffset(child);count++;
        }
    }
    if (count>0) {return layer;}
    return null;
}
/// <summary>
/// Tests four selectors in a fixed order and returns on the first match, so an element with several
/// fill children yields the earliest one in this list. Only the second kind reads data: a colour,
/// with Color.Black as the fallback. No match gives null. The node must be non-null; ReadBorder
/// checks this before calling.
/// </summary>
private static OptionsBase ReadFill(XmlNode node) {
    XmlNode child=null;
    child=node.SelectSingleNode(ResourceStrings.GetString(-1833374320),XmlValueParser.NamespaceManager);
            if (child!=null) {return new EmptyFillStyle();}
            child=node.SelectSingleNode(ResourceStrings.GetString(-1833374335),XmlValueParser.NamespaceManager);
            if (child!=null) {return new ColoredElement() {color=XmlValueParser.ReadColor(child,Color.Black)};}
            child=node.SelectSingleNode(ResourceStrings.GetString(-1833374285),XmlValueParser.NamespaceManager);
            if (child!=null) {return new PictureFill();}
            child=node.SelectSingleNode(ResourceStrings.GetString(-1833374302),XmlValueParser.NamespaceManager);
            if (child!=null) {return new DefaultLayoutItem();}
            return null;
}
/// <summary>
/// The enabled flag defaults to true when its attribute is missing. ReadEndnoteSet and
/// ReadInnerShadow read the same attribute key, with the same ClampMinZero and 1/12700 handling.
/// </summary>
private static LayoutHints ReadLayoutHints(XmlNode node) {
    LayoutHints hints=new LayoutHints();
    hints.weight=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375147)]).GetValueOrDefault(0))*(1.00/12700.00);
                hints.enabled=XmlValueParser.ParseBool((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375137)],true);
    return hints;
}
/// <summary>
/// default(ParagraphJustification) is the fallback handed to ParseDirection when reading Owner.
/// </summary>
private static HeaderSet ReadHeaderSet(XmlNode node) {
    return new HeaderSet() {Owner=XmlValueParser.ParseDirection(XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833375160)]),default(ParagraphJustification))};
}
private static BlurSettings ReadEndnoteSet(XmlNode node) {
    BlurSettings endnotes=new BlurSettings();
    endnotes.blurRadius=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375147)]).GetValueOrDefault(0))*(1.00/12700.00);
    return endnotes;
}
/// <summary>
/// These three attribute keys recur in ReadGradientFill, ReadBlurEffect and ReadShapeRenderState
/// with the same handling. The outer two go through ClampMinZero and 1/12700, and the middle one
/// through ClampMax and 1/60000. Each missing value counts as 0.
/// </summary>
private static LineMetrics ReadLineMetrics(XmlNode node) {
    return new LineMetrics() {ascent=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375116)]).GetValueOrDefault(0))*(1.00/12700.00),descent=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833400161)]).GetValueOrDefault(0))*(1.00/60000.00),leading=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375134)]).GetValueOrDefault(0))*(1.00/12700.00)};
}
/// <summary>
/// bti falls back to AnchorPosition.BottomRight and bto to true. btm and btn follow ClampMax and
/// 1/60000 like btk, with 0 for a missing value.
/// </summary>
private static GradientFillStyle ReadGradientFill(XmlNode node) {
    GradientFillStyle fill=new GradientFillStyle();
    fill.bti=XmlValueParser.ParseAlignment(XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833374213)]),AnchorPosition.BottomRight);
    fill.btj=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375116)]).GetValueOrDefault(0))*(1.00/12700.00);
    fill.btk=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833400161)]).GetValueOrDefault(0))*(1.00/60000.00);
    fill.btl=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375134)]).GetValueOrDefault(0))*(1.00/12700.00);
    fill.btm=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375121)]).GetValueOrDefault(0))*(1.00/60000.00);
    fill.btn=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375210)]).GetValueOrDefault(0))*(1.00/60000.00);
    fill.bto=XmlValueParser.ParseBool((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375231)],true);
    // btp and btq are not clamped and default to 100000, so a missing attribute gives 1.0 and
    // 50000 gives 0.5.
    fill.btp=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375182)]).GetValueOrDefault(100000)*0.00001;
    fill.btq=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375171)]).GetValueOrDefault(100000)*0.00001;
                // btr is read from a child element rather than an attribute, with Color.Black as
                // the fallback passed to ParseColor.
                fill.btr=XmlValueParser.ParseColor(node.SelectSingleNode(ResourceStrings.GetString(-1833388856),XmlValueParser.NamespaceManager),Color.Black);
    return fill;
}
/// <summary>
/// Width and Height use different factors. Width goes through ClampMax and 1/60000, and Height
/// through ClampMinZero and 1/12700, so 60000 and 12700 each give 1. Label is kept as raw text.
/// </summary>
private static BlurEffect ReadBlurEffect(XmlNode node) {
    BlurEffect blur=new BlurEffect();
    blur.Width=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833400161)]).GetValueOrDefault(0))*(1.00/60000.00);
                blur.Height=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375134)]).GetValueOrDefault(0))*(1.00/12700.00);
                blur.Label=XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833375196)]);
    return blur;
}
/// <summary>
/// geometry, offsetX, offsetY, extentX, insetRight, insetBottom, isFlipped, shadowBlur, opacity and
/// tint use the same keys and handling as bti through btr in ReadGradientFill. insetTop defaults to
/// 5400000 before ClampMax, which divided by 60000 is 90. insetLeft defaults to 100000 before
/// ClampPercent. shadowOffsetY uses ClampPercent with default 0. extentY and shadowOffsetX are
/// scaled by 0.00001 without clamping, defaulting to 0 and 1.0.
/// </summary>
private static ShapeRenderState ReadShapeRenderState(XmlNode node) {
    return new ShapeRenderState() {geometry=XmlValueParser.ParseAlignment(XmlHelpers.ReadText(node.Attributes[ResourceStrings.GetString(-1833374213)]),AnchorPosition.BottomRight),offsetX=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375116)]).GetValueOrDefault(0))*(1.00/12700.00),offsetY=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833400161)]).GetValueOrDefault(0))*(1.00/60000.00),extentX=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375134)]).GetValueOrDefault(0))*(1.00/12700.00),
                extentY=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375023)]).GetValueOrDefault(0)*0.00001,
                insetLeft=XmlValueParser.ClampPercent(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375014)]).GetValueOrDefault(100000))*0.00001,
                insetTop=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375031)]).GetValueOrDefault(5400000))*(1.00/60000.00),
                insetRight=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375121)]).GetValueOrDefault(0))*(1.00/60000.00),
                insetBottom=XmlValueParser.ClampMax(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375210)]).GetValueOrDefault(0))*(1.00/60000.00),
                isFlipped=XmlValueParser.ParseBool((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375231)],true),
                shadowOffsetX=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833374985)]).GetValueOrDefault(100000)*0.00001,
                shadowOffsetY=XmlValueParser.ClampPercent(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375007)]).GetValueOrDefault(0))*0.00001,
                shadowBlur=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375182)]).GetValueOrDefault(100000)*0.00001,
                opacity=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375171)]).GetValueOrDefault(100000)*0.00001,
                tint=XmlValueParser.ParseColor(node.SelectSingleNode(ResourceStrings.GetString(-1833388856),XmlValueParser.NamespaceManager),Color.Black)};
}
private static InnerShadowEffect ReadInnerShadow(XmlNode node) {
    var shadow=new InnerShadowEffect();
    shadow.Scale=XmlValueParser.ClampMinZero(XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375147)]).GetValueOrDefault(0))*(1.00/12700.00);
    return shadow;
}
/// <summary>
/// Both values default to 100000 and are scaled by 0.00001, so a missing attribute gives 1.0.
/// </summary>
private static OffsetBase ReadOffset(XmlNode node) {
    var offset=new OffsetBase();
    offset.OffsetX=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833374995)]).GetValueOrDefault(100000)*0.00001;
                offset.OffsetY=XmlHelpers.ReadDouble((XmlNode)node.Attributes[ResourceStrings.GetString(-1833375080)]).GetValueOrDefault(100000)*0.00001;
    // Only OffsetY is guarded. A negative result such as -50000 × 0.00001 = -0.5 is replaced by 1,
    // while a negative OffsetX is kept.
    if (offset.OffsetY<0) {offset.OffsetY=1;}
    return offset;
}
}
