namespace WebAlvetor.WordGlue4.Layout
{
	/// <summary>
	/// The kind of style whose default a StyleRegistry looks up; new paragraphs and tables are based
	/// on the default of their kind.
	/// </summary>
	internal enum StyleBase
	{
		Paragraph,
		Table
	}
}
