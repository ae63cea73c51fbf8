/*
 * Supplies default black-on-white colors and builds an XmlNamespaceManager over the caller's name
 * table, registering four prefix-to-namespace pairs read from StringTable.
 */
using System.Drawing;
using System.Xml;

/// <summary>
/// Default colors and the namespace setup used when reading XML
/// </summary>
internal static class XmlSetup
{
	public static readonly Color DefaultForeground = Color.Black;
	public static readonly Color DefaultBackground = Color.White;

	public static XmlNamespaceManager CreateNamespaceManager(XmlNameTable nameTable)
	{
		XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
		// In each call the first argument is the prefix and the second is its namespace URI.
		namespaceManager.AddNamespace(StringTable.Get(301793966), StringTable.Get(301793944));
		namespaceManager.AddNamespace(StringTable.Get(301780016), StringTable.Get(301780011));
		namespaceManager.AddNamespace(StringTable.Get(301790090), StringTable.Get(301801377));
		namespaceManager.AddNamespace(StringTable.Get(301787119), StringTable.Get(301787105));
		return namespaceManager;
	}
}
