/*
 * Holds a layout-scope and border-sides pair, built through the constructor or one of five static
 * factories, each of which fixes a different LayoutScope. ToString prints both parts for display.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Pairs a frame kind with a break mode. Every factory below uses BorderSides.None.
/// </summary>
internal struct BreakContext
{
    public LayoutScope Anchor;

    public BorderSides Scope;

    /// <summary>
    /// The camera argument is stored as Anchor and alignment as Scope, with no check on either
    /// value.
    /// </summary>
    public BreakContext(LayoutScope camera, BorderSides alignment)
    {
        this.Anchor = camera;
        this.Scope = alignment;
    }

    public override string ToString()
    {
        // Joins the text of both fields with a separator read from the resource table, the same
        // separator key used in PdfDocumentHandle's error message.
        return this.Anchor.ToString() + ResourceStrings.GetString(-1833394194) + this.Scope.ToString();
    }

    public static BreakContext AtZero()
    {
        return new BreakContext(LayoutScope.Zero, BorderSides.None);
    }

    public static BreakContext AtTableRow()
    {
        return new BreakContext(LayoutScope.TableRow, BorderSides.None);
    }

    public static BreakContext AtColumn()
    {
        return new BreakContext(LayoutScope.Column, BorderSides.None);
    }

    public static BreakContext AtSection()
    {
        return new BreakContext(LayoutScope.Section, BorderSides.None);
    }

    public static BreakContext AtPage()
    {
        return new BreakContext(LayoutScope.Page, BorderSides.None);
    }
}
