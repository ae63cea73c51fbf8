/*
 * Holds one layer of style values for a layout frame and resolves a value by searching other
 * stores when it is not set locally. Values sit in a StyleArray slot indexed by the Styles number.
 * Clone, CopyFrom and MergeFrom can leave two stores sharing one array, and prepareStyleStore
 * copies it before the first write to a shared array. A lookup scans the store and its BasedOn
 * chain first. It then climbs to Parent when the style is registered for a frame type other than
 * this store's targetType, and otherwise jumps to the nearest linkedStore up the Parent chain.
 * Enums are stored as boxed ints and flag sets as FlagValue objects, so enum reads go through the
 * int path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;

namespace WebAlvetor.WordGlue4.Layout {
    /// <summary>
    /// A store belongs to at most one frame through Frame and sits on two chains: BasedOn, a list
    /// of style definitions scanned first, and Parent, the enclosing frame's store, which is
    /// climbed only when a style's fallback rule allows it.
    /// </summary>
    [DebuggerDisplay("{DebugDisplayName}")]
    public sealed class CascadingStyleStore {
        #region Constructors and fields
        /// <summary>
        /// Indexed by (int)Styles. Entries for style numbers that were never registered stay null,
        /// so GetDefinition returns null for them and throws for numbers past the last registered
        /// style.
        /// </summary>
        private static readonly List<CommandInfo> s_commandInfo = new List<CommandInfo>();
        /// <summary>
        /// One slot per Styles value, and a null slot means "not set here". A null array means the
        /// store holds nothing of its own; it is allocated on the first non-null write.
        /// </summary>
        private StyleArray<object> m_store;
        /// <summary>
        /// True when m_store may also be referenced by another store. Writers call
        /// prepareStyleStore first, which then clones the array, so a write by one store does not
        /// show in the other.
        /// </summary>
        private bool m_sharedStore;
        /// <summary>
        /// Interlocked.Increment returns the new value, so subtracting one gives ID 0 to the first
        /// tracked store after TrackAll resets this counter.
        /// </summary>
        private static long s_NextID = 0;
        /// <summary>
        /// When non-null, each store built with useID registers itself here under its ID. Null
        /// turns tracking off.
        /// </summary>
        private static WeakArray<CascadingStyleStore> s_all = null;
        private WordGlue4.Layout.Frame m_frame;
        private CascadingStyleStore m_parent;
        private CascadingStyleStore m_basedOn;
        /// <summary>
        /// Store that lookups jump to when the Parent step is not allowed. The nearest one on this
        /// store or up the Parent chain is used (see inheriting).
        /// </summary>
        internal CascadingStyleStore linkedStore;
        /// <summary>
        /// When set, HasDefaultStyleForAllFromParent returns false, so this store never takes the
        /// Parent step and falls back to a linked store instead.
        /// </summary>
        internal bool noTypeFallback;
        /// <summary>
        /// When set, lookup stops after this store's own slot: no BasedOn chain, no Parent and no
        /// linked store. GetLocalIntValue sets it only for the duration of one read.
        /// </summary>
        internal bool localOnly;
        /// <summary>
        /// Frame type this store serves. It is compared with a style's registered frame type to
        /// decide whether a lookup climbs to Parent, and GetFlag matches it by type name.
        /// </summary>
        internal Type targetType;
        private string m_styleName;
        /// <summary>
        /// Null unless StartTimers has run; StopTimers reports on it and clears it.
        /// </summary>
        internal static Timers<Styles> timers = null;

        /// <summary>
        /// Registers a CommandInfo for each style. The value type drives TryParseValue,
        /// GetValueString and the debug dump. A second type, where given, is the frame type that
        /// owns the style: a lookup in a store whose targetType differs climbs to Parent, and the
        /// climb stops at a store whose targetType matches. Registering a style again overwrites
        /// its earlier entry.
        /// </summary>
        static CascadingStyleStore() {
            s_addStyleInfo(typeof(List<Frame>), Styles.FieldNesting);
            s_addStyleInfo(typeof(int), Styles.FieldVisible);
            s_addStyleInfo(typeof(TextRunFrame), Styles.PilcrowFrame);
            // Styles that name DocumentFrame fall back through Parent from stores of any other
            // frame type until the DocumentFrame store is reached.
            s_addStyleInfo(typeof(LineSpacingRule), typeof(DocumentFrame), Styles.LineSpacingRule);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.LineSpacing);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.SpaceBefore);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.SpaceAfter);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.FontSize);
            s_addStyleInfo(typeof(string), typeof(DocumentFrame), Styles.FontFamilyAscii);
            s_addStyleInfo(typeof(string), typeof(DocumentFrame), Styles.FontFamilyHighAnsi);
            s_addStyleInfo(typeof(List<string>), typeof(DocumentFrame), Styles.AltFontFamiliesAscii);
            s_addStyleInfo(typeof(List<string>), typeof(DocumentFrame), Styles.AltFontFamiliesHighAnsi);
            s_addStyleInfo(typeof(Color), typeof(DocumentFrame), Styles.FontColor);
            s_addStyleInfo(typeof(Color), typeof(DocumentFrame), Styles.FontUnderlineColor);
            s_addStyleInfo(typeof(FontUnderlineStyle), typeof(DocumentFrame), Styles.FontUnderlineStyle);
            s_addStyleInfo(typeof(WordGlue4.Rendering.FontStyle), typeof(DocumentFrame), Styles.FontStyle);
            s_addStyleInfo(typeof(string), typeof(DocumentFrame), Styles.FontFamilyComplexScript);
            s_addStyleInfo(typeof(string), typeof(DocumentFrame), Styles.FontFamilyEastAsia);
            s_addStyleInfo(typeof(List<string>), typeof(DocumentFrame), Styles.AltFontFamiliesComplexScript);
            s_addStyleInfo(typeof(List<string>), typeof(DocumentFrame), Styles.AltFontFamiliesEastAsia);
            // Styles registered without a frame type never take the Parent step; when unset here
            // they are looked up in the linked store instead.
            s_addStyleInfo(typeof(string), Styles.Language);
            s_addStyleInfo(typeof(TextVerticalPosition), typeof(DocumentFrame), Styles.TextVerticalPosition);
            s_addStyleInfo(typeof(TextCapitalization), typeof(DocumentFrame), Styles.TextCapitalization);
            s_addStyleInfo(typeof(TextDirection), Styles.TextDirection);
            s_addStyleInfo(typeof(ParagraphJustification), typeof(DocumentFrame), Styles.ParagraphJustification);
            s_addStyleInfo(typeof(int), typeof(DocumentFrame), Styles.AutospacingBefore);
            s_addStyleInfo(typeof(int), typeof(DocumentFrame), Styles.AutospacingAfter);
            s_addStyleInfo(typeof(Size), typeof(DocumentFrame), Styles.PageSize);
            s_addStyleInfo(typeof(Inset), typeof(DocumentFrame), Styles.PageMargin);
            s_addStyleInfo(typeof(int), Styles.ColumnCount);
            s_addStyleInfo(typeof(double), Styles.ColumnSpace);
            s_addStyleInfo(typeof(List<SpacingInfo>), Styles.ColumnInfos);
            s_addStyleInfo(typeof(double), Styles.TextOffsetFromBaseline);
            s_addStyleInfo(typeof(Color), Styles.BackgroundColor);
            s_addStyleInfo(typeof(Color), typeof(DocumentFrame), Styles.PageBackgroundColor);
            s_addStyleInfo(typeof(Color), Styles.HighlightColor);
            s_addStyleInfo(typeof(ParagraphPagination), Styles.ParagraphPagination);
            s_addStyleInfo(typeof(TabList), typeof(DocumentFrame), Styles.Tabs);
            s_addStyleInfo(typeof(TabList), typeof(DocumentFrame), Styles.BarTabs);
            s_addStyleInfo(typeof(double), Styles.DefaultTabWidth);
            s_addStyleInfo(typeof(double), Styles.HeaderSpacing);
            s_addStyleInfo(typeof(double), Styles.FooterSpacing);
            s_addStyleInfo(typeof(double), Styles.TableIndentationLeft);
            s_addStyleInfo(typeof(double), Styles.ParagraphIndentationLeft);
            s_addStyleInfo(typeof(double), Styles.ParagraphIndentationRight);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.ParagraphIndentationFirstLine);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.ParagraphIndentationHanging);
            s_addStyleInfo(typeof(double), Styles.ParagraphIndentationStart);
            s_addStyleInfo(typeof(double), Styles.ParagraphIndentationEnd);
            s_addStyleInfo(typeof(ParagraphAttrs), Styles.ParagraphAttrs);
            s_addStyleInfo(typeof(TextRunAttrs), Styles.TextRunAttrs);
            s_addStyleInfo(typeof(HorizontalAlignment), Styles.HorizontalAlignment);
            s_addStyleInfo(typeof(Border), Styles.ParagraphBorderTop);
            s_addStyleInfo(typeof(Border), Styles.ParagraphBorderBottom);
            s_addStyleInfo(typeof(Border), Styles.ParagraphBorderLeft);
            s_addStyleInfo(typeof(Border), Styles.ParagraphBorderRight);
            s_addStyleInfo(typeof(Border), Styles.PageBorderTop);
            s_addStyleInfo(typeof(Border), Styles.PageBorderBottom);
            s_addStyleInfo(typeof(Border), Styles.PageBorderLeft);
            s_addStyleInfo(typeof(Border), Styles.PageBorderRight);
            s_addStyleInfo(typeof(Border), Styles.TableBorderTop);
            s_addStyleInfo(typeof(Border), Styles.TableBorderBottom);
            s_addStyleInfo(typeof(Border), Styles.TableBorderLeft);
            s_addStyleInfo(typeof(Border), Styles.TableBorderRight);
            s_addStyleInfo(typeof(Border), Styles.TableBorderInsideH);
            s_addStyleInfo(typeof(Border), Styles.TableBorderInsideV);
            s_addStyleInfo(typeof(Border), Styles.TableCellBorderTop);
            s_addStyleInfo(typeof(Border), Styles.TableCellBorderBottom);
            s_addStyleInfo(typeof(Border), Styles.TableCellBorderLeft);
            s_addStyleInfo(typeof(Border), Styles.TableCellBorderRight);
            // TableFrame styles climb from stores of other frame types to the nearest TableFrame
            // store and stop there.
            s_addStyleInfo(typeof(VerticalAlignment), typeof(TableFrame), Styles.TableCellVerticalAlignment);
            s_addStyleInfo(typeof(double), typeof(TableFrame), Styles.TableCellWidth);
            s_addStyleInfo(typeof(double), Styles.TableCellWidthPercent);
            s_addStyleInfo(typeof(double), typeof(TableFrame), Styles.TableCellPaddingTop);
            s_addStyleInfo(typeof(double), typeof(TableFrame), Styles.TableCellPaddingBottom);
            s_addStyleInfo(typeof(double), typeof(TableFrame), Styles.TableCellPaddingLeft);
            s_addStyleInfo(typeof(double), typeof(TableFrame), Styles.TableCellPaddingRight);
            s_addStyleInfo(typeof(Color), typeof(TableFrame), Styles.TableCellBackgroundColor);
            s_addStyleInfo(typeof(int), Styles.TableCellGridSpan);
            s_addStyleInfo(typeof(List<double>), Styles.TableGridColumns);
            // These slots hold whole stores, for example the style for a table's first row. They
            // are ordinary values here, and lookup does not follow them.
            s_addStyleInfo(typeof(CascadingStyleStore), Styles.TableFirstRowStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), Styles.TableLastRowStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), Styles.TableOddRowStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), Styles.TableEvenRowStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableFirstColStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableLastColStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableOddColStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableEvenColStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableTopLeftCellStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableTopRightCellStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableBottomLeftCellStyleStore);
            s_addStyleInfo(typeof(CascadingStyleStore), typeof(TableFrame), Styles.TableBottomRightCellStyleStore);
            s_addStyleInfo(typeof(int), Styles.TableApplyFirstRowStyle);
            s_addStyleInfo(typeof(int), Styles.TableApplyLastRowStyle);
            s_addStyleInfo(typeof(int), Styles.TableApplyOddEvenRowStyle);
            s_addStyleInfo(typeof(int), typeof(TableFrame), Styles.TableApplyFirstColStyle);
            s_addStyleInfo(typeof(int), typeof(TableFrame), Styles.TableApplyLastColStyle);
            s_addStyleInfo(typeof(int), typeof(TableFrame), Styles.TableApplyOddEvenColStyle);
            s_addStyleInfo(typeof(Flow), Styles.Flow);
            s_addStyleInfo(typeof(double), Styles.FrameX);
            s_addStyleInfo(typeof(double), Styles.FrameY);
            s_addStyleInfo(typeof(double), Styles.FrameWidth);
            s_addStyleInfo(typeof(double), Styles.FrameHeight);
            s_addStyleInfo(typeof(RelativePositionAnchor), Styles.RelativePositionAnchorH);
            s_addStyleInfo(typeof(RelativePositionAnchor), Styles.RelativePositionAnchorV);
            s_addStyleInfo(typeof(double), Styles.RelativePositionOffsetH);
            s_addStyleInfo(typeof(double), Styles.RelativePositionOffsetV);
            s_addStyleInfo(typeof(HorizontalAlignment), Styles.AnchorAlignmentH);
            s_addStyleInfo(typeof(VerticalAlignment), Styles.AnchorAlignmentV);
            s_addStyleInfo(typeof(Wrap), Styles.Wrap);
            s_addStyleInfo(typeof(double), Styles.MarginLeft);
            s_addStyleInfo(typeof(double), Styles.MarginRight);
            s_addStyleInfo(typeof(double), Styles.MarginTop);
            s_addStyleInfo(typeof(double), Styles.MarginBottom);
            s_addStyleInfo(typeof(double), Styles.PaddingLeft);
            s_addStyleInfo(typeof(double), Styles.PaddingRight);
            s_addStyleInfo(typeof(double), Styles.PaddingTop);
            s_addStyleInfo(typeof(double), Styles.PaddingBottom);
            s_addStyleInfo(typeof(Layer), Styles.Layer);
            s_addStyleInfo(typeof(int), Styles.ZOrder);
            s_addStyleInfo(typeof(Border), Styles.TextBoxBorder);
            s_addStyleInfo(typeof(Frame), Styles.HeaderDefault);
            s_addStyleInfo(typeof(Frame), Styles.HeaderFirstPage);
            s_addStyleInfo(typeof(Frame), Styles.HeaderEvenPage);
            s_addStyleInfo(typeof(Frame), Styles.FooterDefault);
            s_addStyleInfo(typeof(Frame), Styles.FooterFirstPage);
            s_addStyleInfo(typeof(Frame), Styles.FooterEvenPage);
            s_addStyleInfo(typeof(HeaderFooterControlFlags), Styles.HeaderFooterFlags);
            s_addStyleInfo(typeof(TableRowReflowControl), Styles.TableRowReflowControl);
            s_addStyleInfo(typeof(double), Styles.TableRowHeight);
            s_addStyleInfo(typeof(TableRowHeightRule), Styles.TableRowHeightRule);
            s_addStyleInfo(typeof(int), Styles.TableRowGridBefore);
            s_addStyleInfo(typeof(int), Styles.TableRowGridAfter);
            s_addStyleInfo(typeof(double), typeof(DocumentFrame), Styles.TableCellSpacing);
            s_addStyleInfo(typeof(int), Styles.OutlineLevel);
            s_addStyleInfo(typeof(int), Styles.NumberingInstanceId);
            s_addStyleInfo(typeof(int), Styles.NumberingLevel);
            s_addStyleInfo(typeof(MergeRole), Styles.TableCellVerticalMerge);
            s_addStyleInfo(typeof(HorizontalAlignment), Styles.TableXSpec);
            s_addStyleInfo(typeof(VerticalAlignment), Styles.TableYSpec);
            s_addStyleInfo(typeof(double), Styles.HorizontalRuleLineWidth);
            s_addStyleInfo(typeof(double), Styles.HorizontalRuleYOffsetPercent);
            s_addStyleInfo(typeof(Frame), typeof(DocumentFrame), Styles.FootnoteSeparator);
            s_addStyleInfo(typeof(Frame), typeof(DocumentFrame), Styles.FootnoteContinuationSeparator);
            s_addStyleInfo(typeof(Frame), typeof(DocumentFrame), Styles.FootnoteContinuationNotice);
            s_addStyleInfo(typeof(int), Styles.SectionStartingPageNumber);
            s_addStyleInfo(typeof(NumberingLevelSuffix), Styles.NumberingLevelSuffix);
            s_addStyleInfo(typeof(ParagraphJustification), Styles.NumberingJustification);
            s_addStyleInfo(typeof(NumberRestartStrategy), typeof(DocumentFrame), Styles.FootnoteRestartStrategy);
            s_addStyleInfo(typeof(NumberFormat), typeof(DocumentFrame), Styles.FootnoteNumberFormat);
            s_addStyleInfo(typeof(BoxAttrs), Styles.BoxAttrs);
            s_addStyleInfo(typeof(DocumentGrid), Styles.DocumentGrid);
            s_addStyleInfo(typeof(double), Styles.LinePitch);
            s_addStyleInfo(typeof(int), Styles.SnapToGrid);
            s_addStyleInfo(typeof(double), Styles.CharacterSpacing);
            s_addStyleInfo(typeof(double), Styles.CharacterScale);
            s_addStyleInfo(typeof(SectionType), Styles.SectionType);
            s_addStyleInfo(typeof(NumberFormat), typeof(SectionFrame), Styles.PageNumberFormat);
            s_addStyleInfo(typeof(VerticalAlignment), Styles.TextBoxAlignmentV);
            s_addStyleInfo(typeof(int), typeof(BoxFrame), Styles.AllowInCell);
            s_addStyleInfo(typeof(int), typeof(DocumentFrame), Styles.CompatibilityMode);
            s_addStyleInfo(typeof(int), typeof(DocumentFrame), Styles.DoNotFlipMirrorIndents);
            s_addStyleInfo(typeof(ParagraphProperties), Styles.Hyperlink);
            s_addStyleInfo(typeof(DocumentProtection), typeof(DocumentFrame), Styles.DocumentProtection);
            s_addStyleInfo(typeof(int), typeof(DocumentFrame), Styles.DoNotShadeFormData);
            s_addStyleInfo(typeof(int), Styles.StructuredDocumentTag);
            s_addStyleInfo(typeof(string), Styles.SignatureID);
        }
        /// <summary>
        /// Creates a store with no Parent and no targetType. It still gets an ID and is registered
        /// in All when tracking is on.
        /// </summary>
        public CascadingStyleStore() : this(null, null, true) { }
        /// <summary>
        /// targetType comes from the frame's runtime type, so the fallback test in
        /// HasDefaultStyleForAllFromParent uses the concrete frame class.
        /// </summary>
        internal CascadingStyleStore(Frame frame) : this(null, frame.GetType(), true) { this.Frame = frame; }
        /// <summary>
        /// The given store becomes Parent, not BasedOn, because the full constructor assigns its
        /// first argument to Parent.
        /// </summary>
        internal CascadingStyleStore(CascadingStyleStore basedOn) : this(basedOn, null, true) { }
        /// <summary>
        /// Every constructor ends here, so the -1 initializer on ID is always replaced. With useID
        /// false the ID is int.MinValue and the store is not registered in All.
        /// </summary>
        internal CascadingStyleStore(CascadingStyleStore basedOn, Type frameType, bool useID) {
            ID = useID ? Interlocked.Increment(ref s_NextID) - 1 : int.MinValue;
            Parent = basedOn;
            targetType = frameType;
            if (useID) {
                WeakArray<CascadingStyleStore> all = All;
                // All is read once into a local, so the null check and the write use the same
                // array even if TrackAll replaces it in between.
                if (all != null) all[ID] = this;
            }
        }
        /// <summary>
        /// IDs are never reused while the counter runs. After TrackAll the counter restarts at 0,
        /// so a store made before the reset and one made after it can hold the same ID.
        /// </summary>
        public readonly long ID = -1;
        #endregion

        #region Private/internal class fields and methods
        /// <summary>
        /// Pads the table with null entries until the style's number is a valid index, then sets
        /// that entry. Styles therefore need not be registered in numeric order.
        /// </summary>
        private static void s_addStyleInfo(Type styleValueType, Styles style) {
            while ((int)style >= s_commandInfo.Count) s_commandInfo.Add(null);
            s_commandInfo[(int)style] = new CommandInfo(styleValueType);
        }
        /// <summary>
        /// Works like the overload above and also records the owning frame type used by
        /// HasDefaultStyleForAllFromParent.
        /// </summary>
        private static void s_addStyleInfo(Type styleValueType, Type frameType, Styles style) {
            while ((int)style >= s_commandInfo.Count) s_commandInfo.Add(null);
            s_commandInfo[(int)style] = new CommandInfo(styleValueType, frameType);
        }
        public static WeakArray<CascadingStyleStore> All { get { return s_all; } set { s_all = value; } }
        /// <summary>
        /// Enabling replaces any earlier tracking array with an empty one. Both enabling and
        /// disabling restart IDs at 0.
        /// </summary>
        public static void TrackAll(bool enabled) {
            All = enabled ? new WeakArray<CascadingStyleStore>() : null;
            s_NextID = 0;
        }
        #endregion //class fields and methods

        #region Public properties
        public WordGlue4.Layout.Frame Frame {
            get { return m_frame; }
            set { m_frame = value; }
        }
        /// <summary>
        /// The setter has no cycle check, unlike BasedOn. lookup, GetFlag and DebugDisplay walk
        /// Parent until they reach null.
        /// </summary>
        public CascadingStyleStore Parent {
            get { return m_parent; }
            set { m_parent = value; }
        }
        public CascadingStyleStore BasedOn {
            get { return m_basedOn; }
            // Before setting the new base, this walks the proposed chain. It finds cycles in the
            // new chain itself, and also checks whether that chain comes back to this store.
            set {
                // make sure that the based-on chain doesn't cycle back on itself
                HashSet<CascadingStyleStore> visited = new HashSet<CascadingStyleStore>();
                visited.Add(this);
                for (CascadingStyleStore scan = value; scan != null; scan = scan.BasedOn) {
                    if (visited.Contains(scan)) {
                        // A rejected assignment only logs, and the previous base stays. Example:
                        // with B.BasedOn == A, setting A.BasedOn = B visits B and then reaches A,
                        // which is already in visited.
                        Logger.Warn("Circular");
                        return; // avoid the cycle
                    } else visited.Add(scan);
                }
                // A null value skips the loop and clears the base.
                m_basedOn = value;
            }
        }
        /// <summary>
        /// Returns a new map object over this store on every read. EqualsStyle compares two such
        /// maps by their string keys and values.
        /// </summary>
        public IDictionary<string, string> Entries { get { return new CascadingStyleMap(this); } }
        #endregion //Public properties
        
        #region Public methods
        /// <summary>
        /// The copy shares the value array, so no slots are copied. When there is an array, both
        /// this store and the clone are marked shared. The ID is new, because the clone goes
        /// through the public constructor.
        /// </summary>
        public CascadingStyleStore Clone() {
            // The clone is marked shared even when m_store is null. prepareStyleStore copies only
            // an existing array, so the clone's first write just allocates one. Frame, Parent and
            // the base are copied by reference, so both stores point at the same frame and chains.
            if (m_store != null) m_sharedStore = true;
            return new CascadingStyleStore() {
                m_basedOn = m_basedOn,
                m_sharedStore = true,
                m_store = m_store,
                Parent = this.Parent,
                targetType = this.targetType,
                StyleName = this.StyleName,
                linkedStore = this.linkedStore,
                Frame = this.Frame,
                noTypeFallback = this.noTypeFallback,
                localOnly = this.localOnly
            };
        }
        /// <summary>
        /// Two stores match when their base, Parent and linkedStore are the same objects, their
        /// targetType and StyleName are equal, and their entry maps hold the same keys with equal
        /// strings. Frame, localOnly and noTypeFallback are not compared.
        /// </summary>
        internal bool EqualsStyle(CascadingStyleStore other) {
            if (other == null) return false;
            if (m_basedOn != other.m_basedOn) return false;
            if (Parent != other.Parent) return false;
            if (targetType != other.targetType) return false;
            if (this.StyleName != other.StyleName) return false;
            if (linkedStore != other.linkedStore) return false;

            IDictionary<string, string> da = this.Entries;
            IDictionary<string, string> db = other.Entries;
            // Equal counts, plus every key of one map found with the same value in the other, mean
            // the two maps hold the same pairs.
            if (da.Count != db.Count) return false;

            foreach (KeyValuePair<string, string> ea in da) {
                string b = null;
                if (!db.TryGetValue(ea.Key, out b) || b != ea.Value) {
                    return false;
                }
            }
            return true;
        }
        #endregion //Public methods

        #region Internal/private methods
        /// <summary>
        /// Produces text such as "(TableFrame) : A : (no name)": the target type name, then this
        /// store and each BasedOn store in order. DebugDisplay prints one such line per level.
        /// </summary>
        internal string DescribeChain() {
            List<string> names = new List<string>();
            if (targetType != null) names.Add("(" + targetType.Name + ")");
            for (CascadingStyleStore current = this; current != null; current = current.BasedOn) {
                names.Add(string.IsNullOrEmpty(current.StyleName) ? "(no name)" : current.StyleName);
            }
            return string.Join(" : ", names.ToArray());
        }

        /// <summary>
        /// Checks only this store's own slot. Values from BasedOn, Parent or a linked store do not
        /// count.
        /// </summary>
        internal bool HasOwnValue(Styles Styles) {
            if (m_store == null) {
                return false;
            }
            if (m_store[(int)Styles] != null) {
                return true;
            }
            return false;
        }

        public string StyleName {
            get { return m_styleName; }
            set { m_styleName = value; }
        }

        /// <summary>
        /// Returns the first non-null name down the BasedOn chain. An empty name stops the search
        /// and is returned as it is.
        /// </summary>
        internal string ResolveStyleName() {
            if (StyleName != null) return StyleName;
            if (BasedOn == null) return null;
            return BasedOn.ResolveStyleName();
        }

        /// <summary>
        /// Starts with an empty stack, which DebugDisplay fills with this store and its Parent
        /// chain.
        /// </summary>
        internal string DumpTree() {
            Stack<CascadingStyleStore> stack = new Stack<CascadingStyleStore>();
            return DebugDisplay(stack);
        }
        /// <summary>
        /// Lists print as "[a, b]" using each element's ToString.
        /// </summary>
        private static string FormatDebugValue(object obj) {
            if (obj == null) return string.Empty;
            if (obj is IList) {
                List<string> elements = new List<string>();
                foreach (object x in (IList)obj) elements.Add(x.ToString());
                return string.Format("[" + string.Join(", ", elements.ToArray()) + "]");
            }
            return obj.ToString();
        }
        /// <summary>
        /// Enum-typed styles hold ints, so the number is turned back into a member name through the
        /// style's registered type. Plain int styles and unregistered styles print the number. A
        /// number that names no enum member also prints as the number.
        /// </summary>
        private static string FormatDebugValue(Styles style, int value) {
            CommandInfo info = GetDefinition(style);
            if ((info == null) || (info.ValueType == typeof(int))) return value.ToString();
            return Enum.Parse(info.ValueType, value.ToString()).ToString();
        }
        /// <summary>
        /// Formats only this store's own value, never an inherited one, and returns null when the
        /// style is unregistered or not set here. Flag enums print as "Name:on;Other:off" from the
        /// FlagValue entries. Plain enums print the member name. Lists print in brackets, with
        /// Frames shown by their ID.
        /// </summary>
        internal string GetValueString(Styles style) {
            CommandInfo info = GetDefinition(style);
            if (info == null) return null;
            object value = (m_store != null) ? m_store[(int)style] : null;
            if (value == null) return null;
            Type valueType = info.ValueType;
            if (valueType.IsEnum) {
                if (valueType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0) {
                    if (value == null) return null;
                    FlagValue fv = (FlagValue)value;
                    StringBuilder tmp = new StringBuilder();
                    foreach (KeyValuePair<int, bool> pair in fv.GetFlags()) {
                        // Each FlagValue entry pairs an enum number with an on or off state, and
                        // the number is printed as its member name.
                        string name = Enum.Parse(valueType, pair.Key.ToString()).ToString();
                        if (tmp.Length > 0) {
                            tmp.Append(';');
                        }
                        tmp.Append(name + ':' + (pair.Value ? "on" : "off"));
                    }
                    return tmp.ToString();
                } else {
                    int i = (int)value;
                    return Enum.Parse(valueType, i.ToString()).ToString();
                }
            } else if (valueType == typeof(int)) {
                return ((int)value).ToString();
            } else if (valueType == typeof(double)) {
                return ((double)value).ToString();
            } else if (value is IList) {
                StringBuilder tmp = new StringBuilder();
                tmp.Append('[');
                bool first = true;
                foreach (object x in (IList)value) {
                    if (!first) tmp.Append(", ");
                    // Frames in a list print as their ID rather than their full text.
                    if (x is Frame) {
                        tmp.Append(((Frame)x).ID.ToString());
                    } else {
                        tmp.Append(x.ToString());
                    }
                    first = false;
                }
                tmp.Append(']');
                return tmp.ToString();
            } else if ((value is string) || (valueType == typeof(string))) {
                if (value == null) return string.Empty;
                return (string)value;
            } else {
                if (value == null) return string.Empty;
                return value.ToString();
            }
        }
        /// <summary>
        /// Parses text into this store's own slot using the style's registered value type. It
        /// returns false when the text does not fit that type or when the type is not handled here.
        /// A successful parse replaces any own value through StoreValue or set_flag, so a shared
        /// array is copied first.
        /// </summary>
        internal bool TryParseValue(Styles style, string value) {
            if (value == null) return false;
            CommandInfo info = GetDefinition(style);
            Type type = info.ValueType;
            if (type.IsEnum) {
                // Flag text has the form "Name:state;Name:state". Names match enum members
                // regardless of case. A state starting with t or T, or exactly "1", sets the bit,
                // and any other state clears it. Pieces that do not split into exactly two parts
                // are skipped. Bits start at 0, so clearing affects only bits set earlier in the
                // same text. Example: with A = 1 and B = 2, "A:true;B:1" gives 3 and "A:1;A:0"
                // gives 0.
                if (type.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0) {
                    int flags = 0;
                    string[] sv = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string srs in sv) {
                        string[] splits = srs.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (splits.Length == 2) {
                            int v = (int)Enum.Parse(type, splits[0], true);
                            if (splits[1].ToLowerInvariant().StartsWith("t") || (splits[1] == "1")) {
                                flags = flags | v;
                            } else {
                                flags = flags & ~v;
                            }
                        }
                    }
                    // The combined bits go to set_flag together with the enum type. set_flag
                    // updates the slot's FlagValue and creates one if the slot is empty.
                    this.set_flag(style, type, flags);
                    return true;
                } else {
                    // Accepts a member name in any case, or a number. The result is stored as an
                    // int, the same form SetValue<T> uses for enums. Text that cannot be parsed
                    // makes Enum.Parse throw instead of returning false.
                    object obj = Enum.Parse(type, value, true);
                    this.StoreValue(style, (object)(int)obj);
                    return true;
                }
            } else if (type == typeof(double)) {
                double d = 0;
                // Parsing uses the current culture. Text that fails leaves the slot untouched, and
                // the method reaches the final return false.
                if (double.TryParse(value, out d)) {
                    this.StoreValue(style, (object)d);
                    return true;
                }
            } else if (type == typeof(int)) {
                int i = 0;
                if (int.TryParse(value, out i)) {
                    this.StoreValue(style, (object)i);
                    return true;
                }
            } else if (type == typeof(string)) {
                this.StoreValue(style, value);
                return true;
            } else if (type == typeof(Color)) {
                Color c = Color.Empty;
                // ColorTable.TryParseColor interprets the color text. On failure nothing is
                // stored.
                if (ColorTable.TryParseColor(value, out c)) {
                    this.StoreValue(style, (object)c);
                    return true;
                }
                return false;
            } else if (type == typeof(Size)) {
                string ts = value.ToLowerInvariant().Trim();
                int i = 0;
                StyleParser.EatWhitespace(ts, ref i);
                // A size reads as two lengths. The optional "width" and "height" keywords are
                // skipped, and the order is width then height.
                bool width = StyleParser.MatchToken(ts, "width", ref i);
                // Skips spaces and separators such as ':' or ',' but stops at '-', so a negative
                // length still reaches MatchAbsoluteLength.
                StyleParser.EatWhile(ts, ref i, delegate(char c) { return (char.IsWhiteSpace(c) || char.IsPunctuation(c)) && (c != '-'); });
                double? firstSize = StyleParser.MatchAbsoluteLength(ts, ref i);
                bool height = StyleParser.MatchToken(ts, "height", ref i);
                StyleParser.EatWhile(ts, ref i, delegate(char c) { return (char.IsWhiteSpace(c) || char.IsPunctuation(c)) && (c != '-'); });
                double? secondSize = StyleParser.MatchAbsoluteLength(ts, ref i);
                // Both lengths are required; text with only one length stores nothing.
                if (!firstSize.HasValue || !secondSize.HasValue) return false;
                double pageWidth = firstSize.Value;
                double pageHeight = secondSize.Value;
                this.StoreValue(style, (object)new Size(pageWidth, pageHeight));
                return true;
            } else if (type == typeof(Border)) {
                // Border.Parse does the parsing, and this branch returns true whenever it returns.
                this.StoreValue(style, Border.Parse(value));
                return true;
            } else if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>))) {
                Type t = type.GetGenericArguments()[0];
                // Outer brackets are trimmed, and items are split on commas with empty items
                // dropped, so "[a, b]" gives "a" and "b" and "[]" gives an empty list. Double
                // items use double.Parse, so a bad number throws. Lists of any other element type
                // return false.
                value = value.Trim(new char[] { '[', ']' });
                string[] vsub = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (t == typeof(string)) {
                    List<string> list = new List<string>();
                    foreach (string s in vsub) list.Add(s.Trim());
                    this.StoreValue(style, list);
                    return true;
                } else if (t == typeof(double)) {
                    List<double> list = new List<double>();
                    foreach (string s in vsub) list.Add(double.Parse(s));
                    this.StoreValue(style, list);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Pushes this store and every Parent above it, then prints from the top of the stack. The
        /// outermost store therefore comes first at depth 0, and this store comes last with the
        /// deepest indent. For each level it prints the chain line, then a "[s...]" header and the
        /// set values for every store on that level's BasedOn chain.
        /// </summary>
        private string DebugDisplay(Stack<CascadingStyleStore> stack) {
            stack.Push(this);
            if (this.Parent != null) {
                return this.Parent.DebugDisplay(stack);
            }
            StringBuilder b = new StringBuilder();
            int depth = 0;
            foreach (CascadingStyleStore current in stack) {
                string indent_0 = new StringBuilder().Append(' ', depth * 2).ToString();
                string indent_2 = new StringBuilder().Append(' ', (depth + 1) * 2).ToString();
                b.Append(indent_0).Append(current.DescribeChain()).AppendLine();
                for (CascadingStyleStore baseScan = current; baseScan != null; baseScan = baseScan.BasedOn) {
                    b.Append(indent_2);
                    b.Append("[s");
                    b.Append(string.IsNullOrEmpty(baseScan.StyleName) ? "" : baseScan.StyleName);
                    b.Append("]");
                    b.AppendLine();
                    // Each Styles value except None and Max is read straight from the store's own
                    // array, so only locally set values appear. Ints of enum-typed styles print by
                    // name, and FlagValue entries print one line per flag.
                    foreach (Styles scan in Enum.GetValues(typeof(Styles))) {
                        switch (scan) {
                            case Styles.None: break;
                            case Styles.Max: break;
                            default: {
                                    object value = baseScan.m_store != null ? baseScan.m_store[(int)scan] : null;
                                    if (value is double) {
                                        b.Append(indent_2).AppendLine(string.Format("{0}={1}", scan, (double)value));
                                    } else if (value is int) {
                                        b.Append(indent_2).AppendLine(string.Format("{0}={1}", scan, FormatDebugValue(scan, (int)value)));
                                    } else if (value is FlagValue) {
                                        // Without a registration the flag enum type is unknown, so
                                        // only a placeholder is printed.
                                        if (GetDefinition(scan) == null) {
                                            b.Append(indent_2).AppendLine(string.Format("{0}=(flags)", scan));
                                        } else {
                                            FlagValue fv = (FlagValue)value;
                                            foreach (KeyValuePair<int, bool> pair in fv.GetFlags()) {
                                                int v = pair.Key;
                                                string name = Enum.Parse(GetDefinition(scan).ValueType, v.ToString()).ToString();
                                                bool flag = pair.Value;
                                                b.Append(indent_2).AppendLine(string.Format("{0}={1}", name, flag));
                                            }
                                        }
                                    } else if (value != null) {
                                        b.Append(indent_2).AppendLine(string.Format("{0}={1}", scan, FormatDebugValue(value)));
                                    }
                                    break;
                                }
                        }
                    }
                }
                depth++;
            }
            return b.ToString();
        }
        #endregion //Internal/private methods

        #region Combining
        /// <summary>
        /// Makes this store use other's links and value array. BasedOn goes through the checked
        /// setter, so a base that would form a cycle is not taken. The array is shared, not copied,
        /// and both stores are marked so that the next write on either one copies it first.
        /// StyleName, targetType and Frame are not copied.
        /// </summary>
        internal void CopyFrom(CascadingStyleStore other) {
            if (other == null) throw new ArgumentNullException();
            this.Parent = other.Parent;
            this.linkedStore = other.linkedStore;
            this.BasedOn = other.BasedOn;
            // When other has no array, this store's own values are dropped as well.
            if (other.m_store == null) {
                m_store = null;
                m_sharedStore = false;
                return;
            }
            this.m_store = other.m_store;
            m_sharedStore = true;
            other.m_sharedStore = true;
        }
        /// <summary>
        /// Merges with overwrite on and with nothing excluded.
        /// </summary>
        internal void MergeFrom(CascadingStyleStore other) {
            MergeFrom(other, true, null);
        }
        /// <summary>
        /// Copies other's set values into this store. With overwrite false, a value already set
        /// here wins, and styles in exclude are never taken. When this store has no array yet, it
        /// adopts other's array as shared and then clears the excluded styles; the first real clear
        /// copies the array, so other is untouched. Example: this holds FontSize 10 and other holds
        /// FontSize 12 and FontColor; with overwrite false the result is FontSize 10 plus other's
        /// FontColor.
        /// </summary>
        internal void MergeFrom(CascadingStyleStore other, bool overwrite, HashSet<Styles> exclude) {
            if (other == null) throw new ArgumentNullException();
            if (other.m_store != null) {
                if (!(this.m_store != null)) {
                    this.m_store = other.m_store;
                    m_sharedStore = true;
                    other.m_sharedStore = true;
                    if (exclude != null) {
                        foreach (Styles key in exclude) {
                            this.ClearValue(key);
                        }
                    }
                    return;
                } else {
                    prepareStyleStore();
                    // Walks other's slots by index, and the index also serves as the Styles number
                    // for the exclude test. Only non-null slots are copied, so an empty slot in
                    // other never clears a value here.
                    for (int i = 0; i < other.m_store.GetLength(); i++) {
                        if (exclude == null || (!exclude.Contains((Styles)i))) {
                            if (other.m_store[i] != null) {
                                if (overwrite) {
                                    this.m_store[i] = other.m_store[i];
                                } else if (this.m_store[i] == null) {
                                    this.m_store[i] = other.m_store[i];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without touching the array when there is nothing to clear, so a shared
        /// array is not copied for a no-op. Otherwise it empties the slot after copy-on-write, and
        /// later lookups then reach inherited values again.
        /// </summary>
        internal bool ClearValue(Styles Styles) {
            if ((m_store == null) || (m_store[(int)Styles] == null)) {
                return false;
            } else {
                prepareStyleStore();
                m_store[(int)Styles] = null;
                return true;
            }
        }

        /// <summary>
        /// Moves only other's own value for the style: the value is cleared in other and stored
        /// here. The result says whether anything moved. Values that other inherits are not moved.
        /// </summary>
        internal bool MoveValue(Styles Styles, CascadingStyleStore other) {
            if (other.m_store != null) {
                object value = other.m_store[(int)Styles];
                if (value != null) {
                    other.ClearValue(Styles);
                    this.StoreValue(Styles, value);
                    return true;
                }
            }
            return false;
        }
        #endregion //Combining
        
        #region Setting
        /// <summary>
        /// Storing null into a store with no array does nothing, so clearing never allocates.
        /// Storing null into an existing slot empties it like ClearValue, but it still copies a
        /// shared array first.
        /// </summary>
        internal void StoreValue(Styles Styles, object newValue) {
            if (m_store == null && newValue == null) return;
            prepareStyleStore();
            m_store[(int)Styles] = newValue;
        }
        internal void SetValue(Styles Styles, double dv) {
            StoreValue(Styles, (object)dv);
        }
        internal void SetValue(Styles Styles, int iv) {
            StoreValue(Styles, (object)iv);
        }
        /// <summary>
        /// Booleans are kept as the ints 1 and 0. GetBoolValue and GetNullableBoolValue treat any
        /// nonzero int as true.
        /// </summary>
        internal void SetValue(Styles Styles, bool bv) {
            SetValue(Styles, bv ? 1 : 0);
        }
        internal void SetValue(Styles Styles, short sv) {
            SetValue(Styles, (int)sv);
        }
        /// <summary>
        /// Here and in the next two overloads, a null argument leaves any existing value in place
        /// rather than clearing it.
        /// </summary>
        internal void SetValue(Styles Styles, double? dv) {
            if (dv != null) {
                SetValue(Styles, ((double)dv));
            }
        }
        internal void SetValue(Styles Styles, int? iv) {
            if (iv != null) {
                SetValue(Styles, ((int)iv));
            }
        }
        internal void SetValue<T>(Styles Styles, T? ev) where T : struct, IConvertible {
            if (ev != null) {
                SetValue<T>(Styles, ev.Value);
            }
        }
        /// <summary>
        /// Enums are stored as boxed Int32 through Convert.ToInt32, so enum reads use the int
        /// lookup and tryGet converts back. Other types are boxed as they are, and readers cast to
        /// their own type, so reading with a different value type fails the cast.
        /// </summary>
        internal void SetValue<T>(Styles Styles, T ev) {
            if (typeof(T).IsEnum) {
                StoreValue(Styles, (object)Convert.ToInt32(ev));
            } else {
                StoreValue(Styles, (object)ev);
            }
        }
        /// <summary>
        /// Convert.ToInt32 of an int returns it unchanged, so this stores the same boxed int as
        /// SetValue(Styles, int).
        /// </summary>
        internal void SetIntValue(Styles Styles, int iv) {
            StoreValue(Styles, (object)Convert.ToInt32(iv));
        }
        #endregion //Setting

        #region Getting
        /// <summary>
        /// Yields every value set for the style, nearest first: this store and its BasedOn chain,
        /// then the same for each Parent while HasDefaultStyleForAllFromParent allows the climb.
        /// Unlike lookup, it never goes to a linked store and it ignores localOnly. Because this is
        /// an iterator, the enum check and each cast run only once the caller starts enumerating.
        /// </summary>
        internal IEnumerable<T> EnumerateValues<T>(Styles Styles)
        {
            CascadingStyleStore pointer = this;
            if (typeof(T).IsEnum) throw new NotSupportedException();
            while (pointer != null) {
                CascadingStyleStore scan = pointer;
                while (scan != null) {
                    object o = (scan.m_store != null) ? scan.m_store[(int)Styles] : null;
                    if (o != null) yield return (T)o;
                    scan = scan.m_basedOn;
                }
                // The test runs on the store being left. The climb therefore stops at the first
                // store whose targetType matches the style's frame type, or whose noTypeFallback
                // is set.
                if (!pointer.HasDefaultStyleForAllFromParent(Styles)) break;
                pointer = pointer.Parent;
            }
        }
        /// <summary>
        /// Reference types come back as null when nothing is found; value types and enums throw
        /// KeyNotFoundException instead.
        /// </summary>
        internal T GetValue<T>(Styles Styles) {
            if (typeof(T).IsEnum) {
                T tmp = default(T);
                if (tryGet(Styles, ref tmp)) return tmp;
            } else {
                object o = null;
                getValue(Styles, ref o);
                if (o != null || !typeof(T).IsValueType) {
                    return (T)o;
                }
            }
            throw new KeyNotFoundException();
        }
        /// <summary>
        /// On a miss the caller's default comes back unchanged, because tryGet writes only on
        /// success.
        /// </summary>
        internal T GetValue<T>(Styles Styles, T defaultValue) {
            if (typeof(T).IsEnum) {
                tryGet(Styles, ref defaultValue);
            } else {
                object o = null;
                getValue(Styles, ref o);
                if (o != null) defaultValue = (T)o;
            }
            return defaultValue;
        }
        /// <summary>
        /// Also reports where the value came from. overwritable is true when another store,
        /// including one on this store's BasedOn chain, holds the value, and false when this store
        /// holds it or nothing is found.
        /// </summary>
        internal T GetValue<T>(Styles Styles, out bool overwritable) where T : class {
            object o = null;
            CascadingStyleStore holder;
            getValue(Styles, ref o, out holder);
            overwritable = !object.ReferenceEquals(holder, this);
            if (o != null) return (T)o;
            if (typeof(T).IsValueType) throw new KeyNotFoundException();
            overwritable = false;
            return default(T);
        }
        /// <summary>
        /// Resolves one flag through this store's BasedOn chain and then along the same fallback
        /// path as lookup. It returns false when no store has an entry for the flag.
        /// </summary>
        internal bool IsFlagSet<T>(Styles Styles, T index) where T : Enum {
            return EnumInherit<T>(Styles, index);
        }
        /// <summary>
        /// This store's own entry wins. Otherwise each store up the Parent chain, this one
        /// included, gets a score from the first explicit entry on its BasedOn chain, or false if
        /// there is none. Only the first DocumentFrame store, the first SpanFrame or AnchorFrame
        /// store, and the first DivFrame, TableFrame or ParagraphFrame store count. The result is
        /// the XOR of those three, so two "on" scores cancel. Example: paragraph on, span on and
        /// document unset give true ^ true ^ false = false.
        /// </summary>
        internal bool GetFlag<T>(Styles Styles, T index) where T : Enum {
            if ((m_store != null) && (m_store[(int)Styles] != null)) {
                FlagValue fv = (FlagValue)m_store[(int)Styles];
                bool? response = fv.IndexOf(index);
                if (response != null) return ((bool)response);
            }

            int test = 0;
            const int HTML_SET = 1;
            const int CSS_SET = 2;
            const int CSS_INHERIT = 4;

            bool htmlScore = false;
            bool cssScore = false;
            bool cssInherit = false;

            for (CascadingStyleStore potentialParent = this; potentialParent != null; potentialParent = potentialParent.Parent) {
                bool score = false;
                for (CascadingStyleStore scan = potentialParent; scan != null; scan = scan.BasedOn) {
                    if ((scan.m_store != null) && (scan.m_store[(int)Styles] != null)) {
                        FlagValue fv = (FlagValue)scan.m_store[(int)Styles];
                        bool? response = fv.IndexOf(index);
                        if (response != null) {
                            score = ((bool)response);
                            break;
                        }
                    }
                }
                // Types are matched by Name only. A store with any other targetType, or none,
                // affects nothing, and a later store of a kind already scored is ignored.
                if (potentialParent.targetType != null) {
                    switch (potentialParent.targetType.Name) {
                        case "DocumentFrame":
                            if ((test & HTML_SET) == 0) {
                                test = test | HTML_SET;
                                htmlScore = score;
                            } else break;
                            break;
                        case "SpanFrame":
                        case "AnchorFrame":
                            if ((test & CSS_SET) == 0) {
                                test = test | CSS_SET;
                                cssScore = score;
                            } else break;
                            break;
                        case "DivFrame":
                        case "TableFrame":
                        case "ParagraphFrame":
                            if ((test & CSS_INHERIT) == 0) {
                                test = test | (CSS_INHERIT);
                                cssInherit = score;
                            } else break;
                            break;
                    }
                }
                // Stops once all three kinds are scored. Otherwise the walk runs to the top of the
                // chain, and any kind not found stays false.
                if ((test & (HTML_SET | CSS_SET | CSS_INHERIT)) == (HTML_SET | CSS_SET | CSS_INHERIT)) break;
            }
            return htmlScore ^ cssScore ^ cssInherit;
        }
        /// <summary>
        /// Decides whether an unset style is looked for in Parent rather than in a linked store.
        /// That happens only when there is a Parent, noTypeFallback is off, and the style is
        /// registered with a frame type that differs from this store's targetType. Example:
        /// FontSize is registered for DocumentFrame, so a ParagraphFrame store climbs to Parent,
        /// but the DocumentFrame store itself does not.
        /// </summary>
        private bool HasDefaultStyleForAllFromParent(Styles Styles) {
            if (Parent == null) return false;
            if (this.noTypeFallback) return false;
            CommandInfo commandInfo = GetDefinition(Styles);
            if ((commandInfo == null) || commandInfo.FrameType == null) return false;
            return (commandInfo.FrameType != this.targetType);
        }
        internal void SetFlag<T>(Styles Styles, T index) where T : Enum { SetFlag<T>(Styles, index, true); }
        internal void SetFlag<T>(Styles Styles, T index, bool value) where T : Enum {
            setFlagValue<T>(Styles, index, value);
        }
        /// <summary>
        /// Removes this store's own entry for the flag, so later reads reach inherited state again.
        /// When there is no entry, nothing is touched and no copy is made.
        /// </summary>
        internal void ClearFlag<T>(Styles Styles, T index) where T : Enum {
            if ((m_store != null) && (m_store[(int)Styles] != null)) {
                FlagValue fv = (FlagValue)m_store[(int)Styles];
                if (fv.IndexOf(index) == null) return;
                prepareStyleStore();
                fv.RemoveFlag(index);
                m_store[(int)Styles] = fv;
            }
        }
        /// <summary>
        /// TryParseValue calls this with a whole bit pattern and its enum type. It creates a
        /// FlagValue when the slot is empty.
        /// </summary>
        private void set_flag(Styles Styles, Type forType, int val) {
            prepareStyleStore();
            FlagValue fv = m_store[(int)Styles] == null ? new FlagValue() : (FlagValue)m_store[(int)Styles];
            fv.SetFlag(val, forType);
            m_store[(int)Styles] = fv;
        }
        /// <summary>
        /// Changes one flag in this store's own FlagValue and creates the FlagValue when the slot
        /// is empty. Inherited flags are not consulted.
        /// </summary>
        private void setFlagValue<T>(Styles Styles, T index, bool value) where T : Enum {
            prepareStyleStore();
            FlagValue fv = m_store[(int)Styles] == null ? new FlagValue() : (FlagValue)m_store[(int)Styles];
            fv.SetFlag(index, value);
            m_store[(int)Styles] = fv;
        }
        #endregion //Getting

        #region Special
        /// <summary>
        /// Goes through the int lookup, so it answers for int-valued and enum styles. HasRawValue
        /// checks values of any type.
        /// </summary>
        internal bool HasAnyValue(Styles Styles) {
            return HasIntValue(Styles);
        }
        /// <summary>
        /// True when a non-null value is found anywhere on the lookup path, whatever its type.
        /// </summary>
        internal bool HasRawValue(Styles Styles) {
            object o = null;
            return getValue(Styles, ref o);
        }
        internal bool HasDoubleValue(Styles Styles) {
            double o = 0;
            return TryGetDoubleValue(Styles, ref o);
        }
        internal bool HasIntValue(Styles Styles) {
            int v = 0;
            return TryGetIntValue(Styles, ref v);
        }
        /// <summary>
        /// Any nonzero int reads as true. An unset style throws rather than returning false.
        /// </summary>
        internal bool GetBoolValue(Styles Styles) {
            int v = 0;
            if (TryGetIntValue(Styles, ref v)) return v != 0;
            throw new KeyNotFoundException();
        }
        internal int GetIntValue(Styles Styles) {
            int v = 0;
            if (TryGetIntValue(Styles, ref v)) return v;
            throw new KeyNotFoundException();
        }
        internal int GetIntValue(Styles Styles, int defaultValue) {
            int int_value = 0;
            if (TryGetIntValue(Styles, ref int_value)) return int_value;
            return defaultValue;
        }
        internal double GetDoubleValue(Styles Styles) {
            double double_value = 0;
            if (TryGetDoubleValue(Styles, ref double_value)) return double_value;
            throw new KeyNotFoundException();
        }
        internal double GetDoubleValue(Styles Styles, double defaultValue) {
            double double_value = 0;
            if (TryGetDoubleValue(Styles, ref double_value)) return double_value;
            return defaultValue;
        }
        internal bool TryGetBoolValue(Styles Styles, ref bool int_value) {
            int v = 0;
            if (TryGetIntValue(Styles, ref v)) {
                int_value = v != 0;
                return true;
            }
            return false;
        }
        internal bool? GetNullableBoolValue(Styles Styles) {
            int v = 0;
            return TryGetIntValue(Styles, ref v) ? (bool?)(v != 0) : null;
        }
        /// <summary>
        /// Reads only this store's own slot by switching localOnly on for the call and then
        /// restoring the earlier setting. BasedOn, Parent and linked stores are not consulted.
        /// </summary>
        internal int? GetLocalIntValue(Styles Styles) {
            bool wasLocalOnly = localOnly;
            localOnly = true;
            int? v = GetNullableIntValue(Styles);
            localOnly = wasLocalOnly;
            return v;
        }
        /// <summary>
        /// The found value is unboxed as int, so the style must have been stored as an int, for
        /// example through SetValue with an int, bool, short or enum. On a miss intValue keeps
        /// whatever the caller passed in.
        /// </summary>
        internal bool TryGetIntValue(Styles Styles, ref int intValue) {
            object value;
            CascadingStyleStore holder = null;
            if (lookup<int>(Styles, out value, out holder, 0)) {
                intValue = (int)value;
                return true;
            }
            return false;
        }
        internal int? GetNullableIntValue(Styles Styles) {
            int v = 0;
            return TryGetIntValue(Styles, ref v) ? (int?)v : null;
        }
        /// <summary>
        /// Works like TryGetIntValue for doubles. The stored value must be a boxed double, so an
        /// int stored for the style does not read back here.
        /// </summary>
        internal bool TryGetDoubleValue(Styles Styles, ref double double_value) {
            object value;
            CascadingStyleStore holder = null;
            if (lookup<double>(Styles, out value, out holder, 0.0)) {
                double_value = (double)value;
                return true;
            }
            return false;
        }
        internal double? GetNullableDoubleValue(Styles Styles) {
            double v = 0;
            return TryGetDoubleValue(Styles, ref v) ? (double?)v : null;
        }
        /// <summary>
        /// Reports whether the style was found and writes t only on success. Enums go through the
        /// int path.
        /// </summary>
        internal bool TryGetValue<T>(Styles Styles, ref T t) {
            if (typeof(T).IsEnum) {
                if (tryGet<T>(Styles, ref t)) return true;
            } else {
                object value = null;
                if (getValue(Styles, ref value)) {
                    if ((value != null) || !typeof(T).IsValueType) {
                        t = (T)value;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null on a miss, for enums and for other value types alike.
        /// </summary>
        internal T? GetNullableValue<T>(Styles Styles) where T : struct {
            if (typeof(T).IsEnum) {
                T tmp = default(T);
                if (tryGet<T>(Styles, ref tmp)) return tmp;
            } else {
                object o = null;
                getValue(Styles, ref o);
                if (o != null) return (T)o;
            }
            return default(T?);
        }
        /// <summary>
        /// Converts the stored int to T by unboxing it as T, which works for enums whose underlying
        /// type is int.
        /// </summary>
        private bool tryGet<T>(Styles Styles, ref T tmp) {
            int v = 0;
            if (TryGetIntValue(Styles, ref v)) {
                tmp = (T)((object)v);
                return true;
            }
            return false;
        }
        private bool getValue(Styles Styles, ref object obj) {
            CascadingStyleStore pointer;
            return getValue(Styles, ref obj, out pointer);
        }
        /// <summary>
        /// exterior receives the store that held the value, as set by lookup.
        /// </summary>
        private bool getValue(Styles Styles, ref object obj, out CascadingStyleStore exterior) {
            exterior = null;
            object tmp;
            if (lookup<object>(Styles, out tmp, out exterior, null)) {
                obj = tmp;
                return true;
            }
            return false;
        }
        /// <summary>
        /// An unregistered style numbered below the highest registered one gives null; a number
        /// past the end of the table throws from the list indexer.
        /// </summary>
        internal static CommandInfo GetDefinition(Styles Styles) {
            return s_commandInfo[(int)Styles];
        }
        /// <summary>
        /// Finds the nearest linked store: this store's own, otherwise the first one found up the
        /// Parent chain. localOnly on this store, or on any store met while climbing, ends the
        /// search with null.
        /// </summary>
        private CascadingStyleStore inheriting {
            get {
                if (localOnly) return null;
                if (linkedStore != null) return linkedStore;
                if (Parent == null) return null;
                return Parent.inheriting;
            }
        }

        /// <summary>
        /// Replaces any earlier timers with a new, empty set.
        /// </summary>
        public static void StartTimers() {
            timers = new Timers<Styles>();
        }
        /// <summary>
        /// Returns the report from OutputSignificant, or null when timing was off or nothing was
        /// recorded. Timing is turned off in either case.
        /// </summary>
        public static string StopTimers(string header, TimeSpan? time) {
            if (header == null) header = string.Empty;
            string s = timers == null || timers.Count == 0 ? null : timers.OutputSignificant(header, time);
            timers = null;
            return s;
        }
        /// <summary>
        /// Searches in the same order as lookup: this store's BasedOn chain, then Parent when the
        /// frame-type rule allows, otherwise the linked store. Only an explicit entry for the flag
        /// stops the search; a FlagValue without that entry is passed over.
        /// </summary>
        private bool EnumInherit<T>(Styles Styles, T index) where T : Enum {
            for (CascadingStyleStore cssStore = this; cssStore != null; cssStore = cssStore.BasedOn) {
                if ((cssStore.m_store != null) && (cssStore.m_store[(int)Styles] != null)) {
                    FlagValue fv = (FlagValue)cssStore.m_store[(int)Styles];
                    bool? response = fv.IndexOf(index);
                    if (response != null) return ((bool)response);
                }
            }
            if (Parent == null || !HasDefaultStyleForAllFromParent(Styles)) {
                CascadingStyleStore pointer = inheriting;
                if (pointer == null) return false;
                return pointer.EnumInherit<T>(Styles, index);
            }
            return Parent.EnumInherit<T>(Styles, index);
        }
        /// <summary>
        /// Scans this store and its BasedOn chain for a non-null slot, and exterior ends on the
        /// store that holds it. localOnly on the store this call runs on stops the search after its
        /// own slot, before any base. On a miss the search moves to Parent when
        /// HasDefaultStyleForAllFromParent allows, otherwise to the nearest linked store, and
        /// continues there under that store's own settings. On a miss rv is default(T) boxed: 0 for
        /// int, 0.0 for double, null for object.
        /// </summary>
        private bool lookup<T>(Styles Styles, out object rv, out CascadingStyleStore exterior, T defaultValue) {
            exterior = this;
            while (exterior != null) {
                rv = exterior.m_store != null ? exterior.m_store[(int)Styles] : null;
                if (rv != null) return true;
                if (localOnly) {
                    rv = default(T);
                    return false;
                }
                exterior = exterior.BasedOn;
            }
            // Example: a ParagraphFrame store missing FontSize, which is registered for
            // DocumentFrame, goes to Parent. The same store missing ColumnCount, which is
            // registered without a frame type, goes to the linked store and returns false if there
            // is none.
            if (Parent == null || !HasDefaultStyleForAllFromParent(Styles)) {
                CascadingStyleStore pointer = inheriting;
                if (pointer == null) {
                    rv = default(T);
                    return false;
                }
                return pointer.lookup<T>(Styles, out rv, out exterior, defaultValue);
            }
            return Parent.lookup<T>(Styles, out rv, out exterior, defaultValue);
        }
        /// <summary>
        /// Copy-on-write: a shared array is cloned before the caller writes, and a missing array is
        /// allocated. The other holder of a formerly shared array stays marked shared, so it also
        /// copies on its next write even if it is by then the only user.
        /// </summary>
        private void prepareStyleStore() {
            if (m_sharedStore && m_store != null) {
                m_store = m_store.Clone(null);
                m_sharedStore = false;
            } else if (m_store == null) {
                m_store = new StyleArray<object>(168);
                m_sharedStore = false;
            }
        }
        #endregion //Special
    }
}
