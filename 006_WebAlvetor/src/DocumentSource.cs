/// <summary>
/// Holds a single public kw context field; the constructor sets nothing.
/// </summary>
internal sealed class DocumentSource
{
	public kw context;

	public DocumentSource()
	{
	}
}
