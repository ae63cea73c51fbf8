/// <summary>
/// The keep mode of TableLayout that ColumnFrame reads and the built copy lacks.
/// </summary>
sealed partial class TableLayout
{
	/// <summary>
	/// How the frames kept with the next one are carried into a new column; nothing sets it, so it
	/// stays None.
	/// </summary>
	public WebAlvetor.WordGlue4.Layout.KeepWithNextMode Mode;
}
