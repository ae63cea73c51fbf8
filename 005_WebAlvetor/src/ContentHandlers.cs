/*
 * Converter callbacks that turn parsed text, tabs, character codes and field tokens into text-run
 * frames. Field tokens drive three stacks on the converter that are kept in step, plus one style
 * slot. bzn holds the scope mode and bzo holds one StringBuilder per open scope, collecting its
 * code text. bzr holds the run that will receive that code, and bzp holds the style of the first
 * code text. A scope opens in list mode, and FlushListText writes its code into its run once.
 * Closing the scope pops the run into a OneShotFrame whose reflow runs any callback registered for
 * that run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;


internal static partial class ContentHandlers
{
    /// <summary>
    /// Returns a run with no text yet. This is the current run when it is still empty; otherwise a
    /// new run replaces it on top of the frame stack, so later text and styles start a separate
    /// run.
    /// </summary>
    private static TextRunFrame EnsureEmptyRun(ConverterBase a)
    {
        TextRunFrame frame1 = (TextRunFrame)a.CurrentFrame();
        if (frame1.GetRunCount() != 0)
        {
            frame1 = new TextRunFrame();
            a.PopFrame();
            a.PushFrame(frame1);
        }
        return frame1;
    }
    /// <summary>
    /// Records the current run on bzr. It is then the run that receives the field code when the
    /// scope is flushed, and the one wrapped when the scope closes.
    /// </summary>
    private static void PushListRun(ConverterBase a)
    {
        TextRunFrame item = (TextRunFrame)a.CurrentFrame();
        a.bzr.Push(item);
    }
    /// <summary>
    /// Pops the scope's StringBuilder and writes its text, adjusted for the current section kind,
    /// as field code into the run on top of bzr, without popping that run.
    /// </summary>
    private static void FlushListText(ConverterBase a)
    {
        TextRunFrame frame1 = a.bzr.Peek();
        StringBuilder builder1 = a.bzo.Pop();
        if (a.SectionKind == SectionKind.ComboBox)
        {
            // SectionValue takes precedence; SectionTitle is read only when the value does not
            // parse.
            bool? nullable1 = XmlHelpers.ParseBool(a.SectionValue);
            if (nullable1 == null)
            {
                nullable1 = XmlHelpers.ParseBool(a.SectionTitle);
            }
            // GetValueOrDefault makes an unparsable value and title count as false, which chooses
            // the second string.
            string text1 = (nullable1.GetValueOrDefault() ? StringTable.cin(301771240) : StringTable.cin(301770753));
            builder1 = builder1.Replace(StringTable.cin(301788877), text1);
        }
        else if (a.SectionKind == SectionKind.DropDownList)
        {
            int? nullable2 = XmlHelpers.ParseInt(a.SectionValue);
            if (nullable2 == null)
            {
                nullable2 = XmlHelpers.ParseInt(a.SectionTitle);
            }
            // A missing or out-of-range index falls back to item 0. For example, with three items
            // and a value of 5 the first item is used.
            if ((nullable2 == null) || (nullable2.Value < 0) || (nullable2.Value >= a.SectionItems.Count))
            {
                nullable2 = 0;
            }
            // An empty item list gives empty text instead of indexing, since the index is then 0
            // but no item exists.
            string text2 = ((a.SectionItems.Count > 0) ? a.SectionItems[nullable2.Value] : string.Empty);
            // Three character replacements are applied to the item text before it is placed into
            // the code between two fixed strings.
            text2 = text2.Replace(StringTable.cin(301771219), StringTable.cin(301823688))
                .Replace(StringTable.cin(301775101), StringTable.cin(301800633))
                .Replace(StringTable.cin(301771210), StringTable.cin(301781818));
            builder1 = builder1.Replace(StringTable.cin(301788862), StringTable.cin(301771197) + text2 + StringTable.cin(301800633));
        }
        frame1.AppendFieldCode(builder1.ToString());
        // The style that AppendText captured from the first code text is copied onto the run. bzp
        // is then cleared so the next scope captures its own.
        if (a.bzp != null)
        {
            frame1.StyleStore.CopyFrom(a.bzp);
        }
        a.bzp = null;
    }
    /// <summary>
    /// Pushes a rented frame from a.car with an empty run on top of it; MergeNullFrame pops the two
    /// in reverse order.
    /// </summary>
    public static void AppendNullRun(ConverterBase a, ParseState b)
    {
        a.PushFrame(a.car.Rent());
        a.PushFrame(new TextRunFrame(true, (CascadingStyleStore)null, (StyleReader)null));
    }

    /// <summary>
    /// Pops the run and the rented NullFrame, then moves the NullFrame's children out to
    /// surrounding frames. Finally it detaches the NullFrame from its parent and returns it to
    /// a.car.
    /// </summary>
    public static void MergeNullFrame(ConverterBase a, ParseState b)
    {
        a.PopFrame();
        NullFrame frame3 = (NullFrame)a.PopFrame();
        LinkedListNode<Frame> item = frame3.Children.First;
        TextRunFrame frame1 = frame3.Parent as TextRunFrame;
        // The leading run children are merged outward only when the NullFrame sits in a run that
        // itself sits in another NullFrame.
        if (frame1 != null)
        {
            NullFrame frame4 = frame1.Parent as NullFrame;
            if (frame4 != null)
            {
                while (item != null)
                {
                    TextRunFrame value = item.Value as TextRunFrame;
                    // Stops at the first child that is not a run; that child and everything after
                    // it are handled by the loop below.
                    if (value == null)
                    {
                        break;
                    }
                    LinkedListNode<Frame> next = item.Next;
                    // A leading run is merged as text into the enclosing run while that run
                    // reports no runs, and is then removed from the NullFrame. Otherwise it is
                    // added to the outer NullFrame.
                    if (frame1.GetRunCount() == 0)
                    {
                        frame1.AppendText(value);
                        frame3.Children.Remove(item);
                    }
                    else
                    {
                        frame4.AppendChild(value);
                    }
                    item = next;
                }
            }
        }
        // Moves the remaining children to the current frame, skipping runs that have neither runs
        // nor child frames.
        while (item != null)
        {
            LinkedListNode<Frame> next = item.Next;
            TextRunFrame frame2 = item.Value as TextRunFrame;
            if ((frame2 == null) || (frame2.GetRunCount() != 0) || (frame2.Children.Count > 0))
            {
                a.CurrentFrame().AppendChild(item.Value);
            }
            item = next;
        }
        // The frame is detached from its parent before it goes back to the pool.
        frame3.Parent.RemoveChild(frame3);
        a.car.Return(frame3);
    }
    /// <summary>
    /// Dispatches a field token by the value of one attribute in c. One value opens a list scope,
    /// one switches the open scope to listItem, and one closes the scope. A missing attribute or
    /// any other value does nothing.
    /// </summary>
    public static void HandleFieldToken(ConverterBase a, ParseState b, Dictionary<string, string> c)
    {
        string text1 = null;
        if (!c.TryGetValue(StringTable.cin(301771187), out text1))
        {
            return;
        }
        if (text1 != StringTable.cin(301796172))
        {
            if (text1 != StringTable.cin(301795540))
            {
                if (text1 == StringTable.cin(301795525))
                {
                    if (a.bzn.Count > 0)
                    {
                        // The mode is popped first. A scope closed while still in list mode has
                        // not been flushed and is flushed here; a listItem scope was already
                        // flushed at the switch.
                        if (a.bzn.Pop() == ScopeMode.list)
                        {
                            FlushListText(a);
                            EnsureEmptyRun(a);
                        }
                        // The run recorded when the scope opened is wrapped in a OneShotFrame
                        // added beside the current frame. A fresh run follows so later text does
                        // not join the closed field. Without a recorded run nothing is wrapped.
                        if (a.bzr.Count > 0)
                        {
                            OneShotFrame oneShot = PopReflowFrame(a);
                            a.CurrentFrame().Parent.AppendChild(oneShot);
                            oneShot.Activate();
                            EnsureEmptyRun(a);
                        }
                    }
                }
            }
            else if (a.bzn.Count > 0)
            {
                // Switching flushes the code gathered so far and starts a new run. It also
                // replaces the top mode, so AppendText and tabs now write into runs.
                FlushListText(a);
                EnsureEmptyRun(a);
                a.bzn.Pop();
                a.bzn.Push(ScopeMode.listItem);
            }
        }
        else
        {
            // Opening starts from an empty run that will carry this scope's field code.
            TextRunFrame frame1 = EnsureEmptyRun(a);
            // A scope opened inside another list-mode scope leaves a placeholder with the new
            // run's ID in the outer code. It also registers the run in fieldResolver under that
            // ID, so the outer field can find the inner one.
            if (((a.bzn.Count > 0) && (a.bzn.Peek() == ScopeMode.list)))
            {
                a.bzo.Peek().Append(string.Format(StringTable.cin(301771167), StringTable.cin(301775646), frame1.ID, StringTable.cin(301775621)));
                a.fieldResolver[frame1.ID] = frame1;
            }
            // The mode, builder and run pushed here are matched by the pops in the switch and
            // close branches and in FlushListText.
            a.bzn.Push(ScopeMode.list);
            a.bzo.Push(new StringBuilder());
            // An empty field code is set now; FlushListText later supplies the collected code for
            // the same run.
            frame1.AppendFieldCode(string.Empty);
            PushListRun(a);
        }
    }
    /// <summary>
    /// Builds a reflow placeholder positioned at the frame's ID. During reflow it runs whatever
    /// callback the section state has registered for that frame.
    /// </summary>
    private static OneShotFrame CreateReflowFrame(Frame a)
    {
        ReflowAction action1 = new ReflowAction();
        action1.frame = a;
        OneShotFrame oneShot = new OneShotFrame(new OneShotFrame.ReflowHandler(action1.Reflow));
        oneShot.IsReflowed = true;
        oneShot.SetPosition(action1.frame.ID);
        return oneShot;
    }
    private static OneShotFrame PopReflowFrame(ConverterBase a)
    {
        return CreateReflowFrame(a.bzr.Pop());
    }
    /// <summary>
    /// A break becomes a tab only outside field scopes or in a listItem scope; in list mode it is
    /// dropped.
    /// </summary>
    public static void HandleBreak(ConverterBase a, ParseState b)
    {
        if (((a.bzn.Count <= 0) || (a.bzn.Peek() == ScopeMode.listItem)))
        {
            ((TextRunFrame)a.CurrentFrame()).AppendTab();
        }
    }
    /// <summary>
    /// Handles a field whose code is given in one attribute. The code is written straight into a
    /// new run, and the scope is put in listItem mode so following text goes into runs. Without the
    /// attribute the rule continues with no callback.
    /// </summary>
    public static Cache<ConverterBase>.RuleResult BeginField(ConverterBase a, ParseState b)
    {
        // The mode that was on top before this field is saved together with the run for the
        // returned callback.
        FieldState state = new FieldState();
        if (a.bzn.Count > 0)
        {
            state.mode = a.bzn.Peek();
        }
        else
        {
            state.mode = null;
        }
        string text1 = null;
        if (!XmlHelpers.ReadAttributes(b.Reader).TryGetValue(StringTable.cin(301771133), out text1))
        {
            return new Cache<ConverterBase>.RuleResult(Cache<ConverterBase>.RuleOutcome.Continue);
        }
        state.run = new TextRunFrame();
        a.bzo.Push(new StringBuilder());
        a.bzo.Peek().Append(text1);
        a.PushFrame(state.run);
        PushListRun(a);
        // FlushListText pops the builder pushed above and writes into state.run, which PushListRun
        // has just put on top of bzr. The run stays on bzr after this method returns.
        FlushListText(a);
        a.PopFrame();
        // The top mode is replaced rather than stacked; when no mode is open, one is pushed.
        if (a.bzn.Count > 0)
        {
            a.bzn.Pop();
        }
        a.bzn.Push(ScopeMode.listItem);
        return new Cache<ConverterBase>.RuleResult(Cache<ConverterBase>.RuleOutcome.Continue, new SeqHelpers.Callback2<ConverterBase, ParseState>(state.cdo));
    }
    /// <summary>
    /// Emits one character given as a hex code, in its own run with the given ASCII font family;
    /// for example, a code of 41 parses to 65. Nothing is emitted if either attribute is missing or
    /// the code does not parse as hex.
    /// </summary>
    public static void ApplyCharacterCode(ConverterBase a, ParseState b, Dictionary<string, string> c)
    {
        string value1 = MetaFrame.GetValue(c, StringTable.cin(301771123));
        string familyName = MetaFrame.GetValue(c, StringTable.cin(301771110));
        if (((value1 != null) && (familyName != null)))
        {
            int num1;
            if (int.TryParse(value1, NumberStyles.HexNumber, (IFormatProvider)CultureInfo.InvariantCulture, out num1))
            {
                TextRunFrame frame1 = EnsureEmptyRun(a);
                frame1.StyleStore.SetTypedValue(PropertyKey.FontFamilyAscii, familyName);
                frame1.AppendText(((char)num1).ToString());
                // A fresh run after the character keeps the font family from applying to the text
                // that follows.
                EnsureEmptyRun(a);
            }
        }
    }
    /// <summary>
    /// Routes text by scope. Outside scopes it goes to the current run, and in list mode it is
    /// collected as field code. In listItem mode it goes to the run only when a run is recorded on
    /// bzr; otherwise it is dropped.
    /// </summary>
    public static void AppendText(ConverterBase a, ParseState b)
    {
        string text1 = b.Text.ToString();
        TextRunFrame frame1 = (TextRunFrame)a.CurrentFrame();
        if (a.bzn.Count <= 0)
        {
            frame1.AppendText(text1);
            return;
        }
        ScopeMode mode1 = a.bzn.Peek();
        if (mode1 == ScopeMode.list)
        {
            StringBuilder builder1;
            if (a.bzp == null)
            {
                // Only the first code text's style is kept; FlushListText copies it onto the field
                // run and clears it.
                a.bzp = frame1.StyleStore;
            }
            builder1 = a.bzo.Peek();
            // When the code collected so far already contains the marker string, the new text
            // starts on a new line.
            if (builder1.ToString().IndexOf(StringTable.cin(301764679)) >= 0)
            {
                builder1.AppendLine();
            }
            builder1.Append(text1);
        }
        else if ((mode1 == ScopeMode.listItem) && (a.bzr.Count > 0))
        {
            frame1.AppendText(text1);
        }
    }
    /// <summary>
    /// Writes text as runs split at tab characters, under the same scope rule as HandleBreak. For
    /// example, a, tab, tab, b yields a, two tabs and b. A trailing tab ends the loop with no empty
    /// run after it.
    /// </summary>
    public static void AppendTabbedText(ConverterBase a, ParseState b)
    {
        TextRunFrame frame1 = (TextRunFrame)a.CurrentFrame();
        // The paragraph context is set even when the text itself is dropped by the scope rule.
        frame1.SetContext(a.GetParagraphContext());
        if (((a.bzn.Count <= 0) || (a.bzn.Peek() == ScopeMode.listItem)))
        {
            string text1 = b.Text.ToString();
            int num1 = 0;
            while (num1 < text1.Length)
            {
                int num2 = text1.IndexOf('\t', num1);
                if (num2 < 0)
                {
                    frame1.AppendText(text1.Substring(num1));
                    return;
                }
                // Adjacent tabs produce no empty text between them.
                if (num1 < num2)
                {
                    frame1.AppendText(text1.Substring(num1, num2 - num1));
                }
                frame1.AppendTab();
                num1 = num2 + 1;
            }
        }
    }
    /// <summary>
    /// Builds a new rule entry on each call but reuses one delegate, created on first use.
    /// </summary>
    public static Cache<ConverterBase>.CacheEntry CreateReflowHandler()
    {
        return FrameDirectives.CreateBlockWith(DelegateCache.CachedHandler ?? (DelegateCache.CachedHandler = new SeqHelpers.Callback2<ConverterBase, ParseState>(DelegateCache.Instance.cdl)));
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Filled lazily by CreateReflowHandler and shared by all later calls.
        /// </summary>
        public static SeqHelpers.Callback2<ConverterBase, ParseState> CachedHandler;
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed partial class FieldState
    {
        public TextRunFrame run;
        public ScopeMode? mode;
    }

    private sealed class ReflowAction
    {
        public Frame frame;

        /// <summary>
        /// Runs the callback registered for this frame, if any, and always returns a no-op layout
        /// action.
        /// </summary>
        internal LayoutAction Reflow(ReflowState a)
        {
            LayoutAction step1 = LayoutAction.CreateNone(null);
            Action<ReflowState> action1 = null;
            if (a.sectionState.reflowCallbacks.TryGetValue(this.frame, out action1))
            {
                action1(a);
            }
            return step1;
        }
    }
}
