/*
 * Builds the string-keyed tables that map keys to frame-building actions, and holds the handlers
 * those tables call while a document is parsed into frames. Each handler receives the Element2
 * context and the current SourceToken, and most act on element.GetCurrentFrame(). Several handlers
 * copy a frame's style store or data onto its parent and then detach the frame, so that markup
 * becomes style properties rather than child frames. Revision, bookmark, current-run and
 * text-state handlers share state through fields on Element2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WebAlvetor.WordGlue4.Layout;

internal static partial class ParserMappings
{
    /// <summary>
    /// Static fields initialise in declaration order. BoxStyles, SectionStyles and DefaultStyles
    /// read BaseStyles while they are being built, so BaseStyles must stay declared above them or
    /// they would combine a null map.
    /// </summary>
    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> BaseStyles = CreateBaseStyles();

    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> BoxStyles = CreateBoxStyles();

    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> SectionStyles = CreateSectionStyles();

    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> DefaultStyles = CreateDefaultStyles();

    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> TextStyles = CreateTextStyles();

    /// <summary>
    /// Unlike the other Create methods shown here, CreateTableStyles returns its local map without
    /// merging BaseStyles.
    /// </summary>
    public static readonly DefinitionMap<string, ActionResult<Element2>.ActionFactory> TableStyles = CreateTableStyles();

    private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateDefaultStyles()
    {
        var local = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
        // The one-key entry and the two-key entry share the same first key; the two-key form pairs
        // that key with a second string, here to create a BoxFrame.
        local.Add(StringTable.Get(301771854), FrameBindings.Proceed);
        local.Add(StringTable.Get(301771854), StringTable.Get(301771833), FrameBindings.CreateFrame<BoxFrame>());
        // Combines BaseStyles and the local entries, in that array order.
        return new DefinitionMap<string, ActionResult<Element2>.ActionFactory>(new[] { BaseStyles, local });
    }

    private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateSectionStyles()
    {
        var local = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
        local.Add(StringTable.Get(301771817), FrameBindings.Proceed);
        local.Add(StringTable.Get(301771817), StringTable.Get(301771803), FrameBindings.ElementBlock());
        return new DefinitionMap<string, ActionResult<Element2>.ActionFactory>(new[] { BaseStyles, local });
    }

    private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateTableStyles()
    {
        var local = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
        local.Add(StringTable.Get(301771786), FrameBindings.ElementBlock());
        local.Add(StringTable.Get(301771786), StringTable.Get(301772277), FrameBindings.DefaultScaledStyle(StyleProperty.DefaultTabWidth));
        // Both entries write the same HeaderFooterFlags property, each with a different enum
        // member.
        local.Add(StringTable.Get(301771786), StringTable.Get(301772258), FrameBindings.EnumStyle<HeaderFooterOptions>(StyleProperty.HeaderFooterFlags, HeaderFooterOptions.DifferentHeaderFooterOnFirstPage));
        local.Add(StringTable.Get(301771786), StringTable.Get(301772242), FrameBindings.EnumStyle<HeaderFooterOptions>(StyleProperty.HeaderFooterFlags, HeaderFooterOptions.DifferentHeaderFooterForEvenOddPages));
        local.Add(StringTable.Get(301771786), StringTable.Get(301772212), FrameBindings.WithAttributeHandler(StyleImporter.ApplyDocumentSetting));
        local.Add(StringTable.Get(301771786), StringTable.Get(301772185), FrameBindings.WithAttributeHandler(StyleImporter.ApplyDoNotShadeFormData));
        // Registers a key that the next entry then uses as the first part of its two-key pair; the
        // same pattern repeats for the compatibility entries.
        local.Add(StringTable.Get(301771786), StringTable.Get(301772162), FrameBindings.Proceed);
        local.Add(StringTable.Get(301772162), StringTable.Get(301771803), FrameBindings.WithAttributeHandler(StyleImporter.ApplyFootnoteSeparator));
        local.Add(StringTable.Get(301771786), StringTable.Get(301772143), FrameBindings.Proceed);
        local.Add(StringTable.Get(301772143), StringTable.Get(301772124), FrameBindings.WithAttributeHandler(StyleImporter.ApplyCompatibilityFlag));
        local.Add(StringTable.Get(301771786), StringTable.Get(301772106), FrameBindings.ElementBlock());
        return local;
    }

    private static DefinitionMap<string, ActionResult<Element2>.ActionFactory> CreateBoxStyles()
    {
        var local = new DefinitionMap<string, ActionResult<Element2>.ActionFactory>();
        local.Add(StringTable.Get(301772074), FrameBindings.CreateFrame<BoxFrame>());
        local.Add(StringTable.Get(301772062), FrameBindings.CreateFrame<BoxFrame>());
        return new DefinitionMap<string, ActionResult<Element2>.ActionFactory>(new[] { BaseStyles, local });
    }

    /// <summary>
    /// Ignores its arguments. CreateDummyNullFrame and CreateNullFrameWithAttributes return the
    /// same DummyContainer kind of frame.
    /// </summary>
    private static NullFrame CreateNullFrame(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        return new NullFrame(NullFrame.Kind.DummyContainer);
    }

    private static void ApplyTableStyle(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        Frame frame = element.GetCurrentFrame();
        string kind;
        // When the attribute is missing, every branch is skipped, but the frame is still removed
        // at the end, so its styles are dropped.
        if (attributes.TryGetValue(StringTable.Get(301771645), out kind) && kind != null)
        {
            if (kind == StringTable.Get(301772598))
            {
                // Stores the frame's own style store object on the parent under the matching
                // conditional property; for example, one kind sets TableOddRowStyleStore. A kind
                // that matches no branch stores nothing.
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableOddRowStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301772582))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableOddColStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301772566))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableEvenRowStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301772550))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableEvenColStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301772022))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableFirstColStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301772007))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableFirstRowStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771988))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableLastColStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771978))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableLastRowStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771960))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableTopRightCellStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771951))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableTopLeftCellStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771938))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableBottomRightCellStyleStore, frame.StyleStore);
            }
            else if (kind == StringTable.Get(301771921))
            {
                frame.Parent.StyleStore.Set<CascadingStyleStore>(StyleProperty.TableBottomLeftCellStyleStore, frame.StyleStore);
            }
        }
        // Detaching comes after the Set calls because they still read frame.Parent. From here on,
        // the frame survives only as the stored style store.
        frame.Parent.RemoveChild(frame);
    }

    private static ParagraphFrame CreateParagraphFrame(Element2 element, SourceToken token)
    {
        // Basing the new paragraph's style store on a stylesheet style lets properties it does not
        // set fall back to that style.
        return new ParagraphFrame{
            StyleStore={
                BasedOn=element.Stylesheet.GetStyle(ColorIndex.DirectFormattingAppliedToParagraphFrame)
            }
        };
    }

    private static void ApplyCharacterStyle(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        int? styleId = XmlHelpers.ParseInt(MetaFrame.GetValue(attributes, StringTable.Get(301770156)));
        BoxContext context = null;
        // A missing or non-numeric id, or an id not found in StyleContexts, returns before the
        // frame is touched.
        if (!styleId.HasValue || !element.StyleContexts.TryGetValue(styleId.Value, out context))
        {
            return;
        }

        ((TextRunFrame)element.GetCurrentFrame()).SetCharacterStyle(context.Box);
    }

    /// <summary>
    /// Unlike CreateRunFrame, this calls Initialize on the run before returning it.
    /// </summary>
    private static TextRunFrame CreateTextRunFrame(Element2 element, SourceToken token)
    {
        var run = new TextRunFrame();
        run.Initialize();
        return run;
    }

    /// <summary>
    /// Keeps the run that carries the paragraph mark as the paragraph's PilcrowFrame property and
    /// detaches it from the paragraph's children. The cast throws if the run's parent is not a
    /// ParagraphFrame. Otherwise the method returns true.
    /// </summary>
    private static bool ApplyParagraphMark(Element2 element, SourceToken token)
    {
        var run = (TextRunFrame)element.GetCurrentFrame();
        var paragraph = (ParagraphFrame)run.Parent;
        paragraph.StyleStore.Set<TextRunFrame>(StyleProperty.PilcrowFrame, run);
        paragraph.RemoveChild(run);
        return true;
    }

    private static Color ParseColor(string value)
    {
        return ColorConversion.ParseColor(value, Color.Empty);
    }

    /// <summary>
    /// Appends a newline character to the run's text, whereas AddLineBreak calls the run's own
    /// AddLineBreak method.
    /// </summary>
    private static void InsertBreak(Element2 element, SourceToken token)
    {
        ((TextRunFrame)element.GetCurrentFrame()).AppendText("\n");
    }

    private static void EndTextRun(Element2 element, SourceToken token)
    {
        ((TextRunFrame)element.GetCurrentFrame()).Close();
    }

    /// <summary>
    /// Records a bookmark id-to-name mapping for ResolveBookmark. A missing name is stored as an
    /// empty string, a missing id stores nothing, and a repeated id overwrites the earlier name.
    /// </summary>
    private static void StoreBookmark(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        var name = MetaFrame.GetValue(attributes, StringTable.Get(301770112)) ?? string.Empty;
        var id = MetaFrame.GetValue(attributes, StringTable.Get(301770156));
        if (id != null)
        {
            element.Bookmarks[id] = name;
        }
    }

    /// <summary>
    /// Reads the id straight from the token's reader. With no id, or an id that has no stored name,
    /// the method returns an empty NullFrame instead of a BookmarkFrame, so the caller always gets
    /// a frame.
    /// </summary>
    private static Frame ResolveBookmark(Element2 element, SourceToken token)
    {
        Frame frame = new NullFrame();
        var id = MetaFrame.GetValue(XmlHelpers.ReadAttributes(token.Reader), StringTable.Get(301770156));
        string name = null;
        if (id != null && element.Bookmarks.TryGetValue(id, out name))
        {
            frame = new BookmarkFrame(name);
        }
        return frame;
    }

    /// <summary>
    /// Returns true unconditionally, as AcceptAny does.
    /// </summary>
    private static bool AcceptAlways(Element2 element, SourceToken token)
    {
        return true;
    }

    /// <summary>
    /// StartRevision and StartDeletion differ only in the revision kind. Each replaces any revision
    /// already set, and StopRevision or StopDeletion resets it to null, so revisions do not nest.
    /// </summary>
    private static void StartRevision(Element2 element, SourceToken token)
    {
        Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(token.Reader);
        var revision = new Revision();
        revision.SetKind(Revision.RevisionKind.Insertion);
        revision.SetAuthor(MetaFrame.GetValue(attributes, StringTable.Get(301771898)));
        revision.SetDate(MetaFrame.GetValue(attributes, StringTable.Get(301771883)));
        revision.SetId(MetaFrame.GetValue(attributes, StringTable.Get(301770156)));
        element.SetRevision(revision);
    }

    private static void StopRevision(Element2 element, SourceToken token)
    {
        element.SetRevision(null);
    }

    private static void StartDeletion(Element2 element, SourceToken token)
    {
        Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(token.Reader);
        var revision = new Revision();
        revision.SetKind(Revision.RevisionKind.Deletion);
        revision.SetAuthor(MetaFrame.GetValue(attributes, StringTable.Get(301771898)));
        revision.SetDate(MetaFrame.GetValue(attributes, StringTable.Get(301771883)));
        revision.SetId(MetaFrame.GetValue(attributes, StringTable.Get(301770156)));
        element.SetRevision(revision);
    }

    private static void StopDeletion(Element2 element, SourceToken token)
    {
        element.SetRevision(null);
    }

    private static void AddLineBreak(Element2 element, SourceToken token)
    {
        ((TextRunFrame)element.GetCurrentFrame()).AddLineBreak();
    }

    private static void ClearRunFormatting(Element2 element, SourceToken token)
    {
        ((TextRunFrame)element.GetCurrentFrame()).ClearFormatting();
    }

    private static void InsertFieldEnd(Element2 element, SourceToken token)
    {
        ((TextRunFrame)element.GetCurrentFrame()).InsertFieldEnd();
    }

    private static SectionFrame CreateSectionFrame(Element2 element, SourceToken token)
    {
        return new SectionFrame();
    }

    /// <summary>
    /// The start and the end of a section both produce a fresh, unconfigured SectionFrame.
    /// </summary>
    private static SectionFrame CreateSectionEndFrame(Element2 element, SourceToken token)
    {
        return new SectionFrame();
    }

    private static TableFrame CreateTableFrame(Element2 element, SourceToken token)
    {
        // New tables base their style store on the stylesheet's default table style.
        return new TableFrame{
            StyleStore={ BasedOn=element.Stylesheet.GetStyle(ColorIndex.DefaultTableStyle) }
        };
    }

    private static bool ResolveRelativePosition(Element2 element, SourceToken token)
    {
        Frame frame = element.GetCurrentFrame();
        bool anchorH = frame.StyleStore.Contains(StyleProperty.RelativePositionAnchorH);
        bool anchorV = frame.StyleStore.Contains(StyleProperty.RelativePositionAnchorV);
        // Only frames with at least one anchor property, whether their own or inherited, are
        // changed; all other frames keep their flow unchanged.
        if (anchorH | anchorV)
        {
            FlowMode flow = StyleImporter.ResolveFlow(frame, anchorH, anchorV);
            if (flow == FlowMode.InlineRelative)
            {
                // When an anchor exists but the frame has no own offset and no alignment, its
                // current bounds become the offset. For example, a frame at Bounds.X = 72 with an
                // H anchor gets RelativePositionOffsetH = 72. ContainsOwn ignores inherited
                // offsets, while Contains also sees inherited alignment.
                if (anchorH && !frame.StyleStore.ContainsOwn(StyleProperty.RelativePositionOffsetH) && !frame.StyleStore.Contains(StyleProperty.AnchorAlignmentH))
                {
                    frame.StyleStore.Set(StyleProperty.RelativePositionOffsetH, frame.Bounds.X);
                }

                if (anchorV && !frame.StyleStore.ContainsOwn(StyleProperty.RelativePositionOffsetV) && !frame.StyleStore.Contains(StyleProperty.AnchorAlignmentV))
                {
                    frame.StyleStore.Set(StyleProperty.RelativePositionOffsetV, frame.Bounds.Y);
                }
            }

            // Flow is written whenever an anchor exists, whichever mode ResolveFlow returns.
            frame.StyleStore.Set<FlowMode>(StyleProperty.Flow, flow);
        }

        return true;
    }

    private static NullFrame CreateDummyNullFrame(Element2 element, SourceToken token)
    {
        return new NullFrame(NullFrame.Kind.DummyContainer);
    }

    private static bool ApplyGridColumns(Element2 element, SourceToken token)
    {
        var frame = element.GetCurrentFrame();
        var arrayCellWidth = new System.Collections.Generic.List<double>();
        foreach (MetaFrame tr in MetaFrame.FindAll(frame, StringTable.Get(301771870)))
        {
            // Converts each grid-column width from twips at 20 per point, so 2880 twips gives 144
            // points. An unparseable width yields null, which GetValueOrDefault turns into 0.
            var cellWidth_twips = XmlHelpers.ParseDouble(tr.GetAttribute(StringTable.Get(301770235)));
            var twipsToPoints = 0.05d;
            arrayCellWidth.Add((cellWidth_twips * twipsToPoints).GetValueOrDefault());
        }

        // The list goes to the parent's style store and the grid frame is detached, so it does not
        // remain a child.
        frame.Parent.StyleStore.Set<System.Collections.Generic.List<double>>(StyleProperty.TableGridColumns, arrayCellWidth);
        frame.Parent.RemoveChild(frame);
        return true;
    }

    private static AltChunkFrame CreateAltChunkFrame(Element2 element, SourceToken token)
    {
        // Absolute target URIs are loaded directly, and relative ones are resolved through the
        // package lookup. A missing id or an unknown relationship leaves source null, but an
        // AltChunkFrame is still returned, with a null id when none was given.
        var relationshipId = MetaFrame.GetValue(XmlHelpers.ReadAttributes(token.Reader), StringTable.Get(301779742));
        PartSource source = null;
        if (relationshipId != null)
        {
            Lookup.LookupResult target;
            if ((target = element.GetRelationship(relationshipId)) != null)
            {
                if (target.GetTargetUri().IsAbsoluteUri)
                {
                    source = ContentFactory.FromUri(target.GetTargetUri());
                }
                else
                {
                    source = ContentFactory.CreateForResponse(element.Document.Package.Lookup, target);
                }
            }
        }

        return new AltChunkFrame(relationshipId, source);
    }

    private static bool AcceptAny(Element2 element, SourceToken token)
    {
        return true;
    }

    private static TextRunFrame CreateRunFrame(Element2 element, SourceToken token)
    {
        return new TextRunFrame();
    }

    /// <summary>
    /// Records the current run on Element2 so that WrapChildrenInTag can later prepend it to a
    /// paragraph.
    /// </summary>
    private static bool SetCurrentRun(Element2 element, SourceToken token)
    {
        var run = (TextRunFrame)element.GetCurrentFrame();
        element.SetCurrentRun(run);
        return true;
    }

    private static NullFrame CreateNullFrameWithAttributes(Element2 element, SourceToken token, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        return new NullFrame(NullFrame.Kind.DummyContainer);
    }

    private static void WrapChildrenInTag(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        var frame = element.GetCurrentFrame();
        // Copies the children into an array so the loop below works on a fixed list while children
        // are moved to the parent.
        Frame[] children = System.Linq.Enumerable.ToArray<Frame>((IEnumerable<Frame>)frame.Children);
        // A pending current run goes to the start of the first child only when that child is a
        // ParagraphFrame; the current run is cleared in every case.
        if (element.GetCurrentRun() != null && children.Length != 0 && children[0] is ParagraphFrame)
        {
            children[0].PrependChild(element.GetCurrentRun());
        }

        element.SetCurrentRun(null);
        foreach (var child in children)
        {
            // Children are appended at the end of the parent's child list, each flagged as
            // StructuredDocumentTag, and then the wrapper itself is removed.
            frame.Parent.AppendChild(child);
            child.StyleStore.Set(StyleProperty.StructuredDocumentTag, true);
        }

        frame.Parent.RemoveChild(frame);
    }

    /// <summary>
    /// Returns every text-state field that the Set handlers below fill to its empty value; without
    /// this call, values from earlier handlers remain on Element2.
    /// </summary>
    private static void ResetState(Element2 element, SourceToken token)
    {
        element.State = StateKind.None;
        element.WrapText = null;
        element.CurrentText = element.OtherText = null;
        element.StateValues.Clear();
    }

    private static void NoOp(Element2 element, SourceToken token)
    {
    }

    private static void SetCurrentText(Element2 element, SourceToken token, System.Collections.Generic.Dictionary<string, string> attributes)
    {
        // The Set*Text handlers and AddStateValue all read the same attribute key; they differ
        // only in which Element2 field receives the value.
        element.CurrentText = MetaFrame.GetValue(attributes, StringTable.Get(301770168));
    }

    private static void SetStateOne(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        // SetStateOne and SetStateTwo change only State and leave the text fields as they are.
        element.State = StateKind.First;
    }

    private static void SetWrapText(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        element.WrapText = MetaFrame.GetValue(attributes, StringTable.Get(301770168));
    }

    private static void SetOtherText(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        element.OtherText = MetaFrame.GetValue(attributes, StringTable.Get(301770168));
    }

    private static void SetStateTwo(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        element.State = StateKind.Second;
    }

    private static void SetWrapTextB(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        element.WrapText = MetaFrame.GetValue(attributes, StringTable.Get(301770168));
    }

    private static void SetOtherTextB(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        element.OtherText = MetaFrame.GetValue(attributes, StringTable.Get(301770168));
    }

    private static void AddStateValue(Element2 element, SourceToken token, Dictionary<string, string> attributes)
    {
        // Each call appends, so repeated values accumulate until ResetState clears the list.
        element.StateValues.Add(MetaFrame.GetValue(attributes, StringTable.Get(301770168)));
    }
}
