/// <summary>
/// Keeps the URI taken from a lookup entry, reports it as the base URI, and opens the part by
/// handing that same URI to the document's fjh.dbm.ayh.
/// </summary>
sealed class ExternalResourceLoader : PartSource
{
	private readonly System.Uri partUri;
	public ExternalResourceLoader(Lookup.LookupResult entry)
	{
		partUri = entry.ayq();
	}
	override public System.IO.Stream __n7cbad880cb65ec3ec45f3f15(Document document, WebAlvetor.WordGlue4.Options options)
	{
		return document.fjh.dbm.ayh(partUri);
	}
	override public System.Uri GetBaseUri()
	{
		return partUri;
	}
}
