/*
 * Lays out an inline run of text as an ordered list of segments, where each segment is plain text,
 * a tab, a pilcrow, a footnote, a field code, a note marker, a separator or an anchored break. The
 * Append methods build the list, the Text getter flattens it into a string with marker strings,
 * and the setter parses such a string back into segments. During reflow the first segment's field
 * code has its references replaced by other frames' text and is then evaluated, and the result is
 * written back as text, possibly split into line-break segments. Line-breaking helpers merge
 * compatible frames, split off a trailing word or tab into a new frame and test word boundaries.
 * Offsets and space rendering use the per-line items in _LineInfo.
 */
using System;
using System.Collections.Generic;
namespace WebAlvetor.WordGlue4.Layout;

using System.Text;
using WebAlvetor.WordGlue4.Rendering;

public sealed partial class TextRunFrame : Frame {

  private SourceInfo _Context;
  private bool _Hidden;
  private double? _BaseSpacing;
  private double? _ExtraSpacing;
  /// <summary>
  /// Per-line pieces with leading and trailing space counts and per-character widths. While null,
  /// BuildSpacedText returns an empty string and OffsetAt returns 0.
  /// </summary>
  private List<SpacedTextItem> _LineInfo;
  private bool _IsPseudoRun;
  /// <summary>
  /// Filled lazily by EnsureMetrics from the unscaled font and kept afterwards.
  /// </summary>
  private FontMetrics _CachedMetrics;
  /// <summary>
  /// Set by InsertContinuation on the frame it inserts, and carried over by NewSelf.
  /// </summary>
  private bool _IsHyphenated;
  internal bool isFirstPass;
  internal bool isLocked;
  /// <summary>
  /// Segments in reading order. Most queries look only at the first or last entry.
  /// </summary>
  private List<RunSegment> _Runs = new List<RunSegment>();

  public TextRunFrame() { }
  internal TextRunFrame(string text) { AppendText(text); }
  internal TextRunFrame(bool constructSummary, CascadingStyleStore styleStore, StyleReader styleLink) : base(constructSummary, styleStore, styleLink) { }

  /// <summary>
  /// The only place in this code that sets the pseudo-run flag. The frame holds one empty text
  /// segment.
  /// </summary>
  internal static TextRunFrame CreatePlaceholder() { return new TextRunFrame(string.Empty) { _IsPseudoRun = true }; }

  /// <summary>
  /// Merges only when both frames hold exactly one plain, unanchored segment with the same field
  /// code and the same footnote object. Field codes are compared as string values and footnotes by
  /// reference. On success, `from`'s text is appended to this segment and the result is
  /// Unicode-normalized, while `from` itself is left unchanged. For example, "ab" merged with "c"
  /// gives "abc".
  /// </summary>
  internal bool TryMergeWith(TextRunFrame from) {
    if (_Runs.Count != 1) { return false; }
    if (from._Runs.Count != 1) { return false; }
    RunSegment myRun = _Runs[0];
    RunSegment fromRun = from._Runs[0];
    if (myRun.GetKind() != RunKind.Normal) { return false; }
    if (myRun.style.Anchor != LayoutScope.Zero) { return false; }
    if (myRun.GetFieldCode() != null) { return false; }
    if (myRun.style.Anchor != fromRun.style.Anchor) { return false; }
    if (myRun.GetKind() != fromRun.GetKind()) { return false; }
    if (myRun.GetFieldCode() != fromRun.GetFieldCode()) { return false; }
    if (!ReferenceEquals(myRun.GetFootnote(), fromRun.GetFootnote())) { return false; }
    myRun.SetText((myRun.GetText() + fromRun.GetText()).Normalize());
    return true;
  }

  internal SourceInfo GetContext() { return _Context; }
  internal void SetContext(SourceInfo context) { _Context = context; }
  internal bool IsHidden() { return _Hidden; }
  internal void SetHidden(bool hidden) { _Hidden = hidden; }
  internal int GetRunCount() { return _Runs.Count; }
  internal bool IsPageBreak() { return IsBreak(LayoutScope.Page); }
  internal bool IsColumnBreak() { return IsBreak(LayoutScope.Column); }
  /// <summary>
  /// A frame counts as a break only when its single segment carries that anchor. A frame with
  /// several segments is never a break.
  /// </summary>
  private bool IsBreak(LayoutScope type) {
    if (_Runs.Count != 1) { return false; }
    return _Runs[0].style.Anchor == type;
  }

  /// <summary>
  /// Returns true for an empty list. Footnote marks are skipped, and every character at or below
  /// the space code, control characters included, counts as whitespace. A line anchor, or any kind
  /// other than Normal, ends the test with false.
  /// </summary>
  internal bool IsWhitespaceOnly() {
    foreach (RunSegment r in _Runs) {
      if (r.style.Anchor == LayoutScope.Line) { return false; }
      if (r.GetKind() == RunKind.FootnoteMark) { continue; }
      if (r.GetKind() != RunKind.Normal) { return false; }
      if (!string.IsNullOrEmpty(r.GetText())) { for (int i = 0; i < r.GetText().Length; i++) { if (r.GetText()[i] > ' ') { return false; } } }
    }
    return true;
  }

  /// <summary>
  /// Returns true only when every segment is plain, unanchored and has null or empty text, and also
  /// for an empty list.
  /// </summary>
  internal bool IsEmptyRun() {
    foreach (RunSegment r in _Runs) {
      if (r.style.Anchor != LayoutScope.Zero) { return false; }
      if (r.GetKind() != RunKind.Normal) { return false; }
      if (!string.IsNullOrEmpty(r.GetText())) { return false; }
    }
    return true;
  }

  internal bool HasFieldCode() {
    bool ret = false;
    foreach (RunSegment r in _Runs) {
      if (r.GetKind() == RunKind.FieldCode) {
        ret = true;
        break;
      }
    }
    return ret;
  }

  /// <summary>
  /// With no segments, a fresh zero-anchored style is returned instead of a shared one.
  /// </summary>
  internal BreakContext GetFirstStyle() {
    if (_Runs.Count > 0) { return _Runs[0].style; }
    return BreakContext.AtZero();
  }
  private static bool IsDigit(char ch) { return ch >= '0' && ch <= '9'; }
  private static bool HasDigit(string str) { foreach (char ch in str) { if (IsDigit(ch)) { return true; } } return false; }

  /// <summary>
  /// Returns the width of one space glyph plus CharacterSpacing (default 0) plus the extra spacing
  /// (null counts as 0). For example, a space of 2.5 with spacing 0.5 and no extra gives 3.0.
  /// </summary>
  internal double MeasureWidth(FontCache2 fonts) {
    return StyleDefaults.GetFontFace(fonts, GetStyleLink(), StyleStore).MeasureChar(' ') + StyleStore.GetDoubleValue(PropertyKey.CharacterSpacing, 0.0) + GetExtraSpacing().GetValueOrDefault();
  }
  /// <summary>
  /// Rebuilds each line item as its leading spaces, then its text, then its trailing spaces, all
  /// concatenated.
  /// </summary>
  internal string BuildSpacedText() {
    if (_LineInfo == null) { return string.Empty; }
    StringBuilder ret = new StringBuilder();
    foreach (SpacedTextItem info in _LineInfo) {
      for (int j = 0; j < info.GetLeadingPadding(); j++) { ret.Append(' '); }
      ret.Append(info.GetText());
      for (int j = 0; j < info.GetTrailingPadding(); j++) { ret.Append(' '); }
    }
    return ret.ToString();
  }

  /// <summary>
  /// Walks the line items, counting characters, until `position` is reached, and returns the
  /// horizontal offset there. Each padding space adds `increment`, which is the space width plus
  /// the base spacing, and each text character adds its own width. An item that ends before
  /// `position` is skipped whole, using its stored spacing plus its padding times `increment`. For
  /// example, with increment 3 and an item "ab" with one leading space, position 2 gives 3 + width
  /// of 'a'. A position past the end returns the full total.
  /// </summary>
  internal double OffsetAt(DocumentModel model, int position) {
    if (_LineInfo == null) { return 0.0; }
    double increment = MeasureWidth(model.Resources) + GetBaseSpacing().GetValueOrDefault();
    int passed = 0;
    double ret = 0.0;
    foreach (SpacedTextItem info in _LineInfo) {
      string lineText = info.GetText();
      int len = info.GetLeadingPadding() + info.GetTrailingPadding();
      // Strict `<` means a position exactly at an item's end still walks into that item rather
      // than skipping it.
      if (passed + lineText.Length + len < position) {
        ret += info.GetSpacing() + (len * increment);
        passed += lineText.Length + info.GetLeadingPadding() + info.GetTrailingPadding();
        continue;
      }
      for (int i = 0; i < info.GetLeadingPadding(); i++) {
        if (position == passed++) { return ret; }
        ret += increment;
      }
      double[] widths = info.CopyValues();
      for (int i = 0; i < lineText.Length; i++) {
        if (position == passed++) { return ret; }
        ret += widths[i];
      }
      for (int i = 0; i < info.GetTrailingPadding(); i++) {
        if (position == passed++) { return ret; }
        ret += increment;
      }
    }
    return ret;
  }

  /// <summary>
  /// Returns true when either frame is empty or either boundary segment has no text. Otherwise it
  /// returns true only when the last character on the left and the first character on the right
  /// agree on IsBreakingSpace.
  /// </summary>
  internal static bool CanJoin(TextRunFrame left, TextRunFrame right) {
    if (left._Runs.Count == 0 || right._Runs.Count == 0) { return true; }
    string textLeft = left._Runs[left._Runs.Count - 1].GetText();
    string textRight = right._Runs[0].GetText();
    if (string.IsNullOrEmpty(textLeft) || string.IsNullOrEmpty(textRight)) { return true; }
    return IsBreakingSpace(textLeft[textLeft.Length - 1]) == IsBreakingSpace(textRight[0]);
  }
  /// <summary>
  /// A trailing tab segment is removed and replaced by a new TabFrame that copies this frame's
  /// style values. Otherwise the text is cut after its last space, which stays here: "hello world"
  /// keeps "hello " and returns a frame holding "world". Text ending in a space returns a frame
  /// with empty text. The new frame is not inserted into the tree here.
  /// </summary>
  internal Frame SplitTrailingWord() {
    if (_Runs.Count == 0) { return null; }
    RunSegment last = _Runs[_Runs.Count - 1];
    if (last.GetKind() == RunKind.Tab) {
      _Runs.Remove(last);
      return NewTabFrame();
    }
    int position = last.GetText() == null ? -1 : last.GetText().LastIndexOf(' ');
    // Null text or text without a space leaves this frame unchanged and returns null.
    if (position == -1) { return null; }
    string lastWord = last.GetText().Substring(position + 1);
    last.SetText(last.GetText().Substring(0, position + 1));
    return NewHyphen(lastWord, null);
  }

  public override string Summary {
    get {
      string originalString = DescribeSelf();
      // Descriptions longer than 200 characters are cut to 200 and given a suffix string.
      string newstr = originalString.Length > 200 ? originalString.Substring(0, 200) + ResourceStrings.GetString(-1833372129) : originalString;
      string listString = IsHidden() ? ResourceStrings.GetString(-1833372151) : string.Empty;
      return base.Summary + ResourceStrings.GetString(-1833350867) + listString + ResourceStrings.GetString(-1833392083) + newstr + ResourceStrings.GetString(-1833349099);
    }
  }
  internal void AppendText(string str) { _Runs.Add(new RunSegment(str)); }
  internal void AppendText(TextRunFrame other) {
    // Copies other's segments one by one with Clone, so footnote objects are not carried over.
    foreach (RunSegment run in other._Runs) { _Runs.Add(run.Clone()); }
  }
  internal void AppendFootnote(Frame inlineMarker) {
    RunSegment run = new RunSegment(RunKind.Footnote);
    run.SetFootnote(inlineMarker);
    _Runs.Add(run);
  }
  internal void AppendFieldCode(string str) {
    // Field-code segments whose code is exactly empty are dropped first. Null codes and non-empty
    // codes stay.
    RemoveBlankFieldCodeRuns();
    RunSegment run = new RunSegment(RunKind.FieldCode);
    run.SetFieldCode(str);
    _Runs.Add(run);
  }
  internal void AppendStyled(BreakContext format) { _Runs.Add(new RunSegment(format)); }
  internal void AppendPilcrow() { _Runs.Add(new RunSegment(RunKind.Pilcrow)); }
  internal void AppendTab() { _Runs.Add(new RunSegment(RunKind.Tab)); }
  internal void AppendFootnoteMark() { _Runs.Add(new RunSegment(RunKind.FootnoteMark)); }
  internal void AppendEndnoteMark() { _Runs.Add(new RunSegment(RunKind.EndnoteMark)); }
  internal void AppendSeparator() { _Runs.Add(new RunSegment(RunKind.Separator)); }
  internal void AppendContinuationSeparator() { _Runs.Add(new RunSegment(RunKind.ContinuationSeparator)); }
  internal void InsertStyled(int position, BreakContext format) { _Runs.Insert(position, new RunSegment(format)); }
  /// <summary>
  /// Iterates backwards so RemoveAt does not shift indices that have not been visited yet.
  /// </summary>
  private void RemoveBlankFieldCodeRuns() { for (int i = _Runs.Count - 1; i >= 0; i--) { if (_Runs[i].GetKind() == RunKind.FieldCode && _Runs[i].GetFieldCode() == string.Empty) { _Runs.RemoveAt(i); } } }

  internal IList<SpacedTextItem> GetLineItems() { return _LineInfo; }

  internal bool StartsWithNormal() { return _Runs.Count > 0 && _Runs[0].GetKind() == RunKind.Normal; }

  /// <summary>
  /// True only when the last segment is plain text ending with a fixed marker string.
  /// </summary>
  internal bool EndsWithMarker() {
    if (_Runs.Count == 0) { return false; }
    RunSegment lastRun = _Runs[_Runs.Count - 1];
    return lastRun.GetKind() == RunKind.Normal &&
           lastRun.GetText() != null &&
           lastRun.GetText().EndsWith(ResourceStrings.GetString(-1833394194));
  }

  private char? GetFirstCharacter() { return GetFirstNonBlankCharacterInFrameAndPrevFrames(0); }
  /// <summary>
  /// With no segments the start index is -1, so the search loop never runs and the result is null.
  /// </summary>
  private char? GetLastCharacter() { return GetLastNonBlankCharacterInFrameAndPrevFrames(_Runs.Count - 1); }

  /// <summary>
  /// An empty frame or a leading footnote counts as a boundary. Otherwise the first segment must be
  /// plain, unanchored, non-empty text, and the result is true when TextBoundaryRules reports no
  /// word break between 'x' and that text's first character.
  /// </summary>
  internal bool StartsAtBoundary() {
    if (_Runs.Count == 0) { return true; }
    RunSegment first = _Runs[0];
    if (first.GetKind() == RunKind.Footnote) { return true; }
    if (first.style.Anchor != LayoutScope.Zero || first.GetKind() != RunKind.Normal || string.IsNullOrEmpty(first.GetText())) { return false; }
    string text = first.GetText();
    return !TextBoundaryRules.IsWordBreak('x', text[0]);
  }
  /// <summary>
  /// Mirrors StartsAtBoundary for the end. A trailing tab or empty text counts as a boundary, while
  /// null text or an anchored or non-plain segment does not.
  /// </summary>
  internal bool EndsAtBoundary() {
    if (_Runs.Count == 0) { return true; }
    RunSegment last = _Runs[_Runs.Count - 1];
    if (last.GetKind() == RunKind.Tab) { return true; }
    if (last.style.Anchor != LayoutScope.Zero || last.GetKind() != RunKind.Normal || last.GetText() == null) { return false; }
    string text = last.GetText();
    return text.Length == 0 || !TextBoundaryRules.IsWordBreak('x', text[text.Length - 1]);
  }
  /// <summary>
  /// Scans forward from startIndex and stops at the first segment that is not plain or that has
  /// border sides set. Returns the first character of the first segment with text, or null if none
  /// is found before stopping.
  /// </summary>
  private char? GetFirstNonBlankCharacterInFrameAndPrevFrames(int startIndex) {
    for (int i = startIndex; i < _Runs.Count; i++) {
      RunSegment run = _Runs[i];
      if (run.GetKind() != RunKind.Normal ||
          run.style.Scope != BorderSides.None) { break; }

      if (run.GetText() != null &&
          run.GetText().Length > 0) { return run.GetText()[0]; }
    }

    return default;
  }
  /// <summary>
  /// The backward counterpart: returns the last character of the nearest text segment, scanning
  /// down from startIndex.
  /// </summary>
  private char? GetLastNonBlankCharacterInFrameAndPrevFrames(int startIndex) {
    for (int i = startIndex; i >= 0; i--) {
      RunSegment run = _Runs[i];
      if (run.GetKind() != RunKind.Normal ||
          run.style.Scope != BorderSides.None) { break; }

      if (run.GetText() != null &&
          run.GetText().Length > 0) { return run.GetText()[run.GetText().Length - 1]; }
    }

    return default;
  }

  internal double? GetBaseSpacing() { return _BaseSpacing; }
  internal void SetBaseSpacing(double? value) { _BaseSpacing = value; }
  internal double? GetExtraSpacing() { return _ExtraSpacing; }
  internal void SetExtraSpacing(double? value) { _ExtraSpacing = value; }
  internal FontMetrics GetCachedMetrics() { return _CachedMetrics; }
  private void SetCachedMetrics(FontMetrics value) { _CachedMetrics = value; }
  internal void EnsureMetrics(ReflowState rs) {
    if (GetCachedMetrics() == null) { SetCachedMetrics(CreateUnscaledMetrics(rs.listNumbering.Resources)); }
  }

  internal override string DescribeSelf() { return Text; }
  /// <summary>
  /// When a single segment carries an anchor, the getter returns a bracketed style description
  /// instead of any text. Otherwise field codes with no evaluated text show their code between
  /// marker strings, evaluated ones show their text, and tabs and pilcrows with no text appear as
  /// their marker strings. Other segments without text add nothing.
  /// </summary>
  public string Text {
    get {
      if (_Runs.Count == 1 && _Runs[0].style.Anchor > LayoutScope.Zero) { return ResourceStrings.GetString(-1833372110) + _Runs[0].style.ToString() + ResourceStrings.GetString(-1833391851); }
      StringBuilder ret = new StringBuilder();
      foreach (RunSegment run in _Runs) {
        if (run.GetKind() == RunKind.FieldCode) {
          if (string.IsNullOrEmpty(run.GetText())) {
            ret.Append(ResourceStrings.GetString(-1833372128) + run.GetFieldCode() + ResourceStrings.GetString(-1833372117));
          }
          else {
            ret.Append(run.GetText());
          }
        }
        else if (run.GetText() != null) { ret.Append(run.GetText()); }
        else if (run.GetKind() == RunKind.Tab) { ret.Append(ResourceStrings.GetString(-1833369678)); }
        else if (run.GetKind() == RunKind.Pilcrow) { ret.Append(ResourceStrings.GetString(-1833371950)); }
      }
      return ret.ToString();
    }
    set {
      // An assignment that equals the current Text does nothing, so unchanged text keeps its
      // segments and their styles.
      if (value == Text) { return; }
      _Runs.Clear();
      List<string> splits = new List<string> { value };
      // Splits in stages while keeping the delimiters: first tabs, then pilcrows, then field-code
      // brackets, then a second bracket pair. Each piece then maps to exactly one segment.
      List<string> byTab = TextHelpers.SplitKeepingDelimiters(splits, ResourceStrings.GetString(-1833369678));
      List<string> byPilcrow = TextHelpers.SplitKeepingDelimiters(byTab, ResourceStrings.GetString(-1833371950));
      List<string> byFieldCode = TextHelpers.SplitKeepingDelimiters(byPilcrow, ResourceStrings.GetString(-1833372128), ResourceStrings.GetString(-1833372117));
      foreach (string def in TextHelpers.SplitKeepingDelimiters(byFieldCode, ResourceStrings.GetString(-1833371966), ResourceStrings.GetString(-1833391851))) {
        if (def == ResourceStrings.GetString(-1833369678)) { AppendTab(); }
        else if (def == ResourceStrings.GetString(-1833371950)) { AppendPilcrow(); }
        else if (def.StartsWith(ResourceStrings.GetString(-1833372128))) { AppendFieldCode(def.Substring(2, def.Length - 4)); }
        else if (def.StartsWith(ResourceStrings.GetString(-1833371966))) { throw new ArgumentException(ResourceStrings.GetString(-1833371919)); }
        else { AppendText(def); }
      }
    }
  }
  internal override bool IsPseudoRun() { return _IsPseudoRun; }

  /// <summary>
  /// The continuation goes straight after this frame's sibling node, and the returned action
  /// records the insertion.
  /// </summary>
  private LayoutAction InsertContinuation(TextRunFrame continuation) {
    continuation._IsHyphenated = true;
    return LayoutAction.CreateInsert(this, Parent.InsertChildAfter(GetSiblingNode(), continuation));
  }
  private TabFrame NewTabFrame() {
    TabFrame ret = new TabFrame();
    ret.StyleStore.CopyFrom(StyleStore);
    return ret;
  }
  /// <summary>
  /// Builds a frame sharing this frame's style store and link, with the same context. The given
  /// segments are added as the same objects, not as clones. OriginalSelf points at the first frame
  /// in a chain of copies, never at an intermediate copy.
  /// </summary>
  private TextRunFrame NewHyphen(string str, IEnumerable<RunSegment> enumerable) {
    TextRunFrame ret = new TextRunFrame(true, StyleStore, GetStyleLink());
    ret.SetContext(GetContext());
    if (str != null) { ret._Runs.Add(new RunSegment(str)); }
    if (enumerable != null) { ret._Runs.AddRange(enumerable); }
    ret.OriginalSelf = OriginalSelf != null ? OriginalSelf : this;
    return ret;
  }
  private void AssertParentIsLine() { Assert.LogWithLocation(Parent is LineFrame, ResourceStrings.GetString(-1833372005), 560, ResourceStrings.GetString(-1833371974)); }
  /// <summary>
  /// Returns the index of the first segment that is not blank (see RunSegment.IsBlank), or -1 if
  /// every segment is blank or the list is empty.
  /// </summary>
  private int GetIndexOfFirstNonRetractedTextRun() {
    if (_Runs.Count == 0) { return -1; }
    int i = 0;
    foreach (RunSegment run in _Runs) {
      if (!run.IsBlank()) { return i; } i++;
    }
    return -1;
  }
  internal bool IsPilcrowOnly() { return _Runs.Count == 1 && _Runs[0].GetKind() == RunKind.Pilcrow; }
  /// <summary>
  /// Returns Zero unless the frame holds exactly one segment, in which case that segment's anchor
  /// is returned.
  /// </summary>
  internal LayoutScope GetFrameKind() { return _Runs.Count != 1 ? LayoutScope.Zero : _Runs[0].style.Anchor; }
  private bool IsFollowingTabBeyondConstraint(ReflowState rs) { if (GetFollowingTab() == null) { return false; } return GetFollowingTab().IsTabBeyondConstraint(rs); }
  /// <summary>
  /// Line width scales with font size: a 12-point font gives 1.0. A plain separator is capped at
  /// 145, so a constraint width of 400 gives 145 and one of 100 gives 99.9. A continuation
  /// separator spans the constraint width minus 0.1. Any other kind leaves the width unset.
  /// </summary>
  private HorizontalRuleFrame NewFootnoteSeparator(ReflowState rs, RunKind separatorType) {
    HorizontalRuleFrame sep = new HorizontalRuleFrame();
    sep.StyleStore.SetTypedValue(PropertyKey.HorizontalRuleLineWidth, StyleStore.GetDoubleValue(PropertyKey.FontSize) / 12.0);
    sep.StyleStore.SetTypedValue(PropertyKey.HorizontalRuleYOffsetPercent, 0.75);
    FontMetrics metrics = CreateMetrics(rs.listNumbering.Resources);
    sep.Bounds.Height = metrics.Ascent();
    switch (separatorType) {
      case RunKind.Separator:
        sep.Bounds.Width = Math.Min(145.0, rs.Constraint.Width - 0.1);
        break;
      case RunKind.ContinuationSeparator:
        sep.Bounds.Width = rs.Constraint.Width - 0.1;
        break;
    }
    return sep;
  }

  /// <summary>
  /// Only the first segment's field code is processed. It returns null when the frame is empty, has
  /// no field-code segment, or its first segment has no code.
  /// </summary>
  internal StyleValue ResolveFieldRefs(ReflowState rs) {
    if (IsEmptyRun()) { return null; }
    if (!HasFieldCode()) { return null; }
    if (_Runs[0].GetFieldCode() == null) { return null; }
    return ProcessFieldCode(rs, _Runs[0]);
  }
  private StyleValue ProcessFieldCode(ReflowState rs, RunSegment run) {
    string referenceStart = ResourceStrings.GetString(-1833371893);
    string referenceEnd = ResourceStrings.GetString(-1833371842);
    // Each pass replaces the first start/end marker pair with the text of the frame whose numeric
    // id sits between them. An id that fails to parse becomes 0, and a missing frame becomes an
    // empty string. The loop ends once no start marker exists or no end marker follows it.
    while (true) {
      int firstPosition = run.GetFieldCode().IndexOf(referenceStart);
      if (firstPosition < 0) { break; }
      int lastPosition = run.GetFieldCode().IndexOf(referenceEnd, firstPosition + referenceStart.Length);
      if (lastPosition < 0) { break; }
      string idStr = run.GetFieldCode().Substring(firstPosition + referenceStart.Length, lastPosition - (firstPosition + referenceStart.Length));
      int id = 0;
      int.TryParse(idStr, out id);
      TextRunFrame frame = null;
      rs.fieldResolver.GetTextRuns().TryGetValue((long)id, out frame);
      string replaceWith = string.Empty;
      string before = run.GetFieldCode().Substring(0, firstPosition);
      string after = run.GetFieldCode().Substring(lastPosition + referenceEnd.Length);
      if (frame != null) {
        // The referenced frame is resolved first so nested references are expanded. It is then
        // taken out of reflow, because its text now lives inside this code.
        frame.ResolveFieldRefs(rs);
        replaceWith = frame.DescribeSelf();
        frame.RemoveReflow();
        bool needsQuotes = true;
        // Quoting is needed unless every character is a letter or digit, so an empty replacement
        // is always quoted when not already inside quotes. Quote strings inside the value are
        // replaced by another string before it is wrapped.
        for (int i = 0; i < replaceWith.Length; i++) {
          needsQuotes = !char.IsLetterOrDigit(replaceWith[i]);
          if (needsQuotes) { break; }
        }
        if (needsQuotes && !TreeNode.IsInsideQuotes(before, before.Length)) {
          string quote = ResourceStrings.GetString(-1833349099);
          replaceWith = string.Concat(quote, replaceWith.Replace(quote, ResourceStrings.GetString(-1833371866)), quote);
        }
      }
      run.SetFieldCode(string.Concat(before, replaceWith, after));
    }
    StyleValue ret = ApplyFieldCodeSubstitutions(rs, this, run);
    string formFeed = ResourceStrings.GetString(-1833399925);
    // A Value result holding the form-feed marker is rebuilt as text runs separated by
    // line-break runs. Empty pieces add no text run but still produce the line break between them,
    // so two consecutive markers give two breaks.
    if (ret.Kind == ResultCode.Value && run.GetText().Contains(formFeed)) {
      List<string> replacements = TextHelpers.SplitOn(run.GetText(), formFeed);
      _Runs.Clear();
      for (int i = 0; i < replacements.Count; i++) {
        if (i > 0) { AppendStyled(new BreakContext(LayoutScope.Line, BorderSides.None)); }
        if (replacements[i].Length > 0) { AppendText(replacements[i]); }
      }
    }
    return ret;
  }

  /// <summary>
  /// Only Value and Auto results mark the id as resolved. Null and Text results clear the text and
  /// remove the id from the resolved set, and a Text result also queues the frame for later layout at
  /// the current pending position.
  /// </summary>
  private static StyleValue ApplyFieldCodeSubstitutions(ReflowState rs, TextRunFrame frame, RunSegment run) {
    StyleValue result = rs.fieldResolver.EvaluateFormula(rs, frame, run.GetFieldCode());
    bool resolved = false;
    switch (result.Kind) {
      case ResultCode.Value:
        run.SetText(result.Value);
        // Style values returned with the result are merged into the frame's own store, as well as
        // being recorded by id below.
        if (result.StyleStore != null) { frame.StyleStore.Merge(result.StyleStore); }
        resolved = true;
        break;
      case ResultCode.Auto:
        resolved = true;
        break;
      case ResultCode.Null:
        run.SetText(string.Empty);
        break;
      case ResultCode.Text:
        rs.sectionState.items.Add(new PendingLayout(frame.ID, frame.Parent, rs.pending.MaxLines));
        run.SetText(string.Empty);
        break;
    }
    // The returned style store is recorded for the frame's id for every result kind whenever it is
    // non-null, even when the id is not marked resolved.
    if (result.StyleStore != null) { rs.sectionState.stylesById[frame.ID] = result.StyleStore; }
    if (resolved) { rs.sectionState.seenIds.Add(frame.ID); }
    else { rs.sectionState.seenIds.Remove(frame.ID); }
    return result;
  }

  /// <summary>
  /// Adds exactly one space width between this frame and the next text run when their facing
  /// characters fall on a character-class boundary. It adds nothing when either side has no usable
  /// character.
  /// </summary>
  private double GetBoundarySpacing(ReflowState rs) {
    TextRunFrame next = GetNextTextRun();
    if (next == null) { return 0.0; }
    char? last = GetLastCharacter();
    char? first = next.GetFirstCharacter();
    if (!last.HasValue || !first.HasValue) { return 0.0; }
    if (TextBoundaryRules.IsCharClassBoundary(last.Value, first.Value)) { return MeasureWidth(rs.listNumbering.Resources); }
    return 0.0;
  }
  /// <summary>
  /// A frame holding only a footnote mark always collapses. A non-empty whitespace-only frame never
  /// does. Anything else collapses when it is pilcrow-only or not measurable.
  /// </summary>
  private bool CanCollapse() {
    if (_Runs.Count == 1 && _Runs[0].GetKind() == RunKind.FootnoteMark) { return true; }
    if (!IsEmptyRun() && IsWhitespaceOnly()) { return false; }
    return IsPilcrowOnly() || !IsMeasurable();
  }
  private FontMetrics CreateMetrics(FontCache2 fonts) { return new FontMetrics(StyleDefaults.GetFont(fonts, GetStyleLink(), StyleStore)); }
  private FontMetrics CreateUnscaledMetrics(FontCache2 fonts) { return new FontMetrics(StyleDefaults.GetUnscaledFont(fonts, GetStyleLink(), StyleStore)); }

  /// <summary>
  /// Leaves the order as this frame, then `outer`, then the new frame carrying `runs`, and returns
  /// the new frame.
  /// </summary>
  private TextRunFrame CopyHere(Frame outer, List<RunSegment> runs) {
    TextRunFrame without = NewHyphen(null, runs);
    Parent.InsertChildAfter(Parent.InsertChildAfter(GetSiblingNode(), outer), without);
    return without;
  }
  /// <summary>
  /// Text starts after `before` padding widths. When space drawing is on, a dot is drawn for each
  /// leading padding slot, each space character and each trailing padding slot, with x advancing by
  /// the same widths the text uses.
  /// </summary>
  private void RenderText(IRenderingContext rc, RenderContext quality, TextRun run, int before, int after, double increment, Point p) {
    rc.DrawText(run, new Point(p.X + (before * increment), p.Y));
    if (quality.Options.DrawSpaces) {
      double x = 0.0;
      for (int i = 0; i < before; i++) {
        Rect dashRect = new Rect(new Point(p.X + x, p.Y), new Size(increment, Bounds.Height));
        BorderRendering.DrawDot(rc, run.Brush, dashRect);
        x += increment;
      }
      for (int i = 0; i < run.Text.Length; i++) {
        if (run.Text[i] == ' ') {
          // Widths here are per character (TextRun.SetText), so a character's own width is its
          // entry, and x advances by that same width.
          double width = run.Widths[i];
          Rect dashRect = new Rect(new Point(p.X + x, p.Y), new Size(width, Bounds.Height));
          if (run.Text[i] == ' ') { BorderRendering.DrawDot(rc, run.Brush, dashRect); }
        }
        x += run.Widths[i];
      }
      for (int i = 0; i < after; i++) {
        Rect dashRect = new Rect(new Point(p.X + x, p.Y), new Size(increment, Bounds.Height));
        BorderRendering.DrawDot(rc, run.Brush, dashRect);
        x += increment;
      }
    }
  }

  /// <summary>
  /// Copies kind, text, field code, style link, context and hyphenation state. Footnote segments
  /// are left out, so the copy never owns footnote frames.
  /// </summary>
  protected override Frame NewSelf() {
    TextRunFrame ret = new TextRunFrame();
    ret.OriginalSelf = OriginalSelf != null ? OriginalSelf : this;
    ret.SetStyleLink(GetStyleLink());
    ret.SetContext(GetContext());
    foreach (RunSegment run in _Runs) {
      if (run.GetKind() != RunKind.Footnote) { ret._Runs.Add(run.Clone()); }
    }
    ret._IsHyphenated = _IsHyphenated;
    return ret;
  }

  /// <summary>
  /// One piece of the run. `style` is fixed at construction, while kind, text, field code and
  /// footnote can change later.
  /// </summary>
  private sealed class RunSegment {
    public readonly BreakContext style;
    private RunKind _Kind;
    private string _Text;
    private string _FieldCode;
    private Frame _FootNote;
    public RunSegment(string str) {
      style = BreakContext.AtZero();
      SetKind(RunKind.Normal);
      SetText(str);
    }
    public RunSegment(RunKind kind) {
      style = BreakContext.AtZero();
      SetKind(kind);
    }
    public RunSegment(BreakContext format) {
      style = format;
      SetKind(RunKind.Normal);
    }

    public RunKind GetKind() { return _Kind; }
    public void SetKind(RunKind value) { _Kind = value; }
    public string GetText() { return _Text; }
    public void SetText(string value) { _Text = value; }
    public string GetFieldCode() { return _FieldCode; }
    public void SetFieldCode(string value) { _FieldCode = value; }
    public Frame GetFootnote() { return _FootNote; }
    public void SetFootnote(Frame value) { _FootNote = value; }

    /// <summary>
    /// Gives the clone the same style value and copies kind, text and field code, but not the
    /// footnote.
    /// </summary>
    public RunSegment Clone() {
      RunSegment ret = new RunSegment(style);
      ret.SetKind(GetKind());
      ret.SetText(GetText());
      ret.SetFieldCode(GetFieldCode());
      return ret;
    }

    public string DisplayText() {
      if (GetKind() == RunKind.Normal) { return GetText(); }
      return ResourceStrings.GetString(-1833391843) + GetKind().ToString() + ResourceStrings.GetString(-1833391851);
    }

    /// <summary>
    /// Pilcrows count as blank. Plain segments count as blank only when unanchored and when
    /// TextHelpers.IsBlank accepts their text.
    /// </summary>
    public bool IsBlank() {
      if (GetKind() == RunKind.Pilcrow) { return true; }
      return GetKind() == RunKind.Normal && style.Anchor == LayoutScope.Zero && TextHelpers.IsBlank(GetText());
    }
  }

  private enum RunKind {
    Normal = 0,
    Footnote = 1,
    Tab = 2,
    FieldCode = 3,
    Pilcrow = 4,
    FootnoteMark = 5,
    EndnoteMark = 6,
    Separator = 7,
    ContinuationSeparator = 8,
  }
}
