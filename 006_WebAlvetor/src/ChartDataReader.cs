/*
 * Reads one chart XML part, loaded from a stream in the constructor, and turns it into plain
 * values, lists, dictionaries, colours, fonts and ChartPainter objects for rendering. Most queries
 * are XPath expressions fetched from ResourceStrings and resolved through one shared namespace
 * manager. The mutable printType field holds the element name of the chart node in focus.
 * DetectChartKind and ReadSeriesList set it, and ReadSeriesNames, ReadCategories,
 * ReadWidthsInPoints, ReadChartSubtype, ReadFirstValue, ReadDataLabels and ReadSeriesColors read
 * it, so one of the setters must run first for chart-specific results. ReadSeriesList is the main
 * assembly path: for each chart node it gathers settings, values, categories, colours and line
 * styles from the other readers, reloading the scratch document xmlCharts one node at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

    internal sealed class ChartDataReader
    {
        /// <summary>
        /// The chart XML parsed in the constructor. Every reader queries it, and no method here
        /// reassigns it, so an instance reflects one chart part for its whole life.
        /// </summary>
        private XmlDocument xDocument;
        private XmlDocument xmlRels;
        /// <summary>
        /// Scratch document shared by ReadSeriesList, ReadValueGroups and ReadSeriesInfo. Each
        /// LoadXml discards the previous content, so a query against it sees only the node loaded
        /// most recently, and no caller may expect earlier content to survive a nested call.
        /// </summary>
        private XmlDocument xmlCharts;
        /// <summary>
        /// Built on xDocument's name table and passed to every query, including queries on
        /// xmlCharts and on nodes taken from either document. A prefix used in a resource-string
        /// path must be registered here, or evaluating that path throws XPathException.
        /// </summary>
        private XmlNamespaceManager namespaces;
        /// <summary>
        /// Element name of the chart node in focus. It is null after construction, and C#
        /// concatenation turns null into an empty string, so path-building readers then run their
        /// query with the chart segment missing rather than throwing.
        /// </summary>
        private string printType;

        public ChartDataReader(Stream sheetFile, Stream relFile)
        {
            // Positions are reset to 0 so that streams already read or written are parsed from
            // their start. A stream that cannot seek throws NotSupportedException on this
            // assignment.
            sheetFile.Position = 0;
            relFile.Position = 0;

            // Document files
            xDocument = new XmlDocument();
            // Load reads the whole stream and throws XmlException on malformed XML, so
            // construction fails rather than leaving a half-filled reader.
            xDocument.Load(sheetFile);

            xmlRels = new XmlDocument();
            xmlRels.Load(relFile);

            xmlCharts = new XmlDocument();

            // The manager shares xDocument's name table. The four prefix/URI pairs registered
            // below are the only prefixes later queries can resolve.
            namespaces = new XmlNamespaceManager(xDocument.NameTable);

            namespaces.AddNamespace(ResourceStrings.GetString(-1833396877), ResourceStrings.GetString(-1833386127));
            namespaces.AddNamespace(ResourceStrings.GetString(-1833386228), ResourceStrings.GetString(-1833348339));
            namespaces.AddNamespace(ResourceStrings.GetString(-1833349735), ResourceStrings.GetString(-1833349752));
            namespaces.AddNamespace(ResourceStrings.GetString(-1833401690), ResourceStrings.GetString(-1833401519));
            ReadBackgroundColors();
        }

        /// <summary>
        /// Scans the series under the current printType path and collects non-empty label texts
        /// from the first series that has any. Returns null when no series node matches, and an
        /// empty list when series exist but every label is empty.
        /// </summary>
        public List<string> ReadSeriesNames()
        {
            var seriesNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + printType + ResourceStrings.GetString(-1833386075), namespaces);
            if (seriesNodes == null || seriesNodes.Count == 0)
                return null;
            List<string> values = new List<string>();
            foreach (XmlNode n in seriesNodes)
            {
                XmlNodeList textLabels;
                // The probe query chooses the label source. If it finds any node the first label
                // path is used, otherwise the second, and both are evaluated relative to the
                // series node.
                if (n.SelectNodes(ResourceStrings.GetString(-1833386922), namespaces).Count > 0)
                    textLabels = n.SelectNodes(ResourceStrings.GetString(-1833386895), namespaces);
                else
                    textLabels = n.SelectNodes(ResourceStrings.GetString(-1833386993), namespaces);
                foreach (XmlNode l in textLabels)
                    if (l.InnerText.Length > 0) values.Add(l.InnerText);
                // Stops after the first series that yields at least one label, so later series
                // never contribute even if their labels differ.
                if (values.Count > 0) break;
            }
            return values;
        }

        /// <summary>
        /// For two specific chart names the series labels stand in for categories and are returned
        /// as they are, which may be null. Otherwise the categories of every chart node are
        /// concatenated in document order. ReadCategories(node) repeats the same printType check,
        /// so both overloads agree on when labels replace categories.
        /// </summary>
        public List<string> ReadCategories()
        {
            List<string> presentCategories = new List<string>();
            if (printType == ResourceStrings.GetString(-1833386975) || printType == ResourceStrings.GetString(-1833386800))
            {
                return ReadSeriesNames();
            }
            // Takes the first node matched by the root path. The chart nodes are its direct
            // children whose element name contains a marker substring, the same test used by
            // DetectChartKind, ReadNumericSeries, ReadSeriesList, ReadFormattedCategories and
            // ReadCategoriesFor.
            var rootChildNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833386811), namespaces)[0].ChildNodes;
            foreach (XmlNode node in rootChildNodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                {
                    foreach (string category in ReadCategories(node))
                        presentCategories.Add(category);
                }
            }
            return presentCategories;
        }

        /// <summary>
        /// As a side effect, stores the first matching child's name in printType, then maps that
        /// name to a kind string. If no child matches, printType keeps whatever an earlier call or
        /// ReadSeriesList left there. Unlisted names fall through to the same default that two
        /// named cases return.
        /// </summary>
        public string DetectChartKind()
        {
            foreach (XmlNode node in xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386811), namespaces).ChildNodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                {
                    // Only the first matching child is used, even when several chart nodes exist.
                    printType = node.Name;
                    break;
                }
            }
            string kind = printType;
            if (kind == ResourceStrings.GetString(-1833386858) || kind == ResourceStrings.GetString(-1833386871))
            {
                // For the first two names the result depends on one attribute of a node at a
                // printType-specific path. The first kind is returned only when the attribute
                // exists and differs from the compared value; a missing attribute and the compared
                // value both give the second kind.
                XmlNode directionNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386083) + printType + ResourceStrings.GetString(-1833386688), namespaces);
                if (directionNode.Attributes[ResourceStrings.GetString(-1833349299)] != null && directionNode.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833343337))
                    return ResourceStrings.GetString(-1833386640);
                return ResourceStrings.GetString(-1833399683);
            }
            if (kind == ResourceStrings.GetString(-1833386822) || kind == ResourceStrings.GetString(-1833386836))
                return ResourceStrings.GetString(-1833341713);
            if (kind == ResourceStrings.GetString(-1833386975) || kind == ResourceStrings.GetString(-1833386800))
                return ResourceStrings.GetString(-1833399322);
            if (kind == ResourceStrings.GetString(-1833399339))
                return ResourceStrings.GetString(-1833386645);
            return ResourceStrings.GetString(-1833341713);
        }

        public string ReadTitle()
        {
            // Returns the empty string when the node is absent. InnerText joins all descendant
            // text with no separator, so a title split over several runs comes back as one string.
            XmlNode titleNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386727), namespaces);
            if (titleNode == null)
                return string.Empty;
            return titleNode.InnerText;
        }

        public double[] ReadWidthsInPoints()
        {
            // The array is sized from the series count, then filled by position from the nodes
            // matched by a second path: the i-th matched node fills slot i. When no such node
            // exists, every slot gets 2.5.
            double[] thicknesses = new double[xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + printType + ResourceStrings.GetString(-1833386691), namespaces).Count];
            XmlNodeList ourSeriesNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + printType + ResourceStrings.GetString(-1833386712), namespaces);
            double defaultWidth;
            if (ourSeriesNodes.Count == 0)
            {
                for (int i = 0; i < thicknesses.Length; i++)
                    thicknesses[i] = 2.5;
                return thicknesses;
            }
            for (int i = 0; i < ourSeriesNodes.Count; i++)
            {
                // A missing or unparsable attribute gives 2.5. A parsed value is divided by 12700,
                // so 28575 becomes 2.25 and 12700 becomes 1. No culture is passed, so parsing
                // follows the current culture's number format.
                if (ourSeriesNodes[i].Attributes[ResourceStrings.GetString(-1833349630)] != null && double.TryParse(ourSeriesNodes[i].Attributes[ResourceStrings.GetString(-1833349630)].Value, out defaultWidth))
                    thicknesses[i] = defaultWidth / 12700;
                else thicknesses[i] = 2.5;
            }
            return thicknesses;
        }

        public string ReadChartSubtype()
        {
            // Resolves against the current printType through the overload below.
            return ReadChartSubtype(printType);
        }

        public string ReadChartSubtype(string chartName)
        {
            // Looks up one attribute under the given chart name. A missing node or attribute
            // yields a fixed default, the same string ReadSeriesList stores when its own
            // equivalent lookup fails.
            XmlNode node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386083) + chartName + ResourceStrings.GetString(-1833386557), namespaces);
            if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                return ResourceStrings.GetString(-1833400315);
            return node.Attributes[ResourceStrings.GetString(-1833349299)].Value;
        }

        public string ReadFirstValue()
        {
            // Only the first matched node is consulted and later matches are ignored. A missing
            // node or attribute yields a fixed default.
            XmlNodeList nodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + printType + ResourceStrings.GetString(-1833386507), namespaces);
            if (nodes.Count == 0 || nodes[0].Attributes[ResourceStrings.GetString(-1833349299)] == null)
                return ResourceStrings.GetString(-1833386517);
            return nodes[0].Attributes[ResourceStrings.GetString(-1833349299)].Value;
        }

        public List<Dictionary<string, string>> ReadSeriesValues(string chartName)
        {
            // Calling DetectChartKind resets printType to the first chart node's name. Later
            // printType-based readers see that name even though this method builds its own path
            // from chartName.
            DetectChartKind();
            List<Dictionary<string, string>> values = new List<Dictionary<string, string>>();
            XmlNodeList seriesNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + chartName + ResourceStrings.GetString(-1833386691), namespaces);
            if (seriesNodes == null || seriesNodes.Count == 0)
                return null;
            for (int i = 0; i < seriesNodes.Count; i++)
            {
                // Each series yields a dictionary with the same two keys, so callers can index
                // both without checking.
                Dictionary<string, string> valueNames = new Dictionary<string, string>();
                XmlNodeList innerNodes = seriesNodes[i].SelectNodes(ResourceStrings.GetString(-1833386602), namespaces);
                // A series with no inner node gets defaults for both keys. The first default
                // matches the one used below when its lookup is ambiguous, while the second
                // default differs from the one used below.
                if (innerNodes == null || innerNodes.Count == 0)
                {
                    valueNames.Add(ResourceStrings.GetString(-1833399352), ResourceStrings.GetString(-1833397570));
                    valueNames.Add(ResourceStrings.GetString(-1833352311), ResourceStrings.GetString(-1833386615));
                }
                else
                {
                    // Exactly one match is required. Two or more matches count as absent and fall
                    // back to the default rather than taking the first.
                    if (innerNodes[0].SelectNodes(ResourceStrings.GetString(-1833386576), namespaces).Count == 1)
                        valueNames.Add(ResourceStrings.GetString(-1833399352), innerNodes[0].SelectNodes(ResourceStrings.GetString(-1833386576), namespaces)[0].Attributes[ResourceStrings.GetString(-1833349299)].Value);
                    else
                        valueNames.Add(ResourceStrings.GetString(-1833399352), ResourceStrings.GetString(-1833397570));
                    if (innerNodes[0].SelectNodes(ResourceStrings.GetString(-1833386589), namespaces).Count == 1)
                        valueNames.Add(ResourceStrings.GetString(-1833352311), innerNodes[0].SelectNodes(ResourceStrings.GetString(-1833386589), namespaces)[0].Attributes[ResourceStrings.GetString(-1833349299)].Value);
                    else
                        valueNames.Add(ResourceStrings.GetString(-1833352311), ResourceStrings.GetString(-1833387440));
                }
                values.Add(valueNames);
            }
            return values;
        }

        public string ReadNodeValue()
        {
            // Reads one attribute at a fixed document-wide path and returns a fixed default when
            // the node or attribute is missing.
            XmlNode node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833387432), namespaces);
            if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                return ResourceStrings.GetString(-1833349326);
            return node.Attributes[ResourceStrings.GetString(-1833349299)].Value;
        }

        public Dictionary<string, string> ReadFontFlags()
        {
            // Returns an empty dictionary when the container node is absent, so callers never
            // receive null.
            Dictionary<string, string> flags = new Dictionary<string, string>();
            XmlNode node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833387413), namespaces);
            if (node == null)
                return flags;
            foreach (string flagName in new string[] { ResourceStrings.GetString(-1833387482), ResourceStrings.GetString(-1833387312), ResourceStrings.GetString(-1833387302), ResourceStrings.GetString(-1833387324) })
            {
                // Each of the four flag names is looked up as a child path formed from a fixed
                // prefix plus the name.
                XmlNode flagNode = node.SelectSingleNode(ResourceStrings.GetString(-1833387314) + flagName, namespaces);
                if (flagNode != null && flagNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    flags.Add(flagName.Substring(2, 1), flagNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            }
            return flags;
        }

        /// <summary>
        /// Collects one index-to-value dictionary per series across all chart nodes, in document
        /// order. Series with no parsable points are left out, so list positions need not match
        /// series positions.
        /// </summary>
        public List<Dictionary<int, double>> ReadNumericSeries()
        {
            List<Dictionary<int, double>> values = new List<Dictionary<int, double>>();
            XmlNodeList nodes = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386811), namespaces).ChildNodes;
            List<XmlNode> ourNodes = new List<XmlNode>();
            foreach (XmlNode node in nodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                    ourNodes.Add(node);
            }
            foreach (XmlNode rootNode in ourNodes)
            {
                string chartName = rootNode.Name;
                XmlNodeList seriesNodes;
                // Two chart names use a dedicated series path. Other charts try a primary path and
                // fall back to a second path when the first finds nothing.
                if (chartName == ResourceStrings.GetString(-1833399339) || chartName == ResourceStrings.GetString(-1833387271))
                {
                    seriesNodes = rootNode.SelectNodes(ResourceStrings.GetString(-1833387283), namespaces);
                }
                else
                {
                    seriesNodes = rootNode.SelectNodes(ResourceStrings.GetString(-1833387340), namespaces);
                    if (seriesNodes.Count == 0)
                        seriesNodes = rootNode.SelectNodes(ResourceStrings.GetString(-1833387172), namespaces);
                }

                // Returns null as soon as any chart node has no series, even if earlier nodes
                // already filled values.
                if (seriesNodes == null || seriesNodes.Count == 0)
                    return null;
                foreach (XmlNode n in seriesNodes)
                {
                    XmlNodeList validValues = n.SelectNodes(ResourceStrings.GetString(-1833387141), namespaces);
                    Dictionary<int, double> ourValues = new Dictionary<int, double>();
                    int index;
                    double value;
                    foreach (XmlNode refNode in validValues)
                    {
                        // The index and the text must both parse. The text uses the invariant
                        // culture with exponents and thousands separators allowed, so 1,234.5
                        // becomes 1234.5 on any machine. A repeated index overwrites the earlier
                        // value.
                        if (int.TryParse(refNode.Attributes[ResourceStrings.GetString(-1833387162)].Value, out index) && double.TryParse(refNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                        {
                            ourValues[index] = value;
                        }
                    }
                    if (ourValues.Count > 0)
                        values.Add(ourValues);
                }
                if (values.Count == 0) Console.WriteLine();
            }
            return values;
        }

        public List<Dictionary<string, string>> ReadDataLabels()
        {
            var seriesNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833387248), namespaces);
            if (seriesNodes.Count == 0)
                return new List<Dictionary<string, string>>();
            List<Dictionary<string, string>> values = new List<Dictionary<string, string>>();
            foreach (XmlNode n in seriesNodes)
            {
                Dictionary<string, string> valueNames = new Dictionary<string, string>();
                // The index key is added only when exactly one index node exists, so an entry can
                // lack it.
                if (n.SelectNodes(ResourceStrings.GetString(-1833387231), namespaces).Count == 1)
                    valueNames.Add(ResourceStrings.GetString(-1833398813), n.SelectNodes(ResourceStrings.GetString(-1833387231), namespaces)[0].Attributes[ResourceStrings.GetString(-1833349299)].Value);

                var node = n.SelectSingleNode(ResourceStrings.GetString(-1833387218), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    valueNames.Add(ResourceStrings.GetString(-1833400161), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387058), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    valueNames.Add(ResourceStrings.GetString(-1833399876), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387034), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    valueNames.Add(ResourceStrings.GetString(-1833399886), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387106), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    valueNames.Add(ResourceStrings.GetString(-1833341680), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387122), namespaces);
                // Only the node's presence matters. The stored value is the same marker string
                // other methods store to record a found feature.
                if (node != null)
                    valueNames.Add(ResourceStrings.GetString(-1833400794), ResourceStrings.GetString(-1833352323));
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387095), namespaces);
                // This key is added only when the node exists and lacks the given child node.
                if (node != null && node.SelectSingleNode(ResourceStrings.GetString(-1833387968), namespaces) == null)
                    valueNames.Add(ResourceStrings.GetString(-1833400611), ResourceStrings.GetString(-1833352323));
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387905), namespaces);
                // The attribute is ignored when it equals a specific excluded value, so for
                // callers that value looks the same as absence.
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null && node.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833340857))
                    valueNames.Add(ResourceStrings.GetString(-1833399461), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833388009), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null && node.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833340857))
                    valueNames.Add(ResourceStrings.GetString(-1833399641), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833388017), namespaces);
                // The default is the same string that makes FormatCategories return categories
                // unchanged.
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833387970)] == null)
                    valueNames.Add(ResourceStrings.GetString(-1833339120), ResourceStrings.GetString(-1833353215));
                else valueNames.Add(ResourceStrings.GetString(-1833339120), node.Attributes[ResourceStrings.GetString(-1833387970)].Value);
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387823), namespaces);
                // Always set to one of two constants depending on whether the node exists, so
                // readers can index this key without checking.
                if (node != null)
                    valueNames.Add(ResourceStrings.GetString(-1833387831), ResourceStrings.GetString(-1833349869));
                else valueNames.Add(ResourceStrings.GetString(-1833387831), ResourceStrings.GetString(-1833352323));
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387782), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833387886)] != null)
                    valueNames.Add(ResourceStrings.GetString(-1833399628), node.Attributes[ResourceStrings.GetString(-1833387886)].Value);
                else valueNames.Add(ResourceStrings.GetString(-1833399628), ResourceStrings.GetString(-1833349869));

                // Joins the inner text of every matched text node with no separator.
                string seriesText = string.Empty;
                XmlNodeList textNodes = n.SelectNodes(ResourceStrings.GetString(-1833387876), namespaces);
                for (int i = 0; i < textNodes.Count; i++)
                    seriesText += textNodes[i].InnerText;
                valueNames.Add(ResourceStrings.GetString(-1833350891), seriesText);
                // The subtype comes from printType, not from this series, so every entry gets the
                // same value.
                valueNames.Add(ResourceStrings.GetString(-1833399898), ReadChartSubtype());

                // The default keeps this flag key present in every entry, which the de-duplication
                // pass below relies on.
                node = n.SelectSingleNode(ResourceStrings.GetString(-1833387869), namespaces);
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                    valueNames.Add(ResourceStrings.GetString(-1833387694), ResourceStrings.GetString(-1833349869));
                else valueNames.Add(ResourceStrings.GetString(-1833387694), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);

                values.Add(valueNames);
            }

            // For each entry whose flag equals the found-marker, another entry is sought with a
            // different index but the same value under the comparison key. When one is found, the
            // flagged entry is removed and r is set to -1, so the scan restarts at 0 and indices
            // stay valid after RemoveAt. Example: A (flagged, index 1, key X) and B (index 2, key
            // X) leave only B. The indexer throws KeyNotFoundException for any compared entry that
            // lacks the index or comparison key.
            for (int r = 0; r < values.Count; r++)
            {
                if (values[r][ResourceStrings.GetString(-1833387694)] == ResourceStrings.GetString(-1833352323))
                {
                    for (int s = 0; s < values.Count; s++)
                    {
                        if (values[s][ResourceStrings.GetString(-1833398813)] != values[r][ResourceStrings.GetString(-1833398813)] && values[s][ResourceStrings.GetString(-1833341680)] == values[r][ResourceStrings.GetString(-1833341680)])
                        {
                            values.RemoveAt(r);
                            r = -1;
                            break;
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Builds summary dictionaries from two sources: series nodes at one path, and nodes at a
        /// second path, each loaded alone into xmlCharts. A final pass resolves entries that share
        /// the comparison key, using category counts from ReadCategoriesFor.
        /// </summary>
        public List<Dictionary<string, string>> ReadSeriesInfo()
        {
            XmlNodeList seriesNodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833387711), namespaces);
            List<Dictionary<string, string>> values = new List<Dictionary<string, string>>();
            foreach (XmlNode series in seriesNodes)
            {
                Dictionary<string, string> info = new Dictionary<string, string>();
                XmlNode node = series.SelectSingleNode(ResourceStrings.GetString(-1833387231), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    info.Add(ResourceStrings.GetString(-1833398813), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387106), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    info.Add(ResourceStrings.GetString(-1833341680), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387666), namespaces);
                if (node != null)
                    info.Add(ResourceStrings.GetString(-1833350891), node.InnerText);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387869), namespaces);
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                    info.Add(ResourceStrings.GetString(-1833387694), ResourceStrings.GetString(-1833349869));
                else info.Add(ResourceStrings.GetString(-1833387694), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833388009), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null && node.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833340857))
                    info.Add(ResourceStrings.GetString(-1833399641), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387905), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null && node.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833340857))
                    info.Add(ResourceStrings.GetString(-1833399461), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387782), namespaces);
                // The attribute is kept only when it differs from both excluded values.
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833387886)] != null && node.Attributes[ResourceStrings.GetString(-1833387886)].Value != ResourceStrings.GetString(-1833399431) && node.Attributes[ResourceStrings.GetString(-1833387886)].Value != ResourceStrings.GetString(-1833399499))
                    info.Add(ResourceStrings.GetString(-1833399628), node.Attributes[ResourceStrings.GetString(-1833387886)].Value);
                // A non-null result means ReadSeriesIndexMaps found a node for this index with at
                // least two levels, and the entry then gets the found-marker. The index is read
                // with the indexer, so the series must carry an index attribute.
                if (ReadSeriesIndexMaps(info[ResourceStrings.GetString(-1833398813)]) != null)
                    info.Add(ResourceStrings.GetString(-1833399723), ResourceStrings.GetString(-1833352323));
                values.Add(info);
            }

            foreach (XmlNode series in xDocument.SelectNodes(ResourceStrings.GetString(-1833387746), namespaces))
            {
                Dictionary<string, string> info = new Dictionary<string, string>();
                // Loading the node's outer XML makes it the root of xmlCharts, so the next
                // absolute path sees only this node. Each iteration replaces the previous content.
                xmlCharts.LoadXml(series.OuterXml);
                XmlNode node = xmlCharts.SelectSingleNode(ResourceStrings.GetString(-1833387730), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    info.Add(ResourceStrings.GetString(-1833398813), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = node.SelectSingleNode(ResourceStrings.GetString(-1833387577), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    info.Add(ResourceStrings.GetString(-1833341680), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                // This lookup runs on the original node in xDocument, not on the xmlCharts copy.
                node = series.SelectSingleNode(ResourceStrings.GetString(-1833387869), namespaces);
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                    info.Add(ResourceStrings.GetString(-1833387694), ResourceStrings.GetString(-1833349869));
                else info.Add(ResourceStrings.GetString(-1833387694), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                values.Add(info);
            }

            // Resolves a flagged entry l against an entry p with a different index and the same
            // comparison key. The one with categories is kept: if l has 0 categories and p has 4,
            // l is removed. When both or neither have categories, l is removed if p carries the
            // text key, and p is removed otherwise. After any removal, l = -1 restarts the scan at
            // 0.
            for (int l = 0; l < values.Count; l++)
            {
                if (values[l][ResourceStrings.GetString(-1833387694)] == ResourceStrings.GetString(-1833352323))
                {
                    for (int p = 0; p < values.Count; p++)
                    {
                        if (values[p][ResourceStrings.GetString(-1833398813)] != values[l][ResourceStrings.GetString(-1833398813)] && values[p][ResourceStrings.GetString(-1833341680)] == values[l][ResourceStrings.GetString(-1833341680)])
                        {
                            List<string> currentCategories = ReadCategoriesFor(values[l][ResourceStrings.GetString(-1833398813)]);
                            List<string> otherCategories = ReadCategoriesFor(values[p][ResourceStrings.GetString(-1833398813)]);
                            if (currentCategories.Count > 0 && otherCategories.Count == 0)
                                values.RemoveAt(p);
                            else if (currentCategories.Count == 0 && otherCategories.Count > 0)
                                values.RemoveAt(l);
                            else
                            {
                                if (values[p].ContainsKey(ResourceStrings.GetString(-1833350891)))
                                    values.RemoveAt(l);
                                else
                                    values.RemoveAt(p);
                            }
                            l = -1;
                            break;
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Produces one ChartPainter per chart node that has value groups, in document order. Each
        /// node's settings dictionary is filled from optional child nodes with fixed defaults.
        /// Nodes whose values are missing are skipped.
        /// </summary>
        public List<ChartPainter> ReadSeriesList()
        {
            List<ChartPainter> painters = new List<ChartPainter>();
            XmlNodeList nodes = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386811), namespaces).ChildNodes;
            List<XmlNode> ourNodes = new List<XmlNode>();
            foreach (XmlNode node in nodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                    ourNodes.Add(node);
            }
            foreach (XmlNode chartNode in ourNodes)
            {
                // Must be set before ReadSeriesColors and ReadCategories(chartNode) run below,
                // because both read printType.
                printType = chartNode.Name;
                // Reloads the scratch document with this chart node. ReadValueGroups reloads it
                // again below, so its content is this node throughout the iteration.
                xmlCharts.LoadXml(chartNode.OuterXml);
                Dictionary<string, string> settings = new Dictionary<string, string>();
                // Substring(2) drops the first two characters of the element name. The full name
                // is stored under a second key.
                settings.Add(ResourceStrings.GetString(-1833399518), chartNode.Name.Substring(2));
                settings.Add(ResourceStrings.GetString(-1833400203), chartNode.Name);
                XmlNodeList indexNodes = chartNode.SelectNodes(ResourceStrings.GetString(-1833387231), namespaces);
                for (int x = 0; x < indexNodes.Count; x++)
                {
                    // Index keys are suffixed with settings.Count at insertion time. With the two
                    // entries above, the first index goes under the key plus 2 and the next under
                    // the key plus 3. Values equal to a skipped constant are left out and use no
                    // number.
                    if (indexNodes[x].Attributes[ResourceStrings.GetString(-1833349299)] != null && indexNodes[x].Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833349869))
                        settings.Add(ResourceStrings.GetString(-1833398813) + settings.Count.ToString(), indexNodes[x].Attributes[ResourceStrings.GetString(-1833349299)].Value);
                }
                XmlNode node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833387521), namespaces);
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                    settings.Add(ResourceStrings.GetString(-1833400153), ResourceStrings.GetString(-1833349869));
                else settings.Add(ResourceStrings.GetString(-1833400153), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833387628), namespaces);
                // Reads the same attribute that ReadWidthsInPoints parses, but keeps it as raw
                // text and stores a fixed default string when the node or attribute is missing.
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349630)] == null)
                    settings.Add(ResourceStrings.GetString(-1833399982), ResourceStrings.GetString(-1833387634));
                else settings.Add(ResourceStrings.GetString(-1833399982), node.Attributes[ResourceStrings.GetString(-1833349630)].Value);
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833387590), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    settings.Add(ResourceStrings.GetString(-1833399702), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833387603), namespaces);
                if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                    settings.Add(ResourceStrings.GetString(-1833400681), ResourceStrings.GetString(-1833400315));
                else settings.Add(ResourceStrings.GetString(-1833400681), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833388450), namespaces);
                if (node != null)
                {
                    // The marker and the attribute value are added together, and only when the
                    // nested node exists.
                    node = node.SelectSingleNode(ResourceStrings.GetString(-1833388442), namespaces);
                    if (node != null)
                    {
                        settings.Add(ResourceStrings.GetString(-1833400287), ResourceStrings.GetString(-1833352323));
                        settings.Add(ResourceStrings.GetString(-1833400111), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                    }
                }
                // A chart-level node wins, otherwise a document-level one is tried.
                // ReadGridlineFlags uses the same two paths in the same order, so both agree on
                // which node supplies the flags.
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833388514), namespaces);
                if (node == null)
                    node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833388492), namespaces);
                // Gridline flags are merged only when at least one is set. Their keys are flag
                // names without their first two characters, so they must not collide with existing
                // settings keys, or Add throws.
                if (node != null && ReadGridlineFlags(chartNode).Count > 0)
                {
                    settings.Add(ResourceStrings.GetString(-1833400084), ResourceStrings.GetString(-1833352323));
                    foreach (KeyValuePair<string, string> flag in ReadGridlineFlags(chartNode))
                        settings.Add(flag.Key, flag.Value);
                }
                node = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833388348), namespaces);
                if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    settings.Add(ResourceStrings.GetString(-1833400072), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);

                // When ReadValueGroups returns null or nothing, the whole node is skipped. A pair
                // chart without parsable value groups therefore gets no painter, even if
                // ReadValuePairs would find data.
                List<List<double>> valueGroups = ReadValueGroups(chartNode);
                if (valueGroups == null || valueGroups.Count == 0)
                    continue;

                List<Dictionary<string, string>> lineStyles = new List<Dictionary<string, string>>();
                // One style per series in document order. ReadLineStyle returns its default
                // dictionary for a missing shape node, so lineStyles has one entry per series.
                foreach (XmlNode series in chartNode.SelectNodes(ResourceStrings.GetString(-1833388424), namespaces))
                    lineStyles.Add(ReadLineStyle(series.SelectSingleNode(ResourceStrings.GetString(-1833388292), namespaces)));

                ChartPainter painter;
                bool isPairChart = chartNode.Name == ResourceStrings.GetString(-1833399339) || chartNode.Name == ResourceStrings.GetString(-1833387271);
                if (isPairChart)
                {
                    // pairs[0] holds the per-group first-axis lists and pairs[1] the matching
                    // value lists. The node is skipped only when both outer lists are empty.
                    List<List<double>>[] pairs = ReadValuePairs(chartNode);
                    if ((pairs[0] == null || pairs[0].Count == 0) && (pairs[1] == null || pairs[1].Count == 0))
                        continue;
                    // Both halves are passed only when each holds at least one non-empty inner
                    // list. Otherwise null is passed for the first half and only the second is
                    // used.
                    if (pairs[0].Count > 0 && pairs[0].Any(points => points.Count > 0) && pairs[1].Count > 0 && pairs[1].Any(points => points.Count > 0))
                        painter = new ChartPainter(chartNode.Name.Substring(2), ReadValuePairs(chartNode)[0], ReadValuePairs(chartNode)[1], settings, ReadSeriesColors(chartNode), ReadCategories(chartNode), lineStyles);
                    else
                        painter = new ChartPainter(chartNode.Name.Substring(2), null, ReadValuePairs(chartNode)[1], settings, ReadSeriesColors(chartNode), ReadCategories(chartNode), lineStyles);
                }
                else
                {
                    painter = new ChartPainter(chartNode.Name.Substring(2), valueGroups, settings, ReadSeriesColors(chartNode), ReadCategories(chartNode), lineStyles);
                }

                // A pair painter is kept when both accessors return non-null. When only the
                // secondary one is null, it is first filled from ChartRenderer.BuildIndexLists
                // over the primary values. A painter whose primary values are null is dropped in
                // either branch.
                if (isPairChart)
                {
                    if (painter.GetSecondaryValues() != null && painter.GetValues() != null)
                        painters.Add(painter);
                    else if (painter.GetSecondaryValues() == null && painter.GetValues() != null)
                    {
                        painter.SetSecondaryValues(ChartRenderer.BuildIndexLists(painter.GetValues()));
                        painters.Add(painter);
                    }
                }
                else if (painter.GetValues() != null)
                {
                    painters.Add(painter);
                }
            }
            return painters;
        }

        /// <summary>
        /// Loads the chart node into xmlCharts and selects its series values with a path made of a
        /// prefix, the node's own name and a suffix. The loaded copy's root must therefore carry
        /// that name. Returns null when no series node matches, and an empty list when nothing
        /// passes the filters below.
        /// </summary>
        public List<List<double>> ReadValueGroups(XmlNode chartNode)
        {
            xmlCharts.LoadXml(chartNode.OuterXml);
            string chartName = chartNode.Name;
            List<List<double>> groups = new List<List<double>>();
            XmlNodeList seriesNodes;
            if (chartNode.Name == ResourceStrings.GetString(-1833399339) || chartNode.Name == ResourceStrings.GetString(-1833387271))
            {
                // Pair charts use one suffix. Other charts try a primary suffix and fall back to a
                // second one when it matches nothing.
                seriesNodes = xmlCharts.SelectNodes(ResourceStrings.GetString(-1833354644) + chartName + ResourceStrings.GetString(-1833388307), namespaces);
            }
            else
            {
                seriesNodes = xmlCharts.SelectNodes(ResourceStrings.GetString(-1833354644) + chartName + ResourceStrings.GetString(-1833388363), namespaces);
                if (seriesNodes.Count == 0)
                    seriesNodes = xmlCharts.SelectNodes(ResourceStrings.GetString(-1833354644) + chartName + ResourceStrings.GetString(-1833388198), namespaces);
            }
            if (seriesNodes == null || seriesNodes.Count == 0)
                return null;
            List<string> seenNames = new List<string>();
            foreach (XmlNode n in seriesNodes)
            {
                XmlNodeList valueNodes = n.SelectNodes(ResourceStrings.GetString(-1833388170), namespaces);
                List<double> currentValues = new List<double>();
                double value;
                foreach (XmlNode valueNode in valueNodes)
                {
                    // Each value is parsed with the invariant culture, and an unparsable value is
                    // skipped rather than stored as 0.
                    if (double.TryParse(valueNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                        currentValues.Add(value);
                }
                XmlNode nameNode = n.ParentNode.SelectSingleNode(ResourceStrings.GetString(-1833388183), namespaces);
                if (currentValues.Count != 0)
                {
                    // A non-empty group is kept when its name, read from the parent node, has not
                    // been seen before. A group with a repeated name or no name is kept only when
                    // the series node has one particular element name.
                    if (nameNode != null && !seenNames.Contains(nameNode.InnerText))
                    {
                        seenNames.Add(nameNode.InnerText);
                        groups.Add(currentValues);
                    }
                    else if (n.Name == ResourceStrings.GetString(-1833388267))
                    {
                        groups.Add(currentValues);
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Applies the same label selection as ReadSeriesNames(), scoped to one chart node and with
        /// a cap on how many labels are read. It stops at the first series that yields any label
        /// and returns null when the node has no series.
        /// </summary>
        public List<string> ReadSeriesNames(XmlNode mainNode)
        {
            XmlNodeList seriesNodes = mainNode.SelectNodes(ResourceStrings.GetString(-1833388286), namespaces);
            if (seriesNodes == null || seriesNodes.Count == 0)
                return null;
            List<string> values = new List<string>();
            foreach (XmlNode n in seriesNodes)
            {
                XmlNodeList textLabels;
                if (n.SelectNodes(ResourceStrings.GetString(-1833386922), namespaces).Count > 0)
                    textLabels = n.SelectNodes(ResourceStrings.GetString(-1833386895), namespaces);
                else
                    textLabels = n.SelectNodes(ResourceStrings.GetString(-1833386993), namespaces);
                // Value nodes are read from the series node's parent, so they belong to the same
                // series as the labels.
                XmlNodeList valueNodes = n.ParentNode.SelectNodes(ResourceStrings.GetString(-1833388234), namespaces);
                int limit = textLabels.Count;
                // The cap applies only to large, oversized label sets: more than 100 labels and
                // more than twice the value count. Example: 300 labels and 120 values give a limit
                // of (int)(120 × 1.5) = 180, while 150 labels and 100 values keep all 150.
                if (valueNodes.Count > 0 && textLabels.Count > 100 && textLabels.Count > valueNodes.Count * 2)
                    limit = (int)(valueNodes.Count * 1.5);
                int count = 0;
                foreach (XmlNode l in textLabels)
                {
                    if (l.InnerText.Length > 0) values.Add(l.InnerText);
                    // The counter advances for empty labels too, so the cap counts label nodes,
                    // not added strings.
                    count++;
                    if (count == limit) break;
                }
                if (values.Count > 0) break;
            }
            return values;
        }

        // Formats category values as dates when the format code asks for it
        private List<string> FormatCategories(List<string> categories, string dateFormat)
        {
            // The sentinel format returns the same list instance, not a copy.
            if (dateFormat == ResourceStrings.GetString(-1833353215))
                return categories;

            // Date formatting applies only when the format contains any of three markers.
            // Otherwise the input list is returned unchanged.
            bool dayFormat = dateFormat.IndexOf(ResourceStrings.GetString(-1833388065)) != -1 || dateFormat.IndexOf(ResourceStrings.GetString(-1833388090)) != -1 || dateFormat.IndexOf(ResourceStrings.GetString(-1833388047)) != -1;
            List<string> ourCategories = new List<string>();
            if (dayFormat)
            {
                // When a fourth marker is absent, one substring of the format is replaced with
                // another before the format is applied.
                if (dateFormat.IndexOf(ResourceStrings.GetString(-1833388040)) == -1)
                    dateFormat = dateFormat.Replace(ResourceStrings.GetString(-1833396869), ResourceStrings.GetString(-1833388064));
                foreach (string dateFormatValue in categories)
                {
                    // Each category must be a number in the current culture, or double.Parse
                    // throws FormatException. FromOADate reads the number as an OLE Automation
                    // date, a day count whose fractional part is the time of day.
                    DateTime dateTimeValue = DateTime.FromOADate(double.Parse(dateFormatValue));
                    string formattedDateTime = dateTimeValue.ToString(dateFormat);
                    ourCategories.Add(formattedDateTime);
                }
            }
            else
            {
                ourCategories = categories;
            }
            return ourCategories;
        }

        public List<List<string>> ReadFormattedCategories()
        {
            List<List<string>> formattedCategories = new List<List<string>>();
            // Returns one entry per chart node in document order. Positions line up with chart
            // nodes, not with the painters ReadSeriesList builds, since that method skips nodes
            // without values.
            foreach (XmlNode node in xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386811), namespaces).ChildNodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                {
                    XmlNode dateFormatNode = node.SelectSingleNode(ResourceStrings.GetString(-1833388056), namespaces);
                    // The format falls back to the sentinel when the node is absent, leaving that
                    // node's categories unformatted.
                    string dateFormat = ResourceStrings.GetString(-1833353215);
                    if (dateFormatNode != null)
                        dateFormat = dateFormatNode.InnerText;
                    // ReadSeriesNames may return null; a null list is added unformatted.
                    List<string> categories = ReadSeriesNames(node);
                    if (categories != null)
                        categories = FormatCategories(categories, dateFormat);
                    formattedCategories.Add(categories);
                }
            }
            return formattedCategories;
        }

        public List<Color> ReadSeriesColors(XmlNode chartNode)
        {
            // Returns one colour per series where one can be found. Positions can drift from
            // series order, because series without a usable fill add nothing.
            XmlNodeList seriesNodes = chartNode.SelectNodes(ResourceStrings.GetString(-1833388424), namespaces);
            List<Color> colors = new List<Color>();
            int paletteIndex = ReadPaletteIndex();
            // Eight fixed colours, indexed modulo 8 below. Entries 0 to 2 are identical, so
            // several indexes give the same colour.
            Color[] palette = new Color[]
            {
                Color.FromArgb(79, 129, 189), Color.FromArgb(79, 129, 189), Color.FromArgb(79, 129, 189),
                Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162),
                Color.FromArgb(75, 172, 198), Color.FromArgb(247, 150, 70)
            };
            Color singleColor;
            // For palette indexes above 1 the single-series colour is palette[(paletteIndex - 1) %
            // 8], so 3 gives palette[2] and 10 gives palette[1]. Indexes 0 and 1 both give
            // palette[0].
            if (paletteIndex > 1)
                singleColor = palette[(paletteIndex - 1) % 8];
            else
                singleColor = palette[0];
            // tint starts at 0, so the first repeated colour comes out unchanged. Each repeat then
            // raises tint by 0.15, wrapping modulo 1.
            double tint = 0;
            for (int i = 0; i < seriesNodes.Count; i++)
            {
                XmlNode series = seriesNodes[i];
                // A second fill path is tried when the first finds nothing.
                XmlNode fillNode = series.SelectSingleNode(ResourceStrings.GetString(-1833388097), namespaces);
                if (fillNode == null)
                    fillNode = series.SelectSingleNode(ResourceStrings.GetString(-1833388965), namespaces);
                if (fillNode == null)
                {
                    // Without a fill, a colour is added only when the chart has a single series.
                    // With several series, the unfilled ones contribute nothing.
                    if (seriesNodes.Count == 1)
                        colors.Add(singleColor);
                }
                else
                {
                    List<XmlNode> colorNodes = new List<XmlNode>();
                    foreach (XmlNode child in fillNode.ChildNodes)
                    {
                        if (child.Name.IndexOf(ResourceStrings.GetString(-1833388947)) != -1)
                            colorNodes.Add(child);
                    }
                    // Only a fill with exactly one colour child is used. Fills with several colour
                    // children or none contribute nothing.
                    if (colorNodes.Count == 1)
                    {
                        Color? color = ReadColor(colorNodes[0]);
                        if (color.HasValue)
                        {
                            Color seriesColor = color.Value;
                            // Example: if a second series repeats an earlier colour with R = 79,
                            // Lighten at amount 0 keeps 79. A third repeat uses 0.15, giving R =
                            // 79 + 176 × 0.15 = 105.4, truncated to 105.
                            if (colors.Contains(seriesColor))
                            {
                                seriesColor = Lighten(seriesColor, tint);
                                tint = (tint + 0.15) % 1;
                            }
                            colors.Add(seriesColor);
                        }
                    }
                }
            }
            // Fallback used when nothing was collected and printType lacks one kind string. Each
            // series with an index attribute gets palette[(2 + index) % 8], so index 0 maps to
            // palette[2] and index 6 to palette[0]. int.Parse throws FormatException for a
            // non-integer index.
            if (colors.Count == 0 && printType.IndexOf(ResourceStrings.GetString(-1833399322)) == -1)
            {
                foreach (XmlNode series in seriesNodes)
                {
                    XmlNode indexNode = series.SelectSingleNode(ResourceStrings.GetString(-1833388929), namespaces);
                    if (indexNode != null && indexNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    {
                        int index = int.Parse(indexNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                        colors.Add(palette[(2 + index) % palette.Length]);
                    }
                }
            }
            return colors;
        }

        /// <summary>
        /// Converts one colour element by its element name, with each recognised name handled by
        /// its own branch. Returns null for an unrecognised element or one without usable
        /// attributes.
        /// </summary>
        private Color? ReadColor(XmlNode colorNode)
        {
            string name = colorNode.Name;
            if (name == ResourceStrings.GetString(-1833389050))
            {
                // Hue, saturation and luminance are read as fractions from 0 to 1 and converted
                // with the usual HSL formula. Zero luminance stays black, and zero saturation
                // gives a grey equal to the luminance. Example: hue 0, saturation 1, luminance 0.5
                // give q = 1 and p = 0, then channels 1, 0, 0, which is (255, 0, 0).
                double red = 0, green = 0, blue = 0;
                double hue = double.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833388823)].Value);
                double saturation = double.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833388909)].Value);
                double luminance = double.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833388899)].Value);
                if (luminance != 0)
                {
                    if (saturation == 0)
                    {
                        red = luminance;
                        green = luminance;
                        blue = luminance;
                    }
                    else
                    {
                        double q;
                        if (luminance < 0.5)
                            q = luminance * (1 + saturation);
                        else
                            q = luminance + saturation - luminance * saturation;
                        double p = 2 * luminance - q;
                        red = HueToChannel(p, q, hue + 1.0 / 3);
                        green = HueToChannel(p, q, hue);
                        blue = HueToChannel(p, q, hue - 1.0 / 3);
                    }
                }
                // The cast truncates, so channel 1 gives 255 and channel 0.5 gives 127.
                return Color.FromArgb((byte)(255 * red), (byte)(255 * green), (byte)(255 * blue));
            }
            if (name == ResourceStrings.GetString(-1833389001))
            {
                // Each listed scheme name maps to a fixed RGB colour. Any name not listed falls
                // through to (247, 150, 70).
                string scheme = colorNode.Attributes[ResourceStrings.GetString(-1833349299)].Value;
                if (scheme == ResourceStrings.GetString(-1833388915) || scheme == ResourceStrings.GetString(-1833388895))
                    return Color.Black;
                if (scheme == ResourceStrings.GetString(-1833388715))
                    return Color.White;
                if (scheme == ResourceStrings.GetString(-1833388873) || scheme == ResourceStrings.GetString(-1833399783))
                    return Color.FromArgb(125, 125, 125);
                if (scheme == ResourceStrings.GetString(-1833388885))
                    return Color.FromArgb(31, 73, 125);
                if (scheme == ResourceStrings.GetString(-1833388705))
                    return Color.FromArgb(238, 236, 225);
                if (scheme == ResourceStrings.GetString(-1833388727))
                    return Color.FromArgb(79, 129, 189);
                if (scheme == ResourceStrings.GetString(-1833388681))
                    return Color.FromArgb(192, 80, 77);
                if (scheme == ResourceStrings.GetString(-1833388699))
                    return Color.FromArgb(155, 187, 89);
                if (scheme == ResourceStrings.GetString(-1833388781))
                    return Color.FromArgb(128, 100, 162);
                if (scheme == ResourceStrings.GetString(-1833388799))
                    return Color.FromArgb(75, 172, 198);
                return Color.FromArgb(247, 150, 70);
            }
            if (name == ResourceStrings.GetString(-1833389015))
            {
                // A value attribute is passed to ColorTranslator.FromHtml and converted from
                // System.Drawing. Without it, three separate attributes must all be present and
                // each lie in 0 to 255, or byte.Parse throws OverflowException.
                if (colorNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    return ColorConversion.FromGdiColor(System.Drawing.ColorTranslator.FromHtml(colorNode.Attributes[ResourceStrings.GetString(-1833349299)].Value));
                if (colorNode.Attributes[ResourceStrings.GetString(-1833349735)] != null && colorNode.Attributes[ResourceStrings.GetString(-1833388739)] != null && colorNode.Attributes[ResourceStrings.GetString(-1833349326)] != null)
                    return Color.FromArgb(byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833349735)].Value), byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833388739)].Value), byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833349326)].Value));
                return null;
            }
            if (name == ResourceStrings.GetString(-1833388840))
            {
                string preset = colorNode.Attributes[ResourceStrings.GetString(-1833349299)].Value;
                if (preset == null)
                    return null;
                // System.Drawing.Color.FromName does not fail on a name it does not know; it
                // returns a colour whose ARGB components are all 0.
                return ColorConversion.FromGdiColor(System.Drawing.Color.FromName(preset));
            }
            if (name == ResourceStrings.GetString(-1833388856))
            {
                // Accepts the same two forms as the hex branch, except that the attribute value
                // gets a fixed prefix before FromHtml.
                if (colorNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    return ColorConversion.FromGdiColor(System.Drawing.ColorTranslator.FromHtml(ResourceStrings.GetString(-1833396195) + colorNode.Attributes[ResourceStrings.GetString(-1833349299)].Value));
                if (colorNode.Attributes[ResourceStrings.GetString(-1833349735)] != null && colorNode.Attributes[ResourceStrings.GetString(-1833388739)] != null && colorNode.Attributes[ResourceStrings.GetString(-1833349326)] != null)
                    return Color.FromArgb(byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833349735)].Value), byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833388739)].Value), byte.Parse(colorNode.Attributes[ResourceStrings.GetString(-1833349326)].Value));
            }
            return null;
        }

        /// <summary>
        /// Moves each channel the given fraction of the way toward 255 and keeps alpha. Amount 0
        /// changes nothing, while 0.5 turns R = 100 into 100 + 155 × 0.5 = 177.5, truncated to 177.
        /// </summary>
        private Color Lighten(Color color, double amount)
        {
            return Color.FromArgb(color.A, (byte)(color.R + (255 - color.R) * amount), (byte)(color.G + (255 - color.G) * amount), (byte)(color.B + (255 - color.B) * amount));
        }

        /// <summary>
        /// Standard HSL helper. t is wrapped once into 0 to 1, which is enough because callers pass
        /// hue ± 1/3. The channel then rises linearly from p to q over the first sixth, holds q
        /// until one half, falls back to p by two thirds, and stays at p.
        /// </summary>
        private static double HueToChannel(double p, double q, double t)
        {
            if (t < 0)
                t++;
            else if (t > 1)
                t--;
            if (t < 1.0 / 6)
                return p + (q - p) * 6 * t;
            if (t < 0.5)
                return q;
            if (t < 2.0 / 3)
                return p + (q - p) * (2.0 / 3 - t) * 6;
            return p;
        }

        /// <summary>
        /// For the same two chart names as ReadCategories(), returns the document-wide
        /// ReadSeriesNames() instead of this node's labels, and may return null.
        /// </summary>
        public List<string> ReadCategories(XmlNode chartNode)
        {
            List<string> categories = new List<string>();
            if (printType == ResourceStrings.GetString(-1833386975) || printType == ResourceStrings.GetString(-1833386800))
            {
                return ReadSeriesNames();
            }
            XmlNode textNode;
            foreach (XmlNode n in chartNode.SelectNodes(ResourceStrings.GetString(-1833388763), namespaces))
            {
                // The first text path is taken even when its text is empty. The second path is
                // used only when the first is missing, and then only non-empty text is kept.
                textNode = n.SelectSingleNode(ResourceStrings.GetString(-1833388586), namespaces);
                if (textNode != null)
                    categories.Add(textNode.InnerText);
                else
                {
                    textNode = n.SelectSingleNode(ResourceStrings.GetString(-1833388606), namespaces);
                    if (textNode != null && textNode.InnerText.Length > 0)
                        categories.Add(textNode.InnerText);
                }
            }
            return categories;
        }

        /// <summary>
        /// Returns a two-element array: [0] holds one first-axis list per accepted group and [1]
        /// the matching value list. With both category and value groups present, the groups are
        /// paired by position and their points merged by index. With only value groups, the
        /// first-axis values are generated as 1..n after a count check against ReadDataLabels.
        /// </summary>
        public List<List<double>>[] ReadValuePairs(XmlNode mainNode)
        {
            List<List<double>>[] values = { new List<List<double>>(), new List<List<double>>() };
            XmlNodeList catGroup = mainNode.SelectNodes(ResourceStrings.GetString(-1833388567), namespaces); // Find categories
            XmlNodeList valGroup = mainNode.SelectNodes(ResourceStrings.GetString(-1833388644), namespaces); // Find data
            // Pairs groups by position up to the shorter of the two counts, and extra groups on
            // either side are ignored.
            int limit = catGroup.Count <= valGroup.Count ? catGroup.Count : valGroup.Count;
            if (limit > 0)
            {
                // For every cached value group, add to dataset
                for (var i = 0; i < limit; i++)
                {
                    // Find categories
                    XmlNodeList categories = catGroup[i].SelectNodes(ResourceStrings.GetString(-1833388621), namespaces);
                    // A group with no points on either side is skipped entirely. Inner list k
                    // therefore need not correspond to group k.
                    if (categories.Count == 0) continue;
                    // Find data
                    XmlNodeList valPoints = valGroup[i].SelectNodes(ResourceStrings.GetString(-1833388621), namespaces);
                    if (valPoints == null || valPoints.Count == 0) continue;

                    List<double> currentCategories = new List<double>();
                    List<double> currentValues = new List<double>();

                    // Align data
                    int catIndex = 0;
                    int valIndex = 0;
                    // Two-pointer merge by the index attribute, which assumes both point lists are
                    // sorted by index ascending. Example: category indices 0, 1, 3 and value
                    // indices 1, 2, 3 pair at 1 and 3, and 0 and 2 are skipped. A point whose text
                    // fails to parse is dropped from its own list only, so the two lists can
                    // differ in length.
                    while (catIndex < categories.Count && valIndex < valPoints.Count)
                    {
                        int currentCatIndex = int.Parse(categories[catIndex].Attributes[ResourceStrings.GetString(-1833387162)].Value);
                        int currentValIndex = int.Parse(valPoints[valIndex].Attributes[ResourceStrings.GetString(-1833387162)].Value);
                        if (currentCatIndex == currentValIndex)
                        {
                            double dataCategory;
                            if (double.TryParse(categories[catIndex].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dataCategory))
                                currentCategories.Add(dataCategory);
                            double dataValue;
                            if (double.TryParse(valPoints[valIndex].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dataValue))
                                currentValues.Add(dataValue);
                            catIndex++;
                            valIndex++;
                        }
                        else if (currentCatIndex < currentValIndex)
                        {
                            catIndex++;
                        }
                        else
                        {
                            valIndex++;
                        }
                    }
                    values[0].Add(currentCategories);
                    values[1].Add(currentValues);
                }
            }
            else if (catGroup.Count == 0 && valGroup.Count > 0)
            {
                // This path needs exactly two data-label entries. High and low come from entries
                // whose comparison key equals one of two values, and when both entries qualify the
                // second overrides the first. int.Parse throws FormatException for non-integer
                // text.
                List<Dictionary<string, string>> seriesNames = ReadDataLabels();
                if (seriesNames.Count == 2)
                {
                    int lowValue = 0;
                    int highValue = 0;
                    if (seriesNames[0][ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833349326) || seriesNames[0][ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833351334))
                    {
                        if (seriesNames[0].ContainsKey(ResourceStrings.GetString(-1833399886)))
                            highValue = int.Parse(seriesNames[0][ResourceStrings.GetString(-1833399886)]);
                        if (seriesNames[0].ContainsKey(ResourceStrings.GetString(-1833399876)))
                            lowValue = int.Parse(seriesNames[0][ResourceStrings.GetString(-1833399876)]);
                    }
                    if (seriesNames[1][ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833349326) || seriesNames[1][ResourceStrings.GetString(-1833341680)] == ResourceStrings.GetString(-1833351334))
                    {
                        if (seriesNames[1].ContainsKey(ResourceStrings.GetString(-1833399886)))
                            highValue = int.Parse(seriesNames[1][ResourceStrings.GetString(-1833399886)]);
                        if (seriesNames[1].ContainsKey(ResourceStrings.GetString(-1833399876)))
                            lowValue = int.Parse(seriesNames[1][ResourceStrings.GetString(-1833399876)]);
                    }
                    for (int i = 0; i < valGroup.Count; i++)
                    {
                        XmlNodeList valPoints = valGroup[i].SelectNodes(ResourceStrings.GetString(-1833388621), namespaces);
                        if (valPoints == null || valPoints.Count == 0) continue;
                        List<double> currentValues = new List<double>();
                        for (int j = 0; j < valPoints.Count; j++)
                        {
                            double dataValue;
                            if (double.TryParse(valPoints[j].InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dataValue))
                            {
                                currentValues.Add(dataValue);
                            }
                        }
                        // A group is kept only when its parsed value count equals high minus low.
                        // Example: low 0 and high 5 accept a five-value group with first-axis
                        // values 1, 2, 3, 4, 5. When neither entry qualifies, both bounds stay 0,
                        // so only groups with no parsable values pass.
                        if (currentValues.Count == highValue - lowValue)
                        {
                            List<double> dayTimes = new List<double>();
                            for (int j = 1; j < currentValues.Count + 1; j++) { dayTimes.Add(j); }
                            values[0].Add(dayTimes);
                            values[1].Add(currentValues);
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Finds every chart node holding an index node whose value equals seriesIndex and appends
        /// that node's labels from ReadSeriesNames(chartNode). Several matching index nodes append
        /// the same labels again. An empty result means no match or no labels, and ReadSeriesInfo
        /// relies on the count to choose which duplicate to keep.
        /// </summary>
        public List<string> ReadCategoriesFor(string seriesIndex)
        {
            XmlNodeList nodes = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833386811), namespaces).ChildNodes;
            List<XmlNode> ourNodes = new List<XmlNode>();
            List<string> categories;
            foreach (XmlNode node in nodes)
            {
                if (node.Name.IndexOf(ResourceStrings.GetString(-1833386774)) != -1)
                    ourNodes.Add(node);
            }
            categories = new List<string>();
            foreach (XmlNode chartNode in ourNodes)
            {
                foreach (XmlNode indexNode in chartNode.SelectNodes(ResourceStrings.GetString(-1833387231), namespaces))
                {
                    if (indexNode.Attributes[ResourceStrings.GetString(-1833349299)].Value == seriesIndex)
                    {
                        List<string> labels = ReadSeriesNames(chartNode);
                        // When a matching node has no series, the labels gathered so far are
                        // returned at once and later chart nodes are not examined.
                        if (labels == null)
                            return categories;
                        foreach (string label in labels)
                            categories.Add(label);
                    }
                }
            }
            return categories;
        }

        public bool HasLegend()
        {
            // True when the fixed path matches any node. No attribute of the node is checked.
            return xDocument.SelectSingleNode(ResourceStrings.GetString(-1833388639), namespaces) != null;
        }

        public Dictionary<string, Font> ReadFonts()
        {
            // Returns one Font for each of four document elements, keyed by four fixed result
            // names. For each element a primary typeface path is tried first, then a fallback
            // path, and using the fallback sets default_formatting.
            var keyWords = new Dictionary<string, Font>();
            var decisionWords = new string[] { ResourceStrings.GetString(-1833389325), ResourceStrings.GetString(-1833389343), ResourceStrings.GetString(-1833389330), ResourceStrings.GetString(-1833389431) };
            var returnValues = new string[] { ResourceStrings.GetString(-1833399002), ResourceStrings.GetString(-1833398985), ResourceStrings.GetString(-1833398804), ResourceStrings.GetString(-1833399734) };
            for (int i = 0; i < decisionWords.Length; i++)
            {
                var typefaceNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833389408) + decisionWords[i] + ResourceStrings.GetString(-1833389220), namespaces);
                var default_formatting = false;
                if (typefaceNode == null)
                {
                    typefaceNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833389408) + decisionWords[i] + ResourceStrings.GetString(-1833389209), namespaces);
                    default_formatting = true;
                }
                var style = i == 0 ? FontStyle.Bold : FontStyle.Regular;
                double paragraphSize = 10;
                // With no typeface node, the first element gets a 12-point bold default and the
                // others a 10-point regular one, all with the default family name.
                if (typefaceNode == null)
                {
                    if (i == 0)
                        style = FontStyle.Bold;
                    if (i < 1)
                        paragraphSize = 12;
                    keyWords.Add(returnValues[i], new Font(ResourceStrings.GetString(-1833399573), paragraphSize, style));
                }
                else
                {
                    string fontName = typefaceNode.Attributes[ResourceStrings.GetString(-1833389563)] == null ? ResourceStrings.GetString(-1833399573) : typefaceNode.Attributes[ResourceStrings.GetString(-1833389563)].Value;
                    style = FontStyle.Regular;
                    XmlNode defaultTextNode = typefaceNode.ParentNode;
                    // The size attribute is in hundredths, so 1400 becomes 14. A missing attribute
                    // leaves the size at 10.
                    if (defaultTextNode.Attributes[ResourceStrings.GetString(-1833350111)] != null && double.TryParse(defaultTextNode.Attributes[ResourceStrings.GetString(-1833350111)].Value, out paragraphSize))
                        paragraphSize /= 100;
                    // Bold and italic are honoured only for the primary path. Bold is set when its
                    // attribute exists and differs from the off value. Italic is checked
                    // afterwards and replaces bold, so a node with both ends up Italic alone.
                    if (defaultTextNode.Attributes[ResourceStrings.GetString(-1833349326)] != null && defaultTextNode.Attributes[ResourceStrings.GetString(-1833349326)].Value != ResourceStrings.GetString(-1833349869) && !default_formatting)
                        style = FontStyle.Bold;
                    if (defaultTextNode.Attributes[ResourceStrings.GetString(-1833349149)] != null && defaultTextNode.Attributes[ResourceStrings.GetString(-1833349149)].Value != ResourceStrings.GetString(-1833349869) && !default_formatting)
                        style = FontStyle.Italic;
                    keyWords.Add(returnValues[i], new Font(fontName, paragraphSize, style));
                }
            }
            return keyWords;
        }

        public List<List<double>> ReadNumericRows()
        {
            List<List<double>> rows = new List<List<double>>();
            // Produces one list per matched row and one entry per value node, so positions stay
            // aligned with the XML. A row with no value nodes appears as an empty list.
            foreach (XmlNode rowNode in xDocument.SelectNodes(ResourceStrings.GetString(-1833389289), namespaces))
            {
                List<double> row = new List<double>();
                foreach (XmlNode valueNode in rowNode.SelectNodes(ResourceStrings.GetString(-1833389092), namespaces))
                {
                    double value = 0;
                    // Text that fails invariant parsing becomes 0, because TryParse sets its out
                    // value to 0 on failure and the result is added regardless.
                    double.TryParse(valueNode.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                    row.Add(value);
                }
                rows.Add(row);
            }
            return rows;
        }

        public List<Dictionary<string, int>> ReadSeriesIndexMaps(string seriesIndex)
        {
            List<Dictionary<string, int>> maps = new List<Dictionary<string, int>>();
            // Returns null when no candidate node exists, so a non-null result always means a
            // match was found with at least two levels.
            XmlNodeList nodes = xDocument.SelectNodes(ResourceStrings.GetString(-1833389109), namespaces);
            if (nodes == null || nodes.Count == 0)
                return null;
            XmlNode foundNode = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                // The break leaves only the inner loop, so a later matching candidate overwrites
                // an earlier one and the last match wins.
                foreach (XmlNode indexNode in nodes[i].ParentNode.SelectNodes(ResourceStrings.GetString(-1833387231), namespaces))
                {
                    if (indexNode.Attributes[ResourceStrings.GetString(-1833349299)] != null && indexNode.Attributes[ResourceStrings.GetString(-1833349299)].Value == seriesIndex)
                    {
                        foundNode = nodes[i];
                        break;
                    }
                }
            }
            if (foundNode == null)
                return null;
            nodes = foundNode.SelectNodes(ResourceStrings.GetString(-1833389159), namespaces);
            // Level 0 is skipped, and a node with only one level returns null.
            if (nodes == null || nodes.Count <= 1)
                return null;
            // Each later level becomes a map from point text to index attribute, keeping the first
            // index for repeated text. Example: three levels produce two maps.
            for (int l = 1; l < nodes.Count; l++)
            {
                Dictionary<string, int> map = new Dictionary<string, int>();
                foreach (XmlNode pointNode in nodes[l].SelectNodes(ResourceStrings.GetString(-1833387141), namespaces))
                {
                    if (!map.ContainsKey(pointNode.InnerText))
                        map.Add(pointNode.InnerText, int.Parse(pointNode.Attributes[ResourceStrings.GetString(-1833387162)].Value));
                }
                maps.Add(map);
            }
            return maps;
        }

        /// <summary>
        /// Creates one TextBlock per shape found by a single fixed path. Each box is positioned
        /// relative to the plot-area centre and gets a fixed 9-point font with the default family
        /// name.
        /// </summary>
        public List<TextBlock> BuildTextBoxes(Rect chartArea, Rect plotArea)
        {
            string[] paths = new string[] { ResourceStrings.GetString(-1833389999) };
            List<TextBlock> boxes = new List<TextBlock>();
            Point center = new Point(plotArea.X + plotArea.Width / 2, plotArea.Y + plotArea.Height / 2);
            foreach (string path in paths)
            {
                foreach (XmlNode shapeNode in xDocument.SelectNodes(path, namespaces))
                {
                    double x = 0;
                    double y = 0;
                    // Default size is 20% of chartArea in each direction, so a 500 × 300 chart
                    // area gives boxes of 100 × 60.
                    double width = chartArea.Width * 0.2;
                    double height = chartArea.Height * 0.2;
                    XmlNode node;
                    // Offsets are read only when a position container exists. They are multiples
                    // of half the chart area, measured from the plot-area centre: with chartArea
                    // 400 wide and centre x 200, offset 0.5 gives x = 200 + 0.5 × 400 / 2 = 300.
                    // Width and height are used as parsed, without scaling. double.Parse follows
                    // the current culture.
                    if (shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833390068), namespaces) != null)
                    {
                        node = shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833390036), namespaces);
                        if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                            x = double.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                        node = shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833389840), namespaces);
                        if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                            y = double.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                        node = shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833389932), namespaces);
                        if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                            width = double.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                        node = shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833389896), namespaces);
                        if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                            height = double.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                        x = center.X + x * chartArea.Width / 2;
                        y = center.Y + y * chartArea.Height / 2;
                    }
                    XmlNodeList paragraphs = shapeNode.SelectNodes(ResourceStrings.GetString(-1833389732), namespaces);
                    string text = string.Empty;
                    // Without the container, x and y stay 0, so the box is centred on the origin
                    // rather than the plot centre.
                    Rect bounds = new Rect(x - width / 2, y - height / 2, width, height);
                    foreach (XmlNode paragraph in paragraphs)
                        text = text + ReadParagraphText(paragraph, bounds) + ResourceStrings.GetString(-1833348996);
                    TextBlock box = new TextBlock(text, bounds, new Font(ResourceStrings.GetString(-1833399573), 9));
                    boxes.Add(box);
                }
            }
            return boxes;
        }

        /// <summary>
        /// Concatenates the inner text of the matched nodes in document order, with no separator.
        /// </summary>
        private string ReadParagraphText(XmlNode paragraph, Rect bounds)
        {
            string text = string.Empty;
            foreach (XmlNode textNode in paragraph.SelectNodes(ResourceStrings.GetString(-1833389781), namespaces))
                text += textNode.InnerText;
            return text;
        }

        public Dictionary<string, string> ReadTitleStyle()
        {
            // Returns null when the title node is absent. Otherwise the comparison key always gets
            // a value, a fixed default when missing.
            XmlNode titleNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833389605), namespaces);
            if (titleNode == null)
                return null;
            Dictionary<string, string> style = new Dictionary<string, string>();
            XmlNode node = titleNode.SelectSingleNode(ResourceStrings.GetString(-1833389569), namespaces);
            if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null)
                style.Add(ResourceStrings.GetString(-1833341680), ResourceStrings.GetString(-1833349326));
            else style.Add(ResourceStrings.GetString(-1833341680), node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            node = titleNode.SelectSingleNode(ResourceStrings.GetString(-1833388292), namespaces);
            // A line width is added only when the shape node has children, its line node carries
            // the width attribute, and a second child path also exists.
            if (node != null && node.ChildNodes.Count > 0 && node.SelectSingleNode(ResourceStrings.GetString(-1833389677), namespaces) != null && node.SelectSingleNode(ResourceStrings.GetString(-1833389677), namespaces).Attributes[ResourceStrings.GetString(-1833349630)] != null && node.SelectSingleNode(ResourceStrings.GetString(-1833389666), namespaces) != null)
                style.Add(ResourceStrings.GetString(-1833399305), node.SelectSingleNode(ResourceStrings.GetString(-1833389677), namespaces).Attributes[ResourceStrings.GetString(-1833349630)].Value);
            return style;
        }

        private Dictionary<string, string> ReadLineStyle(XmlNode shapeNode)
        {
            // The result always holds one fixed key with a default value, so a missing or empty
            // shape node still gives a non-empty dictionary.
            Dictionary<string, string> style = new Dictionary<string, string>();
            style.Add(ResourceStrings.GetString(-1833389638), ResourceStrings.GetString(-1833349869));
            if (shapeNode == null || shapeNode.ChildNodes.Count == 0)
                return style;
            XmlNode lineNode = shapeNode.SelectSingleNode(ResourceStrings.GetString(-1833389677), namespaces);
            // With a line node, the width attribute is copied when present, and the colour is
            // stored as alpha, red, green and blue decimal strings under four keys.
            if (lineNode != null)
            {
                if (lineNode.Attributes[ResourceStrings.GetString(-1833349630)] != null)
                    style.Add(ResourceStrings.GetString(-1833399944), lineNode.Attributes[ResourceStrings.GetString(-1833349630)].Value);
                lineNode = lineNode.SelectSingleNode(ResourceStrings.GetString(-1833389656), namespaces);
                // A line without the fill sub-node gets 255, 0, 0, 0 for alpha, red, green and
                // blue.
                if (lineNode == null)
                {
                    style.Add(ResourceStrings.GetString(-1833399960), 255.ToString());
                    style.Add(ResourceStrings.GetString(-1833400040), 0.ToString());
                    style.Add(ResourceStrings.GetString(-1833400056), 0.ToString());
                    style.Add(ResourceStrings.GetString(-1833400008), 0.ToString());
                }
                else
                {
                    Color? color = Color.Black;
                    // The first colour child wins. A fill without a recognised colour, or one
                    // ReadColor cannot convert, falls back to black.
                    foreach (XmlNode child in lineNode.ChildNodes)
                    {
                        if (child.Name.IndexOf(ResourceStrings.GetString(-1833388947)) != -1)
                        {
                            color = ReadColor(child);
                            break;
                        }
                    }
                    if (!color.HasValue)
                        color = Color.Black;
                    Color lineColor = color.Value;
                    style.Add(ResourceStrings.GetString(-1833399960), lineColor.A.ToString());
                    style.Add(ResourceStrings.GetString(-1833400040), lineColor.R.ToString());
                    style.Add(ResourceStrings.GetString(-1833400056), lineColor.G.ToString());
                    style.Add(ResourceStrings.GetString(-1833400008), lineColor.B.ToString());
                }
            }
            return style;
        }

        public Dictionary<string, Color> ReadBackgroundColors()
        {
            // Returns a single entry whose colour is the first ReadChartColors entry.
            // ReadChartColors always includes that key, since both of its branches add it for
            // index 0, so the indexer cannot miss. The colour therefore comes from the first fill
            // path, or is white.
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            if (ReadChartColors() != null)
                colors.Add(ResourceStrings.GetString(-1833399783), ReadChartColors()[ResourceStrings.GetString(-1833398826)]);
            else colors.Add(ResourceStrings.GetString(-1833399783), Color.White);
            return colors;
        }

        public int ReadPaletteIndex()
        {
            // Tries two paths in order and returns the first integer attribute found, or 0 when
            // neither exists. int.Parse throws FormatException for non-integer text.
            // ReadSeriesColors treats 0 and 1 alike.
            XmlNode node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390580), namespaces);
            if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                return int.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390389), namespaces);
            if (node != null && node.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                return int.Parse(node.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            return 0;
        }

        public Dictionary<string, Color> ReadChartColors()
        {
            // Maps three keys to three fill paths, matched by array position. The first two keys
            // always get a colour, white when the fill is missing or empty. The third key is left
            // out in that case.
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            string[] keys = new string[] { ResourceStrings.GetString(-1833398826), ResourceStrings.GetString(-1833399750), ResourceStrings.GetString(-1833399032) };
            string[] paths = new string[] { ResourceStrings.GetString(-1833390362), ResourceStrings.GetString(-1833390431), ResourceStrings.GetString(-1833390265) };
            for (int i = 0; i < keys.Length; i++)
            {
                XmlNode fillNode = xDocument.SelectSingleNode(paths[i], namespaces);
                if (fillNode == null || fillNode.ChildNodes.Count == 0)
                {
                    if (i < 2)
                        colors.Add(keys[i], Color.White);
                }
                else
                {
                    Color? color = Color.White;
                    // No break: when a fill has several colour children the last one wins, and a
                    // null from ReadColor becomes white.
                    foreach (XmlNode child in fillNode.ChildNodes)
                    {
                        if (child.Name.IndexOf(ResourceStrings.GetString(-1833388947)) != -1)
                            color = ReadColor(child);
                    }
                    colors.Add(keys[i], color ?? Color.White);
                }
            }
            return colors;
        }

        public Dictionary<string, string> ReadGridlineFlags(XmlNode chartNode)
        {
            XmlNode gridNode;
            // Uses the chart's own node when present, then the document-level one, and returns an
            // empty dictionary when neither exists.
            if (chartNode.SelectNodes(ResourceStrings.GetString(-1833388514), namespaces).Count == 0)
            {
                if (xDocument.SelectSingleNode(ResourceStrings.GetString(-1833388492), namespaces) == null)
                    return new Dictionary<string, string>();
                gridNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833388492), namespaces);
            }
            else
            {
                gridNode = chartNode.SelectSingleNode(ResourceStrings.GetString(-1833388514), namespaces);
            }
            Dictionary<string, string> flags = new Dictionary<string, string>();
            foreach (string flagName in new string[] { ResourceStrings.GetString(-1833390308), ResourceStrings.GetString(-1833390286), ResourceStrings.GetString(-1833390302), ResourceStrings.GetString(-1833390122), ResourceStrings.GetString(-1833390134), ResourceStrings.GetString(-1833390082), ResourceStrings.GetString(-1833390185) })
            {
                // Each of seven flag names is looked up under a fixed prefix. A found flag whose
                // attribute differs from the off value is stored under the name minus its first
                // two characters, with the found-marker as its value.
                XmlNode flagNode = gridNode.SelectSingleNode(ResourceStrings.GetString(-1833387314) + flagName, namespaces);
                if (flagNode != null && flagNode.Attributes[ResourceStrings.GetString(-1833349299)].Value != ResourceStrings.GetString(-1833349869))
                    flags.Add(flagName.Substring(2), ResourceStrings.GetString(-1833352323));
            }
            return flags;
        }

        public Dictionary<int, Dictionary<string, string>> ReadDataPointLabels()
        {
            // Keyed by each text node's integer index attribute. An absent container or no text
            // nodes gives an empty dictionary.
            Dictionary<int, Dictionary<string, string>> labels = new Dictionary<int, Dictionary<string, string>>();
            var mainNode = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390193), namespaces);
            if (mainNode == null)
                return labels;
            XmlNodeList textNodes = mainNode.SelectNodes(ResourceStrings.GetString(-1833391025), namespaces);
            if (textNodes.Count == 0)
                return labels;
            for (int i = 0; i < textNodes.Count; i++)
            {
                var textNode = textNodes[i].SelectSingleNode(ResourceStrings.GetString(-1833390068), namespaces);
                if (textNode == null || textNode.ChildNodes.Count == 0)
                    continue;
                Dictionary<string, string> labelDictionary = new Dictionary<string, string>();
                // An entry is added only when both value children exist, and it uses the same two
                // keys as ReadAxisRange. Two nodes with the same index make Dictionary.Add throw
                // ArgumentException.
                if (textNode.SelectSingleNode(ResourceStrings.GetString(-1833390980), namespaces) != null && textNode.SelectSingleNode(ResourceStrings.GetString(-1833391000), namespaces) != null)
                {
                    labelDictionary.Add(ResourceStrings.GetString(-1833341650), textNode.SelectSingleNode(ResourceStrings.GetString(-1833390980), namespaces).Attributes[ResourceStrings.GetString(-1833349299)].Value);
                    labelDictionary.Add(ResourceStrings.GetString(-1833341482), textNode.SelectSingleNode(ResourceStrings.GetString(-1833391000), namespaces).Attributes[ResourceStrings.GetString(-1833349299)].Value);
                    string idx = textNodes[i].SelectSingleNode(ResourceStrings.GetString(-1833388929), namespaces).Attributes[ResourceStrings.GetString(-1833349299)].Value;
                    labels.Add(int.Parse(idx), labelDictionary);
                }
            }

            return labels;
        }

        public Dictionary<string, string> ReadAxisRange()
        {
            // Adds up to four keys, each only when its child node exists, and an absent container
            // gives an empty dictionary. Values are raw attribute strings, left unparsed.
            Dictionary<string, string> range = new Dictionary<string, string>();
            var node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833391084), namespaces);
            if (node == null)
                return range;
            var valueNode = node.SelectSingleNode(ResourceStrings.GetString(-1833390980), namespaces);
            if (valueNode != null)
                range.Add(ResourceStrings.GetString(-1833341650), valueNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            valueNode = node.SelectSingleNode(ResourceStrings.GetString(-1833391000), namespaces);
            if (valueNode != null)
                range.Add(ResourceStrings.GetString(-1833341482), valueNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            valueNode = node.SelectSingleNode(ResourceStrings.GetString(-1833390891), namespaces);
            if (valueNode != null)
                range.Add(ResourceStrings.GetString(-1833349630), valueNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            valueNode = node.SelectSingleNode(ResourceStrings.GetString(-1833390911), namespaces);
            if (valueNode != null)
                range.Add(ResourceStrings.GetString(-1833341474), valueNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
            return range;
        }

        public List<string> ReadLabelTexts()
        {
            // One entry per series, with a fixed default for a missing node or attribute. The list
            // length therefore equals the series count, and positions follow series order.
            List<string> texts = new List<string>();
            var node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390899), namespaces);
            if (node == null)
                return texts;
            foreach (XmlNode series in node.SelectNodes(ResourceStrings.GetString(-1833388424), namespaces))
            {
                var textNode = series.SelectSingleNode(ResourceStrings.GetString(-1833390946), namespaces);
                if (textNode != null && textNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    texts.Add(textNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                else texts.Add(ResourceStrings.GetString(-1833342057));
            }
            return texts;
        }

        public List<string> ReadValueLabels()
        {
            // Same shape as ReadLabelTexts but from another container and child path: one entry
            // per series, with the same default filling gaps.
            List<string> texts = new List<string>();
            var node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390913), namespaces);
            if (node == null)
                return texts;
            foreach (XmlNode series in node.SelectNodes(ResourceStrings.GetString(-1833388424), namespaces))
            {
                var textNode = series.SelectSingleNode(ResourceStrings.GetString(-1833390731), namespaces);
                if (textNode != null && textNode.Attributes[ResourceStrings.GetString(-1833349299)] != null)
                    texts.Add(textNode.Attributes[ResourceStrings.GetString(-1833349299)].Value);
                else texts.Add(ResourceStrings.GetString(-1833342057));
            }
            return texts;
        }

        public Dictionary<string, Color> ReadAreaColor()
        {
            // A single key holds the colour, black when the node, its attribute or the conversion
            // is missing. On success ReadColor runs twice, once for the check and once for the
            // value.
            Dictionary<string, Color> colors = new Dictionary<string, Color>();
            XmlNode node = xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390818), namespaces);
            Color? color;
            if (node == null || node.Attributes[ResourceStrings.GetString(-1833349299)] == null || !ReadColor(node).HasValue)
                colors.Add(ResourceStrings.GetString(-1833350891), Color.Black);
            else
            {
                color = ReadColor(node);
                colors.Add(ResourceStrings.GetString(-1833350891), color.Value);
            }
            return colors;
        }

        public Color FindSeriesColor(string seriesPath, string seriesIndex)
        {
            // Scans series nodes at a path formed from a fixed prefix plus seriesPath and stops at
            // the first series with a matching index. A missing colour node, an unreadable colour
            // or no matching series all give black.
            foreach (XmlNode series in xDocument.SelectNodes(ResourceStrings.GetString(-1833386083) + seriesPath, namespaces))
            {
                XmlNode node = series.SelectSingleNode(ResourceStrings.GetString(-1833387231), namespaces);
                if (node.Attributes[ResourceStrings.GetString(-1833349299)].Value == seriesIndex)
                {
                    node = series.SelectSingleNode(ResourceStrings.GetString(-1833390593), namespaces);
                    if (node == null)
                        return Color.Black;
                    Color? color = ReadColor(node);
                    if (!color.HasValue)
                        return Color.Black;
                    return color.Value;
                }
            }
            return Color.Black;
        }

        public bool HasDataTable()
        {
            // True when the fixed path matches any node.
            return xDocument.SelectSingleNode(ResourceStrings.GetString(-1833390665), namespaces) != null;
        }
    }
