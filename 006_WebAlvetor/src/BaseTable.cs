/*
 * Builds the static rule tables that map an element key, or a parent/child key pair, to a frame
 * directive, and holds the callbacks those directives invoke while a document is read. Several
 * tables merge CommonRules with their own entries, so the order of the static fields matters. The
 * FrameHandlers callbacks work on converter.CurrentFrame() and on state kept on the converter:
 * variables, the pending insert run, the paragraph context and the section fields. Many of them
 * fold a temporary frame's data into its parent and then detach that frame.
 */
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4.Layout;
using Rules = PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>;
using RuleEntry = Cache<ConverterBase>.CacheEntry;
using AttributeAction = SeqHelpers.Callback3<ConverterBase, ParseState, System.Collections.Generic.Dictionary<string, string>>;

internal static partial class BaseTable
{
  /// <summary>
  /// Declared first because static initializers in this file run in textual order, and the
  /// box-frame, paragraph and document tables pass CommonRules into their merged tables; moved
  /// below them, it would still be null when they are built.
  /// </summary>
  public static readonly Rules CommonRules = CreateCommonRules();
  public static readonly Rules BoxFrameRules = CreateBoxFrameRules();
  public static readonly Rules ParagraphRules = CreateParagraphRules();
  public static readonly Rules DocumentRules = CreateDocumentRules();
  public static readonly Rules FieldRules = CreateFieldRules();
  public static readonly Rules TableStyleRules = CreateTableStyleRules();

  private static Rules CreateDocumentRules()
  {
    Rules rules = new Rules();
    // The single key is registered with Continue, and the pair entry under the same key attaches a
    // BoxFrame directive to one child of it; the paragraph rules repeat this shape with
    // CreateBlock.
    rules.Add(ResourceStrings.GetString(-1833377726), new RuleEntry(FrameDirectives.Continue));
    rules.Add(ResourceStrings.GetString(-1833377726), ResourceStrings.GetString(-1833377675), FrameDirectives.AddNewFrame<BoxFrame>());
    // The local entries are merged with CommonRules into a new table, and that merged table is
    // what the field stores.
    return new Rules(new Rules[] { CommonRules, rules });
  }

  private static Rules CreateParagraphRules()
  {
    Rules rules = new Rules();
    rules.Add(ResourceStrings.GetString(-1833377691), new RuleEntry(FrameDirectives.Continue));
    rules.Add(ResourceStrings.GetString(-1833377691), ResourceStrings.GetString(-1833377769), FrameDirectives.CreateBlock());
    return new Rules(new Rules[] { CommonRules, rules });
  }

  private static Rules CreateTableStyleRules()
  {
    Rules rules = new Rules();
    // Most pair entries below share this first key as their parent and turn one child element into
    // a document-level setting: a default double for the tab width, a flag in HeaderFooterFlags,
    // or an attribute callback into StyleImporter.
    rules.Add(ResourceStrings.GetString(-1833377786), FrameDirectives.CreateBlock());
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377735), FrameDirectives.ApplyDefaultDoubleStyle(PropertyKey.DefaultTabWidth));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377746), FrameDirectives.ApplyEnumStyle(PropertyKey.HeaderFooterFlags, HeaderFooterOptions.DifferentHeaderFooterOnFirstPage));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377570), FrameDirectives.ApplyEnumStyle(PropertyKey.HeaderFooterFlags, HeaderFooterOptions.DifferentHeaderFooterForEvenOddPages));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377544), FrameDirectives.CreateAttributeRule(new AttributeAction(StyleImporter.ApplyDocumentSetting)));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377643), FrameDirectives.CreateAttributeRule(new AttributeAction(StyleImporter.ApplyDoNotShadeFormData)));
    // Two children are registered with Continue so that their own children, keyed by these child
    // strings in the next entries, reach the footnote-separator and compatibility-flag callbacks.
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377650), new RuleEntry(FrameDirectives.Continue));
    rules.Add(ResourceStrings.GetString(-1833377650), ResourceStrings.GetString(-1833377769), FrameDirectives.CreateAttributeRule(new AttributeAction(StyleImporter.ApplyFootnoteSeparator)));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377629), new RuleEntry(FrameDirectives.Continue));
    rules.Add(ResourceStrings.GetString(-1833377629), ResourceStrings.GetString(-1833377456), FrameDirectives.CreateAttributeRule(new AttributeAction(StyleImporter.ApplyCompatibilityFlag)));
    rules.Add(ResourceStrings.GetString(-1833377786), ResourceStrings.GetString(-1833377466), FrameDirectives.CreateBlock());
    // Returned as is, without CommonRules merged in, unlike the other tables built here.
    return rules;
  }

  private static Rules CreateBoxFrameRules()
  {
    Rules rules = new Rules();
    // Two different keys both add a BoxFrame.
    rules.Add(ResourceStrings.GetString(-1833377434), FrameDirectives.AddNewFrame<BoxFrame>());
    rules.Add(ResourceStrings.GetString(-1833377518), FrameDirectives.AddNewFrame<BoxFrame>());
    return new Rules(new Rules[] { CommonRules, rules });
  }

  private sealed class FrameHandlers
  {
    /// <summary>
    /// Single shared instance; the handlers have no fields of their own, so all the state they
    /// touch lives on the converter and the frames.
    /// </summary>
    public static readonly FrameHandlers Instance = new FrameHandlers();

    /// <summary>
    /// Returns a DummyContainer placeholder; CreateNullFrameB and CreateNullFrameC do the same for
    /// the other callback shapes.
    /// </summary>
    internal NullFrame CreateNullFrame(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      return new NullFrame(NullFrame.NullFrameKind.DummyContainer);
    }

    internal void ApplyTableStyle(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      // Expects the current frame to hold one conditional table style; its StyleStore is stored on
      // the parent under the key the attribute selects, e.g. a value equal to the first compared
      // string files it as TableOddRowStyleStore.
      Frame frame = converter.CurrentFrame();
      string style;
      // When the attribute is absent, null or matches none of the twelve strings, nothing is
      // stored, but the frame is still removed below.
      if (attributes.TryGetValue(ResourceStrings.GetString(-1833376095), out style) && style != null)
      {
        if (style == ResourceStrings.GetString(-1833376902))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableOddRowStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376918))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableOddColStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376998))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableEvenRowStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833377014))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableEvenColStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376966))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableFirstColStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376981))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableFirstRowStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376808))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableLastColStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376826))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableLastRowStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376780))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableTopRightCellStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376797))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableTopLeftCellStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376786))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableBottomRightCellStyleStore, frame.StyleStore);
        else if (style == ResourceStrings.GetString(-1833376867))
          frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableBottomLeftCellStyleStore, frame.StyleStore);
      }
      // The frame is detached in every case, so only its StyleStore, if stored, outlives it.
      frame.Parent.RemoveChild(frame);
    }

    internal ParagraphFrame CreateParagraphFrame(ConverterBase converter, ParseState state)
    {
      // New paragraphs inherit from the document's Paragraph style through BasedOn.
      return new ParagraphFrame { StyleStore = { BasedOn = converter.Styles.FindStyle(StyleBase.Paragraph) } };
    }

    internal void ApplyRunBookmark(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      // An absent or non-numeric id parses to null and the method returns; an id with no entry in
      // NoteBoxes returns too, so only known boxes are appended.
      int? id = XmlHelpers.ParseInt(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375600)));
      BoxContext info = null;
      if (!id.HasValue || !converter.NoteBoxes.TryGetValue(id.Value, out info))
        return;
      ((TextRunFrame)converter.CurrentFrame()).AppendFootnote(info.Box);
    }

    internal TextRunFrame CreateTextRunFrame(ConverterBase converter, ParseState state)
    {
      // A run built here starts with a pilcrow; CreateTextRunFrameB builds one without.
      TextRunFrame run = new TextRunFrame();
      run.AppendPilcrow();
      return run;
    }

    internal bool ApplyPilcrow(ConverterBase converter, ParseState state)
    {
      // Assumes the current frame is a TextRunFrame whose parent is a ParagraphFrame; either cast
      // throws InvalidCastException otherwise.
      TextRunFrame run = (TextRunFrame)converter.CurrentFrame();
      ParagraphFrame paragraph = (ParagraphFrame)run.Parent;
      // The run is kept on the paragraph's style store as PilcrowFrame and then removed from the
      // children, so it no longer counts as content.
      paragraph.StyleStore.SetTypedValue(PropertyKey.PilcrowFrame, run);
      paragraph.RemoveChild(run);
      return true;
    }

    internal System.Drawing.Color ParseColor(string text)
    {
      // Color.Empty is passed as the fallback argument.
      return ColorConversion.ParseColor(text, System.Drawing.Color.Empty);
    }

    /// <summary>
    /// Appends the line-break text to the current run; SetPageBreak appends a separator instead.
    /// </summary>
    internal void SetLineBreak(ConverterBase converter, ParseState state)
    {
      ((TextRunFrame)converter.CurrentFrame()).AppendText(ResourceStrings.GetString(-1833350898));
    }

    internal void SetPageBreak(ConverterBase converter, ParseState state)
    {
      ((TextRunFrame)converter.CurrentFrame()).AppendSeparator();
    }

    internal void SetVariable(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      // A missing value becomes an empty string, while a missing name stores nothing; a repeated
      // name overwrites the earlier value.
      string value = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375556)) ?? string.Empty;
      string name = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375600));
      if (name != null)
        converter.Variables[name] = value;
    }

    internal Frame CreateBookmarkFrame(ConverterBase converter, ParseState state)
    {
      Frame frame = new NullFrame();
      // Attributes are read from the reader, not taken as a parameter. A BookmarkFrame is built
      // only when SetVariable has already stored a variable under the same name; otherwise the
      // NullFrame is returned.
      string name = MetaFrame.GetValue(XmlHelpers.ReadAttributes(state.Reader), ResourceStrings.GetString(-1833375600));
      string text = null;
      if (name != null && converter.Variables.TryGetValue(name, out text))
        frame = new BookmarkFrame(text);
      return frame;
    }

    internal bool ReturnTrue(ConverterBase converter, ParseState state)
    {
      return true;
    }

    internal void StartBookmarkField(ConverterBase converter, ParseState state)
    {
      Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(state.Reader);
      // Sets a Primary-location context from three attributes; StartFieldAlt is identical but uses
      // Secondary. A new start replaces the current context, and EndField or EndFieldAlt resets it
      // to null.
      SourceInfo context = new SourceInfo();
      context.SetLocation(SourceInfo.Location.Primary);
      context.SetTitle(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833376842)));
      context.SetAuthor(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833376857)));
      context.SetSubject(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375600)));
      converter.SetParagraphContext(context);
    }

    internal void EndField(ConverterBase converter, ParseState state)
    {
      converter.SetParagraphContext(null);
    }

    internal void StartFieldAlt(ConverterBase converter, ParseState state)
    {
      Dictionary<string, string> attributes = XmlHelpers.ReadAttributes(state.Reader);
      SourceInfo context = new SourceInfo();
      context.SetLocation(SourceInfo.Location.Secondary);
      context.SetTitle(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833376842)));
      context.SetAuthor(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833376857)));
      context.SetSubject(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375600)));
      converter.SetParagraphContext(context);
    }

    internal void EndFieldAlt(ConverterBase converter, ParseState state)
    {
      converter.SetParagraphContext(null);
    }

    /// <summary>
    /// Appends a continuation separator to the current run; the two handlers below append an
    /// endnote mark and a footnote mark the same way. Each throws InvalidCastException when the
    /// current frame is not a TextRunFrame.
    /// </summary>
    internal void SetRunFontFlag(ConverterBase converter, ParseState state)
    {
      ((TextRunFrame)converter.CurrentFrame()).AppendContinuationSeparator();
    }

    internal void SetRunBoldFlag(ConverterBase converter, ParseState state)
    {
      ((TextRunFrame)converter.CurrentFrame()).AppendEndnoteMark();
    }

    internal void SetRunItalicFlag(ConverterBase converter, ParseState state)
    {
      ((TextRunFrame)converter.CurrentFrame()).AppendFootnoteMark();
    }

    internal SectionFrame CreateSectionFrame(ConverterBase converter, ParseState state)
    {
      return new SectionFrame();
    }

    internal SectionFrame CreateSectionFrameB(ConverterBase converter, ParseState state)
    {
      return new SectionFrame();
    }

    internal TableFrame CreateTableFrame(ConverterBase converter, ParseState state)
    {
      // New tables inherit from the document's Table style through BasedOn.
      return new TableFrame { StyleStore = { BasedOn = converter.Styles.FindStyle(StyleBase.Table) } };
    }

    internal bool ApplyRelativePosition(ConverterBase converter, ParseState state)
    {
      Frame frame = converter.CurrentFrame();
      // Nothing changes unless at least one anchor flag is present on the frame's style store.
      bool hasAnchorH = frame.StyleStore.HasBooleanValue(PropertyKey.RelativePositionAnchorH);
      bool hasAnchorV = frame.StyleStore.HasBooleanValue(PropertyKey.RelativePositionAnchorV);
      if (hasAnchorH | hasAnchorV)
      {
        // StyleImporter picks the flow from the frame and from which anchors are present.
        ShapePositioning flow = StyleImporter.ResolveFlow(frame, hasAnchorH, hasAnchorV);
        if (flow == ShapePositioning.InlineRelative)
        {
          // For InlineRelative flow, an axis with an anchor but no explicit offset and no
          // alignment takes its offset from the frame bounds, e.g. a horizontal anchor alone on a
          // frame at X 72 stores 72 as RelativePositionOffsetH.
          if (hasAnchorH && !frame.StyleStore.HasDoubleValue(PropertyKey.RelativePositionOffsetH) && !frame.StyleStore.HasBooleanValue(PropertyKey.AnchorAlignmentH))
            frame.StyleStore.SetTypedValue(PropertyKey.RelativePositionOffsetH, frame.Bounds.X);
          if (hasAnchorV && !frame.StyleStore.HasDoubleValue(PropertyKey.RelativePositionOffsetV) && !frame.StyleStore.HasBooleanValue(PropertyKey.AnchorAlignmentV))
            frame.StyleStore.SetTypedValue(PropertyKey.RelativePositionOffsetV, frame.Bounds.Y);
        }
        // Flow is written whenever an anchor was found, whatever flow was chosen.
        frame.StyleStore.SetTypedValue(PropertyKey.Flow, flow);
      }
      return true;
    }

    internal NullFrame CreateNullFrameB(ConverterBase converter, ParseState state)
    {
      return new NullFrame(NullFrame.NullFrameKind.DummyContainer);
    }

    internal bool ApplyTableGridColumns(ConverterBase converter, ParseState state)
    {
      Frame frame = converter.CurrentFrame();
      List<double> columns = new List<double>();
      // Each matching child adds one width, in child order.
      foreach (MetaFrame column in MetaFrame.FindChildren(frame, ResourceStrings.GetString(-1833377710)))
      {
        double? width = XmlHelpers.ParseDouble(column.GetAttribute(ResourceStrings.GetString(-1833375705)));
        // Widths are scaled by 0.05, so 2000 becomes 100; a missing or non-numeric width stays
        // null through the multiply and becomes 0.
        columns.Add((width * 0.05).GetValueOrDefault());
      }
      // The list goes to the parent and this frame is detached, so it leaves no content of its
      // own.
      frame.Parent.StyleStore.SetTypedValue(PropertyKey.TableGridColumns, columns);
      frame.Parent.RemoveChild(frame);
      return true;
    }

    internal AltChunkFrame CreateAltChunkFrame(ConverterBase converter, ParseState state)
    {
      // With no id, or an id that does not resolve, the frame is built with a null source.
      string id = MetaFrame.GetValue(XmlHelpers.ReadAttributes(state.Reader), ResourceStrings.GetString(-1833400424));
      ImageSource source = null;
      if (id != null)
      {
        Lookup.LookupResult locator;
        if ((locator = converter.ResolveResource(id)) != null)
        {
          // An absolute URI is loaded directly; otherwise the content is read from the converter's
          // source store using the lookup result.
          if (locator.ResolveUri().IsAbsoluteUri)
            source = ContentFactory.CreateFromUri(locator.ResolveUri());
          else
            source = ContentFactory.CreateForPart(converter.Context.Source.store, locator);
        }
      }
      return new AltChunkFrame(id, source);
    }

    internal bool ReturnTrueB(ConverterBase converter, ParseState state)
    {
      return true;
    }

    internal TextRunFrame CreateTextRunFrameB(ConverterBase converter, ParseState state)
    {
      return new TextRunFrame();
    }

    internal bool ApplyTextRunInsert(ConverterBase converter, ParseState state)
    {
      TextRunFrame run = (TextRunFrame)converter.CurrentFrame();
      // Remembers this run as the pending insert run, which ApplyStructuredTags later uses and
      // clears.
      converter.SetInsertRun(run);
      return true;
    }

    internal NullFrame CreateNullFrameC(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      return new NullFrame(NullFrame.NullFrameKind.DummyContainer);
    }

    internal void ApplyStructuredTags(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      Frame frame = converter.CurrentFrame();
      // The children are copied to an array before the loop moves them to the parent.
      Frame[] children = frame.Children.ToArray();
      // The pending run is prepended only when the first child is a ParagraphFrame; it is cleared
      // either way, so a run not used here is dropped.
      if (converter.GetInsertRun() != null && children.Length != 0 && children[0] is ParagraphFrame)
        children[0].PrependChild(converter.GetInsertRun());
      converter.SetInsertRun(null);
      foreach (Frame child in children)
      {
        // Each child is appended to the parent and flagged as a StructuredDocumentTag; the wrapper
        // frame itself is removed afterwards.
        frame.Parent.AppendChild(child);
        child.StyleStore.SetTypedValue(PropertyKey.StructuredDocumentTag, true);
      }
      frame.Parent.RemoveChild(frame);
    }

    internal void ResetSectionState(ConverterBase converter, ParseState state)
    {
      // Clears every section field, so the next control starts from None, null strings and an
      // empty item list; the setters below fill them in.
      converter.SectionKind = SectionKind.None;
      converter.SectionValue = null;
      converter.SectionName = converter.SectionTitle = null;
      converter.SectionItems.Clear();
    }

    internal void NoOp(ConverterBase converter, ParseState state)
    {
    }

    internal void SetSectionName(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionName = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516));
    }

    internal void SetSectionKindOne(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      // SetSectionKindOne marks ComboBox and SetSectionKindTwo marks DropDownList; the value,
      // title and item setters all read the same attribute.
      converter.SectionKind = SectionKind.ComboBox;
    }

    internal void SetSectionValue(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionValue = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516));
    }

    internal void SetSectionTitle(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionTitle = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516));
    }

    internal void SetSectionKindTwo(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionKind = SectionKind.DropDownList;
    }

    internal void SetSectionValueB(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionValue = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516));
    }

    internal void SetSectionTitleB(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      converter.SectionTitle = MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516));
    }

    internal void AddSectionItem(ConverterBase converter, ParseState state, Dictionary<string, string> attributes)
    {
      // Items are appended in arrival order, duplicates included; a missing attribute adds null.
      converter.SectionItems.Add(MetaFrame.GetValue(attributes, ResourceStrings.GetString(-1833375516)));
    }
  }
}
