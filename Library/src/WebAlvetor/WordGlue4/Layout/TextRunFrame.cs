using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4.Layout;

public sealed partial class TextRunFrame {

  /// <summary>
  /// Sets the run at the cursor. A line break hands the rest of the line to the next line; a
  /// column, section or page break does the same and leaves the break pending for the frames
  /// above; a separator run becomes its rule; a tab inside the run becomes a tab frame of its own.
  /// The text is measured against the room left on the line: what fits stays here and the rest
  /// goes on in a new run after this one, which starts the next line. A run of which nothing fits
  /// moves to the next line whole, unless the line is empty, where at least one character is set.
  /// </summary>
  internal override LayoutAction ReflowSelf(ReflowState state) {
    Bounds.X = state.Cursor.X;
    Bounds.Y = state.Cursor.Y;
    Bounds.Width = 0.0;
    Bounds.Height = 0.0;
    _LineInfo = null;
    if (IsHidden() || IsPseudoRun()) { return LayoutAction.CreateNone(this); }
    if (_Runs.Count > 0 && _Runs[0].GetKind() == RunKind.FieldCode) { ResolveFieldRefs(state); }

    LayoutScope kind = GetFrameKind();
    if (kind == LayoutScope.Line) {
      LinkedListNode<Frame> next = GetSiblingNode().Next;
      return next != null ? LayoutAction.CreateInsert(this, next) : LayoutAction.CreateNone(this);
    }
    if (kind > LayoutScope.Line) {
      state.continuation = GetFirstStyle();
      return LayoutAction.CreateInsert(this, GetSiblingNode().Next);
    }
    if (_Runs.Count == 1 && (_Runs[0].GetKind() == RunKind.Separator || _Runs[0].GetKind() == RunKind.ContinuationSeparator)) {
      LinkedListNode<Frame> ruleNode = Parent.InsertChildBefore(GetSiblingNode(), NewFootnoteSeparator(state, _Runs[0].GetKind()));
      Parent.RemoveChild(this);
      return LayoutAction.CreateContinue(this, ruleNode);
    }
    int tab = _Runs.FindIndex(r => r.GetKind() == RunKind.Tab);
    if (tab == 0) {
      _Runs.RemoveAt(0);
      return LayoutAction.CreateContinue(this, Parent.InsertChildBefore(GetSiblingNode(), NewTabFrame()));
    }
    if (tab > 0) {
      List<RunSegment> rest = _Runs.GetRange(tab + 1, _Runs.Count - tab - 1);
      _Runs.RemoveRange(tab, _Runs.Count - tab);
      CopyHere(NewTabFrame(), rest);
    }

    EnsureMetrics(state);
    Bounds.Height = GetCachedMetrics().Ascent() + GetCachedMetrics().Descent();
    if (StyleStore.GetDoubleValue(PropertyKey.TextOffsetFromBaseline, 0.0) != 0.0) { state.pending.TextRuns.Add(this); }
    string text = GetMeasuredText();
    if (text.Length == 0) { return LayoutAction.CreateNone(this); }

    bool lineStart = state.Cursor.X <= state.Constraint.X;
    WordWrapper wrapper = CreateWrapper(state, text);
    WordWrapper.WrapResult line = wrapper.NextLine(state.Constraint.Right - state.Cursor.X, lineStart);
    string remaining = null;
    if (!wrapper.IsAtEnd()) {
      string fitting = wrapper.GetConsumed();
      remaining = wrapper.GetRemaining();
      if (fitting.Length == 0) {
        if (!lineStart) { return LayoutAction.CreateDescend(this); }
        fitting = text.Substring(0, 1);
        remaining = text.Substring(1);
        line = CreateWrapper(state, fitting).NextLine(double.MaxValue, true);
      }
      SetMeasuredText(fitting);
    }
    _LineInfo = line.runs;
    Bounds.Width = line.width;
    state.Cursor.X += line.width;
    if (string.IsNullOrEmpty(remaining)) { return LayoutAction.CreateNone(this); }
    return InsertContinuation(NewHyphen(remaining, null));
  }

  private WordWrapper CreateWrapper(ReflowState state, string text) {
    IFontMetrics face = StyleDefaults.GetFontFace(state.listNumbering.Resources, GetStyleLink(), StyleStore);
    WordWrapper wrapper = new WordWrapper(text, StyleDefaults.GetCapsFlags(this), face, state.source);
    wrapper.widthOffset = StyleStore.GetDoubleValue(PropertyKey.CharacterSpacing, 0.0);
    wrapper.widthScale = StyleDefaults.GetCharacterScale(StyleStore);
    return wrapper;
  }

  /// <summary>
  /// Runs that are measured: plain text and the results of field codes.
  /// </summary>
  private static bool IsMeasured(RunSegment run) {
    return (run.GetKind() == RunKind.Normal && run.style.Anchor == LayoutScope.Zero) || run.GetKind() == RunKind.FieldCode;
  }

  private string GetMeasuredText() {
    StringBuilder text = new StringBuilder();
    foreach (RunSegment run in _Runs) {
      if (IsMeasured(run) && run.GetText() != null) { text.Append(run.GetText()); }
    }
    return text.ToString();
  }

  /// <summary>
  /// Keeps only the given text of the measured runs, as one plain run where the first of them
  /// stood; the other runs stay as they are.
  /// </summary>
  private void SetMeasuredText(string text) {
    List<RunSegment> runs = new List<RunSegment>();
    bool placed = false;
    foreach (RunSegment run in _Runs) {
      if (!IsMeasured(run)) { runs.Add(run); }
      else if (!placed) { runs.Add(new RunSegment(text)); placed = true; }
    }
    _Runs = runs;
  }

  /// <summary>
  /// A run has no children (its notes stay in its runs), so nothing can come back to it here.
  /// </summary>
  private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node) {
    throw new InvalidOperationException();
  }

  /// <summary>
  /// Draws the pieces of text the reflow measured, one after the other, each after its leading
  /// spaces.
  /// </summary>
  private protected override void RenderSelf(IRenderingContext context, RenderContext renderContext) {
    if (_LineInfo == null || IsHidden()) { return; }
    double increment = MeasureWidth(renderContext.resources) + GetBaseSpacing().GetValueOrDefault();
    double x = Bounds.X;
    foreach (SpacedTextItem item in _LineInfo) {
      TextRun run = StyleDefaults.CreateTextRun(this, renderContext.resources, GetStyleLink(), StyleStore, GetExtraSpacing().GetValueOrDefault());
      run.SetText(item.GetText());
      if (run.Text.Length > 0 || renderContext.Options.DrawSpaces) {
        RenderText(context, renderContext, run, item.GetLeadingPadding(), item.GetTrailingPadding(), increment, new Point(x, Bounds.Y));
      }
      x += item.GetSpacing() + (item.GetLeadingPadding() + item.GetTrailingPadding()) * increment;
    }
  }

  /// <summary>
  /// The tab frame right after this run, if that is what follows it.
  /// </summary>
  private TabFrame GetFollowingTab() {
    LinkedListNode<Frame> node = GetSiblingNode();
    return node == null || node.Next == null ? null : node.Next.Value as TabFrame;
  }

  /// <summary>
  /// The run right after this one on the line, if a run follows it.
  /// </summary>
  private TextRunFrame GetNextTextRun() {
    return GetSiblingNode() == null ? null : NextOfType<TextRunFrame>();
  }

  /// <summary>
  /// The run has something that takes room: a run that is not blank.
  /// </summary>
  private bool IsMeasurable() { return GetIndexOfFirstNonRetractedTextRun() >= 0; }

  /// <summary>
  /// A space a line may break at (the no-break spaces are not).
  /// </summary>
  private static bool IsBreakingSpace(char ch) {
    return ch == ' ' || (char.GetUnicodeCategory(ch) == UnicodeCategory.SpaceSeparator && TextBoundaryRules.IsWordBreak('x', ch));
  }
}
