/*
 * Holds layout property values for a frame or style and works out each value through a cascade of
 * stores. Values sit in a sparse array indexed by PropertyKey. A lookup checks this store, then
 * every store along its BasedOn chain, and then either moves to Parent or jumps to the nearest
 * inheritedFrom store, as the static descriptor table allows for that property at this store's
 * frame type. Enums and booleans are stored as ints and flag enums as FlagSet values, so the typed
 * setters and getters convert on the way in and out. Clone, CopyFrom and Merge let several stores
 * share one value array and mark it shared, and EnsureWritable copies the array before any write
 * to it. Text helpers format and parse single values and dump whole hierarchies for diagnostics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Threading;
using WebAlvetor.WordGlue4.Utilities;

namespace WebAlvetor.WordGlue4.Layout;

/// <summary>
/// Each store is one layer of the cascade. BasedOn links are searched together as one unit, while
/// Parent links are followed only for properties whose descriptor allows it at this store's frame
/// type. Reads combine the layers, but writes only ever touch this store's own values.
/// </summary>
[DebuggerDisplay("{DebugDisplayName}")]
public sealed class CascadingStyleStore
{
	/// <summary>
	/// Indexed by the numeric value of PropertyKey. Properties that were never registered leave a
	/// null slot, so GetDescriptor can return null for them.
	/// </summary>
	private static readonly List<ValueDescriptor> descriptors;

	/// <summary>
	/// Sparse per-property slots indexed by the int value of PropertyKey, where null means no local
	/// value. The array stays null until the first write that stores something, and it may be the
	/// same instance another store holds while valuesShared is set.
	/// </summary>
	private RadixArray<object> values;

	/// <summary>
	/// True when values may also be held by another store, so EnsureWritable copies the array
	/// before changing it. Both stores are flagged when sharing starts, so each one copies on its
	/// own first write.
	/// </summary>
	private bool valuesShared;

	/// <summary>
	/// Counter behind ID. It is incremented atomically so stores built on different threads get
	/// distinct numbers, and TrackAll resets it to zero.
	/// </summary>
	private static long nextId = 0L;

	/// <summary>
	/// Style this store derives from. Lookups search it, and its own BasedOn chain, right after
	/// this store's values and before any Parent. Assign it through BasedOn so that cycles are
	/// refused.
	/// </summary>
	private CascadingStyleStore basedOn;

	/// <summary>
	/// Store that lookups jump to when Parent inheritance is not allowed for a property.
	/// FindInheritedFrom returns the nearest one set on this store or on any Parent.
	/// </summary>
	internal CascadingStyleStore inheritedFrom;

	/// <summary>
	/// When true, CanInheritFromParent refuses every property, so lookups skip Parent and go to the
	/// inheritedFrom store instead.
	/// </summary>
	internal bool blocksInherit;

	/// <summary>
	/// When true, TryResolve stops after this store's own values, without consulting BasedOn,
	/// Parent or inheritedFrom, and FindInheritedFrom returns null from here. GetNullableIntLocal
	/// sets it for the length of one read.
	/// </summary>
	internal bool stopInheritance;

	/// <summary>
	/// Frame type this store belongs to, or null for standalone styles. It is compared with a
	/// descriptor's owner type to decide where inheritance of a property stops, and IsFlagSet
	/// matches it by name.
	/// </summary>
	internal Type valueType;

	/// <summary>
	/// Profiler created by StartTimers and cleared by StopTimers; it is null while profiling is
	/// off.
	/// </summary>
	internal static TimingProfiler<PropertyKey> timers;

	/// <summary>
	/// Builds the descriptor table. The two-type form records an owner frame type: only those
	/// properties can pass from a store to its Parent, and the passing stops at a store whose
	/// valueType is exactly that owner type. Properties registered with the one-type form never
	/// follow Parent and depend on inheritedFrom instead. Calls may come in any order, since each
	/// writes the slot for its own key.
	/// </summary>
	static CascadingStyleStore()
	{
		descriptors = new List<ValueDescriptor>();
		Register(typeof(List<Frame>), PropertyKey.FieldNesting);
		Register(typeof(int), PropertyKey.FieldVisible);
		Register(typeof(TextRunFrame), PropertyKey.PilcrowFrame);
		Register(typeof(LineSpacingRule), typeof(DocumentFrame), PropertyKey.LineSpacingRule);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.LineSpacing);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.SpaceBefore);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.SpaceAfter);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.FontSize);
		Register(typeof(string), typeof(DocumentFrame), PropertyKey.FontFamilyAscii);
		Register(typeof(string), typeof(DocumentFrame), PropertyKey.FontFamilyHighAnsi);
		Register(typeof(List<string>), typeof(DocumentFrame), PropertyKey.AltFontFamiliesAscii);
		Register(typeof(List<string>), typeof(DocumentFrame), PropertyKey.AltFontFamiliesHighAnsi);
		Register(typeof(Color), typeof(DocumentFrame), PropertyKey.FontColor);
		Register(typeof(Color), typeof(DocumentFrame), PropertyKey.FontUnderlineColor);
		Register(typeof(UnderlineStyle), typeof(DocumentFrame), PropertyKey.FontUnderlineStyle);
		Register(typeof(WebAlvetor.WordGlue4.Rendering.FontStyle), typeof(DocumentFrame), PropertyKey.FontStyle);
		Register(typeof(string), typeof(DocumentFrame), PropertyKey.FontFamilyComplexScript);
		Register(typeof(string), typeof(DocumentFrame), PropertyKey.FontFamilyEastAsia);
		Register(typeof(List<string>), typeof(DocumentFrame), PropertyKey.AltFontFamiliesComplexScript);
		Register(typeof(List<string>), typeof(DocumentFrame), PropertyKey.AltFontFamiliesEastAsia);
		Register(typeof(string), PropertyKey.Language);
		Register(typeof(ScriptPosition), typeof(DocumentFrame), PropertyKey.TextVerticalPosition);
		Register(typeof(FontCaps), typeof(DocumentFrame), PropertyKey.TextCapitalization);
		Register(typeof(BorderPattern), PropertyKey.TextDirection);
		Register(typeof(ParagraphJustification), typeof(DocumentFrame), PropertyKey.ParagraphJustification);
		Register(typeof(int), typeof(DocumentFrame), PropertyKey.AutospacingBefore);
		Register(typeof(int), typeof(DocumentFrame), PropertyKey.AutospacingAfter);
		Register(typeof(Size), typeof(DocumentFrame), PropertyKey.PageSize);
		Register(typeof(Inset), typeof(DocumentFrame), PropertyKey.PageMargin);
		Register(typeof(int), PropertyKey.ColumnCount);
		Register(typeof(double), PropertyKey.ColumnSpace);
		Register(typeof(List<ColumnInfo>), PropertyKey.ColumnInfos);
		Register(typeof(double), PropertyKey.TextOffsetFromBaseline);
		Register(typeof(Color), PropertyKey.BackgroundColor);
		Register(typeof(Color), typeof(DocumentFrame), PropertyKey.PageBackgroundColor);
		Register(typeof(Color), PropertyKey.HighlightColor);
		Register(typeof(ParagraphKeepFlags), PropertyKey.ParagraphPagination);
		Register(typeof(TabStopList), typeof(DocumentFrame), PropertyKey.Tabs);
		Register(typeof(TabStopList), typeof(DocumentFrame), PropertyKey.BarTabs);
		Register(typeof(double), PropertyKey.DefaultTabWidth);
		Register(typeof(double), PropertyKey.HeaderSpacing);
		Register(typeof(double), PropertyKey.FooterSpacing);
		Register(typeof(double), PropertyKey.TableIndentationLeft);
		Register(typeof(double), PropertyKey.ParagraphIndentationLeft);
		Register(typeof(double), PropertyKey.ParagraphIndentationRight);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.ParagraphIndentationFirstLine);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.ParagraphIndentationHanging);
		Register(typeof(double), PropertyKey.ParagraphIndentationStart);
		Register(typeof(double), PropertyKey.ParagraphIndentationEnd);
		Register(typeof(ParagraphFlags), PropertyKey.ParagraphAttrs);
		Register(typeof(EmptyFlags), PropertyKey.TextRunAttrs);
		Register(typeof(HorizontalAlign), PropertyKey.HorizontalAlignment);
		Register(typeof(BorderSpec), PropertyKey.ParagraphBorderTop);
		Register(typeof(BorderSpec), PropertyKey.ParagraphBorderBottom);
		Register(typeof(BorderSpec), PropertyKey.ParagraphBorderLeft);
		Register(typeof(BorderSpec), PropertyKey.ParagraphBorderRight);
		Register(typeof(BorderSpec), PropertyKey.PageBorderTop);
		Register(typeof(BorderSpec), PropertyKey.PageBorderBottom);
		Register(typeof(BorderSpec), PropertyKey.PageBorderLeft);
		Register(typeof(BorderSpec), PropertyKey.PageBorderRight);
		Register(typeof(BorderSpec), PropertyKey.TableBorderTop);
		Register(typeof(BorderSpec), PropertyKey.TableBorderBottom);
		Register(typeof(BorderSpec), PropertyKey.TableBorderLeft);
		Register(typeof(BorderSpec), PropertyKey.TableBorderRight);
		Register(typeof(BorderSpec), PropertyKey.TableBorderInsideH);
		Register(typeof(BorderSpec), PropertyKey.TableBorderInsideV);
		Register(typeof(BorderSpec), PropertyKey.TableCellBorderTop);
		Register(typeof(BorderSpec), PropertyKey.TableCellBorderBottom);
		Register(typeof(BorderSpec), PropertyKey.TableCellBorderLeft);
		Register(typeof(BorderSpec), PropertyKey.TableCellBorderRight);
		Register(typeof(VerticalAlignment), typeof(TableFrame), PropertyKey.TableCellVerticalAlignment);
		Register(typeof(double), typeof(TableFrame), PropertyKey.TableCellWidth);
		Register(typeof(double), PropertyKey.TableCellWidthPercent);
		Register(typeof(double), typeof(TableFrame), PropertyKey.TableCellPaddingTop);
		Register(typeof(double), typeof(TableFrame), PropertyKey.TableCellPaddingBottom);
		Register(typeof(double), typeof(TableFrame), PropertyKey.TableCellPaddingLeft);
		Register(typeof(double), typeof(TableFrame), PropertyKey.TableCellPaddingRight);
		Register(typeof(Color), typeof(TableFrame), PropertyKey.TableCellBackgroundColor);
		Register(typeof(int), PropertyKey.TableCellGridSpan);
		Register(typeof(List<double>), PropertyKey.TableGridColumns);
		Register(typeof(CascadingStyleStore), PropertyKey.TableFirstRowStyleStore);
		Register(typeof(CascadingStyleStore), PropertyKey.TableLastRowStyleStore);
		Register(typeof(CascadingStyleStore), PropertyKey.TableOddRowStyleStore);
		Register(typeof(CascadingStyleStore), PropertyKey.TableEvenRowStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableFirstColStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableLastColStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableOddColStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableEvenColStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableTopLeftCellStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableTopRightCellStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableBottomLeftCellStyleStore);
		Register(typeof(CascadingStyleStore), typeof(TableFrame), PropertyKey.TableBottomRightCellStyleStore);
		Register(typeof(int), PropertyKey.TableApplyFirstRowStyle);
		Register(typeof(int), PropertyKey.TableApplyLastRowStyle);
		Register(typeof(int), PropertyKey.TableApplyOddEvenRowStyle);
		Register(typeof(int), typeof(TableFrame), PropertyKey.TableApplyFirstColStyle);
		Register(typeof(int), typeof(TableFrame), PropertyKey.TableApplyLastColStyle);
		Register(typeof(int), typeof(TableFrame), PropertyKey.TableApplyOddEvenColStyle);
		Register(typeof(ShapePositioning), PropertyKey.Flow);
		Register(typeof(double), PropertyKey.FrameX);
		Register(typeof(double), PropertyKey.FrameY);
		Register(typeof(double), PropertyKey.FrameWidth);
		Register(typeof(double), PropertyKey.FrameHeight);
		Register(typeof(PositionReference), PropertyKey.RelativePositionAnchorH);
		Register(typeof(PositionReference), PropertyKey.RelativePositionAnchorV);
		Register(typeof(double), PropertyKey.RelativePositionOffsetH);
		Register(typeof(double), PropertyKey.RelativePositionOffsetV);
		Register(typeof(HorizontalAlign), PropertyKey.AnchorAlignmentH);
		Register(typeof(VerticalAlignment), PropertyKey.AnchorAlignmentV);
		Register(typeof(TextWrapping), PropertyKey.Wrap);
		Register(typeof(double), PropertyKey.MarginLeft);
		Register(typeof(double), PropertyKey.MarginRight);
		Register(typeof(double), PropertyKey.MarginTop);
		Register(typeof(double), PropertyKey.MarginBottom);
		Register(typeof(double), PropertyKey.PaddingLeft);
		Register(typeof(double), PropertyKey.PaddingRight);
		Register(typeof(double), PropertyKey.PaddingTop);
		Register(typeof(double), PropertyKey.PaddingBottom);
		Register(typeof(WrapLayer), PropertyKey.Layer);
		Register(typeof(int), PropertyKey.ZOrder);
		Register(typeof(BorderSpec), PropertyKey.TextBoxBorder);
		Register(typeof(Frame), PropertyKey.HeaderDefault);
		Register(typeof(Frame), PropertyKey.HeaderFirstPage);
		Register(typeof(Frame), PropertyKey.HeaderEvenPage);
		Register(typeof(Frame), PropertyKey.FooterDefault);
		Register(typeof(Frame), PropertyKey.FooterFirstPage);
		Register(typeof(Frame), PropertyKey.FooterEvenPage);
		Register(typeof(HeaderFooterOptions), PropertyKey.HeaderFooterFlags);
		Register(typeof(RowOptions), PropertyKey.TableRowReflowControl);
		Register(typeof(double), PropertyKey.TableRowHeight);
		Register(typeof(LineHeightRule), PropertyKey.TableRowHeightRule);
		Register(typeof(int), PropertyKey.TableRowGridBefore);
		Register(typeof(int), PropertyKey.TableRowGridAfter);
		Register(typeof(double), typeof(DocumentFrame), PropertyKey.TableCellSpacing);
		Register(typeof(int), PropertyKey.OutlineLevel);
		Register(typeof(int), PropertyKey.NumberingInstanceId);
		Register(typeof(int), PropertyKey.NumberingLevel);
		Register(typeof(NumberingContinuation), PropertyKey.TableCellVerticalMerge);
		Register(typeof(HorizontalAlign), PropertyKey.TableXSpec);
		Register(typeof(VerticalAlignment), PropertyKey.TableYSpec);
		Register(typeof(double), PropertyKey.HorizontalRuleLineWidth);
		Register(typeof(double), PropertyKey.HorizontalRuleYOffsetPercent);
		Register(typeof(Frame), typeof(DocumentFrame), PropertyKey.FootnoteSeparator);
		Register(typeof(Frame), typeof(DocumentFrame), PropertyKey.FootnoteContinuationSeparator);
		Register(typeof(Frame), typeof(DocumentFrame), PropertyKey.FootnoteContinuationNotice);
		Register(typeof(int), PropertyKey.SectionStartingPageNumber);
		Register(typeof(WhitespaceKind), PropertyKey.NumberingLevelSuffix);
		Register(typeof(ParagraphJustification), PropertyKey.NumberingJustification);
		Register(typeof(PageNumberRestart), typeof(DocumentFrame), PropertyKey.FootnoteRestartStrategy);
		Register(typeof(NumberFormat), typeof(DocumentFrame), PropertyKey.FootnoteNumberFormat);
		Register(typeof(SizingFlags), PropertyKey.BoxAttrs);
		Register(typeof(DocumentGridType), PropertyKey.DocumentGrid);
		Register(typeof(double), PropertyKey.LinePitch);
		Register(typeof(int), PropertyKey.SnapToGrid);
		Register(typeof(double), PropertyKey.CharacterSpacing);
		Register(typeof(double), PropertyKey.CharacterScale);
		Register(typeof(SectionBreakType), PropertyKey.SectionType);
		Register(typeof(NumberFormat), typeof(SectionFrame), PropertyKey.PageNumberFormat);
		Register(typeof(VerticalAlignment), PropertyKey.TextBoxAlignmentV);
		Register(typeof(int), typeof(BoxFrame), PropertyKey.AllowInCell);
		Register(typeof(int), typeof(DocumentFrame), PropertyKey.CompatibilityMode);
		Register(typeof(int), typeof(DocumentFrame), PropertyKey.DoNotFlipMirrorIndents);
		Register(typeof(ElementStyle), PropertyKey.Hyperlink);
		Register(typeof(ProtectionType), typeof(DocumentFrame), PropertyKey.DocumentProtection);
		Register(typeof(int), typeof(DocumentFrame), PropertyKey.DoNotShadeFormData);
		Register(typeof(int), PropertyKey.StructuredDocumentTag);
		Register(typeof(string), PropertyKey.SignatureID);
	}

	/// <summary>
	/// Creates a standalone store with no parent, no frame type and a fresh ID. Clone uses this
	/// constructor too, so a clone gets its own ID and is registered in All while tracking is on.
	/// </summary>
	public CascadingStyleStore()
		: this(null, null, createID: true)
	{
	}

	/// <summary>
	/// The frame's runtime type becomes valueType, which ties the descriptor table's inheritance
	/// rules to this store.
	/// </summary>
	internal CascadingStyleStore(Frame frame)
		: this(null, frame.GetType(), createID: true)
	{
		Frame = frame;
	}

	/// <summary>
	/// Child store whose lookups can fall through to parent. With no frame type,
	/// CanInheritFromParent lets every property that has an owner type pass upward, unless
	/// blocksInherit is set.
	/// </summary>
	internal CascadingStyleStore(CascadingStyleStore parent)
		: this(parent, null, createID: true)
	{
	}

	/// <summary>
	/// Every constructor chains to the one below, which overwrites this initializer. The value ends
	/// up as the next counter value, starting at 0, or as int.MinValue when no ID was requested.
	/// </summary>
	public readonly long ID = -1L;

	internal CascadingStyleStore(CascadingStyleStore parent, Type frameType, bool createID)
	{
		// Interlocked.Increment returns the incremented value, so subtracting one hands out 0, 1,
		// 2 and so on.
		ID = createID ? (Interlocked.Increment(ref nextId) - 1) : int.MinValue;
		Parent = parent;
		valueType = frameType;
		// Only stores that received an ID are added to the weak registry, keyed by that ID.
		if (createID && All != null)
		{
			All[ID] = this;
		}
	}

	/// <summary>
	/// Pads the list with null slots up to the key's index before writing. For example, registering
	/// key 7 into a list of 3 entries adds slots 3 to 7 and then fills slot 7. A key registered
	/// twice keeps the later descriptor.
	/// </summary>
	private static void Register(Type type, PropertyKey property)
	{
		while ((int)property >= descriptors.Count)
		{
			descriptors.Add(null);
		}
		descriptors[(int)property] = new ValueDescriptor(type);
	}

	/// <summary>
	/// Pads the list the same way as the one-type form. The owner type stored here is what
	/// CanInheritFromParent compares with a store's valueType.
	/// </summary>
	private static void Register(Type type, Type ownerType, PropertyKey property)
	{
		while ((int)property >= descriptors.Count)
		{
			descriptors.Add(null);
		}
		descriptors[(int)property] = new ValueDescriptor(type, ownerType);
	}

	/// <summary>
	/// Weak registry of every store created with an ID while tracking is on. It is null otherwise,
	/// and constructors then skip registration.
	/// </summary>
	public static WeakArray<CascadingStyleStore> All { get; set; }

	/// <summary>
	/// Replaces the registry, dropping any earlier one, and restarts IDs at 0, so IDs are unique
	/// only within one tracking session.
	/// </summary>
	public static void TrackAll(bool enabled)
	{
		All = (enabled ? new WeakArray<CascadingStyleStore>() : null);
		nextId = 0L;
	}

	public Frame Frame { get; set; }

	public CascadingStyleStore Parent { get; set; }

	/// <summary>
	/// The setter walks the proposed chain and refuses any assignment that would let a store reach
	/// itself or visit a store twice. It logs a warning and keeps the previous value rather than
	/// throwing. For example, if B is based on A, setting A.BasedOn = B finds A in the visited set
	/// on the second step and leaves A unchanged. Null is always accepted, because the loop does
	/// not run.
	/// </summary>
	public CascadingStyleStore BasedOn
	{
		get
		{
			return basedOn;
		}
		set
		{
			HashSet<CascadingStyleStore> visited = new HashSet<CascadingStyleStore>();
			visited.Add(this);
			for (CascadingStyleStore store = value; store != null; store = store.BasedOn)
			{
				if (visited.Contains(store))
				{
					ErrorLog.Warning(StringTable.GetString(-1833384884));
					return;
				}
				visited.Add(store);
			}
			basedOn = value;
		}
	}

	/// <summary>
	/// Builds a new string-keyed dictionary view over this store on every access. MatchesStyle
	/// compares stores through this view.
	/// </summary>
	public IDictionary<string, string> Entries => new CascadingStyleDictionary(this);

	/// <summary>
	/// Makes a shallow copy that shares the value array instead of copying it. Both this store and
	/// the clone are marked shared, so each copies the array on its own first write. The clone gets
	/// a new ID, but its relationships, names and flags are taken from this store.
	/// </summary>
	public CascadingStyleStore Clone()
	{
		// With no array yet there is nothing to share, so the flag is left alone and the clone
		// also starts with null values.
		if (values != null)
		{
			valuesShared = true;
		}
		return new CascadingStyleStore
		{
			basedOn = basedOn,
			valuesShared = values != null,
			values = values,
			Parent = Parent,
			valueType = valueType,
			StyleName = StyleName,
			inheritedFrom = inheritedFrom,
			Frame = Frame,
			blocksInherit = blocksInherit,
			stopInheritance = stopInheritance
		};
	}

	/// <summary>
	/// Two stores match when they refer to the same BasedOn, Parent and inheritedFrom stores, have
	/// the same frame type and style name, and show equal key/value strings through Entries. Frame,
	/// ID and the inheritance flags are not compared, and values are compared by their Entries
	/// strings rather than as stored objects.
	/// </summary>
	internal bool MatchesStyle(CascadingStyleStore other)
	{
		if (other == null)
		{
			return false;
		}
		if (basedOn != other.basedOn)
		{
			return false;
		}
		if (Parent != other.Parent)
		{
			return false;
		}
		if (valueType != other.valueType)
		{
			return false;
		}
		if (StyleName != other.StyleName)
		{
			return false;
		}
		if (inheritedFrom != other.inheritedFrom)
		{
			return false;
		}
		// Checking the counts first means a key present only in other also fails, because every
		// key of this store must then be found in other.
		IDictionary<string, string> entries = Entries;
		IDictionary<string, string> otherEntries = other.Entries;
		if (entries.Count != otherEntries.Count)
		{
			return false;
		}
		foreach (KeyValuePair<string, string> item in entries)
		{
			string value = null;
			if (!otherEntries.TryGetValue(item.Key, out value) || value != item.Value)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a one-line label. It holds an optional marker around the frame type name, then the
	/// style name of this store and of each BasedOn ancestor in order, with a placeholder for
	/// unnamed stores, all joined by one separator string.
	/// </summary>
	internal string BuildChainName()
	{
		List<string> list = new List<string>();
		if (valueType != null)
		{
			list.Add(StringTable.GetString(-1833348409) + valueType.Name + StringTable.GetString(-1833348401));
		}
		for (CascadingStyleStore store = this; store != null; store = store.BasedOn)
		{
			list.Add((!string.IsNullOrEmpty(store.StyleName)) ? store.StyleName : StringTable.GetString(-1833384849));
		}
		return string.Join(StringTable.GetString(-1833384937), list.ToArray());
	}

	/// <summary>
	/// Checks only this store's own slot; values reached through BasedOn, Parent or inheritedFrom
	/// do not count.
	/// </summary>
	internal bool HasLocalValue(PropertyKey property)
	{
		if (values == null)
		{
			return false;
		}
		if (values[(int)property] != null)
		{
			return true;
		}
		return false;
	}

	public string StyleName { get; set; } = null;

	/// <summary>
	/// Returns the first non-null StyleName along the BasedOn chain. An empty name is returned as
	/// it is rather than skipped.
	/// </summary>
	internal string GetEffectiveStyleName()
	{
		if (StyleName != null)
		{
			return StyleName;
		}
		if (BasedOn == null)
		{
			return null;
		}
		return BasedOn.GetEffectiveStyleName();
	}

	/// <summary>
	/// Entry point for the diagnostic dump; the stack collects this store and each of its Parents.
	/// </summary>
	internal string DumpHierarchy()
	{
		return DumpHierarchy(new Stack<CascadingStyleStore>());
	}

	/// <summary>
	/// Formats a raw slot value for the dump. Null becomes empty, a list becomes its items'
	/// ToString text joined and wrapped in the list delimiters, and anything else uses ToString.
	/// </summary>
	private static string FormatValue(object value)
	{
		if (value == null)
		{
			return string.Empty;
		}
		if (value is IList)
		{
			List<string> list = new List<string>();
			foreach (object item in (IList)value)
			{
				list.Add(item.ToString());
			}
			return string.Format(StringTable.GetString(-1833384959) + string.Join(StringTable.GetString(-1833384951), list.ToArray()) + StringTable.GetString(-1833384912), Array.Empty<object>());
		}
		return value.ToString();
	}

	/// <summary>
	/// Turns an int slot back into readable text. The plain number is used when the property is
	/// unregistered or int-typed, and the enum member name otherwise. Enum.Parse on a numeric
	/// string also accepts values that have no named member, and those print as the number.
	/// </summary>
	private static string FormatValue(PropertyKey property, int number)
	{
		ValueDescriptor descriptor = GetDescriptor(property);
		if (descriptor == null || descriptor.GetValueType() == typeof(int))
		{
			return number.ToString();
		}
		return Enum.Parse(descriptor.GetValueType(), number.ToString()).ToString();
	}

	/// <summary>
	/// Returns the text form of this store's own value only, never an inherited one. It is null
	/// when the property is unregistered or has no local value. The branches follow the storage
	/// convention: flag enums hold FlagSets, plain enums hold ints printed by member name, and
	/// lists print their Frame items by ID.
	/// </summary>
	internal string GetValueString(PropertyKey property)
	{
		ValueDescriptor descriptor = GetDescriptor(property);
		if (descriptor == null)
		{
			return null;
		}
		object value = ((values != null) ? values[(int)property] : null);
		if (value == null)
		{
			return null;
		}
		Type type = descriptor.GetValueType();
		if (type.IsEnum)
		{
			// Flag enums are recognised by FlagsAttribute on the registered type. Only flags the
			// FlagSet has an explicit state for are listed, each as name, separator and an on or
			// off word.
			if (type.GetCustomAttributes(typeof(FlagsAttribute), inherit: false).Length != 0)
			{
				FlagSet flagSet = (FlagSet)value;
				StringBuilder stringBuilder = new StringBuilder();
				foreach (KeyValuePair<int, bool> item in flagSet.EnumerateFlags())
				{
					string text = Enum.Parse(type, item.Key.ToString()).ToString();
					if (stringBuilder.Length != 0)
					{
						stringBuilder.Append(StringTable.GetString(-1833384904));
					}
					stringBuilder.Append(text);
					stringBuilder.Append(StringTable.GetString(-1833350867));
					stringBuilder.Append(item.Value ? StringTable.GetString(-1833334002) : StringTable.GetString(-1833348832));
				}
				return stringBuilder.ToString();
			}
			return Enum.Parse(type, ((int)value).ToString()).ToString();
		}
		if (type == typeof(int))
		{
			return ((int)value).ToString();
		}
		if (type == typeof(double))
		{
			// double.ToString uses the current culture, as does the double.TryParse that
			// TryParseValue uses to read the value back.
			return ((double)value).ToString();
		}
		if (value is IList)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(StringTable.GetString(-1833384959));
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first)
				{
					builder.Append(StringTable.GetString(-1833384951));
				}
				if (item is Frame)
				{
					builder.Append(((Frame)item).ID.ToString());
				}
				else
				{
					builder.Append(item.ToString());
				}
				first = false;
			}
			builder.Append(StringTable.GetString(-1833384912));
			return builder.ToString();
		}
		if (value is string || type == typeof(string))
		{
			return (string)value;
		}
		return value.ToString();
	}

	/// <summary>
	/// Parses text by the registered value type and stores the result locally through SetValue or
	/// SetFlags. It returns false for null text, for int, double or Color text that does not parse,
	/// and for types that have no branch here. Enum names are matched case-insensitively, and
	/// Enum.Parse throws on an unknown name rather than returning false.
	/// </summary>
	internal bool TryParseValue(PropertyKey property, string text)
	{
		if (text == null)
		{
			return false;
		}
		Type type = GetDescriptor(property).GetValueType();
		if (type.IsEnum)
		{
			if (type.GetCustomAttributes(typeof(FlagsAttribute), inherit: false).Length != 0)
			{
				// Each ';'-separated part must have the form name:state, and parts that do not
				// split into exactly two pieces are ignored. A state matching either accepted word
				// sets the flag's bit and any other state clears it. Because the mask starts at 0,
				// a clear only undoes a set made earlier in the same text.
				int mask = 0;
				string[] parts = text.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string part in parts)
				{
					string[] pair = part.Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
					if (pair.Length == 2)
					{
						int flag = (int)Enum.Parse(type, pair[0], ignoreCase: true);
						if (pair[1].ToLowerInvariant().StartsWith(StringTable.GetString(-1833351334)) || pair[1] == StringTable.GetString(-1833352323))
						{
							mask |= flag;
						}
						else
						{
							mask &= ~flag;
						}
					}
				}
				SetFlags(property, type, mask);
				return true;
			}
			object parsed = Enum.Parse(type, text, ignoreCase: true);
			// Plain enums are stored as their int value, which is the form TryGetEnum reads.
			SetValue(property, (int)parsed);
			return true;
		}
		if (type == typeof(double))
		{
			double number = 0.0;
			if (double.TryParse(text, out number))
			{
				SetValue(property, number);
				return true;
			}
		}
		else if (type == typeof(int))
		{
			int number = 0;
			if (int.TryParse(text, out number))
			{
				SetValue(property, number);
				return true;
			}
		}
		else
		{
			if (type == typeof(string))
			{
				SetValue(property, text);
				return true;
			}
			if (type == typeof(Color))
			{
				Color color = Color.Empty;
				if (GraphicsUtil.TryParseColor(text, out color))
				{
					SetValue(property, color);
					return true;
				}
				return false;
			}
			if (type == typeof(Size))
			{
				// Reads two numbers separated by whitespace or punctuation. An optional keyword
				// before the first number marks it as the height, and one before the second marks
				// that number as the width. Without keywords "10, 20" gives width 10 and height
				// 20, and with both keywords the same numbers give width 20 and height 10. Hyphens
				// are not skipped, so a minus sign stays with its number.
				string source = text.ToLowerInvariant().Trim();
				int position = 0;
				TextHelpers.SkipWhitespace(source, ref position);
				bool firstIsHeight = SizeParser.MatchString(source, StringTable.GetString(-1833384916), ref position);
				TextHelpers.SkipWhile(source, ref position, (char c) => (char.IsWhiteSpace(c) || char.IsPunctuation(c)) && c != '-');
				double? first = TextHelpers.ParseDouble(source, ref position);
				bool secondIsWidth = SizeParser.MatchString(source, StringTable.GetString(-1833384745), ref position);
				TextHelpers.SkipWhile(source, ref position, (char c) => (char.IsWhiteSpace(c) || char.IsPunctuation(c)) && c != '-');
				double? second = TextHelpers.ParseDouble(source, ref position);
				if (!first.HasValue || !second.HasValue)
				{
					return false;
				}
				double width = (secondIsWidth ? second.Value : first.Value);
				double height = (firstIsHeight ? first.Value : second.Value);
				SetValue(property, new Size(width, height));
				return true;
			}
			if (type == typeof(BorderSpec))
			{
				SetValue(property, BorderLine.Parse(text));
				return true;
			}
			// Only List<string> and List<double> are handled. Brackets are trimmed and items are
			// split on commas, so "[1.5, 2]" becomes 1.5 and 2. Other item types fall through to
			// false, and double.Parse throws on an item it cannot read.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type itemType = type.GetGenericArguments()[0];
				text = text.Trim('[', ']');
				string[] items = text.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (itemType == typeof(string))
				{
					List<string> list = new List<string>();
					foreach (string item in items)
					{
						list.Add(item.Trim());
					}
					SetValue(property, list);
					return true;
				}
				if (itemType == typeof(double))
				{
					List<double> list2 = new List<double>();
					foreach (string item in items)
					{
						list2.Add(double.Parse(item));
					}
					SetValue(property, list2);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Recurses to the root first, pushing each store on the way. Enumerating a Stack yields the
	/// last item pushed first, so the output starts at the root with no indent and each child is
	/// indented two more spaces. Each store prints its chain name, then each BasedOn layer with
	/// that layer's locally set properties; None and Max are skipped.
	/// </summary>
	private string DumpHierarchy(Stack<CascadingStyleStore> stack)
	{
		stack.Push(this);
		if (Parent != null)
		{
			return Parent.DumpHierarchy(stack);
		}
		StringBuilder stringBuilder = new StringBuilder();
		int depth = 0;
		foreach (CascadingStyleStore item in stack)
		{
			string indent = new StringBuilder().Append(' ', depth * 2).ToString();
			string innerIndent = new StringBuilder().Append(' ', (depth + 1) * 2).ToString();
			stringBuilder.Append(indent).Append(item.BuildChainName()).AppendLine();
			for (CascadingStyleStore store = item; store != null; store = store.BasedOn)
			{
				stringBuilder.Append(innerIndent);
				stringBuilder.Append(StringTable.GetString(-1833384738));
				stringBuilder.Append((!string.IsNullOrEmpty(store.StyleName)) ? store.StyleName : StringTable.GetString(-1833384760));
				stringBuilder.Append(StringTable.GetString(-1833384718));
				stringBuilder.AppendLine();
				foreach (PropertyKey property in Enum.GetValues(typeof(PropertyKey)))
				{
					switch (property)
					{
					case PropertyKey.None:
					case PropertyKey.Max:
						break;
					default:
					{
						// Only the local slots of each layer are read, so a property appears under
						// the layer that set it.
						object value = ((store.values != null) ? store.values[(int)property] : null);
						if (value is double)
						{
							stringBuilder.Append(innerIndent).AppendLine(string.Format(StringTable.GetString(-1833384708), property, (double)value));
						}
						else if (value is int)
						{
							stringBuilder.Append(innerIndent).AppendLine(string.Format(StringTable.GetString(-1833384708), property, FormatValue(property, (int)value)));
						}
						else if (value is FlagSet)
						{
							// A FlagSet under an unregistered key has no enum type to name its
							// flags, so only the key is written.
							if (GetDescriptor(property) == null)
							{
								stringBuilder.Append(innerIndent).AppendLine(string.Format(StringTable.GetString(-1833384723), property));
							}
							else
							{
								FlagSet flagSet = (FlagSet)value;
								foreach (KeyValuePair<int, bool> entry in flagSet.EnumerateFlags())
								{
									string flagName = Enum.Parse(GetDescriptor(property).GetValueType(), entry.Key.ToString()).ToString();
									bool flagValue = entry.Value;
									stringBuilder.Append(innerIndent).AppendLine(string.Format(StringTable.GetString(-1833384708), flagName, flagValue));
								}
							}
						}
						else if (value != null)
						{
							stringBuilder.Append(innerIndent).AppendLine(string.Format(StringTable.GetString(-1833384708), property, FormatValue(value)));
						}
						break;
					}
					}
				}
			}
			depth++;
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Takes over the relationships and the value array of other, sharing the array and marking
	/// both stores so either one copies before writing. StyleName, valueType, Frame and the
	/// inheritance flags keep their current values. BasedOn goes through its setter, so a chain
	/// that would loop back is refused with a warning while the rest still copies. Throws for null.
	/// </summary>
	internal void CopyFrom(CascadingStyleStore other)
	{
		if (other == null)
		{
			throw new ArgumentNullException();
		}
		Parent = other.Parent;
		inheritedFrom = other.inheritedFrom;
		BasedOn = other.BasedOn;
		// Other has nothing local, so this store's own values are dropped rather than kept.
		if (other.values == null)
		{
			values = null;
			valuesShared = false;
			return;
		}
		values = other.values;
		valuesShared = true;
		other.valuesShared = true;
	}

	internal void Merge(CascadingStyleStore other)
	{
		Merge(other, overwrite: true, null);
	}

	/// <summary>
	/// Layers other's local values onto this store, and keys in excluded are never taken from
	/// other. Slots are copied as object references, so reference values such as lists end up held
	/// by both stores, while copy-on-write only protects the array itself.
	/// </summary>
	internal void Merge(CascadingStyleStore other, bool overwrite, HashSet<PropertyKey> excluded)
	{
		if (other == null)
		{
			throw new ArgumentNullException();
		}
		if (other.values == null)
		{
			return;
		}
		// With nothing local yet, taking over other's array has the same effect as copying every
		// slot, but defers the copy until a write. Excluded keys are then removed, and the first
		// removal makes ClearValue copy the shared array, so other keeps those keys.
		if (values == null)
		{
			values = other.values;
			valuesShared = true;
			other.valuesShared = true;
			if (excluded != null)
			{
				foreach (PropertyKey item in excluded)
				{
					ClearValue(item);
				}
			}
			return;
		}
		EnsureWritable();
		for (int i = 0; i < other.values.GetCapacity(); i++)
		{
			if (excluded != null && excluded.Contains((PropertyKey)i))
			{
				continue;
			}
			if (other.values[i] == null)
			{
				continue;
			}
			// With overwrite false, a slot holding 12 here keeps 12 even when other holds 10; with
			// overwrite true it becomes 10.
			if (overwrite || values[i] == null)
			{
				values[i] = other.values[i];
			}
		}
	}

	/// <summary>
	/// Returns false without copying a shared array when there is nothing local to clear, so
	/// clearing absent keys costs little.
	/// </summary>
	internal bool ClearValue(PropertyKey property)
	{
		if (values == null || values[(int)property] == null)
		{
			return false;
		}
		EnsureWritable();
		values[(int)property] = null;
		return true;
	}

	/// <summary>
	/// Moves a local value, not an inherited one, from source to this store. When source has no
	/// local value it returns false and changes neither store.
	/// </summary>
	internal bool TransferValue(PropertyKey property, CascadingStyleStore source)
	{
		if (source.values != null)
		{
			object value = source.values[(int)property];
			if (value != null)
			{
				source.ClearValue(property);
				SetValue(property, value);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Storing null clears the slot, and on a store without an array that is a no-op, so no array
	/// is allocated just to record nothing. The value is stored as given, with no check against the
	/// registered type, so callers must follow the storage convention of ints for enums and
	/// booleans.
	/// </summary>
	internal void SetValue(PropertyKey property, object value)
	{
		if (values == null && value == null)
		{
			return;
		}
		EnsureWritable();
		values[(int)property] = value;
	}

	internal void SetTypedValue(PropertyKey property, double value)
	{
		SetValue(property, value);
	}

	internal void SetTypedValue(PropertyKey property, int value)
	{
		SetValue(property, value);
	}

	/// <summary>
	/// Booleans are kept as 1 or 0 so that int readers such as GetBooleanValue can read them.
	/// </summary>
	internal void SetTypedValue(PropertyKey property, bool value)
	{
		SetTypedValue(property, value ? 1 : 0);
	}

	internal void SetTypedValue(PropertyKey property, short value)
	{
		SetTypedValue(property, (int)value);
	}

	/// <summary>
	/// A null argument leaves any existing value in place rather than clearing it.
	/// </summary>
	internal void SetTypedValue(PropertyKey property, double? value)
	{
		if (value.HasValue)
		{
			SetTypedValue(property, value.Value);
		}
	}

	internal void SetTypedValue(PropertyKey property, int? value)
	{
		if (value.HasValue)
		{
			SetTypedValue(property, value.Value);
		}
	}

	internal void SetTypedValue<T>(PropertyKey property, T? value) where T : struct, IConvertible
	{
		if (value.HasValue)
		{
			SetTypedValue<T>(property, value.Value);
		}
	}

	/// <summary>
	/// Enums become their int value to match TryGetEnum, and every other type is boxed and stored
	/// as it is.
	/// </summary>
	internal void SetTypedValue<T>(PropertyKey property, T value)
	{
		if (typeof(T).IsEnum)
		{
			SetValue(property, Convert.ToInt32((object)value));
			return;
		}
		SetValue(property, value);
	}

	internal void SetIntValue(PropertyKey property, int value)
	{
		SetValue(property, Convert.ToInt32(value));
	}

	/// <summary>
	/// Yields every value set for the property, from nearest to farthest. It covers this store and
	/// its BasedOn chain, then each Parent and its chain for as long as CanInheritFromParent on the
	/// current store allows. Unlike TryResolve, it never jumps to inheritedFrom and ignores
	/// stopInheritance. Enum types throw NotSupportedException.
	/// </summary>
	internal IEnumerable<T> EnumerateValues<T>(PropertyKey property)
	{
		if (typeof(T).IsEnum)
		{
			throw new NotSupportedException();
		}
		for (CascadingStyleStore store = this; store != null; store = store.Parent)
		{
			for (CascadingStyleStore chained = store; chained != null; chained = chained.BasedOn)
			{
				object value = ((chained.values != null) ? chained.values[(int)property] : null);
				if (value != null)
				{
					yield return (T)value;
				}
			}
			if (!store.CanInheritFromParent(property))
			{
				yield break;
			}
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException when nothing in the cascade holds the property and T is a value
	/// type or an enum. For reference types a miss returns null.
	/// </summary>
	internal T GetValue<T>(PropertyKey property)
	{
		if (typeof(T).IsEnum)
		{
			T result = default(T);
			if (TryGetEnum(property, ref result))
			{
				return result;
			}
		}
		else
		{
			object value = null;
			TryGetObject(property, ref value);
			if (value != null || !typeof(T).IsValueType)
			{
				return (T)value;
			}
		}
		throw new KeyNotFoundException();
	}

	/// <summary>
	/// Returns defaultValue when the cascade has nothing for the property. For enums, TryGetEnum
	/// writes into it only on success.
	/// </summary>
	internal T GetValue<T>(PropertyKey property, T defaultValue)
	{
		if (typeof(T).IsEnum)
		{
			TryGetEnum(property, ref defaultValue);
		}
		else
		{
			object value = null;
			TryGetObject(property, ref value);
			if (value != null)
			{
				defaultValue = (T)value;
			}
		}
		return defaultValue;
	}

	/// <summary>
	/// inherited is true when the value came from any store other than this one, including a
	/// BasedOn style. On a miss the result is null and inherited is false.
	/// </summary>
	internal T GetValue<T>(PropertyKey property, out bool inherited) where T : class
	{
		object value = null;
		CascadingStyleStore owner;
		TryGetObject(property, ref value, out owner);
		// TryResolve leaves owner at the store that held the value, or null after a full miss.
		inherited = owner != this;
		if (value != null)
		{
			return (T)value;
		}
		if (!typeof(T).IsValueType)
		{
			inherited = false;
			return null;
		}
		throw new KeyNotFoundException();
	}

	/// <summary>
	/// Finds the nearest explicit state of one flag. The first layer in this store's BasedOn chain
	/// whose FlagSet records the flag wins, then the search continues in Parent or inheritedFrom by
	/// the same rules as TryResolve. It returns false when no store records the flag.
	/// </summary>
	internal bool ResolveFlag<T>(PropertyKey property, T flag) where T : Enum
	{
		return ResolveFlagCore(property, flag);
	}

	/// <summary>
	/// An explicit state in this store's own FlagSet wins outright. Otherwise the Parent chain is
	/// walked: each store's effective state comes from its BasedOn chain, or false if none records
	/// the flag, and the first state is kept for each of three groups of frame type names. The
	/// result is the XOR of the three, so on, on, off gives off and on, off, off gives on. Stores
	/// of other types are skipped, and the walk stops once all three groups are found.
	/// </summary>
	internal bool IsFlagSet<T>(PropertyKey property, T flag) where T : Enum
	{
		if (values != null && values[(int)property] != null)
		{
			FlagSet flagSet = (FlagSet)values[(int)property];
			bool? local = flagSet.TryGetFlag((Enum)flag);
			if (local.HasValue)
			{
				return local.Value;
			}
		}
		// Bits 1, 2 and 4 of found mark which groups have already supplied a state, so a nearer
		// store of a group shadows farther ones.
		int found = 0;
		bool first = false;
		bool second = false;
		bool third = false;
		for (CascadingStyleStore store = this; store != null; store = store.Parent)
		{
			bool current = false;
			for (CascadingStyleStore chained = store; chained != null; chained = chained.BasedOn)
			{
				if (chained.values != null && chained.values[(int)property] != null)
				{
					FlagSet flagSet2 = (FlagSet)chained.values[(int)property];
					bool? state = flagSet2.TryGetFlag((Enum)flag);
					if (state.HasValue)
					{
						current = state.Value;
						break;
					}
				}
			}
			if (store.valueType != null)
			{
				string name = store.valueType.Name;
				if (name == StringTable.GetString(-1833384781))
				{
					if ((found & 1) == 0)
					{
						found |= 1;
						first = current;
					}
				}
				else if (name == StringTable.GetString(-1833384794) || name == StringTable.GetString(-1833384613))
				{
					if ((found & 2) == 0)
					{
						found |= 2;
						second = current;
					}
				}
				else if ((name == StringTable.GetString(-1833384629) || name == StringTable.GetString(-1833384582) || name == StringTable.GetString(-1833384594)) && (found & 4) == 0)
				{
					found |= 4;
					third = current;
				}
			}
			if ((found & 7) == 7)
			{
				break;
			}
		}
		return first ^ second ^ third;
	}

	/// <summary>
	/// A property passes from this store to Parent only when there is a Parent, inheritance is not
	/// blocked, the property has an owner type, and this store is not of exactly that type.
	/// FontSize is owned by DocumentFrame, so a store of another frame type hands the lookup up
	/// while a DocumentFrame store stops there. ColumnCount has no owner type and never passes
	/// upward. The comparison uses exact types, so a subclass does not count as the owner.
	/// </summary>
	private bool CanInheritFromParent(PropertyKey property)
	{
		if (Parent == null)
		{
			return false;
		}
		if (blocksInherit)
		{
			return false;
		}
		ValueDescriptor descriptor = GetDescriptor(property);
		if (descriptor == null || descriptor.GetOwnerType() == null)
		{
			return false;
		}
		return descriptor.GetOwnerType() != valueType;
	}

	/// <summary>
	/// Records an explicit on. The three-argument form can also record an explicit off, which
	/// ResolveFlag treats differently from having no entry.
	/// </summary>
	internal void SetFlag<T>(PropertyKey property, T flag) where T : Enum
	{
		SetFlag(property, flag, value: true);
	}

	internal void SetFlag<T>(PropertyKey property, T flag, bool value) where T : Enum
	{
		SetFlagCore(property, flag, value);
	}

	/// <summary>
	/// Removes the flag's explicit state from this store's FlagSet, so lookups fall back to outer
	/// stores. When there is no local entry for the flag, it returns early without copying a shared
	/// array.
	/// </summary>
	internal void ClearFlag<T>(PropertyKey property, T flag) where T : Enum
	{
		if (values == null || values[(int)property] == null)
		{
			return;
		}
		FlagSet flagSet = (FlagSet)values[(int)property];
		if (!flagSet.TryGetFlag((Enum)flag).HasValue)
		{
			return;
		}
		EnsureWritable();
		flagSet.ClearFlag((Enum)flag);
		// The FlagSet read from the slot is changed locally, so it has to be written back into the
		// slot.
		values[(int)property] = flagSet;
	}

	/// <summary>
	/// Used by TryParseValue to apply a whole parsed mask to the local FlagSet, starting from an
	/// empty set when the slot has none.
	/// </summary>
	private void SetFlags(PropertyKey property, Type enumType, int mask)
	{
		EnsureWritable();
		FlagSet flagSet = ((values[(int)property] == null) ? default(FlagSet) : ((FlagSet)values[(int)property]));
		flagSet.SetFlag(mask, enumType);
		values[(int)property] = flagSet;
	}

	/// <summary>
	/// EnsureWritable runs before the read, so the read and the write both use this store's own
	/// array.
	/// </summary>
	private void SetFlagCore<T>(PropertyKey property, T flag, bool value) where T : Enum
	{
		EnsureWritable();
		FlagSet flagSet = ((values[(int)property] == null) ? default(FlagSet) : ((FlagSet)values[(int)property]));
		flagSet.SetFlag((Enum)flag, value);
		values[(int)property] = flagSet;
	}

	/// <summary>
	/// Booleans are stored as ints, so their presence is the same check.
	/// </summary>
	internal bool HasBooleanValue(PropertyKey property)
	{
		return HasIntValue(property);
	}

	/// <summary>
	/// True when any store in the cascade holds a value for the key, whatever its type.
	/// </summary>
	internal bool HasAnyValue(PropertyKey property)
	{
		object value = null;
		return TryGetObject(property, ref value);
	}

	/// <summary>
	/// TryGetDouble unboxes the resolved value as double, so a boxed int under the same key is not
	/// converted.
	/// </summary>
	internal bool HasDoubleValue(PropertyKey property)
	{
		double value = 0.0;
		return TryGetDouble(property, ref value);
	}

	internal bool HasIntValue(PropertyKey property)
	{
		int value = 0;
		return TryGetInt(property, ref value);
	}

	/// <summary>
	/// Any non-zero int counts as true. Throws KeyNotFoundException when nothing in the cascade
	/// holds the property.
	/// </summary>
	internal bool GetBooleanValue(PropertyKey property)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			return value != 0;
		}
		throw new KeyNotFoundException();
	}

	internal int GetIntValue(PropertyKey property)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			return value;
		}
		throw new KeyNotFoundException();
	}

	internal int GetIntValue(PropertyKey property, int defaultValue)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			return value;
		}
		return defaultValue;
	}

	internal double GetDoubleValue(PropertyKey property)
	{
		double value = 0.0;
		if (TryGetDouble(property, ref value))
		{
			return value;
		}
		throw new KeyNotFoundException();
	}

	internal double GetDoubleValue(PropertyKey property, double defaultValue)
	{
		double value = 0.0;
		if (TryGetDouble(property, ref value))
		{
			return value;
		}
		return defaultValue;
	}

	/// <summary>
	/// Leaves result untouched when nothing resolves.
	/// </summary>
	internal bool TryGetBoolean(PropertyKey property, ref bool result)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			result = value != 0;
			return true;
		}
		return false;
	}

	internal bool? GetNullableBoolean(PropertyKey property)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			return value != 0;
		}
		return null;
	}

	/// <summary>
	/// Reads only this store's own slot by switching stopInheritance on for one lookup and
	/// restoring the previous setting afterwards. BasedOn styles are not consulted either.
	/// </summary>
	internal int? GetNullableIntLocal(PropertyKey property)
	{
		bool previous = stopInheritance;
		stopInheritance = true;
		int? result = GetNullableInt(property);
		stopInheritance = previous;
		return result;
	}

	/// <summary>
	/// The resolved value is unboxed as int, so it must have been stored as one, as the setters do
	/// for enums and booleans.
	/// </summary>
	internal bool TryGetInt(PropertyKey property, ref int result)
	{
		CascadingStyleStore owner = null;
		if (TryResolve(property, out object value, ref owner, 0))
		{
			result = (int)value;
			return true;
		}
		return false;
	}

	internal int? GetNullableInt(PropertyKey property)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			return value;
		}
		return null;
	}

	internal bool TryGetDouble(PropertyKey property, ref double result)
	{
		CascadingStyleStore owner = null;
		if (TryResolve(property, out object value, ref owner, 0.0))
		{
			result = (double)value;
			return true;
		}
		return false;
	}

	internal double? GetNullableDouble(PropertyKey property)
	{
		double value = 0.0;
		if (TryGetDouble(property, ref value))
		{
			return value;
		}
		return null;
	}

	internal bool TryGetValue<T>(PropertyKey property, ref T result)
	{
		if (typeof(T).IsEnum)
		{
			if (TryGetEnum(property, ref result))
			{
				return true;
			}
		}
		else
		{
			object value = null;
			if (TryGetObject(property, ref value) && (value != null || !typeof(T).IsValueType))
			{
				result = (T)value;
				return true;
			}
		}
		return false;
	}

	internal T? GetNullableValue<T>(PropertyKey property) where T : struct
	{
		if (typeof(T).IsEnum)
		{
			T result = default(T);
			if (TryGetEnum(property, ref result))
			{
				return result;
			}
		}
		else
		{
			object value = null;
			TryGetObject(property, ref value);
			if (value != null)
			{
				return (T)value;
			}
		}
		return null;
	}

	/// <summary>
	/// Enums are stored as ints, so the int is read through the cascade and then cast back to T
	/// through object.
	/// </summary>
	private bool TryGetEnum<T>(PropertyKey property, ref T result)
	{
		int value = 0;
		if (TryGetInt(property, ref value))
		{
			result = (T)(object)value;
			return true;
		}
		return false;
	}

	private bool TryGetObject(PropertyKey property, ref object result)
	{
		CascadingStyleStore owner;
		return TryGetObject(property, ref result, out owner);
	}

	/// <summary>
	/// owner reports the store that supplied the value, or null on a miss.
	/// </summary>
	private bool TryGetObject(PropertyKey property, ref object result, out CascadingStyleStore owner)
	{
		owner = null;
		if (TryResolve<object>(property, out object value, ref owner, null))
		{
			result = value;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Indexes the table directly, and an unregistered key within range gives null. FormatValue
	/// treats null as a plain number and CanInheritFromParent treats it as not inheriting.
	/// </summary>
	internal static ValueDescriptor GetDescriptor(PropertyKey property)
	{
		return descriptors[(int)property];
	}

	/// <summary>
	/// Returns this store's inheritedFrom, or the nearest one found by climbing Parent.
	/// stopInheritance on any store visited ends the climb with null.
	/// </summary>
	private CascadingStyleStore FindInheritedFrom()
	{
		if (stopInheritance)
		{
			return null;
		}
		if (inheritedFrom != null)
		{
			return inheritedFrom;
		}
		if (Parent == null)
		{
			return null;
		}
		return Parent.FindInheritedFrom();
	}

	/// <summary>
	/// Starts a new profile and discards any data gathered since the last start.
	/// </summary>
	public static void StartTimers()
	{
		timers = new TimingProfiler<PropertyKey>();
	}

	/// <summary>
	/// Returns null when profiling was never started or recorded nothing, and a null header is
	/// treated as empty. The profiler is dropped in every case, so profiling is off afterwards.
	/// </summary>
	public static string StopTimers(string header, TimeSpan? time)
	{
		if (header == null)
		{
			header = string.Empty;
		}
		string result = ((timers == null || timers.Count() == 0) ? null : timers.BuildReport(header, time));
		timers = null;
		return result;
	}

	private bool ResolveFlagCore<T>(PropertyKey property, T flag) where T : Enum
	{
		for (CascadingStyleStore store = this; store != null; store = store.BasedOn)
		{
			if (store.values != null && store.values[(int)property] != null)
			{
				FlagSet flagSet = (FlagSet)store.values[(int)property];
				bool? state = flagSet.TryGetFlag((Enum)flag);
				if (state.HasValue)
				{
					return state.Value;
				}
			}
		}
		if (Parent == null || !CanInheritFromParent(property))
		{
			CascadingStyleStore inherited = FindInheritedFrom();
			if (inherited == null)
			{
				return false;
			}
			return inherited.ResolveFlagCore(property, flag);
		}
		return Parent.ResolveFlagCore(property, flag);
	}

	/// <summary>
	/// Core lookup behind every typed getter. It checks this store and then each store along its
	/// BasedOn chain. On a miss it moves to Parent when CanInheritFromParent allows the property,
	/// and otherwise to the store FindInheritedFrom returns, applying the same rules there. owner
	/// ends at the store that held the value, and defaultValue only fixes the type whose default
	/// fills value on failure.
	/// </summary>
	private bool TryResolve<T>(PropertyKey property, out object value, ref CascadingStyleStore owner, T defaultValue)
	{
		owner = this;
		while (owner != null)
		{
			value = ((owner.values != null) ? owner.values[(int)property] : null);
			if (value != null)
			{
				return true;
			}
			// The starting store's stopInheritance is checked after the first miss, so a store
			// with it set never looks beyond its own values.
			if (stopInheritance)
			{
				value = default(T);
				return false;
			}
			owner = owner.BasedOn;
		}
		// Example: a TableFrame store whose Parent is a DocumentFrame store asks for FontSize. The
		// owner type differs from TableFrame, so the search moves to the Parent. If that also
		// misses, it has no Parent and so tries inheritedFrom.
		if (Parent == null || !CanInheritFromParent(property))
		{
			CascadingStyleStore inherited = FindInheritedFrom();
			if (inherited == null)
			{
				value = default(T);
				return false;
			}
			return inherited.TryResolve(property, out value, ref owner, defaultValue);
		}
		return Parent.TryResolve(property, out value, ref owner, defaultValue);
	}

	/// <summary>
	/// Must run before any write to values. A shared array is copied first so other stores holding
	/// it are unaffected, and a missing array is created empty. After this call values is non-null
	/// and held by this store alone.
	/// </summary>
	private void EnsureWritable()
	{
		if (valuesShared)
		{
			values = values.CloneMapped(null);
			valuesShared = false;
			return;
		}
		if (values == null)
		{
			values = new RadixArray<object>(168);
			valuesShared = false;
		}
	}
}
