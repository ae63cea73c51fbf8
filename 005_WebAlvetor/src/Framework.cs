#if WG_DUPLICATE // ContentFactory: a copy of another part's class; the built copy stands elsewhere
internal static class ContentFactory {
	public static PartSource FromUri(System.Uri uri) {
		return new UriContentHandler(uri);
	}
	public static PartSource CreateForResponse(Lookup cache, Lookup.LookupResult item) {
		string ext = cache.GetContentType(Tuples.Create(item.Source, item.Target));
		// Either of the two content types picks the metafile resolver. Every other type, including
		// a missing one, goes to the generic loader.
		if (ext == StringTable.Get(301824964) || ext == StringTable.Get(301824559)) {
			return new MetafileImageResolver(item);
		}
		return new ExternalResourceLoader(item);
	}
	public static PartSource FromBitmap(System.Drawing.Bitmap bmp) {
		// The bitmap is always handled as PNG, whatever format it was created from.
		return new BitmapHandler(bmp, System.Drawing.Imaging.ImageFormat.Png);
	}
}
#endif
#if WG_DUPLICATE // TaggedStream: a copy of another part's class; the built copy stands elsewhere
internal sealed class TaggedStream<T0> {
	public T0 Tag;
	public System.IO.Stream Stream;
	public TaggedStream(T0 first, System.IO.Stream second) {
		Tag = first;
		Stream = second;
	}
}
#endif
#if WG_DUPLICATE // TextContent: a copy of FunctionReference; the built copy stands elsewhere
internal sealed class TextContent : FieldBase {
	private TextContent(string text) : base(text) {
	}
	public static TextContent TryCreate(SourceCursor cursor) {
		// The position is saved so that a failed read leaves the cursor where it started, letting
		// another parser try.
		int position = cursor.Position();
		string text = TreeNode.ReadLetters(cursor);
		if (text == null) {
			cursor.SetPosition(position);
			return null;
		}
		return new TextContent(text);
	}
	public override StyleValue Resolve(EvalContext context) {
		// Comparison uses the invariant upper-case form, but the fallback passes the original text
		// with its case intact.
		string name = GetText().ToUpperInvariant();
		if (name == StringTable.Get(301764924)) {
			return context.styleSheet.Fields.CreateSymbol(context);
		}
		if (name == StringTable.Get(301764957)) {
			return context.styleSheet.Fields.CreateLowerAlpha(context);
		}
		if (name == StringTable.Get(301764914)) {
			return context.styleSheet.Fields.CreatePlain(context);
		}
		return context.styleSheet.EmptyResultFor(GetText());
	}
}
#endif
#if WG_DUPLICATE // FrameXmlReader: a copy of another part's class; the built copy stands elsewhere
internal static class FrameXmlReader {
	private static void ReadPicture(WebAlvetor.WordGlue4.Layout.DrawingFrame obj, Element2 doc, System.Xml.XmlNode node) {
		if (node == null) {
			return;
		}
		obj.Source = ReadImageSource(doc, node);
		System.Xml.XmlNode geometry = node.SelectSingleNode(StringTable.Get(301768739), ValueConverter.XmlNamespaces);
		if (geometry != null) {
			// Multiplying a null double? keeps it null, so a missing attribute becomes 0 through
			// GetValueOrDefault below. For example, 25000 * 1E-05 = 0.25.
			double? offX = XmlHelpers.ReadDouble(geometry.Attributes[StringTable.Get(301783527)]) * 1E-05;
			double? extCX = XmlHelpers.ReadDouble(geometry.Attributes[StringTable.Get(301793589)]) * 1E-05;
			double? offY = XmlHelpers.ReadDouble(geometry.Attributes[StringTable.Get(301796342)]) * 1E-05;
			double? extCY = XmlHelpers.ReadDouble(geometry.Attributes[StringTable.Get(301794206)]) * 1E-05;
			// The arguments go in the order offX, offY, extCX, extCY, not the order the values
			// were read. Keep this order if the reads are rearranged.
			obj.Picture.Filters.Add(ImageCropper.Create(offX.GetValueOrDefault(), offY.GetValueOrDefault(), extCX.GetValueOrDefault(), extCY.GetValueOrDefault()));
		}
	}
	private static PartSource ReadImageSource(Element2 doc, System.Xml.XmlNode node) {
		if (node == null) {
			return null;
		}
		System.Xml.XmlNode ph = node.SelectSingleNode(StringTable.Get(301768710), ValueConverter.XmlNamespaces);
		string byId = StringTable.Get(301769192);
		// If no matching child is found, the node itself is used when its name contains the token.
		// In that case the id is read from a different attribute name.
		if (ph == null && node.Name.IndexOf(StringTable.Get(301769182)) != -1) {
			ph = node;
			byId = StringTable.Get(301779742);
		}
		if (ph == null) {
			return null;
		}
		string str_id = XmlHelpers.ReadText(ph.Attributes[byId]);
		string str_link = XmlHelpers.ReadText(ph.Attributes[StringTable.Get(301769164)]);
		PartSource result = null;
		// The id relationship is tried first, and the link is only consulted if it gives no
		// source.
		if (result == null && !string.IsNullOrEmpty(str_id)) {
			Lookup.LookupResult ch = doc.ResolveRelationship(str_id);
			if (ch != null) {
				result = ContentFactory.CreateForResponse(doc.Document.Package.Lookup, ch);
			}
		}
		if (result == null && !string.IsNullOrEmpty(str_link)) {
			Lookup.LookupResult ch = doc.ResolveRelationship(str_link);
			if (ch != null) {
				// A relative target resolves inside the package. An absolute target is loaded only
				// when AllowExternalImages is set, and otherwise the result stays null.
				if (!ch.Target.IsAbsoluteUri) {
					result = ContentFactory.CreateForResponse(doc.Document.Package.Lookup, ch);
				}
				else if (doc.Settings.AllowExternalImages) {
					result = ContentFactory.FromUri(ch.Target);
				}
			}
		}
		// Transform, layout, anchor and effects are attached only when a source was resolved. A
		// picture with no source loses all of them.
		if (result != null) {
			result.Document = ReadFlipRotation(node.SelectSingleNode(StringTable.Get(301769155), ValueConverter.XmlNamespaces));
			result.Relationships = ReadSectionLayout(node.SelectSingleNode(StringTable.Get(301769129), ValueConverter.XmlNamespaces));
			result.Parts = ReadShapeAnchor(node.SelectSingleNode(StringTable.Get(301769106), ValueConverter.XmlNamespaces));
			// Effects are read from the matched child (or the node itself), while the other three
			// settings are read from the outer node.
			result.Converter = ReadEffects(ph);
		}
		return result;
	}
	private static FlipRotation ReadFlipRotation(System.Xml.XmlNode node) {
		if (node == null) {
			return null;
		}
		FlipRotation result = new FlipRotation();
		result.FlipHorizontal = ValueConverter.ParseBool(node.Attributes[StringTable.Get(301769086)], false);
		result.FlipVertical = ValueConverter.ParseBool(node.Attributes[StringTable.Get(301769074)], false);
		int? rotation = XmlHelpers.ReadInt(node.Attributes[StringTable.Get(301790240)]);
		// A zero or missing rotation leaves Rotation at its default. For example, 5400000 *
		// 1.6666666666666667E-05 = 90.
		if (rotation != null && rotation.Value != 0) {
			result.Rotation = 1.6666666666666667E-05 * rotation.Value;
		}
		System.Xml.XmlNode child = node.SelectSingleNode(StringTable.Get(301769062), ValueConverter.XmlNamespaces);
		double? value;
		if (child != null) {
			value = XmlHelpers.ReadDouble(child.Attributes[StringTable.Get(301801858)]);
			// Zero or missing offsets and extents leave the matching Bounds field untouched. For
			// example, 12700 * 7.8740157480314961E-05 = 1.0.
			if (value != null && value.Value != 0) {
				result.Bounds.X = value.Value * 7.8740157480314961E-05;
			}
			value = XmlHelpers.ReadDouble(child.Attributes[StringTable.Get(301801850)]);
			if (value != null && value.Value != 0) {
				result.Bounds.Y = value.Value * 7.8740157480314961E-05;
			}
		}
		child = node.SelectSingleNode(StringTable.Get(301769050), ValueConverter.XmlNamespaces);
		if (child != null) {
			value = XmlHelpers.ReadDouble(child.Attributes[StringTable.Get(301779715)]);
			if (value != null && value.Value != 0) {
				result.Bounds.Width = value.Value * 7.8740157480314961E-05;
			}
			value = XmlHelpers.ReadDouble(child.Attributes[StringTable.Get(301779194)]);
			if (value != null && value.Value != 0) {
				result.Bounds.Height = value.Value * 7.8740157480314961E-05;
			}
		}
		return result;
	}
	private static SectionLayoutBuilder ReadSectionLayout(System.Xml.XmlNode node) {
		if (node == null) {
			return null;
		}
		SectionLayoutBuilder result = new SectionLayoutBuilder();
		foreach (System.Xml.XmlNode child in node.ChildNodes) {
			// Names are compared in lower case. If a child name appears more than once, the last
			// one overwrites the earlier ones.
			string name = child.Name.ToLowerInvariant();
			if (name == StringTable.Get(301769038)) {
				result.Heading = ReadScaleOptions(child);
			}
			else if (name == StringTable.Get(301769021)) {
				result.Footnote = ReadBlur(child);
			}
			else if (name == StringTable.Get(301769008)) {
				result.Caption = ReadPartContext(child);
			}
			else if (name == StringTable.Get(301768988)) {
				result.Preamble = ReadOffsetInfo(child);
			}
			else if (name == StringTable.Get(301768974)) {
				result.Appendix = ReadAppendix(child);
			}
			else if (name == StringTable.Get(301770488)) {
				result.Body = ReadMeasuredItem(child);
			}
			else if (name == StringTable.Get(301770458)) {
				result.Trailer = ReadBoxGeometry(child);
			}
			else if (name == StringTable.Get(301770475)) {
				result.Summary = ReadWeightedItem(child);
			}
		}
		return result;
	}
	private static ShapeAnchor ReadShapeAnchor(System.Xml.XmlNode node) {
		if (node == null) {
			return null;
		}
		return new ShapeAnchor {
			Container = ValueConverter.ParseToggle(XmlHelpers.ReadText(node.Attributes[StringTable.Get(301770439)]), HorizontalAlign.Left),
			Offset = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301793966)]).GetValueOrDefault()) * 7.8740157480314961E-05,
			Target = ReadShape(node),
		};
	}
	private static EffectApplier ReadEffects(System.Xml.XmlNode node) {
		if (node == null) {
			return null;
		}
		EffectApplier result = new EffectApplier();
		int count = 0;
		// Only matching children are counted. If there are several, the last one supplies the
		// shadow.
		foreach (System.Xml.XmlNode child in node.ChildNodes) {
			if (child.Name.ToLowerInvariant() == StringTable.Get(301770424)) {
				result.shadow = ReadShadowOffset(child);
				count++;
			}
		}
		// With no matching child the result is null rather than an empty applier, so callers can
		// test for null.
		if (count <= 0) {
			return null;
		}
		return result;
	}
	/// <summary>
	/// The fill kinds are checked in a fixed order and the first match wins. Null means no
	/// recognised fill.
	/// </summary>
	private static PlaceholderShape ReadShape(System.Xml.XmlNode node) {
		System.Xml.XmlNode fill = null;
		fill = node.SelectSingleNode(StringTable.Get(301770412), ValueConverter.XmlNamespaces);
		if (fill != null) {
			return new EmptyBlockElement();
		}
		fill = node.SelectSingleNode(StringTable.Get(301770397), ValueConverter.XmlNamespaces);
		if (fill != null) {
			// A solid fill with no readable colour child falls back to black.
			return new SolidFill {
				Color = ValueConverter.ReadColorChild(fill, WebAlvetor.WordGlue4.Rendering.Color.Black),
			};
		}
		fill = node.SelectSingleNode(StringTable.Get(301770383), ValueConverter.XmlNamespaces);
		if (fill != null) {
			return new EmptyTableElement();
		}
		fill = node.SelectSingleNode(StringTable.Get(301770366), ValueConverter.XmlNamespaces);
		if (fill != null) {
			return new DefaultLayoutStrategy();
		}
		return null;
	}
	private static ScaleOptions ReadScaleOptions(System.Xml.XmlNode node) {
		return new ScaleOptions {
			Ratio = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770345)]).GetValueOrDefault()) * 7.8740157480314961E-05,
			IsEnabled = ValueConverter.ParseBool(node.Attributes[StringTable.Get(301770339)], true),
		};
	}
	private static DocumentPartContext ReadPartContext(System.Xml.XmlNode node) {
		return new DocumentPartContext {
			ActiveStyle = ValueConverter.ParseLengthUnit(XmlHelpers.ReadText(node.Attributes[StringTable.Get(301770324)]), LengthUnit.None),
		};
	}
	private static BlurSettings ReadBlur(System.Xml.XmlNode node) {
		BlurSettings result = new BlurSettings();
		result.blurRadius = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770345)]).GetValueOrDefault()) * 7.8740157480314961E-05;
		return result;
	}
	private static OffsetInfo ReadOffsetInfo(System.Xml.XmlNode node) {
		return new OffsetInfo {
			Radius = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770312)]).GetValueOrDefault()) * 7.8740157480314961E-05,
			Direction = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301777971)]).GetValueOrDefault()) * 1.6666666666666667E-05,
			Distance = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770302)]).GetValueOrDefault()) * 7.8740157480314961E-05,
		};
	}
	private static AppendixBlock ReadAppendix(System.Xml.XmlNode node) {
		return new AppendixBlock {
			Alignment = ValueConverter.ParseFrameAnchor(XmlHelpers.ReadText(node.Attributes[StringTable.Get(301770439)]), FrameAnchor2.Bottom),
			Radius = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770312)]).GetValueOrDefault()) * 7.8740157480314961E-05,
			Direction = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301777971)]).GetValueOrDefault()) * 1.6666666666666667E-05,
			Distance = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770302)]).GetValueOrDefault()) * 7.8740157480314961E-05,
			SkewX = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770291)]).GetValueOrDefault()) * 1.6666666666666667E-05,
			SkewY = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770282)]).GetValueOrDefault()) * 1.6666666666666667E-05,
			RotateWithShape = ValueConverter.ParseBool(node.Attributes[StringTable.Get(301770269)], true),
			ScaleX = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770254)]).GetValueOrDefault(100000.0) * 1E-05,
			ScaleY = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770241)]).GetValueOrDefault(100000.0) * 1E-05,
			Color = ValueConverter.ParseColorNode(node.SelectSingleNode(StringTable.Get(301791310), ValueConverter.XmlNamespaces), WebAlvetor.WordGlue4.Rendering.Color.Black),
		};
	}
	private static MeasuredItem ReadMeasuredItem(System.Xml.XmlNode node) {
		MeasuredItem result = new MeasuredItem();
		result.RangeStart = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301777971)]).GetValueOrDefault()) * 1.6666666666666667E-05;
		result.RangeEnd = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770302)]).GetValueOrDefault()) * 7.8740157480314961E-05;
		result.Tag = XmlHelpers.ReadText(node.Attributes[StringTable.Get(301770744)]);
		return result;
	}
	private static BoxGeometry ReadBoxGeometry(System.Xml.XmlNode node) {
		BoxGeometry result = new BoxGeometry();
		result.Parent = ValueConverter.ParseFrameAnchor(XmlHelpers.ReadText(node.Attributes[StringTable.Get(301770439)]), FrameAnchor2.Bottom);
		result.Left = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770312)]).GetValueOrDefault()) * 7.8740157480314961E-05;
		result.Top = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301777971)]).GetValueOrDefault()) * 1.6666666666666667E-05;
		result.Right = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770302)]).GetValueOrDefault()) * 7.8740157480314961E-05;
		result.Bottom = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770733)]).GetValueOrDefault() * 1E-05;
		// Width defaults to 100000, giving 1.0 before ClampPercent is applied.
		result.Width = ValueConverter.ClampPercent(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770726)]).GetValueOrDefault(100000.0)) * 1E-05;
		// The default of 5400000 gives 5400000 * 1.6666666666666667E-05 = 90 when the attribute is
		// missing.
		result.Height = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770709)]).GetValueOrDefault(5400000.0)) * 1.6666666666666667E-05;
		result.MarginLeft = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770291)]).GetValueOrDefault()) * 1.6666666666666667E-05;
		result.MarginTop = ValueConverter.ClampTwips(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770282)]).GetValueOrDefault()) * 1.6666666666666667E-05;
		result.IsVisible = ValueConverter.ParseBool(node.Attributes[StringTable.Get(301770269)], true);
		// PaddingLeft, PaddingRight and PaddingBottom default to 1.0 and are not clamped, so
		// negative input passes through.
		result.PaddingLeft = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770699)]).GetValueOrDefault(100000.0) * 1E-05;
		result.PaddingTop = ValueConverter.ClampPercent(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770685)]).GetValueOrDefault()) * 1E-05;
		result.PaddingRight = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770254)]).GetValueOrDefault(100000.0) * 1E-05;
		result.PaddingBottom = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770241)]).GetValueOrDefault(100000.0) * 1E-05;
		result.Background = ValueConverter.ParseColorNode(node.SelectSingleNode(StringTable.Get(301791310), ValueConverter.XmlNamespaces), WebAlvetor.WordGlue4.Rendering.Color.Black);
		return result;
	}
	private static WeightedItem ReadWeightedItem(System.Xml.XmlNode node) {
		WeightedItem result = new WeightedItem();
		result.Factor = ValueConverter.ClampToZero(XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770345)]).GetValueOrDefault()) * 7.8740157480314961E-05;
		return result;
	}
	/// <summary>
	/// Both offsets default to 100000 when the attribute is missing, so an empty element gives 1.0
	/// and 1.0.
	/// </summary>
	private static ShadowOffset ReadShadowOffset(System.Xml.XmlNode node) {
		ShadowOffset result = new ShadowOffset();
		result.offsetX = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770673)]).GetValueOrDefault(100000.0) * 1E-05;
		result.offsetY = XmlHelpers.ReadDouble(node.Attributes[StringTable.Get(301770660)]).GetValueOrDefault(100000.0) * 1E-05;
		// A negative offsetY is replaced with 1.0, the same value a missing attribute gives
		// (100000 * 1E-05 = 1.0). offsetX gets no such check and can stay negative.
		if (result.offsetY < 0.0) {
			result.offsetY = 1.0;
		}
		return result;
	}
}
#endif
#if WG_DUPLICATE // ReflectionProxy2: a copy of another part's class; the built copy stands elsewhere
internal sealed class ReflectionProxy2 {
	private readonly object target;
	private readonly System.Type targetType;
	private readonly System.Reflection.PropertyInfo modeProperty;
	private readonly System.Reflection.PropertyInfo flagProperty;
	private readonly System.Reflection.PropertyInfo scaleProperty;
	private readonly ReflectedLayoutAccessor primaryRegion;
	private readonly ReflectedLayoutAccessor secondaryRegion;
	private readonly ReflectedStyle layoutHandle;
	private readonly ReflectedDimensions options;
	private readonly StateHandle state;
	private readonly ReflectedStyleAccessor context;
	private readonly System.Reflection.PropertyInfo columnCountProperty;
	private readonly System.Reflection.PropertyInfo rowIndexProperty;
	private readonly System.Reflection.MethodInfo setBoundsMethod;
	private readonly System.Reflection.MethodInfo resetMethod;
	private readonly System.Reflection.MethodInfo refreshMethod;
	private readonly System.Reflection.MethodInfo setFlagMethod;
	private readonly System.Reflection.MethodInfo setNameMethod;
	private readonly System.Reflection.MethodInfo insertMethod;
	private readonly System.Reflection.MethodInfo openMethod;
	private readonly System.Reflection.MethodInfo loadBytesMethod;
	private readonly System.Reflection.MethodInfo addImageMethod;
	private readonly System.Reflection.MethodInfo insertItemMethod;
	private readonly System.Reflection.MethodInfo findMethod;
	private readonly System.Reflection.MethodInfo getTextMethod;
	private readonly System.Reflection.MethodInfo getCountMethod;
	private readonly System.Reflection.MethodInfo getValueMethod;
	private readonly System.Reflection.MethodInfo setTextMethod;
	private readonly System.Reflection.MethodInfo countMethod;
	private readonly System.Reflection.MethodInfo resetCountMethod;
	private readonly System.Reflection.PropertyInfo pageIndexProperty;
	private readonly System.Reflection.PropertyInfo pageCountProperty;
	private readonly System.Reflection.PropertyInfo zoomLevelProperty;
	private readonly System.Reflection.PropertyInfo titleTextProperty;
	private readonly System.Reflection.PropertyInfo pageTagProperty;
	/// <summary>
	/// Any failure while binding is rethrown as one exception with the cause as InnerException. A
	/// missing property read with GetValue throws here. A missing method stays null and fails only
	/// when it is invoked.
	/// </summary>
	public ReflectionProxy2(object obj) {
		try {
			target = obj;
			targetType = target.GetType();
			// The wrapped object must have the named type somewhere in its base chain, or
			// construction fails.
			EnsureTypeInHierarchy(targetType, StringTable.Get(301757496), StringTable.Get(301757487));
			modeProperty = targetType.GetProperty(StringTable.Get(301757473));
			flagProperty = targetType.GetProperty(StringTable.Get(301757461));
			scaleProperty = targetType.GetProperty(StringTable.Get(301757451));
			columnCountProperty = targetType.GetProperty(StringTable.Get(301757951));
			rowIndexProperty = targetType.GetProperty(StringTable.Get(301757936));
			primaryRegion = new ReflectedLayoutAccessor(targetType.GetProperty(StringTable.Get(301757921)).GetValue(target, null));
			secondaryRegion = new ReflectedLayoutAccessor(targetType.GetProperty(StringTable.Get(301757914)).GetValue(target, null));
			layoutHandle = new ReflectedStyle(targetType.GetProperty(StringTable.Get(301757899)).GetValue(target, null));
			options = new ReflectedDimensions(targetType.GetProperty(StringTable.Get(301757887)).GetValue(target, null));
			state = new StateHandle(targetType.GetProperty(StringTable.Get(301757873)).GetValue(target, null));
			context = new ReflectedStyleAccessor(targetType.GetProperty(StringTable.Get(301757857)).GetValue(target, null));
			setBoundsMethod = targetType.GetMethod(StringTable.Get(301757841), new System.Type[] {
				typeof(double),
				typeof(double),
				typeof(double),
				typeof(double)
			});
			resetMethod = targetType.GetMethod(StringTable.Get(301757831), System.Type.EmptyTypes);
			refreshMethod = targetType.GetMethod(StringTable.Get(301757812), System.Type.EmptyTypes);
			setFlagMethod = targetType.GetMethod(StringTable.Get(301757796), new System.Type[] {
				typeof(bool)
			});
			setNameMethod = targetType.GetMethod(StringTable.Get(301757786), new System.Type[] {
				typeof(string)
			});
			insertMethod = targetType.GetMethod(StringTable.Get(301757768), new System.Type[] {
				typeof(string),
				typeof(string),
				typeof(bool),
				typeof(bool),
				typeof(bool)
			});
			openMethod = targetType.GetMethod(StringTable.Get(301757752), new System.Type[] {
				typeof(string)
			});
			loadBytesMethod = targetType.GetMethod(StringTable.Get(301757742), new System.Type[] {
				typeof(byte[])
			});
			addImageMethod = targetType.GetMethod(StringTable.Get(301757723), new System.Type[] {
				typeof(System.Drawing.Bitmap),
				typeof(bool)
			});
			// The third parameter type comes from the primary region, so primaryRegion must be
			// built before this lookup.
			insertItemMethod = targetType.GetMethod(StringTable.Get(301757702), new System.Type[] {
				targetType,
				typeof(int),
				primaryRegion.GetTargetType()
			});
			findMethod = targetType.GetMethod(StringTable.Get(301759216), new System.Type[] {
				typeof(string)
			});
			getTextMethod = targetType.GetMethod(StringTable.Get(301759200), new System.Type[] {
				typeof(int),
				typeof(string)
			});
			getCountMethod = targetType.GetMethod(StringTable.Get(301759190), new System.Type[] {
				typeof(int),
				typeof(string)
			});
			getValueMethod = targetType.GetMethod(StringTable.Get(301759169), new System.Type[] {
				typeof(int),
				typeof(string)
			});
			setTextMethod = targetType.GetMethod(StringTable.Get(301759149), new System.Type[] {
				typeof(int),
				typeof(string),
				typeof(string)
			});
			countMethod = targetType.GetMethod(StringTable.Get(301759139), new System.Type[0]);
			resetCountMethod = targetType.GetMethod(StringTable.Get(301759121), new System.Type[0]);
			pageIndexProperty = targetType.GetProperty(StringTable.Get(301759111));
			pageCountProperty = targetType.GetProperty(StringTable.Get(301759096));
			zoomLevelProperty = targetType.GetProperty(StringTable.Get(301759085));
			titleTextProperty = targetType.GetProperty(StringTable.Get(301759068));
			// Only this property lookup includes non-public members, and the others see public
			// ones only.
			pageTagProperty = targetType.GetProperty(StringTable.Get(301759058), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		}
		catch (System.Exception e) {
			throw new System.Exception(StringTable.Get(301759042), e);
		}
	}
	public System.Type GetTargetType() {
		return targetType;
	}
	/// <summary>
	/// Walks from the given type up through BaseType. A type matches when its simple name equals
	/// func exactly and its full name contains ns. Reaching the top of the chain without a match
	/// throws ArgumentException.
	/// </summary>
	public static void EnsureTypeInHierarchy(System.Type fin, string ns, string func) {
		while (true) {
			if (fin == null) {
				throw new System.ArgumentException(StringTable.Get(301758993) + ns + StringTable.Get(301781826) + func + StringTable.Get(301759448));
			}
			if (fin.Name == func && fin.FullName.Contains(ns)) {
				return;
			}
			fin = fin.BaseType;
		}
	}
	public void SetModeByName(string value) {
		// Enum.Parse is case-sensitive here and throws on an unknown name.
		modeProperty.SetValue(target, System.Enum.Parse(modeProperty.PropertyType, value), null);
	}
	public string GetModeText() {
		return modeProperty.GetValue(target, null).ToString();
	}
	public void SetFlag(bool value) {
		flagProperty.SetValue(target, value, null);
	}
	public bool GetFlag() {
		return (bool)flagProperty.GetValue(target, null);
	}
	public void SetScale(double value) {
		scaleProperty.SetValue(target, value, null);
	}
	public double GetScale() {
		return (double)scaleProperty.GetValue(target, null);
	}
	public void SetColumnCount(int value) {
		columnCountProperty.SetValue(target, value, null);
	}
	public int GetColumnCount() {
		return (int)columnCountProperty.GetValue(target, null);
	}
	public void SetRowIndex(int value) {
		rowIndexProperty.SetValue(target, value, null);
	}
	public int GetRowIndex() {
		return (int)rowIndexProperty.GetValue(target, null);
	}
	public int GetPageIndex() {
		return (int)pageIndexProperty.GetValue(target, null);
	}
	public void SetPageCount(int value) {
		pageCountProperty.SetValue(target, value, null);
	}
	public int GetPageCount() {
		return (int)pageCountProperty.GetValue(target, null);
	}
	public void SetZoomLevel(int value) {
		zoomLevelProperty.SetValue(target, value, null);
	}
	public int GetZoomLevel() {
		return (int)zoomLevelProperty.GetValue(target, null);
	}
	public void SetTitleText(string value) {
		titleTextProperty.SetValue(target, value, null);
	}
	public string GetTitleText() {
		return (string)titleTextProperty.GetValue(target, null);
	}
	public void SetPageTag(ReflectionProxy value) {
		// Passing null clears the property on the target.
		pageTagProperty.SetValue(target, value?.Target, null);
	}
	public ReflectionProxy GetPageTag() {
		// A null value is returned as null instead of an empty proxy.
		object val = pageTagProperty.GetValue(target, null);
		if (val != null) {
			return new ReflectionProxy(val);
		}
		return null;
	}
	public ReflectedLayoutAccessor GetPrimaryRegion() {
		return primaryRegion;
	}
	public ReflectedLayoutAccessor GetSecondaryRegion() {
		return secondaryRegion;
	}
	public ReflectedStyle GetLayoutHandle() {
		return layoutHandle;
	}
	public ReflectedDimensions GetOptions() {
		return options;
	}
	public StateHandle GetState() {
		return state;
	}
	public ReflectedStyleAccessor GetContext() {
		return context;
	}
	public int InvokeSetBounds(double width, double height, double margin, double padding) {
		return (int)setBoundsMethod.Invoke(target, new object[] {
			width,
			height,
			margin,
			padding
		});
	}
	public int InvokeReset() {
		return (int)resetMethod.Invoke(target, null);
	}
	public int InvokeRefresh() {
		return (int)refreshMethod.Invoke(target, null);
	}
	public int InvokeSetFlag(bool value) {
		return (int)setFlagMethod.Invoke(target, new object[] {
			value
		});
	}
	public int InvokeSetName(string filename) {
		return (int)setNameMethod.Invoke(target, new object[] {
			filename
		});
	}
	public int InvokeInsert(string type, string facename, bool bold, bool italic, bool underline) {
		return (int)insertMethod.Invoke(target, new object[] {
			type,
			facename,
			bold,
			italic,
			underline
		});
	}
	public int InvokeOpen(string url) {
		return (int)openMethod.Invoke(target, new object[] {
			url
		});
	}
	public int InvokeLoadBytes(byte[] stream) {
		return (int)loadBytesMethod.Invoke(target, new object[] {
			stream
		});
	}
	public int InvokeAddImage(System.Drawing.Bitmap bmp, bool use_alpha) {
		return (int)addImageMethod.Invoke(target, new object[] {
			bmp,
			use_alpha
		});
	}
	public int InvokeInsertItem(object image, int index) {
		// The item is checked against the same type rule as the target before invoking. The third
		// argument is always passed as null.
		EnsureTypeInHierarchy(image.GetType(), StringTable.Get(301757496), StringTable.Get(301757487));
		return (int)insertItemMethod.Invoke(target, new object[] {
			image,
			index,
			null
		});
	}
	public int InvokeFind(string facename) {
		return (int)findMethod.Invoke(target, new object[] {
			facename
		});
	}
	public string InvokeGetText(int handle, string element) {
		return (string)getTextMethod.Invoke(target, new object[] {
			handle,
			element
		});
	}
	public int InvokeGetCount(int handle, string element) {
		return (int)getCountMethod.Invoke(target, new object[] {
			handle,
			element
		});
	}
	public double InvokeGetValue(int handle, string element) {
		return (double)getValueMethod.Invoke(target, new object[] {
			handle,
			element
		});
	}
	public void InvokeSetText(int handle, string element, string value) {
		setTextMethod.Invoke(target, new object[] {
			handle,
			element,
			value
		});
	}
	public int InvokeResetCount() {
		return (int)resetCountMethod.Invoke(target, new object[0]);
	}
	public int InvokeCount() {
		return (int)countMethod.Invoke(target, new object[0]);
	}
}
#endif
#if WG_DUPLICATE // FrameWalker: a copy of another part's class; the built copy stands elsewhere
internal static partial class FrameWalker {
	/// <summary>
	/// A table row is replaced by its parent table, so page breaking moves whole tables rather than
	/// single rows.
	/// </summary>
	private static WebAlvetor.WordGlue4.Layout.Frame ToContainer(WebAlvetor.WordGlue4.Layout.Frame frame) {
		if (frame is WebAlvetor.WordGlue4.Layout.TableRowFrame) {
			return frame.Parent;
		}
		return frame;
	}
	/// <summary>
	/// Walks backwards over frames chained by keep-with-next. Frames other than paragraphs and
	/// tables are returned as they are. A kept frame marked page-break-before ends the walk and is
	/// returned as the start. The first previous frame without keep-with-next ends the walk, and
	/// the last kept frame is returned. For example, with A (no keep), B (keep), C (keep) and then
	/// para, the result is B.
	/// </summary>
	public static WebAlvetor.WordGlue4.Layout.Frame FindSectionStart(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> para) {
		if (!(para.Value is WebAlvetor.WordGlue4.Layout.ParagraphFrame) && !(para.Value is WebAlvetor.WordGlue4.Layout.TableFrame)) {
			return para.Value;
		}
		WebAlvetor.WordGlue4.Layout.Frame result = para.Value;
		foreach (WebAlvetor.WordGlue4.Layout.Frame f in EnumeratePrevious(para.Previous)) {
			if (HasFlag(result, ParagraphFlags.PageBreakBefore)) {
				return ToContainer(result);
			}
			if (!HasFlag(f, ParagraphFlags.KeepWithNext)) {
				return ToContainer(result);
			}
			result = f;
		}
		// Reaching the start of the list returns the earliest frame in the kept chain.
		return ToContainer(result);
	}
	private sealed class BreakPredicate {
		public ParagraphFlags Flag;
		internal bool Matches(WebAlvetor.WordGlue4.Layout.ParagraphFrame f) {
			return HasFlag(f, Flag);
		}
	}
	[System.Runtime.CompilerServices.IteratorStateMachine(typeof(FrameEnumerator))]
	private static System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame> EnumeratePrevious(System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> last) {
		// State -2 marks a fresh enumerable that has not yet handed out an enumerator.
		FrameEnumerator tmp = new FrameEnumerator(-2);
		tmp.StartNode = last;
		return tmp;
	}
	private sealed partial class FrameEnumerator : System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<WebAlvetor.WordGlue4.Layout.Frame>, System.Collections.IEnumerator, System.IDisposable {
		private int state;
		private WebAlvetor.WordGlue4.Layout.Frame current;
		private int initialThreadId;
		private System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> startNodeCopy;
		public System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> StartNode;
		private System.Collections.Generic.LinkedListNode<WebAlvetor.WordGlue4.Layout.Frame> node;
		private System.Collections.Generic.IEnumerator<WebAlvetor.WordGlue4.Layout.TableRowFrame> rowEnumerator;
		[System.Diagnostics.DebuggerHidden]
		public FrameEnumerator(int _state) {
			state = _state;
			initialThreadId = System.Environment.CurrentManagedThreadId;
		}
		[System.Diagnostics.DebuggerHidden]
		void System.IDisposable.Dispose() {
			int num = state;
			// The row enumerator is disposed only in states -3 and 2, where it may be live. The
			// state always ends at -2.
			if (num == -3 || num == 2) {
				try {
				}
				finally {
					DisposeRows();
				}
			}
			node = null;
			rowEnumerator = null;
			state = -2;
		}
		private void DisposeRows() {
			state = -1;
			if (rowEnumerator != null) {
				rowEnumerator.Dispose();
			}
		}
		WebAlvetor.WordGlue4.Layout.Frame System.Collections.Generic.IEnumerator<WebAlvetor.WordGlue4.Layout.Frame>.Current {
			[System.Diagnostics.DebuggerHidden]
			get {
				return current;
			}
		}
		[System.Diagnostics.DebuggerHidden]
		void System.Collections.IEnumerator.Reset() {
			// Reset is not supported, so enumerate again by calling GetEnumerator.
			throw new System.NotSupportedException();
		}
		object System.Collections.IEnumerator.Current {
			[System.Diagnostics.DebuggerHidden]
			get {
				return current;
			}
		}
		[System.Diagnostics.DebuggerHidden]
		System.Collections.Generic.IEnumerator<WebAlvetor.WordGlue4.Layout.Frame> System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame>.GetEnumerator() {
			FrameEnumerator tmp;
			// The same object is reused as the enumerator only on first use from the creating
			// thread. Any other call gets a new instance, so concurrent enumerations do not share
			// state.
			if (state == -2 && initialThreadId == System.Environment.CurrentManagedThreadId) {
				state = 0;
				tmp = this;
			}
			else {
				tmp = new FrameEnumerator(0);
			}
			tmp.startNodeCopy = StartNode;
			return tmp;
		}
		[System.Diagnostics.DebuggerHidden]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return ((System.Collections.Generic.IEnumerable<WebAlvetor.WordGlue4.Layout.Frame>)this).GetEnumerator();
		}
	}
}
#endif
