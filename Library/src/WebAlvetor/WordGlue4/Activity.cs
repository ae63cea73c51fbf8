namespace WebAlvetor.WordGlue4
{
	/// <summary>
	/// What a document is busy with; Status times each one.
	/// </summary>
	public enum Activity
	{
		None,
		Parsing,
		Reflow,
		Aborting
	}
}
