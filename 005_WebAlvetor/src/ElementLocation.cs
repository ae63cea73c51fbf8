/// <summary>
/// Pairs a layout scope with a set of border sides; every named factory below returns its scope
/// with BorderSides.None.
/// </summary>
struct ElementLocation
{
	public LayoutScope Kind;
	public BorderSides Flags;
	public ElementLocation(LayoutScope kind, BorderSides flags)
	{
		Kind = kind;
		Flags = flags;
	}
	public override string ToString()
	{
		// Joins the two enum names with a dot, so PageLocation() prints "Page.None".
		return Kind.ToString() + "." + Flags.ToString();
	}
	public static ElementLocation ZeroLocation()
	{
		return new ElementLocation(LayoutScope.Zero, BorderSides.None);
	}
	public static ElementLocation TableRowLocation()
	{
		return new ElementLocation(LayoutScope.TableRow, BorderSides.None);
	}
	public static ElementLocation ColumnLocation()
	{
		return new ElementLocation(LayoutScope.Column, BorderSides.None);
	}
	public static ElementLocation SectionLocation()
	{
		return new ElementLocation(LayoutScope.Section, BorderSides.None);
	}
	public static ElementLocation PageLocation()
	{
		return new ElementLocation(LayoutScope.Page, BorderSides.None);
	}
}
