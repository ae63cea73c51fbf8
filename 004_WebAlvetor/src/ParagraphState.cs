/*
 * Holds one paragraph's index range, text, open flag, optional level and list-format owner, plus
 * separate style stores for runs and for the paragraph.
 */
using WebAlvetor.WordGlue4.Layout;
using System;

internal sealed class ParagraphState
{
    public int StartIndex;
    public int EndIndex;
    public string Text;
    public bool IsOpen;
    public Nullable<int> Level;
    public ListNumberFormat Owner;

    public readonly CascadingStyleStore RunStyles = new CascadingStyleStore();
    public readonly CascadingStyleStore ParagraphStyles = new CascadingStyleStore();
}
