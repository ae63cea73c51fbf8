/*
 * Supplies fixed black and white colors and builds an XmlNamespaceManager preloaded with four
 * prefix-to-namespace pairs read from StringTable.
 */
using System.Xml;

static class OfficeXmlHelper
{
	public static readonly System.Drawing.Color BlackColor = System.Drawing.Color.Black;
	public static readonly System.Drawing.Color WhiteColor = System.Drawing.Color.White;

	/// <summary>
	/// The manager is built on the caller's name table, so prefix lookups share the names of
	/// whatever that table came from.
	/// </summary>
	public static XmlNamespaceManager CreateNamespaceManager( XmlNameTable nt )
	{
		XmlNamespaceManager namespaces = new XmlNamespaceManager( nt );
		namespaces.AddNamespace( StringTable.dtg( -1933026044 ), StringTable.dtg( -1933025998 ) );
		namespaces.AddNamespace( StringTable.dtg( -1932946460 ), StringTable.dtg( -1932946453 ) );
		namespaces.AddNamespace( StringTable.dtg( -1932940278 ), StringTable.dtg( -1933033461 ) );
		namespaces.AddNamespace( StringTable.dtg( -1932936785 ), StringTable.dtg( -1932937131 ) );
		
		return namespaces;
	}
}
