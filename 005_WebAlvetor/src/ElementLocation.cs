/// <summary>
/// Pairs a positioning reference with border sides, printed as "Kind.Flags".
/// </summary>
struct ElementLocation
{
	public PositionRelativeTo Kind;
	public BorderSides Flags;
	public ElementLocation(PositionRelativeTo kind, BorderSides flags)
	{
		Kind = kind;
		Flags = flags;
	}
	public override string ToString()
	{
		return Kind.ToString() + "." + Flags.ToString();
	}
	/// <summary>
	/// Each factory uses no border sides; only the reference frame differs.
	/// </summary>
	public static ElementLocation ZeroLocation()
	{
		return new ElementLocation(PositionRelativeTo.Zero, BorderSides.None);
	}
	public static ElementLocation TableRowLocation()
	{
		return new ElementLocation(PositionRelativeTo.TableRow, BorderSides.None);
	}
	public static ElementLocation ColumnLocation()
	{
		return new ElementLocation(PositionRelativeTo.Column, BorderSides.None);
	}
	public static ElementLocation SectionLocation()
	{
		return new ElementLocation(PositionRelativeTo.Section, BorderSides.None);
	}
	public static ElementLocation PageLocation()
	{
		return new ElementLocation(PositionRelativeTo.Page, BorderSides.None);
	}
}
