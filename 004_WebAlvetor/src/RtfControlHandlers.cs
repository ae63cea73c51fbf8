/*
 * Frame-stack helpers shared by the element handlers. They start a fresh text run, record the
 * current run as pending, and fill the pending run with text gathered in a builder, first
 * substituting form-field values into it.
 */
using System.Text;
using WebAlvetor.WordGlue4.Layout;

internal static partial class RtfControlHandlers
{
    static private TextRunFrame CurrentOrNewRun(LayoutContext state)
    {
        // A run that already holds content is replaced on the frame stack by an empty one; the
        // current frame must be a TextRunFrame.
        TextRunFrame run = (TextRunFrame)state.CurrentFrame();
        if (run.GetRunCount() != 0)
        {
            run = new TextRunFrame();
            state.PopFrame();
            state.PushFrame(run);
        }
        return run;
    }

    static private void PushNewRun(LayoutContext state)
    {
        TextRunFrame newRun = (TextRunFrame)state.CurrentFrame();
        state.PendingTextRuns.Push(newRun);
    }

    static private void PopAndApplyRun(LayoutContext state)
    {
        // Peeks at the pending run rather than popping it; only the builder is consumed.
        TextRunFrame run = state.PendingTextRuns.Peek();
        StringBuilder sb = state.TextBuilders.Pop();
        if (state.Resources == SectionKind.ComboBox)
        {
            bool? flag = PropertyReader.ReadBool(state.Source);
            if (!flag.HasValue)
            {
                flag = PropertyReader.ReadBool(state.FallbackSource);
            }

            // A value that is unset in both sources counts as false.
            string newValue = flag.GetValueOrDefault(false) ? StringTable.Get(-1932920878) : StringTable.Get(-1932921029);
            sb = sb.Replace(StringTable.Get(-1938931 - 1932000000), newValue);
        }
        else if (state.Resources == SectionKind.DropDownList)
        {
            int? index = PropertyReader.ReadInt(state.Source);

            if (!index.HasValue)
            {
                index = PropertyReader.ReadInt(state.FallbackSource);
            }

            // A missing or out-of-range index falls back to 0; e.g. index 5 with three words
            // selects the first word.
            if (
                (index == null) ||
                (index < 0) ||
                (index >= state.Words.Count)
                )
            {
                index = 0;
            }

            string modifiedString = (state.Words.Count > 0) ? state.Words[index.Value] : string.Empty;
            modifiedString = modifiedString.Replace(
                StringTable.Get(-1932920887), StringTable.Get(-1933039262))
                .Replace(StringTable.Get(-1932925920), StringTable.Get(-1933032685))
                .Replace(StringTable.Get(-1932920848), StringTable.Get(-1932948336));

            sb = sb.Replace(StringTable.Get(-1932938886), StringTable.Get(-1932920857) + modifiedString + StringTable.Get(-1933032685));
        }
        run.Text = sb.ToString();
        if (state.Styles != null)
        {
            run.StyleStore.CopyFrom(state.Styles);
        }
        // Cleared so the next list scope captures its own styles.
        state.Styles = null;
    }
}
