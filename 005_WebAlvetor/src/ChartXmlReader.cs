/*
 * Reads a chart XML part into plain lists, dictionaries, colors and fonts, and builds
 * ChartRenderer and TextBlock objects from them. The constructor rewinds and parses both streams
 * and binds four namespace prefixes on a manager built from the chart document's name table.
 * Queries pass that manager along. Methods share state through the current chart type string,
 * which only ResolveChartKind and BuildSeries assign, so methods that read GetChartType expect one
 * of those to have run first. A scratch fragment document is reloaded by several readers, each
 * load replacing its earlier content. Missing nodes mostly fall back to fixed defaults rather than
 * failing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class ChartXmlReader
{
	/// <summary>
	/// Parsed from the chart stream in the constructor; most readers query it.
	/// </summary>
	private XmlDocument chartDocument;
	private XmlDocument themeDocument;
	/// <summary>
	/// Scratch document reloaded with LoadXml by BuildSeries, ReadValueSets and
	/// ReadMergedSeriesDescriptors. Each load replaces the earlier content, so a query against it
	/// only sees the element most recently loaded.
	/// </summary>
	private XmlDocument fragmentDocument;
	/// <summary>
	/// Built on the chart document's name table and given four prefix bindings in the constructor.
	/// It is passed to queries on the chart document, on the fragment document and on their nodes
	/// alike.
	/// </summary>
	private XmlNamespaceManager namespaceManager;
	/// <summary>
	/// Element name of the current chart child, and null until ResolveChartKind or BuildSeries
	/// assigns it. Several readers splice it into XPath strings or compare it against fixed names.
	/// </summary>
	private string chartType;

	public ChartXmlReader(Stream chartStream, Stream themeStream)
	{
		// Both streams are rewound first, so a stream a caller has already read is still parsed
		// from its start. Setting Position requires seekable streams.
		chartStream.Position = 0L;
		themeStream.Position = 0L;
		SetChartDocument(new XmlDocument());
		GetChartDocument().Load(chartStream);
		SetThemeDocument(new XmlDocument());
		GetThemeDocument().Load(themeStream);
		SetFragmentDocument(new XmlDocument());
		// The manager shares the chart document's name table. The AddNamespace calls below
		// register prefixes so that prefixed names in later XPath queries can resolve.
		SetNamespaceManager(new XmlNamespaceManager(GetChartDocument().NameTable));
		GetNamespaceManager().AddNamespace(StringTable.cin(301783519), StringTable.cin(301790151));
		GetNamespaceManager().AddNamespace(StringTable.cin(301790090), StringTable.cin(301801377));
		GetNamespaceManager().AddNamespace(StringTable.cin(301793589), StringTable.cin(301793572));
		GetNamespaceManager().AddNamespace(StringTable.cin(301780972), StringTable.cin(301780967));
		// Runs only after the documents and the manager exist, because it queries the chart
		// document through the manager.
		ReadBackgroundColor();
	}

	private XmlDocument GetChartDocument()
	{
		return this.chartDocument;
	}

	private void SetChartDocument(XmlDocument document)
	{
		this.chartDocument = document;
	}

	private XmlDocument GetThemeDocument()
	{
		return this.themeDocument;
	}

	private void SetThemeDocument(XmlDocument document)
	{
		this.themeDocument = document;
	}

	private XmlDocument GetFragmentDocument()
	{
		return this.fragmentDocument;
	}

	private void SetFragmentDocument(XmlDocument document)
	{
		this.fragmentDocument = document;
	}

	private XmlNamespaceManager GetNamespaceManager()
	{
		return this.namespaceManager;
	}

	private void SetNamespaceManager(XmlNamespaceManager manager)
	{
		this.namespaceManager = manager;
	}

	private string GetChartType()
	{
		return this.chartType;
	}

	private void SetChartType(string type)
	{
		this.chartType = type;
	}

	/// <summary>
	/// Reads category labels for the current chart type. Among the nodes the query matches, it
	/// takes the first one that yields at least one non-empty label and returns only that node's
	/// labels. It returns null when the query matches nothing, and an empty list when matches exist
	/// but every text is empty. The chart type must already be set, because it is spliced into the
	/// path.
	/// </summary>
	public List<string> ReadCategories()
	{
		XmlNodeList categoryNodes = GetChartDocument().SelectNodes(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789427), GetNamespaceManager());
		if (categoryNodes == null || categoryNodes.Count == 0)
		{
			return null;
		}
		List<string> categories = new List<string>();
		foreach (XmlNode categoryNode in categoryNodes)
		{
			XmlNodeList pointNodes;
			// Chooses between two child paths depending on whether a particular child exists, so
			// either of two label layouts can be read.
			if (categoryNode.SelectNodes(StringTable.cin(301789404), GetNamespaceManager()).Count > 0)
			{
				pointNodes = categoryNode.SelectNodes(StringTable.cin(301789383), GetNamespaceManager());
			}
			else
			{
				pointNodes = categoryNode.SelectNodes(StringTable.cin(301789317), GetNamespaceManager());
			}
			foreach (XmlNode pointNode in pointNodes)
			{
				// Empty texts are skipped rather than kept as blank labels, so the result can be
				// shorter than the number of points.
				if (pointNode.InnerText.Length > 0)
				{
					categories.Add(pointNode.InnerText);
				}
			}
			// Stops after the first category node that produced labels; later category nodes are
			// ignored.
			if (categories.Count > 0)
			{
				break;
			}
		}
		return categories;
	}

	/// <summary>
	/// For two chart types the labels are the categories, returned directly and possibly null. For
	/// the others it walks the children of the first node of the plot query. For each child whose
	/// name contains the chart marker, it appends the labels from ReadSeriesLabels(XmlNode) in
	/// document order.
	/// </summary>
	public List<string> ReadSeriesLabels()
	{
		List<string> list = new List<string>();
		if (GetChartType() == StringTable.cin(301789303) || GetChartType() == StringTable.cin(301789286))
		{
			return ReadCategories();
		}
		XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301789267), GetNamespaceManager());
		foreach (XmlNode xmlNode in xmlNodeList[0].ChildNodes)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				foreach (string item in ReadSeriesLabels(xmlNode))
				{
					list.Add(item);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Sets the current chart type to the name of the first plot child whose name contains the
	/// chart marker, then maps that name to a kind string. If no child matches, the previous chart
	/// type stays. When that type matches none of the listed names, the default kind at the end is
	/// returned. ReadDataPoints relies on the side effect of setting the chart type.
	/// </summary>
	public string ResolveChartKind()
	{
		XmlNodeList xmlNodeList = GetChartDocument().SelectSingleNode(StringTable.cin(301789267), GetNamespaceManager()).ChildNodes;
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				SetChartType(xmlNode.Name);
				break;
			}
		}
		string type = GetChartType();
		if (type == StringTable.cin(301789688) || type == StringTable.cin(301789674))
		{
			return StringTable.cin(301801539);
		}
		if (type == StringTable.cin(301778809))
		{
			return StringTable.cin(301789609);
		}
		if (type == StringTable.cin(301789199) || type == StringTable.cin(301789212))
		{
			// For these two types the kind depends on one attribute of a node under the chart
			// type. An attribute that is present and differs from the fixed value gives one kind;
			// an absent or equal attribute gives the other.
			if (GetChartDocument().SelectSingleNode(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789654), GetNamespaceManager()).Attributes[StringTable.cin(301794273)] != null && GetChartDocument().SelectSingleNode(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789654), GetNamespaceManager()).Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301804091))
			{
				return StringTable.cin(301789638);
			}
			return StringTable.cin(301778641);
		}
		if (type == StringTable.cin(301789286) || type == StringTable.cin(301789303))
		{
			return StringTable.cin(301778762);
		}
		return StringTable.cin(301801539);
	}

	public string ReadChartTitle()
	{
		// InnerText joins the text of every descendant, so a title split over several runs comes
		// back as one string. An empty string means no title node was found.
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301789599), GetNamespaceManager());
		if (xmlNode == null)
		{
			return string.Empty;
		}
		return xmlNode.InnerText;
	}

	/// <summary>
	/// Sizes the array by the number of series nodes under the current chart type. Widths are
	/// attribute values divided by 12700, so 25400 becomes 2.0 and 19050 becomes 1.5. A missing or
	/// unparsable value gives 2.5. When no width nodes are found at all, every slot is filled with
	/// 2.5.
	/// </summary>
	public double[] ReadSeriesWidths()
	{
		XmlNodeList xmlNodeList;
		double[] widths = new double[GetChartDocument().SelectNodes(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789563), GetNamespaceManager()).Count];
		if (GetChartType() != StringTable.cin(301778809))
		{
			xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789550), GetNamespaceManager());
		}
		else
		{
			xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789550), GetNamespaceManager());
		}
		if (xmlNodeList.Count == 0)
		{
			for (int i = 0; i < widths.Length; i++)
			{
				widths[i] = 2.5;
			}
			return widths;
		}
		for (int j = 0; j < xmlNodeList.Count; j++)
		{
			double result;
			// This TryParse overload uses the current culture, unlike the invariant-culture parses
			// of data values elsewhere in this class.
			if (xmlNodeList[j].Attributes[StringTable.cin(301793966)] != null && double.TryParse(xmlNodeList[j].Attributes[StringTable.cin(301793966)].Value, out result))
			{
				widths[j] = result / 12700.0;
			}
			else
			{
				widths[j] = 2.5;
			}
		}
		return widths;
	}

	/// <summary>
	/// Shorthand for the current chart type, which must already be set.
	/// </summary>
	public string ReadNodeValue()
	{
		return ReadNodeValue(GetChartType());
	}

	/// <summary>
	/// Looks up one node under the given type and returns its attribute value. A fixed default is
	/// returned when the node or the attribute is absent.
	/// </summary>
	public string ReadNodeValue(string type)
	{
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301789979) + type + StringTable.cin(301789521), GetNamespaceManager());
		if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301794273)] == null)
		{
			return StringTable.cin(301778089);
		}
		return xmlNode.Attributes[StringTable.cin(301794273)].Value;
	}

	public string ReadFirstValue()
	{
		// Only the first matching node is consulted; later matches are ignored. A fixed string is
		// returned when nothing matches or the first match lacks the attribute.
		XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301789979) + GetChartType() + StringTable.cin(301789507), GetNamespaceManager());
		if (xmlNodeList.Count == 0 || xmlNodeList[0].Attributes[StringTable.cin(301794273)] == null)
		{
			return StringTable.cin(301789481);
		}
		return xmlNodeList[0].Attributes[StringTable.cin(301794273)].Value;
	}

	/// <summary>
	/// Builds one dictionary per series node under the given type, each holding the same two keys.
	/// A key takes its value from a child only when exactly one node matches that child's path, and
	/// a fixed default otherwise. Returns null when no series node is found. ResolveChartKind runs
	/// first, so this call also updates the current chart type, even though the query uses the type
	/// argument.
	/// </summary>
	public List<Dictionary<string, string>> ReadDataPoints(string type)
	{
		ResolveChartKind();
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		XmlNodeList seriesNodes = GetChartDocument().SelectNodes(StringTable.cin(301789979) + type + StringTable.cin(301789563), GetNamespaceManager());
		if (seriesNodes.Count == 0 || seriesNodes == null)
		{
			return null;
		}
		for (int i = 0; i < seriesNodes.Count; i++)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			XmlNodeList markerNodes = seriesNodes[i].SelectNodes(StringTable.cin(301789468), GetNamespaceManager());
			if (markerNodes.Count == 0 || markerNodes == null)
			{
				dictionary.Add(StringTable.cin(301778788), StringTable.cin(301784594));
				dictionary.Add(StringTable.cin(301797157), StringTable.cin(301789455));
			}
			else
			{
				// A count of exactly one is required; zero or several matches both fall back to
				// the default.
				if (markerNodes[0].SelectNodes(StringTable.cin(301789446), GetNamespaceManager()).Count == 1)
				{
					dictionary.Add(StringTable.cin(301778788), markerNodes[0].SelectNodes(StringTable.cin(301789446), GetNamespaceManager())[0].Attributes[StringTable.cin(301794273)].Value);
				}
				else
				{
					dictionary.Add(StringTable.cin(301778788), StringTable.cin(301784594));
				}
				if (markerNodes[0].SelectNodes(StringTable.cin(301790961), GetNamespaceManager()).Count == 1)
				{
					dictionary.Add(StringTable.cin(301797157), markerNodes[0].SelectNodes(StringTable.cin(301790961), GetNamespaceManager())[0].Attributes[StringTable.cin(301794273)].Value);
				}
				else
				{
					dictionary.Add(StringTable.cin(301797157), StringTable.cin(301790950));
				}
			}
			list.Add(dictionary);
		}
		return list;
	}

	public string ReadLegendPosition()
	{
		// Returns the attribute value, or a fixed default when the node or its attribute is
		// missing.
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301790942), GetNamespaceManager());
		if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301794273)] == null)
		{
			return StringTable.cin(301794206);
		}
		return xmlNode.Attributes[StringTable.cin(301794273)].Value;
	}

	/// <summary>
	/// Collects up to four settings from one parent node, returning an empty dictionary when that
	/// parent is absent. Each setting name is looked up as a child path, and its value is stored
	/// under the name's third character only (Substring(2, 1)), so every key is one character long.
	/// A setting without the attribute is left out rather than given a default.
	/// </summary>
	public Dictionary<string, string> ReadLabelSettings()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301790889), GetNamespaceManager());
		if (xmlNode == null)
		{
			return dictionary;
		}
		string[] names = new string[]
		{
			StringTable.cin(301790828),
			StringTable.cin(301790822),
			StringTable.cin(301790808),
			StringTable.cin(301790802)
		};
		foreach (string item in names)
		{
			XmlNode settingNode = xmlNode.SelectSingleNode(StringTable.cin(301790788) + item, GetNamespaceManager());
			if (settingNode != null && settingNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(item.Substring(2, 1), settingNode.Attributes[StringTable.cin(301794273)].Value);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// For each plot child whose name contains the chart marker, reads every value node and turns
	/// its points into an index-to-value map keyed by each point's index attribute. Two chart names
	/// use one value path; the others try a primary path and then a second one when the first finds
	/// nothing. If a chart child yields no value nodes, the method returns null and discards the
	/// maps already gathered.
	/// </summary>
	public List<Dictionary<int, double>> ReadIndexedValues()
	{
		List<Dictionary<int, double>> list = new List<Dictionary<int, double>>();
		XmlNodeList xmlNodeList = GetChartDocument().SelectSingleNode(StringTable.cin(301789267), GetNamespaceManager()).ChildNodes;
		List<XmlNode> chartNodes = new List<XmlNode>();
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				chartNodes.Add(xmlNode);
			}
		}
		foreach (XmlNode chartNode in chartNodes)
		{
			string name = chartNode.Name;
			XmlNodeList valueNodes;
			if (name == StringTable.cin(301778809) || name == StringTable.cin(301790783))
			{
				valueNodes = chartNode.SelectNodes(StringTable.cin(301790763), GetNamespaceManager());
			}
			else
			{
				valueNodes = chartNode.SelectNodes(StringTable.cin(301790722), GetNamespaceManager());
				if (valueNodes.Count == 0)
				{
					valueNodes = chartNode.SelectNodes(StringTable.cin(301791194), GetNamespaceManager());
				}
			}
			if (valueNodes == null || valueNodes.Count == 0)
			{
				return null;
			}
			foreach (XmlNode valueNode in valueNodes)
			{
				XmlNodeList pointNodes = valueNode.SelectNodes(StringTable.cin(301791161), GetNamespaceManager());
				Dictionary<int, double> dictionary = new Dictionary<int, double>();
				foreach (XmlNode pointNode in pointNodes)
				{
					// Points whose index or text fails to parse are skipped. Values parse with the
					// invariant culture and allow thousands separators, so "1,234.5" becomes
					// 1234.5. A repeated index overwrites the earlier value.
					if (int.TryParse(pointNode.Attributes[StringTable.cin(301791148)].Value, out int index) && double.TryParse(pointNode.InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double value))
					{
						dictionary[index] = value;
					}
				}
				// A value node without any parsable point adds no map, so list positions need not
				// match value-node positions.
				if (dictionary.Count > 0)
				{
					list.Add(dictionary);
				}
			}
			if (list.Count == 0)
			{
				Console.WriteLine();
			}
		}
		return list;
	}

	/// <summary>
	/// Builds one dictionary per node of the first query, gathering attributes under fixed keys,
	/// some with defaults and some only when present. Every dictionary also gets the joined text of
	/// its text nodes, empty if there are none, and the result of ReadNodeValue(), so the current
	/// chart type affects every entry. Duplicates are pruned after all entries are built.
	/// </summary>
	public List<Dictionary<string, string>> ReadSeriesDescriptors()
	{
		XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301791142), GetNamespaceManager());
		if (xmlNodeList.Count == 0)
		{
			return new List<Dictionary<string, string>>();
		}
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (XmlNode item in xmlNodeList)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// The id entry is added only when exactly one id node exists; zero or several leave it
			// out.
			if (item.SelectNodes(StringTable.cin(301791095), GetNamespaceManager()).Count == 1)
			{
				dictionary.Add(StringTable.cin(301777231), item.SelectNodes(StringTable.cin(301791095), GetNamespaceManager())[0].Attributes[StringTable.cin(301794273)].Value);
			}
			XmlNode xmlNode = item.SelectSingleNode(StringTable.cin(301791076), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301777971), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301791044), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301779706), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301791020), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301778176), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790996), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301801916), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790980), GetNamespaceManager());
			// Only presence matters here: the entry gets a fixed value whenever the node exists,
			// whatever its attributes.
			if (xmlNode != null)
			{
				dictionary.Add(StringTable.cin(301779564), StringTable.cin(301797329));
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790447), GetNamespaceManager());
			// Added only when the node exists and lacks a particular child.
			if (xmlNode != null && xmlNode.SelectSingleNode(StringTable.cin(301790422), GetNamespaceManager()) == null)
			{
				dictionary.Add(StringTable.cin(301779547), StringTable.cin(301797329));
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790389), GetNamespaceManager());
			// A value equal to the excluded fixed string is treated as absent, and the key is left
			// out.
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null && xmlNode.Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301808875))
			{
				dictionary.Add(StringTable.cin(301778935), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790365), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null && xmlNode.Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301808875))
			{
				dictionary.Add(StringTable.cin(301778443), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790341), GetNamespaceManager());
			// This key is always present: it holds the attribute's value, or a fixed default when
			// the node or attribute is missing.
			if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301790324)] == null)
			{
				dictionary.Add(StringTable.cin(301808572), StringTable.cin(301796525));
			}
			else
			{
				dictionary.Add(StringTable.cin(301808572), xmlNode.Attributes[StringTable.cin(301790324)].Value);
			}
			// Every entry gets this key, with one of two constants chosen only by whether the node
			// exists.
			xmlNode = item.SelectSingleNode(StringTable.cin(301790311), GetNamespaceManager());
			if (xmlNode != null)
			{
				dictionary.Add(StringTable.cin(301790287), StringTable.cin(301793727));
			}
			else
			{
				dictionary.Add(StringTable.cin(301790287), StringTable.cin(301797329));
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790264), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301790240)] != null)
			{
				dictionary.Add(StringTable.cin(301778456), xmlNode.Attributes[StringTable.cin(301790240)].Value);
			}
			else
			{
				dictionary.Add(StringTable.cin(301778456), StringTable.cin(301793727));
			}
			// Text from all matched nodes is joined without separators, so nodes "Sales" and " 2"
			// give "Sales 2".
			string value = string.Empty;
			XmlNodeList textNodes = item.SelectNodes(StringTable.cin(301790234), GetNamespaceManager());
			if (textNodes.Count > 0)
			{
				for (int i = 0; i < textNodes.Count; i++)
				{
					value += textNodes[i].InnerText;
				}
			}
			dictionary.Add(StringTable.cin(301794745), value);
			dictionary.Add(StringTable.cin(301779692), ReadNodeValue());
			xmlNode = item.SelectSingleNode(StringTable.cin(301790705), GetNamespaceManager());
			if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301794273)] == null)
			{
				dictionary.Add(StringTable.cin(301790688), StringTable.cin(301793727));
			}
			else
			{
				dictionary.Add(StringTable.cin(301790688), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			list.Add(dictionary);
		}
		// Pruning pass. An entry whose flag value equals the fixed marker is removed when another
		// entry has a different id but the same value under a second key. After each removal j
		// becomes -1, so the loop increment restarts the scan at 0 over the shifted list. The loop
		// ends once a full pass removes nothing.
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j][StringTable.cin(301790688)] == StringTable.cin(301797329))
			{
				for (int k = 0; k < list.Count; k++)
				{
					if (list[k][StringTable.cin(301777231)] != list[j][StringTable.cin(301777231)] && list[k][StringTable.cin(301801916)] == list[j][StringTable.cin(301801916)])
					{
						list.RemoveAt(j);
						j = -1;
						break;
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Builds descriptors from two sources. The first is nodes of one query, read directly from the
	/// chart document. The second is nodes of another query, each copied into the fragment document
	/// and read from there. Entries from the first source get an extra flag when
	/// ReadCategoryIndexes finds indexes for their id. The list is then pruned so that, among
	/// entries sharing a second-key value but differing in id, one survives.
	/// </summary>
	public List<Dictionary<string, string>> ReadMergedSeriesDescriptors()
	{
		XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301790679), GetNamespaceManager());
		List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
		foreach (XmlNode item in xmlNodeList)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			XmlNode xmlNode = item.SelectSingleNode(StringTable.cin(301791095), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301777231), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			ReadCategoryIndexes(xmlNode.Attributes[StringTable.cin(301794273)].Value);
			xmlNode = item.SelectSingleNode(StringTable.cin(301790996), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
			{
				dictionary.Add(StringTable.cin(301801916), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790628), GetNamespaceManager());
			if (xmlNode != null)
			{
				dictionary.Add(StringTable.cin(301794745), xmlNode.InnerText);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790705), GetNamespaceManager());
			if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301794273)] == null)
			{
				dictionary.Add(StringTable.cin(301790688), StringTable.cin(301793727));
			}
			else
			{
				dictionary.Add(StringTable.cin(301790688), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790365), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null && xmlNode.Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301808875))
			{
				dictionary.Add(StringTable.cin(301778443), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790389), GetNamespaceManager());
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null && xmlNode.Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301808875))
			{
				dictionary.Add(StringTable.cin(301778935), xmlNode.Attributes[StringTable.cin(301794273)].Value);
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301790264), GetNamespaceManager());
			// Two fixed values are treated like a missing attribute and leave the key out.
			if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301790240)] != null && xmlNode.Attributes[StringTable.cin(301790240)].Value != StringTable.cin(301778901) && xmlNode.Attributes[StringTable.cin(301790240)].Value != StringTable.cin(301778841))
			{
				dictionary.Add(StringTable.cin(301778456), xmlNode.Attributes[StringTable.cin(301790240)].Value);
			}
			// ReadCategoryIndexes returns null when the id has no match or too few index nodes, so
			// this flag marks entries that have at least one index table.
			if (ReadCategoryIndexes(dictionary[StringTable.cin(301777231)]) != null)
			{
				dictionary.Add(StringTable.cin(301778681), StringTable.cin(301797329));
			}
			list.Add(dictionary);
		}
		foreach (XmlNode extraNode in GetChartDocument().SelectNodes(StringTable.cin(301790612), GetNamespaceManager()))
		{
			Dictionary<string, string> extraDictionary = new Dictionary<string, string>();
			// The node's outer XML becomes the fragment document's whole content, so the relative
			// query that follows runs on a copy of this node alone. The earlier fragment content
			// is lost.
			GetFragmentDocument().LoadXml(extraNode.OuterXml);
			XmlNode fragmentNode = GetFragmentDocument().SelectSingleNode(StringTable.cin(301790564), GetNamespaceManager());
			if (fragmentNode != null && fragmentNode.Attributes[StringTable.cin(301794273)] != null)
			{
				extraDictionary.Add(StringTable.cin(301777231), fragmentNode.Attributes[StringTable.cin(301794273)].Value);
			}
			fragmentNode = fragmentNode.SelectSingleNode(StringTable.cin(301790541), GetNamespaceManager());
			if (fragmentNode != null && fragmentNode.Attributes[StringTable.cin(301794273)] != null)
			{
				extraDictionary.Add(StringTable.cin(301801916), fragmentNode.Attributes[StringTable.cin(301794273)].Value);
			}
			// This lookup reads the original node rather than the fragment copy.
			fragmentNode = extraNode.SelectSingleNode(StringTable.cin(301790705), GetNamespaceManager());
			if (fragmentNode == null || fragmentNode.Attributes[StringTable.cin(301794273)] == null)
			{
				extraDictionary.Add(StringTable.cin(301790688), StringTable.cin(301793727));
			}
			else
			{
				extraDictionary.Add(StringTable.cin(301790688), fragmentNode.Attributes[StringTable.cin(301794273)].Value);
			}
			list.Add(extraDictionary);
		}
		// Pruning, for entries whose flag value equals the marker. When another entry has a
		// different id but the same second-key value, labels from ReadSeriesLabelsFor decide which
		// entry is dropped. If only entry i has labels, j goes; if only j has labels, i goes.
		// Otherwise i goes when j carries the text key, and j goes when it does not.
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i][StringTable.cin(301790688)] == StringTable.cin(301797329))
			{
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j][StringTable.cin(301777231)] != list[i][StringTable.cin(301777231)] && list[j][StringTable.cin(301801916)] == list[i][StringTable.cin(301801916)])
					{
						List<string> firstLabels = ReadSeriesLabelsFor(list[i][StringTable.cin(301777231)]);
						List<string> secondLabels = ReadSeriesLabelsFor(list[j][StringTable.cin(301777231)]);
						if (firstLabels.Count > 0 && secondLabels.Count == 0)
						{
							list.RemoveAt(j);
							// After removing by index, the outer scan restarts from the front,
							// because neighbouring entries have shifted.
							i = -1;
							break;
						}
						if (firstLabels.Count == 0 && secondLabels.Count > 0)
						{
							list.RemoveAt(i);
							i = -1;
							break;
						}
						if (list[j].ContainsKey(StringTable.cin(301794745)))
						{
							list.RemoveAt(i);
						}
						else
						{
							list.RemoveAt(j);
						}
						i = -1;
						break;
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Produces one ChartRenderer per plot child whose name contains the chart marker, in document
	/// order, skipping children with no usable values. For each child it sets the current chart
	/// type, reloads the fragment document, and fills a settings dictionary with the subtype name,
	/// the full name, the ids and a run of optional or defaulted settings. Two chart names take
	/// their data from ReadValuePairs and the rest from ReadValueSets. Every renderer also receives
	/// point colors, series labels and per-series line formats.
	/// </summary>
	public List<ChartRenderer> BuildSeries()
	{
		List<ChartRenderer> list = new List<ChartRenderer>();
		XmlNodeList xmlNodeList = GetChartDocument().SelectSingleNode(StringTable.cin(301789267), GetNamespaceManager()).ChildNodes;
		List<XmlNode> chartNodes = new List<XmlNode>();
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				chartNodes.Add(xmlNode);
			}
		}
		foreach (XmlNode item in chartNodes)
		{
			// The chart type is set first because ReadPointColors and ReadSeriesLabels, called
			// below, read it.
			SetChartType(item.Name);
			GetFragmentDocument().LoadXml(item.OuterXml);
			Dictionary<string, string> nl = new Dictionary<string, string>();
			// Substring(2) drops the first two characters of the element name, so a
			// seven-character name keeps its last five.
			nl.Add(StringTable.cin(301778830), item.Name.Substring(2));
			nl.Add(StringTable.cin(301778137), item.Name);
			XmlNodeList axisIdNodes = item.SelectNodes(StringTable.cin(301791095), GetNamespaceManager());
			for (int i = 0; i < axisIdNodes.Count; i++)
			{
				if (axisIdNodes[i].Attributes[StringTable.cin(301794273)] != null && axisIdNodes[i].Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301793727))
				{
					// Each id key gets the dictionary's current count as its suffix. With the two
					// entries above already present, the first id is stored with suffix "2" and
					// the next with "3". An id equal to the excluded value is skipped and does not
					// use up a suffix.
					nl.Add(StringTable.cin(301777231) + nl.Count.ToString(), axisIdNodes[i].Attributes[StringTable.cin(301794273)].Value);
				}
			}
			XmlNode settingNode = item.SelectSingleNode(StringTable.cin(301790517), GetNamespaceManager());
			if (settingNode == null || settingNode.Attributes[StringTable.cin(301794273)] == null)
			{
				nl.Add(StringTable.cin(301777931), StringTable.cin(301793727));
			}
			else
			{
				nl.Add(StringTable.cin(301777931), settingNode.Attributes[StringTable.cin(301794273)].Value);
			}
			settingNode = item.SelectSingleNode(StringTable.cin(301790498), GetNamespaceManager());
			// This setting reads a different attribute from most others and falls back to a fixed
			// default string.
			if (settingNode == null || settingNode.Attributes[StringTable.cin(301793966)] == null)
			{
				nl.Add(StringTable.cin(301778430), StringTable.cin(301790468));
			}
			else
			{
				nl.Add(StringTable.cin(301778430), settingNode.Attributes[StringTable.cin(301793966)].Value);
			}
			settingNode = item.SelectSingleNode(StringTable.cin(301791992), GetNamespaceManager());
			if (settingNode != null && settingNode.Attributes[StringTable.cin(301794273)] != null)
			{
				nl.Add(StringTable.cin(301778630), settingNode.Attributes[StringTable.cin(301794273)].Value);
			}
			settingNode = item.SelectSingleNode(StringTable.cin(301791979), GetNamespaceManager());
			if (settingNode == null || settingNode.Attributes[StringTable.cin(301794273)] == null)
			{
				nl.Add(StringTable.cin(301779485), StringTable.cin(301778089));
			}
			else
			{
				nl.Add(StringTable.cin(301779485), settingNode.Attributes[StringTable.cin(301794273)].Value);
			}
			settingNode = item.SelectSingleNode(StringTable.cin(301791956), GetNamespaceManager());
			// The pair of keys is added only when both the node and its child exist.
			if (settingNode != null)
			{
				settingNode = settingNode.SelectSingleNode(StringTable.cin(301791916), GetNamespaceManager());
				if (settingNode != null)
				{
					nl.Add(StringTable.cin(301778061), StringTable.cin(301797329));
					nl.Add(StringTable.cin(301778045), settingNode.Attributes[StringTable.cin(301794273)].Value);
				}
			}
			// Looks for the style node on the chart child first and then at a document-wide path.
			// The flags come from ReadTextStyleFlags, which uses the same fallback. They are
			// copied in, together with a marker key, only when at least one flag is set.
			settingNode = item.SelectSingleNode(StringTable.cin(301791892), GetNamespaceManager());
			if (settingNode == null)
			{
				settingNode = GetChartDocument().SelectSingleNode(StringTable.cin(301791874), GetNamespaceManager());
			}
			if (settingNode != null && ReadTextStyleFlags(item).Count > 0)
			{
				nl.Add(StringTable.cin(301777984), StringTable.cin(301797329));
				foreach (KeyValuePair<string, string> flag in ReadTextStyleFlags(item))
				{
					nl.Add(flag.Key, flag.Value);
				}
			}
			settingNode = item.SelectSingleNode(StringTable.cin(301791826), GetNamespaceManager());
			if (settingNode != null && settingNode.Attributes[StringTable.cin(301794273)] != null)
			{
				nl.Add(StringTable.cin(301778004), settingNode.Attributes[StringTable.cin(301794273)].Value);
			}
			// A chart child without value sets is skipped entirely, including the two pair-based
			// chart names whose renderer is then built from ReadValuePairs.
			List<List<double>> valueSets = ReadValueSets(item);
			if (valueSets == null || valueSets.Count == 0)
			{
				continue;
			}
			List<Dictionary<string, string>> customPointsOperations = new List<Dictionary<string, string>>();
			// Adds one line-format dictionary per series node, in order. ReadLineFormat returns
			// its base entry even when the shape node is missing.
			foreach (XmlNode seriesNode in item.SelectNodes(StringTable.cin(301791934), GetNamespaceManager()))
			{
				customPointsOperations.Add(ReadLineFormat(seriesNode.SelectSingleNode(StringTable.cin(301791802), GetNamespaceManager())));
			}
			ChartRenderer renderer;
			if (item.Name == StringTable.cin(301778809) || item.Name == StringTable.cin(301790783))
			{
				List<List<double>>[] pairs = ReadValuePairs(item);
				// Skipped when both halves are empty. When both halves contain a non-empty series
				// the renderer gets both; otherwise the first half is passed as null and only the
				// second is used.
				if ((pairs[0] == null || pairs[0].Count == 0) && (pairs[1] == null || pairs[1].Count == 0))
				{
					continue;
				}
				if (pairs[0].Count > 0 && pairs[0].Any(values => values.Count > 0) && pairs[1].Count > 0 && pairs[1].Any(values => values.Count > 0))
				{
					renderer = new ChartRenderer(item.Name.Substring(2), ReadValuePairs(item)[0], ReadValuePairs(item)[1], nl, ReadPointColors(item), ReadSeriesLabels(item), customPointsOperations);
				}
				else
				{
					renderer = new ChartRenderer(item.Name.Substring(2), (List<List<double>>)null, ReadValuePairs(item)[1], nl, ReadPointColors(item), ReadSeriesLabels(item), customPointsOperations);
				}
			}
			else
			{
				renderer = new ChartRenderer(item.Name.Substring(2), valueSets, nl, ReadPointColors(item), ReadSeriesLabels(item), customPointsOperations);
			}
			// For the pair-based names a renderer is kept when both value collections exist. When
			// only the primary exists, the secondary is first derived from it with
			// BrushFactory.bhu. Other renderers are kept when their values are non-null.
			if (item.Name == StringTable.cin(301778809) || item.Name == StringTable.cin(301790783))
			{
				if (renderer.GetSecondaryValues() != null && renderer.GetValues() != null)
				{
					list.Add(renderer);
				}
				else if (renderer.GetSecondaryValues() == null && renderer.GetValues() != null)
				{
					renderer.SetSecondaryValues(BrushFactory.bhu(renderer.GetValues()));
					list.Add(renderer);
				}
			}
			else if (renderer.GetValues() != null)
			{
				list.Add(renderer);
			}
		}
		return list;
	}

	/// <summary>
	/// Loads the chart node into the fragment document and reads value lists from there. The two
	/// pair-based names use one path; the others use a primary path plus a fallback. Returns null
	/// when no value nodes exist. A list is kept once per distinct series index text. A value node
	/// without an index, or with a repeated one, is kept only when its element name equals one
	/// fixed name.
	/// </summary>
	public List<List<double>> ReadValueSets(XmlNode chartNode)
	{
		GetFragmentDocument().LoadXml(chartNode.OuterXml);
		string name = chartNode.Name;
		List<List<double>> list = new List<List<double>>();
		XmlNodeList valueNodes;
		if (chartNode.Name == StringTable.cin(301778809) || chartNode.Name == StringTable.cin(301790783))
		{
			valueNodes = GetFragmentDocument().SelectNodes(StringTable.cin(301823680) + name + StringTable.cin(301791787), GetNamespaceManager());
		}
		else
		{
			valueNodes = GetFragmentDocument().SelectNodes(StringTable.cin(301823680) + name + StringTable.cin(301791747), GetNamespaceManager());
			if (valueNodes.Count == 0)
			{
				valueNodes = GetFragmentDocument().SelectNodes(StringTable.cin(301823680) + name + StringTable.cin(301792216), GetNamespaceManager());
			}
		}
		if (valueNodes == null || valueNodes.Count == 0)
		{
			return null;
		}
		List<string> seenSeries = new List<string>();
		foreach (XmlNode valueNode in valueNodes)
		{
			XmlNodeList pointNodes = valueNode.SelectNodes(StringTable.cin(301792188), GetNamespaceManager());
			List<double> values = new List<double>();
			foreach (XmlNode pointNode in pointNodes)
			{
				// Invariant culture with thousands separators, as elsewhere. Unparsable points are
				// dropped, so a list can be shorter than its point count.
				if (double.TryParse(pointNode.InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double result))
				{
					values.Add(result);
				}
			}
			XmlNode seriesIndexNode = valueNode.ParentNode.SelectSingleNode(StringTable.cin(301792175), GetNamespaceManager());
			// Empty lists are never added, even for a new series index.
			if (values.Count != 0)
			{
				if (seriesIndexNode != null && !seenSeries.Contains(seriesIndexNode.InnerText))
				{
					seenSeries.Add(seriesIndexNode.InnerText);
					list.Add(values);
				}
				else if (valueNode.Name == StringTable.cin(301792163))
				{
					list.Add(values);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Works like the parameterless overload, but relative to the given chart node and with a cap
	/// on how many points are read.
	/// </summary>
	public List<string> ReadCategories(XmlNode chartNode)
	{
		XmlNodeList categoryNodes = chartNode.SelectNodes(StringTable.cin(301792144), GetNamespaceManager());
		if (categoryNodes == null || categoryNodes.Count == 0)
		{
			return null;
		}
		List<string> list = new List<string>();
		foreach (XmlNode categoryNode in categoryNodes)
		{
			XmlNodeList pointNodes;
			if (categoryNode.SelectNodes(StringTable.cin(301789404), GetNamespaceManager()).Count > 0)
			{
				pointNodes = categoryNode.SelectNodes(StringTable.cin(301789383), GetNamespaceManager());
			}
			else
			{
				pointNodes = categoryNode.SelectNodes(StringTable.cin(301789317), GetNamespaceManager());
			}
			XmlNodeList valueNodes = categoryNode.ParentNode.SelectNodes(StringTable.cin(301792124), GetNamespaceManager());
			int limit = pointNodes.Count;
			// Caps long category lists relative to the value count. With 300 points and 50 value
			// nodes (300 > 100 and 300 > 100), the limit becomes (int)(50 * 1.5) = 75. With 80
			// points no cap applies, because 80 is not above 100.
			if (valueNodes.Count > 0 && pointNodes.Count > 100 && pointNodes.Count > valueNodes.Count * 2)
			{
				limit = (int)(valueNodes.Count * 1.5);
			}
			int taken = 0;
			foreach (XmlNode pointNode in pointNodes)
			{
				if (pointNode.InnerText.Length > 0)
				{
					list.Add(pointNode.InnerText);
				}
				// The counter also advances for empty texts, so the cap counts points read, not
				// labels kept.
				if (++taken == limit)
				{
					break;
				}
			}
			if (list.Count > 0)
			{
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the input unchanged for the default format, or when the format contains none of
	/// three date markers. Otherwise each category is parsed as a number and passed to
	/// DateTime.FromOADate, which counts days and treats the fraction as time of day. The result is
	/// formatted with the possibly adjusted format string.
	/// </summary>
	private List<string> FormatDateCategories(List<string> categories, string format)
	{
		if (format == StringTable.cin(301796525))
		{
			return categories;
		}
		bool isDate = format.IndexOf(StringTable.cin(301792085)) != -1 || format.IndexOf(StringTable.cin(301792076)) != -1 || format.IndexOf(StringTable.cin(301792071)) != -1;
		List<string> list = new List<string>();
		if (isDate)
		{
			// When a fourth marker is missing, one substring of the format is replaced by another
			// before formatting.
			if (format.IndexOf(StringTable.cin(301792062)) == -1)
			{
				format = format.Replace(StringTable.cin(301783511), StringTable.cin(301792054));
			}
			foreach (string item in categories)
			{
				// double.Parse uses the current culture and throws FormatException for a
				// non-numeric category.
				DateTime dateTime = DateTime.FromOADate(double.Parse(item));
				string text = dateTime.ToString(format);
				list.Add(text);
			}
		}
		else
		{
			list = categories;
		}
		return list;
	}

	/// <summary>
	/// Returns one entry per plot child with the chart marker, in document order. A child with no
	/// categories contributes null rather than being skipped, so positions line up with the chart
	/// children.
	/// </summary>
	public List<List<string>> ReadCategoryTables()
	{
		List<List<string>> list = new List<List<string>>();
		XmlNodeList xmlNodeList = GetChartDocument().SelectSingleNode(StringTable.cin(301789267), GetNamespaceManager()).ChildNodes;
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				XmlNode formatNode = xmlNode.SelectSingleNode(StringTable.cin(301792046), GetNamespaceManager());
				string format = StringTable.cin(301796525);
				if (formatNode != null)
				{
					format = formatNode.InnerText;
				}
				List<string> categories = ReadCategories(xmlNode);
				if (categories != null)
				{
					categories = FormatDateCategories(categories, format);
				}
				list.Add(categories);
			}
		}
		return list;
	}

	/// <summary>
	/// Collects one color per series whose fill has exactly one color child, in series order,
	/// lightening colors that repeat. A series with no fill adds the default color only when it is
	/// the sole series. If nothing was collected and the chart type does not contain one marker,
	/// colors come from the palette by each series' index attribute.
	/// </summary>
	public List<Color> ReadPointColors(XmlNode chartNode)
	{
		XmlNodeList seriesNodes = chartNode.SelectNodes(StringTable.cin(301791934), GetNamespaceManager());
		List<Color> list = new List<Color>();
		// The palette starts with three copies of one color. A first-series value of 4 gives
		// palette[3 % 8] = palette[3] as the default; values 0 and 1 both give palette[0].
		int firstSeries = ReadFirstSeriesIndex();
		Color[] palette = new Color[]
		{
			Color.FromArgb(79, 129, 189),
			Color.FromArgb(79, 129, 189),
			Color.FromArgb(79, 129, 189),
			Color.FromArgb(192, 80, 77),
			Color.FromArgb(155, 187, 89),
			Color.FromArgb(128, 100, 162),
			Color.FromArgb(75, 172, 198),
			Color.FromArgb(247, 150, 70)
		};
		Color defaultColor;
		if (firstSeries > 1)
		{
			defaultColor = palette[(firstSeries - 1) % 8];
		}
		else
		{
			defaultColor = palette[0];
		}
		double tint = 0.0;
		for (int i = 0; i < seriesNodes.Count; i++)
		{
			XmlNode seriesNode = seriesNodes[i];
			XmlNode fillNode = seriesNode.SelectSingleNode(StringTable.cin(301791477), GetNamespaceManager());
			if (fillNode == null)
			{
				fillNode = seriesNode.SelectSingleNode(StringTable.cin(301791449), GetNamespaceManager());
			}
			if (fillNode == null)
			{
				if (seriesNodes.Count == 1)
				{
					list.Add(defaultColor);
				}
				continue;
			}
			List<XmlNode> colorNodes = new List<XmlNode>();
			foreach (XmlNode childNode in fillNode.ChildNodes)
			{
				if (childNode.Name.IndexOf(StringTable.cin(301791403)) != -1)
				{
					colorNodes.Add(childNode);
				}
			}
			if (colorNodes.Count == 1)
			{
				Color? parsed = ParseColorNode(colorNodes[0]);
				if (parsed.HasValue)
				{
					Color color = parsed.Value;
					// The tint starts at 0, so the first repeated color is added unchanged and the
					// tint becomes 0.15. Later repeats are lightened by 0.15, then 0.30, and so
					// on, wrapping below 1.0 through the modulo. Contains compares against colors
					// already added, including lightened ones.
					if (list.Contains(color))
					{
						color = Lighten(color, tint);
						tint = (tint + 0.15) % 1.0;
					}
					list.Add(color);
				}
			}
		}
		// GetChartType() is dereferenced directly, so the chart type must be set first;
		// BuildSeries sets it before calling this method.
		if (list.Count == 0 && GetChartType().IndexOf(StringTable.cin(301778762)) == -1)
		{
			foreach (XmlNode seriesNode in seriesNodes)
			{
				XmlNode indexNode = seriesNode.SelectSingleNode(StringTable.cin(301791413), GetNamespaceManager());
				if (indexNode != null && indexNode.Attributes[StringTable.cin(301794273)] != null)
				{
					int index = int.Parse(indexNode.Attributes[StringTable.cin(301794273)].Value);
					// Index 0 maps to palette[2] and index 1 to palette[3]. The +2 offset and the
					// modulo keep non-negative indexes inside the eight entries.
					list.Add(palette[(2 + index) % palette.Length]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Turns a color element into a Color according to the element's name, handling five names.
	/// Returns null for an unrecognized name or when a needed attribute is missing.
	/// </summary>
	private Color? ParseColorNode(XmlNode colorNode)
	{
		double modifier = 0.0;
		if (colorNode.SelectSingleNode(StringTable.cin(301791389), GetNamespaceManager()) != null)
		{
			modifier = double.Parse(colorNode.SelectSingleNode(StringTable.cin(301791389), GetNamespaceManager()).Attributes[StringTable.cin(301794273)].Value) / 100000.0;
		}
		string name = colorNode.Name;
		if (name == StringTable.cin(301791372))
		{
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;
			double hue = double.Parse(colorNode.Attributes[StringTable.cin(301791279)].Value);
			double saturation = double.Parse(colorNode.Attributes[StringTable.cin(301791265)].Value);
			double lightness = double.Parse(colorNode.Attributes[StringTable.cin(301791259)].Value);
			// Standard HSL-to-RGB conversion, treating all three inputs as fractions between 0 and
			// 1. Zero lightness leaves black, and zero saturation gives a grey equal to the
			// lightness. For lightness 0.5, saturation 1 and hue 0, upper is 1.0 and lower is 0.0,
			// so red is HueToRgb(0, 1, 1/3) = 1 (byte 255) and green is HueToRgb(0, 1, 0) = 0.
			if (lightness != 0.0)
			{
				if (saturation == 0.0)
				{
					red = green = blue = lightness;
				}
				else
				{
					double upper;
					if (lightness < 0.5)
					{
						upper = lightness * (1.0 + saturation);
					}
					else
					{
						upper = lightness + saturation - lightness * saturation;
					}
					double lower = 2.0 * lightness - upper;
					red = HueToRgb(lower, upper, hue + 1.0 / 3.0);
					green = HueToRgb(lower, upper, hue);
					blue = HueToRgb(lower, upper, hue - 1.0 / 3.0);
				}
			}
			return Color.FromArgb((byte)(255.0 * red), (byte)(255.0 * green), (byte)(255.0 * blue));
		}
		if (name == StringTable.cin(301791357))
		{
			string value = colorNode.Attributes[StringTable.cin(301794273)].Value;
			// Scheme-style values map to fixed RGB triples. A value not listed falls through to
			// the last triple rather than to null.
			if (value == StringTable.cin(301791243) || value == StringTable.cin(301791735))
			{
				return Color.Black;
			}
			if (value == StringTable.cin(301791741) || value == StringTable.cin(301778613))
			{
				return Color.FromArgb(125, 125, 125);
			}
			if (value == StringTable.cin(301791721))
			{
				return Color.FromArgb(31, 73, 125);
			}
			if (value == StringTable.cin(301791715))
			{
				return Color.White;
			}
			if (value == StringTable.cin(301791701))
			{
				return Color.FromArgb(238, 236, 225);
			}
			if (value == StringTable.cin(301791695))
			{
				return Color.FromArgb(79, 129, 189);
			}
			if (value == StringTable.cin(301791677))
			{
				return Color.FromArgb(192, 80, 77);
			}
			if (value == StringTable.cin(301791667))
			{
				return Color.FromArgb(155, 187, 89);
			}
			if (value == StringTable.cin(301791649))
			{
				return Color.FromArgb(128, 100, 162);
			}
			if (value == StringTable.cin(301791639))
			{
				return Color.FromArgb(75, 172, 198);
			}
			return Color.FromArgb(247, 150, 70);
		}
		if (name == StringTable.cin(301791343))
		{
			if (colorNode.Attributes[StringTable.cin(301794273)] != null)
			{
				// ColorTranslator.FromHtml parses the attribute text. Without it, three byte
				// attributes are required, and byte.Parse throws for values outside 0 to 255.
				return ColorConversion.FromGdiColor(System.Drawing.ColorTranslator.FromHtml(colorNode.Attributes[StringTable.cin(301794273)].Value));
			}
			if (colorNode.Attributes[StringTable.cin(301793589)] != null && colorNode.Attributes[StringTable.cin(301791611)] != null && colorNode.Attributes[StringTable.cin(301794206)] != null)
			{
				return Color.FromArgb(byte.Parse(colorNode.Attributes[StringTable.cin(301793589)].Value), byte.Parse(colorNode.Attributes[StringTable.cin(301791611)].Value), byte.Parse(colorNode.Attributes[StringTable.cin(301794206)].Value));
			}
			return null;
		}
		if (name == StringTable.cin(301791326))
		{
			string value2 = colorNode.Attributes[StringTable.cin(301794273)].Value;
			if (value2 != null)
			{
				// Color.FromName looks the text up among the known System.Drawing color names.
				return ColorConversion.FromGdiColor(System.Drawing.Color.FromName(value2));
			}
			return null;
		}
		if (name == StringTable.cin(301791310))
		{
			if (colorNode.Attributes[StringTable.cin(301794273)] != null)
			{
				// Prepends a fixed string to the attribute before HTML parsing; the fallback to
				// three byte attributes works as in the branch above.
				return ColorConversion.FromGdiColor(System.Drawing.ColorTranslator.FromHtml(StringTable.cin(301782193) + colorNode.Attributes[StringTable.cin(301794273)].Value));
			}
			if (colorNode.Attributes[StringTable.cin(301793589)] != null && colorNode.Attributes[StringTable.cin(301791611)] != null && colorNode.Attributes[StringTable.cin(301794206)] != null)
			{
				return Color.FromArgb(byte.Parse(colorNode.Attributes[StringTable.cin(301793589)].Value), byte.Parse(colorNode.Attributes[StringTable.cin(301791611)].Value), byte.Parse(colorNode.Attributes[StringTable.cin(301794206)].Value));
			}
		}
		return null;
	}

	/// <summary>
	/// Moves each RGB channel toward 255 by the given fraction and keeps alpha. R 100 with amount
	/// 0.15 becomes 100 + 155 * 0.15 = 123.25, truncated to 123.
	/// </summary>
	private Color Lighten(Color color, double amount)
	{
		return Color.FromArgb(color.A, (byte)(color.R + (255 - color.R) * amount), (byte)(color.G + (255 - color.G) * amount), (byte)(color.B + (255 - color.B) * amount));
	}

	/// <summary>
	/// Multiplies all four channels, alpha included, by the factor, so a factor of 0.5 turns 200
	/// into 100.
	/// </summary>
	private Color Scale(Color color, double factor)
	{
		return Color.FromArgb((byte)(color.A * factor), (byte)(color.R * factor), (byte)(color.G * factor), (byte)(color.B * factor));
	}

	/// <summary>
	/// Channel helper for the HSL conversion. It shifts the hue by one whole step when it falls
	/// below 0 or above 1, then follows a piecewise ramp. With lower 0 and upper 1, hue 0.1 gives
	/// about 0.6. Between 1/6 and 1/2 it returns upper, between 1/2 and 2/3 it ramps back down, and
	/// beyond that it returns lower.
	/// </summary>
	private static double HueToRgb(double lower, double upper, double hue)
	{
		if (hue < 0.0)
		{
			hue += 1.0;
		}
		else if (hue > 1.0)
		{
			hue -= 1.0;
		}
		if (hue < 1.0 / 6.0)
		{
			return lower + (upper - lower) * 6.0 * hue;
		}
		if (hue < 0.5)
		{
			return upper;
		}
		if (hue < 2.0 / 3.0)
		{
			return lower + (upper - lower) * (2.0 / 3.0 - hue) * 6.0;
		}
		return lower;
	}

	/// <summary>
	/// Uses the same two-type shortcut as the parameterless overload, returning categories of the
	/// current chart type rather than of this node. Otherwise it gives one label per series node:
	/// the first path's text when that node exists, even if empty, or else the second path's text
	/// when non-empty. A series with neither adds nothing.
	/// </summary>
	public List<string> ReadSeriesLabels(XmlNode chartNode)
	{
		List<string> list = new List<string>();
		if (GetChartType() == StringTable.cin(301789303) || GetChartType() == StringTable.cin(301789286))
		{
			return ReadCategories();
		}
		foreach (XmlNode item in chartNode.SelectNodes(StringTable.cin(301791603), GetNamespaceManager()))
		{
			XmlNode xmlNode = item.SelectSingleNode(StringTable.cin(301791580), GetNamespaceManager());
			if (xmlNode != null)
			{
				list.Add(xmlNode.InnerText);
				continue;
			}
			xmlNode = item.SelectSingleNode(StringTable.cin(301791568), GetNamespaceManager());
			if (xmlNode != null && xmlNode.InnerText.Length > 0)
			{
				list.Add(xmlNode.InnerText);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns a two-element array with x lists at index 0 and y lists at index 1, one pair per
	/// series. When both x and y nodes exist, the first min(xCount, yCount) series are matched
	/// point by point. When only y nodes exist, x values are generated as 1..n.
	/// </summary>
	public List<List<double>>[] ReadValuePairs(XmlNode chartNode)
	{
		List<List<double>>[] pairs = new List<List<double>>[2];
		pairs[0] = new List<List<double>>();
		pairs[1] = new List<List<double>>();
		XmlNodeList xValueNodes = chartNode.SelectNodes(StringTable.cin(301791535), GetNamespaceManager());
		XmlNodeList yValueNodes = chartNode.SelectNodes(StringTable.cin(301791514), GetNamespaceManager());
		// Series are paired by position, so extra series on the longer side are ignored.
		int count = ((xValueNodes.Count > yValueNodes.Count) ? yValueNodes.Count : xValueNodes.Count);
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				XmlNodeList xPoints = xValueNodes[i].SelectNodes(StringTable.cin(301791489), GetNamespaceManager());
				if (xPoints.Count == 0)
				{
					continue;
				}
				XmlNodeList yPoints = yValueNodes[i].SelectNodes(StringTable.cin(301791489), GetNamespaceManager());
				if (yPoints == null || yPoints.Count == 0)
				{
					continue;
				}
				List<double> xValues = new List<double>();
				List<double> yValues = new List<double>();
				int yIndex = 0;
				int xIndex = 0;
				// Merges both point lists by their index attributes, which assumes each list is in
				// ascending index order. With x indexes 0,1,3 and y indexes 0,2,3, points 0 and 3
				// are paired and points 1 and 2 are dropped.
				while (xIndex < xPoints.Count && yIndex < yPoints.Count)
				{
					int xPosition = int.Parse(xPoints[xIndex].Attributes[StringTable.cin(301791148)].Value);
					int yPosition = int.Parse(yPoints[yIndex].Attributes[StringTable.cin(301791148)].Value);
					if (xPosition == yPosition)
					{
						if (double.TryParse(xPoints[xIndex].InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var xValue))
						{
							xValues.Add(xValue);
						}
						if (double.TryParse(yPoints[yIndex].InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var yValue))
						{
							yValues.Add(yValue);
						}
						xIndex++;
						yIndex++;
					}
					else if (xPosition < yPosition)
					{
						xIndex++;
					}
					else
					{
						yIndex++;
					}
				}
				pairs[0].Add(xValues);
				pairs[1].Add(yValues);
			}
		}
		else if (xValueNodes.Count == 0 && yValueNodes.Count > 0)
		{
			List<Dictionary<string, string>> descriptors = ReadSeriesDescriptors();
			// The generated branch applies only with exactly two descriptors; otherwise both
			// halves stay empty.
			if (descriptors.Count == 2)
			{
				int minimum = 0;
				int maximum = 0;
				// Minimum and maximum come from a descriptor whose second-key value equals one of
				// two fixed strings. If both descriptors match, the second one's values win
				// because it is read last.
				if (descriptors[0][StringTable.cin(301801916)] == StringTable.cin(301794206) || descriptors[0][StringTable.cin(301801916)] == StringTable.cin(301796342))
				{
					if (descriptors[0].ContainsKey(StringTable.cin(301778176)))
					{
						maximum = int.Parse(descriptors[0][StringTable.cin(301778176)]);
					}
					if (descriptors[0].ContainsKey(StringTable.cin(301779706)))
					{
						minimum = int.Parse(descriptors[0][StringTable.cin(301779706)]);
					}
				}
				if (descriptors[1][StringTable.cin(301801916)] == StringTable.cin(301794206) || descriptors[1][StringTable.cin(301801916)] == StringTable.cin(301796342))
				{
					if (descriptors[1].ContainsKey(StringTable.cin(301778176)))
					{
						maximum = int.Parse(descriptors[1][StringTable.cin(301778176)]);
					}
					if (descriptors[1].ContainsKey(StringTable.cin(301779706)))
					{
						minimum = int.Parse(descriptors[1][StringTable.cin(301779706)]);
					}
				}
				for (int j = 0; j < yValueNodes.Count; j++)
				{
					XmlNodeList yPoints = yValueNodes[j].SelectNodes(StringTable.cin(301791489), GetNamespaceManager());
					if (yPoints == null || yPoints.Count == 0)
					{
						continue;
					}
					List<double> yValues = new List<double>();
					for (int k = 0; k < yPoints.Count; k++)
					{
						if (double.TryParse(yPoints[k].InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out var yValue))
						{
							yValues.Add(yValue);
						}
					}
					// A y series is kept only when its parsed count equals maximum minus minimum.
					// With minimum 0 and maximum 5, a five-value series gets x values 1,2,3,4,5,
					// and a four-value series is dropped.
					if (yValues.Count != maximum - minimum)
					{
						continue;
					}
					List<double> xValues = new List<double>();
					for (int l = 1; l < yValues.Count + 1; l++)
					{
						xValues.Add(l);
					}
					pairs[0].Add(xValues);
					pairs[1].Add(yValues);
				}
			}
		}
		return pairs;
	}

	/// <summary>
	/// Gathers category labels from every plot child with the chart marker that has an id node
	/// equal to the given id, appending in document order. If a matching child has no categories,
	/// the labels collected so far are returned at once. A child with several matching id nodes
	/// contributes its categories once per match.
	/// </summary>
	public List<string> ReadSeriesLabelsFor(string axisId)
	{
		XmlNodeList xmlNodeList = GetChartDocument().SelectSingleNode(StringTable.cin(301789267), GetNamespaceManager()).ChildNodes;
		List<XmlNode> chartNodes = new List<XmlNode>();
		foreach (XmlNode xmlNode in xmlNodeList)
		{
			if (xmlNode.Name.IndexOf(StringTable.cin(301789224)) != -1)
			{
				chartNodes.Add(xmlNode);
			}
		}
		List<string> labels = new List<string>();
		foreach (XmlNode chartNode in chartNodes)
		{
			foreach (XmlNode axisIdNode in chartNode.SelectNodes(StringTable.cin(301791095), GetNamespaceManager()))
			{
				if (axisIdNode.Attributes[StringTable.cin(301794273)].Value == axisId)
				{
					List<string> categories = ReadCategories(chartNode);
					if (categories == null)
					{
						return labels;
					}
					foreach (string category in categories)
					{
						labels.Add(category);
					}
				}
			}
		}
		return labels;
	}

	public bool HasEmbeddedWorkbook()
	{
		// True when the query finds a node in the chart document; nothing else is checked.
		return GetChartDocument().SelectSingleNode(StringTable.cin(301793015), GetNamespaceManager()) != null;
	}

	/// <summary>
	/// Builds four fonts, one per path and key pair in matching order. Each path is tried first
	/// with one suffix and then with a fallback suffix; a font found only through the fallback
	/// keeps a regular style. When no node is found, the first entry gets a bold size-12 font in
	/// the fixed family and the others get regular size 10.
	/// </summary>
	public Dictionary<string, Font> ReadFontMap()
	{
		Dictionary<string, Font> dictionary = new Dictionary<string, Font>();
		string[] paths = new string[4]
		{
			StringTable.cin(301792833),
			StringTable.cin(301792823),
			StringTable.cin(301792804),
			StringTable.cin(301792783)
		};
		string[] keys = new string[4]
		{
			StringTable.cin(301777290),
			StringTable.cin(301777307),
			StringTable.cin(301777216),
			StringTable.cin(301778662)
		};
		for (int i = 0; i < paths.Length; i++)
		{
			XmlNode fontNode = GetChartDocument().SelectSingleNode(StringTable.cin(301793270) + paths[i] + StringTable.cin(301793242), GetNamespaceManager());
			bool isFallback = false;
			if (fontNode == null)
			{
				fontNode = GetChartDocument().SelectSingleNode(StringTable.cin(301793270) + paths[i] + StringTable.cin(301793197), GetNamespaceManager());
				isFallback = true;
			}
			if (fontNode == null)
			{
				fontNode = GetChartDocument().SelectSingleNode(StringTable.cin(301793270) + paths[i] + StringTable.cin(301793197), GetNamespaceManager());
			}
			FontStyle fontStyle = ((i != 0) ? FontStyle.Regular : FontStyle.Bold);
			double size = 10.0;
			if (fontNode == null)
			{
				if (i == 0)
				{
					fontStyle = FontStyle.Bold;
				}
				if (i < 1)
				{
					size = 12.0;
				}
				dictionary.Add(keys[i], new Font(StringTable.cin(301778503), size, fontStyle));
				continue;
			}
			string fontName = ((fontNode.Attributes[StringTable.cin(301792915)] == null) ? StringTable.cin(301778503) : fontNode.Attributes[StringTable.cin(301792915)].Value);
			fontStyle = FontStyle.Regular;
			XmlNode propertiesNode = fontNode.ParentNode;
			// Size is the parent's attribute divided by 100, so 1400 gives 14. A missing attribute
			// leaves the size at 10. A failed TryParse sets size to 0, and it stays 0.
			if (propertiesNode.Attributes[StringTable.cin(301793421)] != null && double.TryParse(propertiesNode.Attributes[StringTable.cin(301793421)].Value, out size))
			{
				size /= 100.0;
			}
			// Italic is assigned after bold, so a node with both flags set ends up italic only.
			if (propertiesNode.Attributes[StringTable.cin(301794206)] != null && propertiesNode.Attributes[StringTable.cin(301794206)].Value != StringTable.cin(301793727) && !isFallback)
			{
				fontStyle = FontStyle.Bold;
			}
			if (propertiesNode.Attributes[StringTable.cin(301794127)] != null && propertiesNode.Attributes[StringTable.cin(301794127)].Value != StringTable.cin(301793727) && !isFallback)
			{
				fontStyle = FontStyle.Italic;
			}
			dictionary.Add(keys[i], new Font(fontName, size, fontStyle));
		}
		return dictionary;
	}

	/// <summary>
	/// Returns one list per row node, with one number per cell. Unlike the other readers, a cell
	/// that does not parse is kept as 0 instead of being dropped, so each row has as many values as
	/// cells.
	/// </summary>
	public List<List<double>> ReadNumericTable()
	{
		List<List<double>> list = new List<List<double>>();
		XmlNodeList rowNodes = GetChartDocument().SelectNodes(StringTable.cin(301793181), GetNamespaceManager());
		foreach (XmlNode rowNode in rowNodes)
		{
			List<double> values = new List<double>();
			XmlNodeList cellNodes = rowNode.SelectNodes(StringTable.cin(301793114), GetNamespaceManager());
			foreach (XmlNode cellNode in cellNodes)
			{
				double result = 0.0;
				double.TryParse(cellNode.InnerText, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result);
				values.Add(result);
			}
			list.Add(values);
		}
		return list;
	}

	/// <summary>
	/// Finds the candidate node whose parent carries an id node equal to the given id, then maps
	/// each point's text to its index attribute. The break leaves only the inner loop, so when
	/// several candidates match, the last one wins. The first node under the match is skipped, and
	/// each later node gives one dictionary. Returns null when nothing matches or fewer than two
	/// nodes exist under the match.
	/// </summary>
	public List<Dictionary<string, int>> ReadCategoryIndexes(string axisId)
	{
		List<Dictionary<string, int>> list = new List<Dictionary<string, int>>();
		XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(StringTable.cin(301793097), GetNamespaceManager());
		if (xmlNodeList == null || xmlNodeList.Count == 0)
		{
			return null;
		}
		XmlNode matchNode = null;
		for (int i = 0; i < xmlNodeList.Count; i++)
		{
			XmlNodeList axisIdNodes = xmlNodeList[i].ParentNode.SelectNodes(StringTable.cin(301791095), GetNamespaceManager());
			foreach (XmlNode axisIdNode in axisIdNodes)
			{
				if (axisIdNode.Attributes[StringTable.cin(301794273)] != null && axisIdNode.Attributes[StringTable.cin(301794273)].Value == axisId)
				{
					matchNode = xmlNodeList[i];
					break;
				}
			}
		}
		if (matchNode == null)
		{
			return null;
		}
		xmlNodeList = matchNode.SelectNodes(StringTable.cin(301793055), GetNamespaceManager());
		if (xmlNodeList == null || xmlNodeList.Count <= 1)
		{
			return null;
		}
		for (int j = 1; j < xmlNodeList.Count; j++)
		{
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			XmlNodeList pointNodes = xmlNodeList[j].SelectNodes(StringTable.cin(301791161), GetNamespaceManager());
			foreach (XmlNode pointNode in pointNodes)
			{
				// A repeated text keeps the first index seen.
				if (!dictionary.ContainsKey(pointNode.InnerText))
				{
					dictionary.Add(pointNode.InnerText, int.Parse(pointNode.Attributes[StringTable.cin(301791148)].Value));
				}
			}
			list.Add(dictionary);
		}
		return list;
	}

	/// <summary>
	/// Creates one TextBlock per matched node, using a fixed font of size 9. Without a layout child
	/// the box is centered on (0, 0). With one, the offsets are scaled by half the plot size around
	/// the chart-area center.
	/// </summary>
	public List<TextBlock> BuildTextBoxes(Rect plotArea, Rect chartArea)
	{
		string[] paths = new string[1]
		{
			StringTable.cin(301792487)
		};
		List<TextBlock> list = new List<TextBlock>();
		Point center = new Point(chartArea.X + chartArea.Width / 2.0, chartArea.Y + chartArea.Height / 2.0);
		foreach (string xpath in paths)
		{
			XmlNodeList xmlNodeList = GetChartDocument().SelectNodes(xpath, GetNamespaceManager());
			foreach (XmlNode item in xmlNodeList)
			{
				double x = 0.0;
				double y = 0.0;
				double cw = plotArea.Width * 0.2;
				double ch = plotArea.Height * 0.2;
				XmlNode xmlNode;
				if (item.SelectSingleNode(StringTable.cin(301792394), GetNamespaceManager()) != null)
				{
					xmlNode = item.SelectSingleNode(StringTable.cin(301792362), GetNamespaceManager());
					if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
					{
						x = double.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
					}
					xmlNode = item.SelectSingleNode(StringTable.cin(301792326), GetNamespaceManager());
					if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
					{
						y = double.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
					}
					xmlNode = item.SelectSingleNode(StringTable.cin(301792290), GetNamespaceManager());
					if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
					{
						cw = double.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
					}
					xmlNode = item.SelectSingleNode(StringTable.cin(301792766), GetNamespaceManager());
					if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
					{
						ch = double.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
					}
					// Chart area at (0, 0) sized 400 by 300 gives center (200, 150). With plot
					// width 300 and x offset 0.5, x becomes 200 + 0.5 * 300 / 2 = 275. The default
					// box is 20% of the plot, 60 by 60 for a 300 by 300 plot, and the bounds are
					// centered on (x, y).
					x = center.X + x * plotArea.Width / 2.0;
					y = center.Y + y * plotArea.Height / 2.0;
				}
				XmlNodeList paragraphNodes = item.SelectNodes(StringTable.cin(301792730), GetNamespaceManager());
				string content = string.Empty;
				Rect bounds = new Rect(x - cw / 2.0, y - ch / 2.0, cw, ch);
				foreach (XmlNode paragraphNode in paragraphNodes)
				{
					// Paragraph texts are joined, each one followed by the same fixed separator
					// string, the last one included.
					content = content + ReadParagraphText(paragraphNode, bounds) + StringTable.cin(301800656);
				}
				TextBlock textBlock = new TextBlock(content, bounds, new Font(StringTable.cin(301778503), 9.0));
				list.Add(textBlock);
				y += textBlock.apc().Height;
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the concatenated inner text of the paragraph's run nodes.
	/// </summary>
	private string ReadParagraphText(XmlNode paragraphNode, Rect bounds)
	{
		if (paragraphNode.SelectSingleNode(StringTable.cin(301792706), GetNamespaceManager()) != null && paragraphNode.SelectSingleNode(StringTable.cin(301792706), GetNamespaceManager()).Attributes[StringTable.cin(301792915)].Value != null)
		{
			string value = paragraphNode.SelectSingleNode(StringTable.cin(301792676), GetNamespaceManager()).Attributes[StringTable.cin(301792915)].Value;
		}
		else
		{
			paragraphNode.SelectSingleNode(StringTable.cin(301792649));
		}
		XmlNode propertiesNode = paragraphNode.SelectSingleNode(StringTable.cin(301792639), GetNamespaceManager());
		if (propertiesNode != null && propertiesNode.Attributes[StringTable.cin(301793421)] != null)
		{
			double size = double.Parse(propertiesNode.Attributes[StringTable.cin(301793421)].Value) / 100.0;
		}
		string text = string.Empty;
		XmlNodeList runNodes = paragraphNode.SelectNodes(StringTable.cin(301792617), GetNamespaceManager());
		foreach (XmlNode runNode in runNodes)
		{
			text += runNode.InnerText;
		}
		if (propertiesNode.Attributes[StringTable.cin(301794127)] != null)
		{
			_ = propertiesNode.Attributes[StringTable.cin(301794127)].Value == StringTable.cin(301797329);
		}
		if (propertiesNode.Attributes[StringTable.cin(301794206)] != null)
		{
			_ = propertiesNode.Attributes[StringTable.cin(301794206)].Value == StringTable.cin(301797329);
		}
		return text;
	}

	/// <summary>
	/// Returns null when the node is absent. Otherwise one entry is always present, holding the
	/// attribute value or a fixed default. A width entry is added only when the shape node has
	/// children, a line node with the width attribute, and one more particular child.
	/// </summary>
	public Dictionary<string, string> ReadAxisSettings()
	{
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301792601), GetNamespaceManager());
		if (xmlNode == null)
		{
			return null;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		XmlNode settingNode = xmlNode.SelectSingleNode(StringTable.cin(301792565), GetNamespaceManager());
		if (settingNode == null || settingNode.Attributes[StringTable.cin(301794273)] == null)
		{
			dictionary.Add(StringTable.cin(301801916), StringTable.cin(301794206));
		}
		else
		{
			dictionary.Add(StringTable.cin(301801916), settingNode.Attributes[StringTable.cin(301794273)].Value);
		}
		settingNode = xmlNode.SelectSingleNode(StringTable.cin(301791802), GetNamespaceManager());
		if (settingNode != null && settingNode.ChildNodes.Count > 0 && settingNode.SelectSingleNode(StringTable.cin(301792545), GetNamespaceManager()) != null && settingNode.SelectSingleNode(StringTable.cin(301792545), GetNamespaceManager()).Attributes[StringTable.cin(301793966)] != null && settingNode.SelectSingleNode(StringTable.cin(301792532), GetNamespaceManager()) != null)
		{
			dictionary.Add(StringTable.cin(301778779), settingNode.SelectSingleNode(StringTable.cin(301792545), GetNamespaceManager()).Attributes[StringTable.cin(301793966)].Value);
		}
		return dictionary;
	}

	/// <summary>
	/// Starts with one base entry and returns just that for a null or childless shape node. With a
	/// line node, the width is added when present, followed by four color-channel entries. When the
	/// fill child is absent they get 255, 0, 0, 0, matching the A, R, G, B order used in the other
	/// branch. Otherwise the first color child is parsed, and black is used when parsing yields
	/// null.
	/// </summary>
	private Dictionary<string, string> ReadLineFormat(XmlNode shapeNode)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(StringTable.cin(301785848), StringTable.cin(301793727));
		if (shapeNode == null || shapeNode.ChildNodes.Count == 0)
		{
			return dictionary;
		}
		XmlNode lineNode = shapeNode.SelectSingleNode(StringTable.cin(301792545), GetNamespaceManager());
		if (lineNode != null)
		{
			if (lineNode.Attributes[StringTable.cin(301793966)] != null)
			{
				dictionary.Add(StringTable.cin(301778388), lineNode.Attributes[StringTable.cin(301793966)].Value);
			}
			lineNode = lineNode.SelectSingleNode(StringTable.cin(301785838), GetNamespaceManager());
			if (lineNode == null)
			{
				dictionary.Add(StringTable.cin(301778372), 255.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778356), 0.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778340), 0.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778324), 0.ToString() ?? "");
			}
			else
			{
				Color? color = Color.Black;
				foreach (XmlNode item in lineNode.ChildNodes)
				{
					if (item.Name.IndexOf(StringTable.cin(301791403)) != -1)
					{
						color = ParseColorNode(item);
						break;
					}
				}
				if (!color.HasValue)
				{
					color = Color.Black;
				}
				Color value = color.Value;
				dictionary.Add(StringTable.cin(301778372), value.A.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778356), value.R.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778340), value.G.ToString() ?? "");
				dictionary.Add(StringTable.cin(301778324), value.B.ToString() ?? "");
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Returns a one-entry dictionary holding the color that ReadThemeColors stores under its first
	/// key.
	/// </summary>
	public Dictionary<string, Color> ReadBackgroundColor()
	{
		Dictionary<string, Color> dictionary = new Dictionary<string, Color>();
		if (this.ReadThemeColors() != null)
		{
			dictionary.Add(StringTable.cin(301778613), this.ReadThemeColors()[StringTable.cin(301777274)]);
		}
		else
		{
			dictionary.Add(StringTable.cin(301778613), Color.White);
		}
		return dictionary;
	}

	/// <summary>
	/// Tries two paths in order and returns the first attribute found, as an int, or 0 when neither
	/// exists. int.Parse throws on a non-numeric attribute.
	/// </summary>
	public int ReadFirstSeriesIndex()
	{
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785738), GetNamespaceManager());
		if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
		{
			return int.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
		}
		xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785673), GetNamespaceManager());
		if (xmlNode != null && xmlNode.Attributes[StringTable.cin(301794273)] != null)
		{
			return int.Parse(xmlNode.Attributes[StringTable.cin(301794273)].Value);
		}
		return 0;
	}

	/// <summary>
	/// Reads three colors from fixed paths. When a path yields no node or no children, the first
	/// two keys default to white but the third key is left out, so callers cannot count on the
	/// third key being present. When several color children exist the last one wins, since the loop
	/// does not break. A null parse falls back to white.
	/// </summary>
	public Dictionary<string, Color> ReadThemeColors()
	{
		Dictionary<string, Color> dictionary = new Dictionary<string, Color>();
		string[] keys = new string[3]
		{
			StringTable.cin(301777274),
			StringTable.cin(301778582),
			StringTable.cin(301777316)
		};
		string[] paths = new string[3]
		{
			StringTable.cin(301785644),
			StringTable.cin(301786103),
			StringTable.cin(301786061)
		};
		for (int i = 0; i < keys.Length; i++)
		{
			XmlNode xmlNode = GetChartDocument().SelectSingleNode(paths[i], GetNamespaceManager());
			if (xmlNode == null || xmlNode.ChildNodes.Count == 0)
			{
				if (i < 2)
				{
					dictionary.Add(keys[i], Color.White);
				}
				continue;
			}
			Color? color = Color.White;
			foreach (XmlNode item in xmlNode.ChildNodes)
			{
				if (item.Name.IndexOf(StringTable.cin(301791403)) != -1)
				{
					color = ParseColorNode(item);
				}
			}
			dictionary.Add(keys[i], color ?? Color.White);
		}
		return dictionary;
	}

	/// <summary>
	/// Looks for a style node on the chart node and falls back to a document-wide path. It then
	/// checks seven flag names. Each flag whose attribute differs from the off value is stored
	/// under its name minus the first two characters, with a fixed value; flags that are off or
	/// missing are absent from the result.
	/// </summary>
	public Dictionary<string, string> ReadTextStyleFlags(XmlNode chartNode)
	{
		XmlNode xmlNode;
		if (chartNode.SelectNodes(StringTable.cin(301791892), GetNamespaceManager()).Count == 0)
		{
			if (GetChartDocument().SelectNodes(StringTable.cin(301791874), GetNamespaceManager()) == null)
			{
				return new Dictionary<string, string>();
			}
			xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301791874), GetNamespaceManager());
		}
		else
		{
			xmlNode = chartNode.SelectSingleNode(StringTable.cin(301791892), GetNamespaceManager());
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string[] names = new string[7]
		{
			StringTable.cin(301786010),
			StringTable.cin(301785984),
			StringTable.cin(301785968),
			StringTable.cin(301785948),
			StringTable.cin(301785928),
			StringTable.cin(301785908),
			StringTable.cin(301785885)
		};
		foreach (string text in names)
		{
			XmlNode flagNode = xmlNode.SelectSingleNode(StringTable.cin(301790788) + text, GetNamespaceManager());
			if (flagNode != null && flagNode.Attributes[StringTable.cin(301794273)].Value != StringTable.cin(301793727))
			{
				dictionary.Add(text.Substring(2), StringTable.cin(301797329));
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Maps a series index, parsed from each node's index attribute, to a two-entry dictionary.
	/// Only nodes whose layout has both needed children are included; nodes with no layout or a
	/// partial one are skipped.
	/// </summary>
	public Dictionary<int, Dictionary<string, string>> ReadPointFormats()
	{
		Dictionary<int, Dictionary<string, string>> dictionary = new Dictionary<int, Dictionary<string, string>>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785861), GetNamespaceManager());
		if (xmlNode == null)
		{
			return dictionary;
		}
		XmlNodeList xmlNodeList = xmlNode.SelectNodes(StringTable.cin(301785285), GetNamespaceManager());
		if (xmlNodeList.Count == 0)
		{
			return dictionary;
		}
		for (int i = 0; i < xmlNodeList.Count; i++)
		{
			XmlNode layoutNode = xmlNodeList[i].SelectSingleNode(StringTable.cin(301792394), GetNamespaceManager());
			if (layoutNode == null || layoutNode.ChildNodes.Count == 0)
			{
				continue;
			}
			Dictionary<string, string> format = new Dictionary<string, string>();
			if (layoutNode.SelectSingleNode(StringTable.cin(301785274), GetNamespaceManager()) != null && layoutNode.SelectSingleNode(StringTable.cin(301785262), GetNamespaceManager()) != null)
			{
				format.Add(StringTable.cin(301801858), layoutNode.SelectSingleNode(StringTable.cin(301785274), GetNamespaceManager()).Attributes[StringTable.cin(301794273)].Value);
				format.Add(StringTable.cin(301801850), layoutNode.SelectSingleNode(StringTable.cin(301785262), GetNamespaceManager()).Attributes[StringTable.cin(301794273)].Value);
				string value = xmlNodeList[i].SelectSingleNode(StringTable.cin(301791413), GetNamespaceManager()).Attributes[StringTable.cin(301794273)].Value;
				dictionary.Add(int.Parse(value), format);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Adds up to four entries, each only when its child node exists, and returns an empty
	/// dictionary when the parent is missing.
	/// </summary>
	public Dictionary<string, string> ReadAxisBounds()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785250), GetNamespaceManager());
		if (xmlNode == null)
		{
			return dictionary;
		}
		XmlNode boundNode = xmlNode.SelectSingleNode(StringTable.cin(301785274), GetNamespaceManager());
		if (boundNode != null)
		{
			dictionary.Add(StringTable.cin(301801858), boundNode.Attributes[StringTable.cin(301794273)].Value);
		}
		boundNode = xmlNode.SelectSingleNode(StringTable.cin(301785262), GetNamespaceManager());
		if (boundNode != null)
		{
			dictionary.Add(StringTable.cin(301801850), boundNode.Attributes[StringTable.cin(301794273)].Value);
		}
		boundNode = xmlNode.SelectSingleNode(StringTable.cin(301785187), GetNamespaceManager());
		if (boundNode != null)
		{
			dictionary.Add(StringTable.cin(301793966), boundNode.Attributes[StringTable.cin(301794273)].Value);
		}
		boundNode = xmlNode.SelectSingleNode(StringTable.cin(301785175), GetNamespaceManager());
		if (boundNode != null)
		{
			dictionary.Add(StringTable.cin(301801842), boundNode.Attributes[StringTable.cin(301794273)].Value);
		}
		return dictionary;
	}

	/// <summary>
	/// Adds one entry per series node, in order, using a fixed placeholder when the name node or
	/// its attribute is missing, so positions match series positions.
	/// </summary>
	public List<string> ReadCategoryNames()
	{
		List<string> list = new List<string>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785163), GetNamespaceManager());
		if (xmlNode == null)
		{
			return list;
		}
		foreach (XmlNode seriesNode in xmlNode.SelectNodes(StringTable.cin(301791934), GetNamespaceManager()))
		{
			XmlNode nameNode = seriesNode.SelectSingleNode(StringTable.cin(301785108), GetNamespaceManager());
			if (nameNode != null && nameNode.Attributes[StringTable.cin(301794273)] != null)
			{
				list.Add(nameNode.Attributes[StringTable.cin(301794273)].Value);
			}
			else
			{
				list.Add(StringTable.cin(301803323));
			}
		}
		return list;
	}

	/// <summary>
	/// Same shape as ReadCategoryNames, with a different parent path and name path.
	/// </summary>
	public List<string> ReadSeriesNameList()
	{
		List<string> list = new List<string>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785589), GetNamespaceManager());
		if (xmlNode == null)
		{
			return list;
		}
		foreach (XmlNode seriesNode in xmlNode.SelectNodes(StringTable.cin(301791934), GetNamespaceManager()))
		{
			XmlNode nameNode = seriesNode.SelectSingleNode(StringTable.cin(301785539), GetNamespaceManager());
			if (nameNode != null && nameNode.Attributes[StringTable.cin(301794273)] != null)
			{
				list.Add(nameNode.Attributes[StringTable.cin(301794273)].Value);
			}
			else
			{
				list.Add(StringTable.cin(301803323));
			}
		}
		return list;
	}

	/// <summary>
	/// Returns a single entry under the text key: the parsed color of the node, or black when the
	/// node, its attribute or the parse is missing. The color is parsed twice, once to test it and
	/// once to use it.
	/// </summary>
	public Dictionary<string, Color> ReadFallbackColor()
	{
		Dictionary<string, Color> dictionary = new Dictionary<string, Color>();
		XmlNode xmlNode = GetChartDocument().SelectSingleNode(StringTable.cin(301785492), GetNamespaceManager());
		if (xmlNode == null || xmlNode.Attributes[StringTable.cin(301794273)] == null || !ParseColorNode(xmlNode).HasValue)
		{
			dictionary.Add(StringTable.cin(301794745), Color.Black);
		}
		else
		{
			Color? color = this.ParseColorNode(xmlNode);
			dictionary.Add(StringTable.cin(301794745), color.Value);
		}
		return dictionary;
	}

	/// <summary>
	/// Scans nodes of the given type and uses the first one whose first id node equals the id,
	/// parsing that node's color child. Black is returned when the color child is missing, when
	/// parsing yields null, or when no id matches.
	/// </summary>
	public Color FindSeriesColor(string type, string axisId)
	{
		foreach (XmlNode item in GetChartDocument().SelectNodes(StringTable.cin(301789979) + type, GetNamespaceManager()))
		{
			XmlNode xmlNode = item.SelectSingleNode(StringTable.cin(301791095), GetNamespaceManager());
			if (xmlNode.Attributes[StringTable.cin(301794273)].Value == axisId)
			{
				XmlNode colorNode = item.SelectSingleNode(StringTable.cin(301785397), GetNamespaceManager());
				if (colorNode == null)
				{
					return Color.Black;
				}
				Color? color = ParseColorNode(colorNode);
				if (!color.HasValue)
				{
					return Color.Black;
				}
				return color.Value;
			}
		}
		return Color.Black;
	}

	/// <summary>
	/// True exactly when the query finds a node in the chart document.
	/// </summary>
	public bool HasPlotArea()
	{
		if (GetChartDocument().SelectSingleNode(StringTable.cin(301786877), GetNamespaceManager()) == null)
		{
			return false;
		}
		return true;
	}
}
