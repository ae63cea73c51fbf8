namespace WebAlvetor.WordGlue4
{
	/// <summary>
	/// The kind of a footnote or endnote: a normal note or one of the separators and notices.
	/// </summary>
	internal enum ProtectionLevel
	{
		Normal,
		Separator,
		ContinuationSeparator,
		ContinuationNotice
	}
}
