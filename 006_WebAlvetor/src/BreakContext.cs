using System.Runtime.CompilerServices;

/// <summary>
/// Pairs a frame kind with a break mode. Every factory below uses BreakMode.None.
/// </summary>
internal struct BreakContext
{
    public FrameKind Anchor;

    public BreakMode Scope;

    public BreakContext(FrameKind camera, BreakMode alignment)
    {
        this.Anchor = camera;
        this.Scope = alignment;
    }

    public override string ToString()
    {
        // Gives the two enum names joined by a single separator string.
        return this.Anchor.ToString() + ResourceStrings.GetString(-1833394194) + this.Scope.ToString();
    }

    public static BreakContext AtZero()
    {
        return new BreakContext(FrameKind.Zero, BreakMode.None);
    }

    public static BreakContext AtTableRow()
    {
        return new BreakContext(FrameKind.TableRow, BreakMode.None);
    }

    public static BreakContext AtColumn()
    {
        return new BreakContext(FrameKind.Column, BreakMode.None);
    }

    public static BreakContext AtSection()
    {
        return new BreakContext(FrameKind.Section, BreakMode.None);
    }

    public static BreakContext AtPage()
    {
        return new BreakContext(FrameKind.Page, BreakMode.None);
    }
}
