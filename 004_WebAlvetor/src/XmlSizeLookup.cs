/*
 * Finds a size for a named part by joining two XML documents. The relations document maps a target
 * built from the part name to a relation id. GetPageSize then finds the content-document element
 * that refers to that id and reads two extent attributes from it. The constructor loads both
 * documents, registers the namespace prefixes that GetPageSize's XPath queries rely on, and
 * resolves the relation id, so this state is in place before GetPageSize is called.
 */
using System.IO;
using System.Xml;
using WebAlvetor.WordGlue4;

internal sealed class XmlSizeLookup
{
    private XmlDocument _contentDocument;
    private XmlDocument _relationsDocument;
    private XmlNamespaceManager _namespaces;
    private string _relationId;

    public XmlSizeLookup(string partName, Stream content, Stream relations)
    {
        // An empty part name or a missing stream returns early, leaving both documents, the
        // namespace manager and the relation id null.
        if (partName.Length == 0 || content == null || relations == null)
        {
            return;
        }
        // Rewinding lets a stream that was already read be loaded from its start.
        content.Position = 0L;
        ContentDocument = new XmlDocument();
        ContentDocument.Load(content);
        relations.Position = 0L;
        RelationsDocument = new XmlDocument();
        RelationsDocument.Load(relations);
        RegisterNamespaces();
        // The name is cut to begin at the first occurrence of a string-table marker. It is then
        // wrapped in a prefix and suffix to form the exact target value compared in the relations
        // document.
        partName = partName.Substring(partName.IndexOf(StringTable.dtg(-1933038598)));
        partName = StringTable.dtg(-1932946423) + partName + StringTable.dtg(-1933039920);
        RelationId = FindRelationId(partName);
    }

    private XmlDocument ContentDocument
    {
        get { return _contentDocument; }
        set { _contentDocument = value; }
    }

    private XmlDocument RelationsDocument
    {
        get { return _relationsDocument; }
        set { _relationsDocument = value; }
    }

    private XmlNamespaceManager Namespaces
    {
        get { return _namespaces; }
        set { _namespaces = value; }
    }

    private string RelationId
    {
        get { return _relationId; }
        set { _relationId = value; }
    }

    /// <summary>
    /// Scans the children of the relations document's second child node. It returns one attribute
    /// of the first node whose other attribute equals target, or an empty string when none match.
    /// </summary>
    private string FindRelationId(string target)
    {
        foreach (XmlNode node in RelationsDocument.ChildNodes[1].ChildNodes)
        {
            if (node.Attributes[StringTable.dtg(-1933039158)].Value == target)
            {
                return node.Attributes[StringTable.dtg(-1933040940)].Value;
            }
        }
        return string.Empty;
    }

    public Size GetPageSize()
    {
        XmlNodeList candidates = ContentDocument.SelectNodes(StringTable.dtg(-1932946373), Namespaces);
        XmlNode reference = null;
        int index = 0;
        // The loop stops at the first candidate whose reference attribute equals RelationId. If
        // none match, index ends equal to Count while reference may still hold the last
        // candidate's node, so both conditions are checked below.
        for (; index < candidates.Count; index++)
        {
            reference = candidates[index].SelectSingleNode(StringTable.dtg(-1932946186), Namespaces);
            if (reference != null && reference.Attributes[StringTable.dtg(-1932946274)].Value == RelationId)
            {
                break;
            }
        }
        if (reference == null || index == candidates.Count)
        {
            // No match yields a zero size rather than an error.
            return new Size(0d, 0d);
        }
        XmlNode extent = candidates[index].SelectSingleNode(StringTable.dtg(-1932946301), Namespaces);
        // double.Parse uses the current culture.
        double width = double.Parse(extent.Attributes[StringTable.dtg(-1932946253)].Value);
        double height = double.Parse(extent.Attributes[StringTable.dtg(-1932946246)].Value);
        // Both values are multiplied by about 1/12700, so a width of 127000 becomes 10.
        return new Size(7.874015748031496e-05 * width, 7.874015748031496e-05 * height);
    }

    private void RegisterNamespaces()
    {
        // The manager shares the content document's name table and serves every XPath query in
        // GetPageSize.
        Namespaces = new XmlNamespaceManager(ContentDocument.NameTable);
        XmlNamespaceManager ns = Namespaces;
        ns.AddNamespace(StringTable.dtg(-1932946271), StringTable.dtg(-1932945577));
        ns.AddNamespace(StringTable.dtg(-1932946253), StringTable.dtg(-1932945634));
        ns.AddNamespace(StringTable.dtg(-1932945441), StringTable.dtg(-1932945467));
        ns.AddNamespace(StringTable.dtg(-1932945534), StringTable.dtg(-1932945528));
        ns.AddNamespace(StringTable.dtg(-1932945805), StringTable.dtg(-1932945799));
        ns.AddNamespace(StringTable.dtg(-1932945882), StringTable.dtg(-1932945876));
        ns.AddNamespace(StringTable.dtg(-1932945688), StringTable.dtg(-1932945762));
        ns.AddNamespace(StringTable.dtg(-1932947110), StringTable.dtg(-1932947136));
        ns.AddNamespace(StringTable.dtg(-1932947188), StringTable.dtg(-1932947150));
        ns.AddNamespace(StringTable.dtg(-1932946946), StringTable.dtg(-1932946972));
        ns.AddNamespace(StringTable.dtg(-1932947040), StringTable.dtg(-1932947369));
        ns.AddNamespace(StringTable.dtg(-1932947435), StringTable.dtg(-1932947430));
        ns.AddNamespace(StringTable.dtg(-1932947233), StringTable.dtg(-1932947260));
        ns.AddNamespace(StringTable.dtg(-1933023930), StringTable.dtg(-1933023922));
        ns.AddNamespace(StringTable.dtg(-1933025633), StringTable.dtg(-1932947323));
        ns.AddNamespace(StringTable.dtg(-1932949891), StringTable.dtg(-1932946614));
        ns.AddNamespace(StringTable.dtg(-1933022542), StringTable.dtg(-1933022534));
        ns.AddNamespace(StringTable.dtg(-1932946679), StringTable.dtg(-1932946626));
        ns.AddNamespace(StringTable.dtg(-1932946460), StringTable.dtg(-1932946453));
        ns.AddNamespace(StringTable.dtg(-1933023984), StringTable.dtg(-1933023994));
        ns.AddNamespace(StringTable.dtg(-1933026044), StringTable.dtg(-1933025998));
        ns.AddNamespace(StringTable.dtg(-1932946850), StringTable.dtg(-1932946876));
        ns.AddNamespace(StringTable.dtg(-1932946919), StringTable.dtg(-1932946929));
        ns.AddNamespace(StringTable.dtg(-1932946748), StringTable.dtg(-1932946697));
        ns.AddNamespace(StringTable.dtg(-1932946808), StringTable.dtg(-1932946756));
        ns.AddNamespace(StringTable.dtg(-1932939909), StringTable.dtg(-1932939935));
        ns.AddNamespace(StringTable.dtg(-1932939991), StringTable.dtg(-1932939809));
        ns.AddNamespace(StringTable.dtg(-1933025763), StringTable.dtg(-1933025783));
        ns.AddNamespace(StringTable.dtg(-1932939879), StringTable.dtg(-1932939889));
        ns.AddNamespace(StringTable.dtg(-1932949899), StringTable.dtg(-1932940169));
        ns.AddNamespace(StringTable.dtg(-1932940278), StringTable.dtg(-1933033461));
        ns.AddNamespace(StringTable.dtg(-1933025633), StringTable.dtg(-1933025650));
        ns.AddNamespace(StringTable.dtg(-1932947040), StringTable.dtg(-1932947369));
    }
}
