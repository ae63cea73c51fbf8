internal static partial class FrameHandlerTables {
    /// <summary>
    /// FrameHandlers holds the per-element callbacks of the conversion as instance methods on one
    /// shared Instance. Next to them are static delegate fields whose type arguments match those
    /// methods' shapes: frame factories taking (ConversionContext, ParseContext2), bool predicates,
    /// and callbacks that also receive the element's attribute dictionary. Most methods act on the
    /// frame returned by context.ech() and report results through members of ConversionContext, so
    /// they only make sense while the parser has that frame current.
    /// </summary>
    [global::System.Serializable]
    sealed class FrameHandlers {
        /// <summary>
        /// Assigned once by the static constructor and never replaced, so every delegate bound to
        /// it shares one instance; the class declares no instance fields, so that instance carries
        /// no state of its own.
        /// </summary>
        public static readonly FrameHandlerTables.FrameHandlers Instance;
        /// <summary>
        /// Has the same ConversionContext, ParseContext2 and attribute-dictionary shape as
        /// CreateNullFrame and CreateDummyNullFrameWithAttributes, producing a NullFrame.
        /// </summary>
        public static SeqHelpers.Combiner3<global::WebAlvetor.WordGlue4.Layout.NullFrame, ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> NullFrameFactoryWithAttributes;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> StyleAttributeAction;
        /// <summary>
        /// Its shape matches CreateParagraphFrame, and the bool PairFunc below it matches the
        /// predicates such as MarkPilcrowFrame that return true after working on the current frame.
        /// </summary>
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.ParagraphFrame, ConversionContext, ParseContext2> ParagraphFrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> ParagraphFlagPredicate;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> ParagraphAttributeAction;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.TextRunFrame, ConversionContext, ParseContext2> TextRunFrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> TextRunFlagPredicate;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> TextRunAttributeAction;
        /// <summary>
        /// Projects a string to a Color, the same shape as ParseColor.
        /// </summary>
        public static SeqHelpers.Projection<global::System.Drawing.Color, string> ColorLookup;
        /// <summary>
        /// The hyperlink start and end callbacks take no attribute dictionary because
        /// StartHyperlink reads the attributes itself from parseContext.XmlReader.
        /// </summary>
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> StartHyperlinkAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> EndHyperlinkAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> BookmarkAttributeAction;
        /// <summary>
        /// Typed with the base Frame rather than a subclass, which fits ResolveBookmark: it returns
        /// either a NullFrame or a BookmarkFrame.
        /// </summary>
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.Frame, ConversionContext, ParseContext2> FrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> FrameFlagPredicate;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunStyleAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunBreakAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunShadingAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunSpacingAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunEmphasisAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunUnderlineAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ApplyRunHighlightAction;
        /// <summary>
        /// Two SectionFrame factories of the same shape; CreateSectionFrame and
        /// CreateSectionFrameAlt both build a plain new SectionFrame, so the two fields can hold
        /// separate delegates that give the same result.
        /// </summary>
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.SectionFrame, ConversionContext, ParseContext2> SectionFrameFactory;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.SectionFrame, ConversionContext, ParseContext2> SectionFrameAltFactory;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.TableFrame, ConversionContext, ParseContext2> TableFrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> TableFlagPredicate;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.NullFrame, ConversionContext, ParseContext2> NullFrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> NullFlagPredicate;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> FieldAttributeAction;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.AltChunkFrame, ConversionContext, ParseContext2> AltChunkFrameFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> AltChunkFlagPredicate;
        public static SeqHelpers.PairFunc<global::WebAlvetor.WordGlue4.Layout.TextRunFrame, ConversionContext, ParseContext2> TextRunPlaceholderFactory;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> TextRunPlaceholderPredicate;
        public static SeqHelpers.Combiner3<global::WebAlvetor.WordGlue4.Layout.NullFrame, ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> DummyNullFrameFactory;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> MarkerAttributeAction;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> MoveChildrenAction;
        /// <summary>
        /// Has the shape of ResetDocumentState, which clears the ConversionContext members that the
        /// Set* attribute callbacks below fill in.
        /// </summary>
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ResetStateAction;
        /// <summary>
        /// These attribute callbacks share the shape of the setters at the end of the class, which
        /// write context.ebe, context.ebd, context.ebh, context.ebf and context.ebg.
        /// </summary>
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetCurrentTextAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetParseModeAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetTextAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetStyleAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetParseModeTwoAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetMarkerAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SetTagAttributeAction;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> AppendTextAttributeAction;
        
        /// <summary>
        /// A static constructor runs before any static member of FrameHandlers is first used, so
        /// any reader of Instance sees it already assigned.
        /// </summary>
        static FrameHandlers() {
            FrameHandlerTables.FrameHandlers.Instance = new FrameHandlerTables.FrameHandlers();
        }
        
        public FrameHandlers() {
        }
        /// <summary>
        /// Ignores all three arguments. It builds a NullFrame with NullFrame.zw.DummyContainer,
        /// just as CreateDummyNullFrame and CreateDummyNullFrameWithAttributes do, while
        /// ResolveBookmark uses the parameterless NullFrame constructor instead.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.NullFrame CreateNullFrame(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            return new global::WebAlvetor.WordGlue4.Layout.NullFrame(global::WebAlvetor.WordGlue4.Layout.NullFrame.zw.DummyContainer);
        }
        
        /// <summary>
        /// Records the current frame's StyleStore on its parent's StyleStore under one of twelve
        /// table-region style keys, picked by one attribute value, then hands the frame to its
        /// parent's goh.
        /// </summary>
        internal void ApplyTableStyle(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            // The frame's own StyleStore object, not a copy made here, is what each branch stores
            // on the parent.
            global::WebAlvetor.WordGlue4.Layout.Frame frame = context.ech();
            string condition;
            // When the attribute is absent or null, every branch is skipped, but control still
            // reaches the goh call at the end.
            if (attributes.TryGetValue(StringTable.ajq(1755482768), out condition) && condition != null) {
                // The else-if chain compares with string == against one StringTable entry per
                // branch, so at most one parent key is set. For example, a value equal to the
                // first tested entry sets TableOddRowStyleStore, while a value that matches no
                // entry sets nothing.
                if (condition == StringTable.ajq(1755483461)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableOddRowStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483509)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableOddColStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483493)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableEvenRowStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483413)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableEvenColStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483397)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableFirstColStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483446)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableFirstRowStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483431)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableLastColStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483433)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableLastRowStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483611)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableTopRightCellStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483598)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableTopLeftCellStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483633)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableBottomRightCellStyleStore, frame.StyleStore);
                }
                else if (condition == StringTable.ajq(1755483620)) {
                    frame.Parent.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.CascadingStyleStore>(global::WebAlvetor.WordGlue4.Layout.Styles.TableBottomLeftCellStyleStore, frame.StyleStore);
                }
            }
            
            // Runs on every call, matched or not. It needs frame.Parent to be non-null, or a
            // NullReferenceException is thrown here even when no branch ran.
            frame.Parent.goh(frame);
        }
        
        /// <summary>
        /// The nested object initializer assigns BasedOn on the StyleStore instance the new
        /// ParagraphFrame already holds rather than replacing that store; the base comes from
        /// context.ebq.deb(ValueKind.Paragraph).
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.ParagraphFrame CreateParagraphFrame(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.ParagraphFrame() { StyleStore = { BasedOn = context.ebq.deb(ValueKind.Paragraph), }, };
        }
        
        /// <summary>
        /// Parses one attribute with AttributeReader.aqz into an int?, looks that number up in
        /// context.ebt, and if found passes the entry's aep to hem on the current frame.
        /// </summary>
        internal void ApplyBookmarkRun(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            int? id;
            id = AttributeReader.aqz(DocumentElement.anz(attributes, StringTable.ajq(1755481295)));
            // Only read after TryGetValue succeeds, so this default value never reaches hem.
            FootnoteEntry entry = default(FootnoteEntry);
            // An attribute that is absent or does not parse, or a number with no entry in
            // context.ebt, ends the call with no change to any frame.
            if (!id.HasValue || !context.ebt.TryGetValue(id.Value, out entry) ) {
                return;
            }
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).hem(entry.aep);
        }
        
        /// <summary>
        /// Unlike CreateTextRunPlaceholder, which returns a bare TextRunFrame, this calls hep() on
        /// the new run before handing it out.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.TextRunFrame CreateTextRunFrame(ConversionContext context, ParseContext2 parseContext) {
            global::WebAlvetor.WordGlue4.Layout.TextRunFrame run = new global::WebAlvetor.WordGlue4.Layout.TextRunFrame();
            run.hep();
            return run;
        }
        
        /// <summary>
        /// Stores the current run on its parent paragraph under Styles.PilcrowFrame and then passes
        /// the run to the paragraph's goh.
        /// </summary>
        internal bool MarkPilcrowFrame(ConversionContext context, ParseContext2 parseContext) {
            global::WebAlvetor.WordGlue4.Layout.TextRunFrame run = (global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech();
            // Requires the run's parent to be a ParagraphFrame; any other parent type throws
            // InvalidCastException.
            global::WebAlvetor.WordGlue4.Layout.ParagraphFrame paragraph = (global::WebAlvetor.WordGlue4.Layout.ParagraphFrame)(run.Parent);
            // The run object itself is stored as the style value, so the paragraph keeps a
            // reference to it whatever goh does with the run next.
            paragraph.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.TextRunFrame>(global::WebAlvetor.WordGlue4.Layout.Styles.PilcrowFrame, run);
            paragraph.goh(run);
            // Always true; the work is done by the side effects above.
            return true;
        }
        
        /// <summary>
        /// Delegates to ColorParser.bzs, passing Color.Empty wrapped in a Nullable as the second
        /// argument; what comes back for text that does not parse is up to bzs.
        /// </summary>
        internal global::System.Drawing.Color ParseColor(string text) {
            return ColorParser.bzs(text, new global::System.Nullable<global::System.Drawing.Color>(global::System.Drawing.Color.Empty));
        }
        
        /// <summary>
        /// Casts the current frame to TextRunFrame and calls hel with one fixed StringTable entry;
        /// any other frame type throws InvalidCastException.
        /// </summary>
        internal void ApplyTextRunSetting(ConversionContext context, ParseContext2 parseContext) {
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).hel(StringTable.ajq(1755522289));
        }
        
        /// <summary>
        /// Calls het on the current frame cast to TextRunFrame, with the same cast requirement as
        /// the other run callbacks.
        /// </summary>
        internal void EndTextRun(ConversionContext context, ParseContext2 parseContext) {
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).het();
        }
        
        /// <summary>
        /// Maps a bookmark id to its name in context.ebp so that ResolveBookmark can find the name
        /// later.
        /// </summary>
        internal void RegisterBookmark(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            string name;
            // A missing name becomes the empty string via ??, so a registered id always maps to a
            // non-null name.
            name = DocumentElement.anz(attributes, StringTable.ajq(1755481235)) ?? string.Empty;
            string id;
            // Read with the same StringTable key that ResolveBookmark, ApplyBookmarkRun and the
            // link builders use for their id.
            id = DocumentElement.anz(attributes, StringTable.ajq(1755481295));
            // Without an id nothing is stored. With a repeated id the indexer overwrites, so the
            // last name wins: names "A" then "B" for one id leave context.ebp[id] equal to "B".
            if (id != null) {
                context.ebp[id] = name;
            }
        }
        
        /// <summary>
        /// Has no attribute parameter, so it reads the attributes again from parseContext.XmlReader
        /// through AttributeReader.aqx.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.Frame ResolveBookmark(ConversionContext context, ParseContext2 parseContext) {
            // Stays the result when the id is absent or was never registered, so the caller gets a
            // NullFrame rather than null.
            global::WebAlvetor.WordGlue4.Layout.Frame frame = new global::WebAlvetor.WordGlue4.Layout.NullFrame();
            string id = DocumentElement.anz(AttributeReader.aqx(parseContext.XmlReader), StringTable.ajq(1755481295));
            string name = null;
            // Finds a name only if RegisterBookmark ran earlier for the same id; the lookup is a
            // plain dictionary match on the id string.
            if (id != null && context.ebp.TryGetValue(id, out name)) {
                // The name may be the empty string that RegisterBookmark substitutes for a missing
                // name attribute.
                frame = new global::WebAlvetor.WordGlue4.Layout.BookmarkFrame(name);
            }
            
            return frame;
        }
        
        /// <summary>
        /// A predicate that accepts every element and ignores its arguments; IsAlwaysEnabled
        /// behaves the same.
        /// </summary>
        internal bool AlwaysTrue(ConversionContext context, ParseContext2 parseContext) {
            return true;
        }
        
        /// <summary>
        /// Builds a new sc of kind sc.sd.Hyperlink from three attributes read off
        /// parseContext.XmlReader and passes it to context.ecm.
        /// </summary>
        internal void StartHyperlink(ConversionContext context, ParseContext2 parseContext) {
            global::System.Collections.Generic.Dictionary<string, string> attributes;
            attributes = AttributeReader.aqx(parseContext.XmlReader);
            sc link = new sc();
            link.enk(sc.sd.Hyperlink);
            // Each value from DocumentElement.anz is passed on without a null check; handling of
            // an absent attribute is left to enm, eno and enq.
            link.enm(DocumentElement.anz(attributes, StringTable.ajq(1755483545)));
            link.eno(DocumentElement.anz(attributes, StringTable.ajq(1755483530)));
            // Uses the same id key as RegisterBookmark and ResolveBookmark.
            link.enq(DocumentElement.anz(attributes, StringTable.ajq(1755481295)));
            context.ecm(link);
        }
        
        /// <summary>
        /// Closes what StartHyperlink opened by passing default(sc) through the same context.ecm
        /// call.
        /// </summary>
        internal void EndHyperlink(ConversionContext context, ParseContext2 parseContext) {
            context.ecm(default(sc));
        }
        
        /// <summary>
        /// Same steps as StartHyperlink with the same three attribute keys; only the kind differs,
        /// sc.sd.Field instead of sc.sd.Hyperlink.
        /// </summary>
        internal void StartFieldRange(ConversionContext context, ParseContext2 parseContext) {
            global::System.Collections.Generic.Dictionary<string, string> attributes;
            attributes = AttributeReader.aqx(parseContext.XmlReader);
            sc link = new sc();
            link.enk(sc.sd.Field);
            link.enm(DocumentElement.anz(attributes, StringTable.ajq(1755483545)));
            link.eno(DocumentElement.anz(attributes, StringTable.ajq(1755483530)));
            link.enq(DocumentElement.anz(attributes, StringTable.ajq(1755481295)));
            context.ecm(link);
        }
        
        /// <summary>
        /// Ends a field range exactly as EndHyperlink ends a hyperlink, with default(sc) passed to
        /// context.ecm.
        /// </summary>
        internal void EndFieldRange(ConversionContext context, ParseContext2 parseContext) {
            context.ecm(default(sc));
        }
        
        /// <summary>
        /// Calls heu on the current frame cast to TextRunFrame; like the next two callbacks it
        /// throws InvalidCastException for any other frame type.
        /// </summary>
        internal void ApplyTextRunBreak(ConversionContext context, ParseContext2 parseContext) {
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).heu();
        }
        
        /// <summary>
        /// Calls hes on the current TextRunFrame.
        /// </summary>
        internal void ApplyTextRunShading(ConversionContext context, ParseContext2 parseContext) {
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).hes();
        }
        
        /// <summary>
        /// Calls her on the current TextRunFrame.
        /// </summary>
        internal void ApplyTextRunEmphasis(ConversionContext context, ParseContext2 parseContext) {
            ((global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech()).her();
        }
        
        /// <summary>
        /// Takes nothing from the context or the parser and returns a plain SectionFrame, as
        /// CreateSectionFrameAlt does.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.SectionFrame CreateSectionFrame(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.SectionFrame();
        }
        
        internal global::WebAlvetor.WordGlue4.Layout.SectionFrame CreateSectionFrameAlt(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.SectionFrame();
        }
        
        /// <summary>
        /// Bases the new table's StyleStore on context.ebq.deb(ValueKind.Table), setting BasedOn on
        /// the existing store in the same way as CreateParagraphFrame.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.TableFrame CreateTableFrame(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.TableFrame() { StyleStore = { BasedOn = context.ebq.deb(ValueKind.Table), }, };
        }
        
        /// <summary>
        /// For frames with a relative-position anchor, picks a Flow with FrameStyleReader.fgs,
        /// fills in missing offsets from the frame's bounds when that Flow is InlineRelative, and
        /// stores the Flow.
        /// </summary>
        internal bool ResolveRelativePosition(ConversionContext context, ParseContext2 parseContext) {
            global::WebAlvetor.WordGlue4.Layout.Frame frame = context.ech();
            bool hasAnchorH = frame.StyleStore.HasAnyValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorH);
            bool hasAnchorV = frame.StyleStore.HasAnyValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionAnchorV);
            // Both flags are already computed, so using | instead of || changes nothing; the block
            // runs when either anchor is present, and frames with neither keep their Flow
            // untouched.
            if (hasAnchorH | hasAnchorV) {
                global::WebAlvetor.WordGlue4.Layout.Flow flow = FrameStyleReader.fgs(frame, hasAnchorH, hasAnchorV);
                if (flow == global::WebAlvetor.WordGlue4.Layout.Flow.InlineRelative) {
                    // An offset comes from the bounds only when three things hold: the anchor
                    // exists, no double offset is set, and no alignment is set. For example, an H
                    // anchor alone with Bounds.X of 12 sets RelativePositionOffsetH to 12 and
                    // leaves the vertical keys alone.
                    if (hasAnchorH && !frame.StyleStore.HasDoubleValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionOffsetH) && !frame.StyleStore.HasAnyValue(global::WebAlvetor.WordGlue4.Layout.Styles.AnchorAlignmentH)) {
                        frame.StyleStore.SetValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionOffsetH, frame.Bounds.X);
                    }
                    
                    // Mirrors the horizontal case with Bounds.Y, RelativePositionOffsetV and
                    // AnchorAlignmentV.
                    if (hasAnchorV && !frame.StyleStore.HasDoubleValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionOffsetV) && !frame.StyleStore.HasAnyValue(global::WebAlvetor.WordGlue4.Layout.Styles.AnchorAlignmentV)) {
                        frame.StyleStore.SetValue(global::WebAlvetor.WordGlue4.Layout.Styles.RelativePositionOffsetV, frame.Bounds.Y);
                    }
                }
                
                // Stored for every anchored frame, whether fgs returned InlineRelative or some
                // other Flow.
                frame.StyleStore.SetValue<global::WebAlvetor.WordGlue4.Layout.Flow>(global::WebAlvetor.WordGlue4.Layout.Styles.Flow, flow);
            }
            
            // Returns true in every case.
            return true;
        }
        
        /// <summary>
        /// Builds the same DummyContainer NullFrame as CreateNullFrame, without the attribute
        /// parameter.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.NullFrame CreateDummyNullFrame(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.NullFrame(global::WebAlvetor.WordGlue4.Layout.NullFrame.zw.DummyContainer);
        }
        
        /// <summary>
        /// Collects one width per matching child element of the current frame and stores the list
        /// on the frame's parent under TableGridColumns.
        /// </summary>
        internal bool ComputeGridColumns(ConversionContext context, ParseContext2 parseContext) {
            global::WebAlvetor.WordGlue4.Layout.Frame frame = context.ech();
            global::System.Collections.Generic.List<double> columns = new global::System.Collections.Generic.List<double>();
            foreach (DocumentElement column in DocumentElement.anx(frame, StringTable.ajq(1755483581))) {
                // Multiplication on a double? lifts, so a missing or unparsable attribute stays
                // null here. A parsed value of 2000 gives 2000 × 0.05 = 100.0.
                double? width = AttributeReader.aqy(column.anz(StringTable.ajq(1755481114))) * 0.05;
                // A null width becomes 0.0 and is still added, so list positions stay in step with
                // the elements: widths 2000, missing, 400 give [100.0, 0.0, 20.0].
                columns.Add(width.GetValueOrDefault());
            }
            
            // A new list is built on each call and replaces whatever list the parent held under
            // this key; with no matching elements the stored list is empty.
            frame.Parent.StyleStore.SetValue<global::System.Collections.Generic.List<double>>(global::WebAlvetor.WordGlue4.Layout.Styles.TableGridColumns, columns);
            // The frame goes to its parent's goh only after the grid is stored.
            frame.Parent.goh(frame);
            return true;
        }
        
        /// <summary>
        /// Builds an AltChunkFrame from an id attribute and a ResourceLoader chosen by whether the
        /// referenced resource resolves to an absolute URI.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.AltChunkFrame CreateAltChunkFrame(ConversionContext context, ParseContext2 parseContext) {
            string id = DocumentElement.anz(AttributeReader.aqx(parseContext.XmlReader), StringTable.ajq(1755507069));
            ResourceLoader loader = null;
            if (id != null) {
                ResourceCache.ResourceReference reference;
                // context.ecg maps the id to a ResourceReference; a null reference leaves the
                // loader null.
                reference = context.ecg(id);
                if (reference != null) {
                    // Resolve() is called once here and again for the absolute branch.
                    if (reference.Resolve().IsAbsoluteUri) {
                        loader = ImageLoader.acc(reference.Resolve());
                    }
                    else {
                        // A relative reference is loaded through ImageLoader.acd together with
                        // context.eaw.feq.amq.
                        loader = ImageLoader.acd(context.eaw.feq.amq, reference);
                    }
                }
            }
            
            // The frame is built even when the id or the loader is null, so callers always get an
            // AltChunkFrame.
            return new global::WebAlvetor.WordGlue4.Layout.AltChunkFrame(id, loader);
        }
        
        /// <summary>
        /// Constant true, the same as AlwaysTrue.
        /// </summary>
        internal bool IsAlwaysEnabled(ConversionContext context, ParseContext2 parseContext) {
            return true;
        }
        
        /// <summary>
        /// Returns a bare TextRunFrame; hep() is not called, unlike CreateTextRunFrame.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.TextRunFrame CreateTextRunPlaceholder(ConversionContext context, ParseContext2 parseContext) {
            return new global::WebAlvetor.WordGlue4.Layout.TextRunFrame();
        }
        
        /// <summary>
        /// Passes the current frame, cast to TextRunFrame, to context.ecq; MoveChildrenToParent
        /// later passes null through the same call.
        /// </summary>
        internal bool AppendTextRunFrame(ConversionContext context, ParseContext2 parseContext) {
            global::WebAlvetor.WordGlue4.Layout.TextRunFrame run = (global::WebAlvetor.WordGlue4.Layout.TextRunFrame)context.ech();
            context.ecq(run);
            return true;
        }
        
        /// <summary>
        /// Ignores its arguments and returns the same DummyContainer NullFrame as CreateNullFrame.
        /// </summary>
        internal global::WebAlvetor.WordGlue4.Layout.NullFrame CreateDummyNullFrameWithAttributes(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            return new global::WebAlvetor.WordGlue4.Layout.NullFrame(global::WebAlvetor.WordGlue4.Layout.NullFrame.zw.DummyContainer);
        }
        
        /// <summary>
        /// Passes every child of the current container to the container's parent's gom, marks each
        /// one as a structured document tag, and then hands the container to its parent's goh.
        /// </summary>
        internal void MoveChildrenToParent(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            global::WebAlvetor.WordGlue4.Layout.Frame container = context.ech();
            // Copying to an array keeps the loop on a fixed list even if gom or goh changes
            // container.Children.
            global::WebAlvetor.WordGlue4.Layout.Frame[] children = global::System.Linq.Enumerable.ToArray(container.Children);
            // gon runs only when context.ecp() is non-null, there is at least one child, and the
            // first child is a ParagraphFrame; ecp() is evaluated again for the argument.
            if (context.ecp() != null && children.Length != 0 && children[0] is global::WebAlvetor.WordGlue4.Layout.ParagraphFrame) {
                children[0].gon(context.ecp());
            }
            
            // TextRunFrame is a reference type (it is cast from Frame), so this passes null to
            // context.ecq. It comes after the gon call, which has already used context.ecp().
            context.ecq(default(global::WebAlvetor.WordGlue4.Layout.TextRunFrame));
            // Children are handled in their original order, so they reach gom in the order they
            // had under the container.
            foreach (global::WebAlvetor.WordGlue4.Layout.Frame child in children) {
                container.Parent.gom(child);
                // Each moved child gets StructuredDocumentTag set to true on its own StyleStore.
                child.StyleStore.SetValue(global::WebAlvetor.WordGlue4.Layout.Styles.StructuredDocumentTag, true);
            }
            
            // The emptied container reaches goh only after all its children have been passed to
            // gom.
            container.Parent.goh(container);
        }
        
        /// <summary>
        /// Returns the state that the Set* callbacks below fill in to its starting values.
        /// </summary>
        internal void ResetDocumentState(ConversionContext context, ParseContext2 parseContext) {
            context.ebd = ey.None;
            // The chained assignment runs right to left: ebf, then ebh, then ebe all become null.
            context.ebe = (context.ebh = context.ebf = (string)default);
            // Clear empties the existing collection, so any holder of a reference to context.ebg
            // sees it empty.
            context.ebg.Clear();
        }
        
        /// <summary>
        /// An empty callback, for elements that need a handler but no action.
        /// </summary>
        internal void NoOp(ConversionContext context, ParseContext2 parseContext) {
        }
        
        /// <summary>
        /// All of the text setters below read the same StringTable key; an absent attribute writes
        /// whatever DocumentElement.anz returns for it, replacing any earlier value.
        /// </summary>
        internal void SetCurrentText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebe = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        }
        
        /// <summary>
        /// Ignores its attributes and only sets context.ebd to ey.First; SetParseModeTwo sets
        /// ey.Second, and ResetDocumentState restores ey.None.
        /// </summary>
        internal void SetParseModeOne(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebd = ey.First;
        }
        
        /// <summary>
        /// Writes context.ebh, the same member SetAltHeaderText writes, so whichever runs last
        /// wins.
        /// </summary>
        internal void SetHeaderText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebh = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        }
        
        /// <summary>
        /// Writes context.ebf, the same member SetAltFooterText writes.
        /// </summary>
        internal void SetFooterText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebf = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        }
        
        internal void SetParseModeTwo(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebd = ey.Second;
        }
        
        /// <summary>
        /// Identical to SetHeaderText.
        /// </summary>
        internal void SetAltHeaderText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebh = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        }
        
        /// <summary>
        /// Identical to SetFooterText.
        /// </summary>
        internal void SetAltFooterText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebf = DocumentElement.anz(attributes, StringTable.ajq(1755481307));
        }
        
        /// <summary>
        /// Adds to context.ebg instead of overwriting, so values build up until ResetDocumentState
        /// clears them; the value is added without a null check.
        /// </summary>
        internal void AddPendingText(ConversionContext context, ParseContext2 parseContext, global::System.Collections.Generic.Dictionary<string, string> attributes) {
            context.ebg.Add(DocumentElement.anz(attributes, StringTable.ajq(1755481307)));
        }
    }
    
    /// <summary>
    /// Holds delegates built once and reused by several registry builders, so each registry gets
    /// the same delegate instance, such as the one wrapping StyleRules.ContinueOutcome.
    /// </summary>
    static class SharedHandlerCache {
        /// <summary>
        /// Filled in by whichever builder reaches the null check first; later builders reuse it.
        /// </summary>
        public static DelegateHost<ConversionContext>.FactoryDelegate CommonFrameFactory;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> StyleAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> ParagraphAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> TableAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> SectionAttributeCache;
        public static SeqHelpers.Projection<global::WebAlvetor.WordGlue4.Layout.RelativePositionAnchor, string> RelativePositionAnchorNames;
        public static SeqHelpers.Projection<global::WebAlvetor.WordGlue4.Layout.HorizontalAlignment, string> HorizontalAlignmentNames;
        public static SeqHelpers.Projection<global::WebAlvetor.WordGlue4.Layout.VerticalAlignment, string> VerticalAlignmentNames;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> FieldAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> BookmarkAttributeCache;
        public static DelegateHost<ConversionContext>.FactoryDelegate BoxFrameFactory;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> ParagraphFlagCache;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> TextRunFlagCache;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> SectionFlagCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> ListAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> NumberingAttributeCache;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> AltChunkFlagCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> AltChunkAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> HeaderAttributeCache;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> FooterAttributeCache;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> TableFlagCache;
        public static SeqHelpers.PairFunc<bool, ConversionContext, ParseContext2> TableFlagPredicateCache;
        public static SeqHelpers.Callback2<ConversionContext, ParseContext2> NullFlagCache;
        public static SeqHelpers.Projection<global::WebAlvetor.WordGlue4.Layout.DocumentGrid, string> DocumentGridNames;
        public static SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> DocumentGridAttributeCache;
        public static SeqHelpers.Projection<global::WebAlvetor.WordGlue4.Layout.TableRowHeightRule, string> TableRowHeightRuleNames;
        public static DelegateHost<ConversionContext>.FactoryDelegate DefaultFrameFactory;
    }
    
    /// <summary>
    /// Built in a set order by the static constructor; three of the composite registries read
    /// CommonHandlers while being built.
    /// </summary>
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> CommonHandlers;
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> BoxFrameHandlers;
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> ParagraphHandlers;
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> StructuredTagHandlers;
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> ListHandlers;
    public static readonly ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> DocumentHandlers;
    
    /// <summary>
    /// Registers a ContinueOutcome handler under one key and a BoxFrame default-frame rule under
    /// that key paired with another, then combines CommonHandlers with this local registry.
    /// </summary>
    private static ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> CreateStructuredTagHandlers() {
        ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> registry = new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>();
        DelegateHost<ConversionContext>.FactoryDelegate commonHandler;
        commonHandler = global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory;
        // Lazy cache: the delegate is created only if no earlier builder stored one.
        if (commonHandler == null) {
            commonHandler = new DelegateHost<ConversionContext>.FactoryDelegate(StyleRules.ContinueOutcome);
            global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory = commonHandler;
        }
        
        registry.emv(StringTable.ajq(1755483565), commonHandler);
        registry.emv(StringTable.ajq(1755483565), StringTable.ajq(1755483228), StyleRules.CreateDefaultFrameRule<global::WebAlvetor.WordGlue4.Layout.BoxFrame>());
        // Reads CommonHandlers, so it must run after CreateCommonHandlers; before that, the static
        // readonly field would still be null.
        return new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>(new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>[] {CommonHandlers, registry});
    }
    
    /// <summary>
    /// Same pattern as CreateStructuredTagHandlers, except the paired key gets
    /// StyleRules.CreateGroupRule instead of a BoxFrame rule.
    /// </summary>
    private static ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> CreateParagraphHandlers() {
        ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> registry = new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>();
        DelegateHost<ConversionContext>.FactoryDelegate commonHandler;
        commonHandler = global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory;
        if (commonHandler == null) {
            commonHandler = new DelegateHost<ConversionContext>.FactoryDelegate(StyleRules.ContinueOutcome);
            global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory = commonHandler;
        }
        
        registry.emv(StringTable.ajq(1755483212), commonHandler);
        registry.emv(StringTable.ajq(1755483212), StringTable.ajq(1755483258), StyleRules.CreateGroupRule());
        return new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>(new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>[] {CommonHandlers, registry});
    }
    
    /// <summary>
    /// Builds a stand-alone registry without CommonHandlers, using one StringTable entry as the
    /// outer key for most rules.
    /// </summary>
    private static ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> CreateDocumentHandlers() {
        ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> registry = new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>();
        registry.emv(StringTable.ajq(1755483241), StyleRules.CreateGroupRule());
        // The length rule writes Styles.DefaultTabWidth.
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483160), StyleRules.CreateDefaultLengthRule(global::WebAlvetor.WordGlue4.Layout.Styles.DefaultTabWidth));
        // Two different child keys both target Styles.HeaderFooterFlags, each with its own flag
        // value.
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483185), StyleRules.CreateEnumStyleRule<global::WebAlvetor.WordGlue4.Layout.HeaderFooterControlFlags>(global::WebAlvetor.WordGlue4.Layout.Styles.HeaderFooterFlags, global::WebAlvetor.WordGlue4.Layout.HeaderFooterControlFlags.DifferentHeaderFooterOnFirstPage));
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483169), StyleRules.CreateEnumStyleRule<global::WebAlvetor.WordGlue4.Layout.HeaderFooterControlFlags>(global::WebAlvetor.WordGlue4.Layout.Styles.HeaderFooterFlags, global::WebAlvetor.WordGlue4.Layout.HeaderFooterControlFlags.DifferentHeaderFooterForEvenOddPages));
        
        SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> styleAction;
        styleAction = global::FrameHandlerTables.SharedHandlerCache.StyleAttributeCache;
        if (styleAction == null) {
            // Each attribute callback is cached in SharedHandlerCache the same way as
            // CommonFrameFactory. The cache field names do not match the methods they wrap: this
            // one holds FrameStyleReader.fgx.
            styleAction = new SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>>(FrameStyleReader.fgx);
            global::FrameHandlerTables.SharedHandlerCache.StyleAttributeCache = styleAction;
        }
        
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483335), StyleRules.CreateAttributeHandlerRule(styleAction));
        
        SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> paragraphAction;
        paragraphAction = global::FrameHandlerTables.SharedHandlerCache.ParagraphAttributeCache;
        if (paragraphAction == null) {
            // Holds FrameStyleReader.ApplyDoNotShadeFormData, though the cache field is called
            // ParagraphAttributeCache.
            paragraphAction = new SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>>(FrameStyleReader.ApplyDoNotShadeFormData);
            global::FrameHandlerTables.SharedHandlerCache.ParagraphAttributeCache = paragraphAction;
        }
        
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483388), StyleRules.CreateAttributeHandlerRule(paragraphAction));
        
        DelegateHost<ConversionContext>.FactoryDelegate commonHandler;
        commonHandler = global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory;
        if (commonHandler == null) {
            commonHandler = new DelegateHost<ConversionContext>.FactoryDelegate(StyleRules.ContinueOutcome);
            global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory = commonHandler;
        }
        
        // This key is registered both as a child of the outer key and, two steps below, as an
        // outer key of its own, which gives a nested level.
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483281), commonHandler);
        
        SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> tableAction;
        tableAction = global::FrameHandlerTables.SharedHandlerCache.TableAttributeCache;
        if (tableAction == null) {
            // Holds FrameStyleReader.ApplyFootnoteSeparator in TableAttributeCache.
            tableAction = new SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>>(FrameStyleReader.ApplyFootnoteSeparator);
            global::FrameHandlerTables.SharedHandlerCache.TableAttributeCache = tableAction;
        }
        
        registry.emv(StringTable.ajq(1755483281), StringTable.ajq(1755483258), StyleRules.CreateAttributeHandlerRule(tableAction));
        
        DelegateHost<ConversionContext>.FactoryDelegate groupHandler;
        // Reads the same CommonFrameFactory cache again, so after the first builder this is the
        // same delegate as commonHandler above.
        groupHandler = global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory;
        if (groupHandler == null) {
            groupHandler = new DelegateHost<ConversionContext>.FactoryDelegate(StyleRules.ContinueOutcome);
            global::FrameHandlerTables.SharedHandlerCache.CommonFrameFactory = groupHandler;
        }
        
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483278), groupHandler);
        
        SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>> sectionAction;
        sectionAction = global::FrameHandlerTables.SharedHandlerCache.SectionAttributeCache;
        if (sectionAction == null) {
            // Holds FrameStyleReader.ApplySettingsOption in SectionAttributeCache and is bound
            // under the second nested key.
            sectionAction = new SeqHelpers.Callback3<ConversionContext, ParseContext2, global::System.Collections.Generic.Dictionary<string, string>>(FrameStyleReader.ApplySettingsOption);
            global::FrameHandlerTables.SharedHandlerCache.SectionAttributeCache = sectionAction;
        }
        
        registry.emv(StringTable.ajq(1755483278), StringTable.ajq(1755483327), StyleRules.CreateAttributeHandlerRule(sectionAction));
        // One more child key under the outer key gets a group rule.
        registry.emv(StringTable.ajq(1755483241), StringTable.ajq(1755483305), StyleRules.CreateGroupRule());
        return registry;
    }
    
    /// <summary>
    /// Two keys each get a BoxFrame default-frame rule, and the result is combined with
    /// CommonHandlers.
    /// </summary>
    private static ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> CreateBoxFrameHandlers() {
        ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate> registry = new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>();
        registry.emv(StringTable.ajq(1755476809), StyleRules.CreateDefaultFrameRule<global::WebAlvetor.WordGlue4.Layout.BoxFrame>());
        registry.emv(StringTable.ajq(1755476861), StyleRules.CreateDefaultFrameRule<global::WebAlvetor.WordGlue4.Layout.BoxFrame>());
        return new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>(new ElementRegistry<string, DelegateHost<ConversionContext>.FactoryDelegate>[] {CommonHandlers, registry});
    }
    
    /// <summary>
    /// Order matters: CommonHandlers is built first because the box-frame, paragraph and
    /// structured-tag builders read it; DocumentHandlers does not use it.
    /// </summary>
    static FrameHandlerTables() {
        global::FrameHandlerTables.CommonHandlers = CreateCommonHandlers();
        global::FrameHandlerTables.BoxFrameHandlers = CreateBoxFrameHandlers();
        global::FrameHandlerTables.ParagraphHandlers = CreateParagraphHandlers();
        global::FrameHandlerTables.StructuredTagHandlers = CreateStructuredTagHandlers();
        global::FrameHandlerTables.ListHandlers = CreateListHandlers();
        global::FrameHandlerTables.DocumentHandlers = CreateDocumentHandlers();
    }
}
