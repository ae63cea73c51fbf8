using WebAlvetor.WordGlue4.Layout;

/// <summary>
/// Per-level numbering state for one list level, with separate style stores for the list and its
/// label.
/// </summary>
internal sealed class ListNumberingState {
    public int Level;
    public int Counter;
    public string Label;
    public bool Restart;
    public int? StartValue;
    public NumberFormat Format;

    public readonly CascadingStyleStore ListStyle = new CascadingStyleStore();
    public readonly CascadingStyleStore LabelStyle = new CascadingStyleStore();
}
