internal sealed partial class DocumentLoader
{
	/// <summary>
	/// Binary is the .doc format, converted before loading; OpenXml is .docx.
	/// </summary>
	internal enum DocumentFormat
	{
		Binary,
		OpenXml
	}
}
