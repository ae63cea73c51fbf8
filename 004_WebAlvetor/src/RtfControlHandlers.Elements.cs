/*
 * Element handlers that turn parsed RTF control elements into layout frames on a LayoutContext.
 * Text, tabs, symbols and breaks go into the TextRunFrame at the top of the frame stack. Field
 * markers switch scopes on StateStack: in list scope, text is gathered into the top TextBuilders
 * entry, and PopAndApplyRun later writes it into the run on PendingTextRuns. When a scope ends,
 * the pending run is wrapped in a OneShotFrame that applies any action registered for it during
 * reflow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.WordGlue4.Layout;

internal static partial class RtfControlHandlers
{
    /// <summary>
    /// Pairs with FlattenFieldFrames: the frame from Metrics is pushed beneath a new text run, and
    /// FlattenFieldFrames pops both in reverse order.
    /// </summary>
    static public void AppendNewRun(LayoutContext state, ElementData element)
    {
        state.PushFrame(state.Metrics.CreateFrame());
        state.PushFrame(new TextRunFrame(true, null, null));
    }

    /// <summary>
    /// The frame under the top one must be a NullFrame, or the cast throws. When its parent is a
    /// text run inside another NullFrame, leading text-run children are merged into that run while
    /// it has no runs. After that they go to the outer NullFrame, and the walk stops at the first
    /// child that is not a run.
    /// </summary>
    static public void FlattenFieldFrames(LayoutContext state, ElementData element)
    {
        state.PopFrame();
        NullFrame candidateNullFrame = (NullFrame)state.PopFrame();
        var currentRun = candidateNullFrame.Children.First;

        if (candidateNullFrame.Parent is TextRunFrame leftmostFrame)
        {
            if (leftmostFrame.Parent is NullFrame leftmostsParentNullFrame)
            {
                while (currentRun != null)
                {
                    if (currentRun.Value is not TextRunFrame trf)
                    {
                        break;
                    }

                    var nextRun = currentRun.Next;
                    if (leftmostFrame.GetRunCount() == 0)
                    {
                        leftmostFrame.AppendText(trf);
                        candidateNullFrame.Children.Remove(currentRun);
                    }
                    else
                    {
                        leftmostsParentNullFrame.addChildFrame(trf);
                    }
                    currentRun = nextRun;
                }
            }
        }

        // The remaining children move to the current frame, except text runs that have no runs and
        // no children, which are dropped. The emptied NullFrame is then detached and handed back
        // to Metrics.
        while (currentRun != null)
        {
            var nextRun = currentRun.Next;
            if (currentRun.Value is not TextRunFrame trf
                || trf.GetRunCount() != 0
                || trf.Children.Count > 0)
            {
                state.CurrentFrame().addChildFrame(currentRun.Value);
            }

            currentRun = nextRun;
        }

        candidateNullFrame.Parent.removeChildFrame(candidateNullFrame);
        state.Metrics.Release(candidateNullFrame);
    }

    static public void ProcessFieldMarker(LayoutContext state, ElementData element, Dictionary<string, string> attributes)
    {
        // The marker value selects begin, separator or end. Each begin pushes one scope and one
        // text builder; the separator pops that builder, or the end does if no separator came.
        if (!attributes.TryGetValue(StringTable.Get(-1932920855), out string val))
        {
            return;
        }

        if (val == StringTable.Get(-1933028122))
        {
            var textRunFrame = CurrentOrNewRun(state);
            // For a nested begin, a placeholder that carries the run's ID is written into the
            // outer builder, and the run is indexed by that ID in TextRunFrames.
            if ((state.StateStack.Count > 0) && (state.StateStack.Peek() == WebAlvetor.WordGlue4.Rendering.ScopeMode.list))
            {
                state.TextBuilders.Peek().Append($"{StringTable.Get(-1932925939)}{textRunFrame.ID}{StringTable.Get(-1932925896)}");
                state.TextRunFrames[textRunFrame.ID] = textRunFrame;
            }
            state.StateStack.Push(WebAlvetor.WordGlue4.Rendering.ScopeMode.list);
            state.TextBuilders.Push(new StringBuilder());
            textRunFrame.Text = string.Empty;
            PushNewRun(state);
        }
        else if (val == StringTable.Get(-1933027458))
        {
            if (state.StateStack.Count > 0)
            {
                PopAndApplyRun(state);
                CurrentOrNewRun(state);
                state.StateStack.Pop();
                state.StateStack.Push(WebAlvetor.WordGlue4.Rendering.ScopeMode.listItem);
            }
        }
        else if (val == StringTable.Get(-1933027473))
        {
            if (state.StateStack.Count > 0)
            {
                // A scope still marked as list means no separator arrived, so the gathered text is
                // applied here. Then the pending run, if any, is popped and added beside the
                // current frame as a delegating frame.
                if (state.StateStack.Pop() == WebAlvetor.WordGlue4.Rendering.ScopeMode.list)
                {
                    PopAndApplyRun(state);
                    CurrentOrNewRun(state);
                }

                if (state.PendingTextRuns.Count > 0)
                {
                    OneShotFrame frame = PopDelegatingFrame(state);
                    state.CurrentFrame().Parent.addChildFrame(frame);
                    frame.Activate();
                    CurrentOrNewRun(state);
                }
            }
        }
    }

    static private OneShotFrame CreateDelegatingFrame(Frame frame)
    {
        // During reflow this frame runs the action registered for the wrapped frame in
        // FrameActions, if there is one, and always returns a none action. Its position is the
        // wrapped frame's ID.
        OneShotFrame delegatingFrame = new OneShotFrame(new OneShotFrame.ReflowHandler(reflowState =>
        {
            LayoutAction action = LayoutAction.CreateNone(null);
            if (reflowState.Context.FrameActions.TryGetValue(frame, out Action<ReflowState> apply))
            {
                apply(reflowState);
            }
            return action;
        }))
        {
            IsReflowed = true
        };
        delegatingFrame.SetPosition(frame.ID);
        return delegatingFrame;
    }

    static private OneShotFrame PopDelegatingFrame(LayoutContext state)
    {
        return CreateDelegatingFrame(state.PendingTextRuns.Pop());
    }

    static public void AppendLineBreak(LayoutContext state, ElementData element)
    {
        // Breaks are dropped in list scope, where text is only being gathered into a builder.
        if (state.StateStack.Count <= 0 || state.StateStack.Peek() == WebAlvetor.WordGlue4.Rendering.ScopeMode.listItem)
        {
            ((TextRunFrame)state.CurrentFrame()).AppendBreak();
        }
    }

    static public ElementProcessor<LayoutContext>.ProcessorResult BeginSymbolGroup(LayoutContext state, ElementData element)
    {
        RunState runState = new RunState();
        runState.SavedState = state.StateStack.Count > 0 ? state.StateStack.Peek() : (WebAlvetor.WordGlue4.Rendering.ScopeMode?)null;
        // Without the text attribute, the element passes through with no end handler and the saved
        // scope is discarded.
        if (!PropertyReader.ParseAttributes(element.AttributeText).TryGetValue(StringTable.Get(-1932920905), out string text))
        {
            return new ElementProcessor<LayoutContext>.ProcessorResult(ElementProcessor<LayoutContext>.ProcessorStatus.Continue);
        }

        // The text is applied to a dedicated run at once. That run stays on PendingTextRuns, and
        // the top scope is replaced by listItem, or listItem is pushed when the stack is empty.
        runState.Run = new TextRunFrame();
        state.TextBuilders.Push(new StringBuilder());
        state.TextBuilders.Peek().Append(text);
        state.PushFrame(runState.Run);
        PushNewRun(state);
        PopAndApplyRun(state);
        state.PopFrame();
        if (state.StateStack.Count > 0)
        {
            state.StateStack.Pop();
        }
        state.StateStack.Push(WebAlvetor.WordGlue4.Rendering.ScopeMode.listItem);
        return new ElementProcessor<LayoutContext>.ProcessorResult(
            ElementProcessor<LayoutContext>.ProcessorStatus.Continue,
            new Actions.ElementHandler<LayoutContext, ElementData>(runState.HandleEnd));
    }

    static public void AppendSymbolChar(LayoutContext state, ElementData element, Dictionary<string, string> attributes)
    {
        string code = MetaFrame.GetValue(attributes, StringTable.Get(-1932920903));
        string font = MetaFrame.GetValue(attributes, StringTable.Get(-1932920916));
        if (code == null || font == null)
        {
            return;
        }

        // The code is hexadecimal and the char cast keeps its low 16 bits; e.g. "F0B7" gives
        // U+F0B7, while "1F600" becomes U+F600.
        if (!int.TryParse(code, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int charCode))
        {
            return;
        }

        TextRunFrame run = CurrentOrNewRun(state);
        run.StyleStore.SetValue<string>(PropertyKey.FontFamilyAscii, font);
        run.AppendText(((char)charCode).ToString());
        // Starts a fresh run once the symbol is written, so following text does not join the run
        // that carries the symbol's font.
        CurrentOrNewRun(state);
    }

    static public void AppendText(LayoutContext state, ElementData element)
    {
        string text = element.Text.ToString();

        TextRunFrame currentFrame = (TextRunFrame)state.CurrentFrame();

        if (state.StateStack.Count <= 0)
        {
            currentFrame.AppendText(text);
        }
        else
        {
            switch (state.StateStack.Peek())
            {
                case WebAlvetor.WordGlue4.Rendering.ScopeMode.list:
                {
                    // The first text in a list scope captures the current run's style store, which
                    // PopAndApplyRun later copies into the target run.
                    if (state.Styles == null)
                    {
                        state.Styles = currentFrame.StyleStore;
                    }
                    StringBuilder stringBuilder = state.TextBuilders.Peek();
                    if (stringBuilder.ToString().IndexOf(StringTable.Get(-1932931073)) >= 0)
                    {
                        stringBuilder.AppendLine();
                    }
                    stringBuilder.Append(text);
                    break;
                }
                case WebAlvetor.WordGlue4.Rendering.ScopeMode.listItem:
                    {
                        // In listItem scope, text is kept only while a pending run exists; in
                        // other scope values it is dropped.
                        if (state.PendingTextRuns.Count > 0)
                        {
                            currentFrame.AppendText(text);
                        }
                        break;
                    }
            }
        }
    }

    static public void AppendTabbedText(LayoutContext state, ElementData tab)
    {
        var frame = (TextRunFrame)state.CurrentFrame();

        // The font is applied even when the scope then causes the text to be ignored.
        frame.ApplyFont(state.GetFont());

        if (state.StateStack.Count <= 0 ||
            state.StateStack.Peek() == WebAlvetor.WordGlue4.Rendering.ScopeMode.listItem)
        {
            string text = tab.Text.ToString();
            int i = 0;
            // Splits the text at each tab: "a\tb\t" appends "a", a tab, "b", a tab. Empty pieces
            // between adjacent tabs are skipped.
            while (i < text.Length)
            {
                int tabLocation = text.IndexOf('\t', i);
                if (tabLocation < 0)
                {
                    frame.AppendText(text.Substring(i));
                    break;
                }

                if (i < tabLocation)
                {
                    frame.AppendText(text.Substring(i, tabLocation - i));
                }
                frame.AppendTab();
                i = tabLocation + 1;
            }
        }
    }
}
