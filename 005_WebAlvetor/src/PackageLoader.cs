/*
 * Opens a package file and reads pieces of it into the shared converter state and into plain
 * string dictionaries. LoadPart is the common path for parts read through the frame parser: it
 * parses one part beneath a placeholder frame and hands back what came off the element's frame
 * stack. ReadSettings and ReadThemeFonts walk that result with MetaFrame lookups and write into
 * fields on the converter element. The three Read methods that take a Lookup load XML directly and
 * return fresh dictionaries. The input stream opened by the constructor stays open until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

internal sealed partial class PackageLoader : IDisposable
{
    private ZipPackageReader zipReader;
    private Stream inputStream;
    private string inputPath;
    private bool preserveLayout;
    /// <summary>
    /// Stays at DateTime.MaxValue until SetTimestamp is called.
    /// </summary>
    private DateTime timestamp = DateTime.MaxValue;
    private Options importOptions = new Options();
    private PackageLoader() { }
    /// <summary>
    /// FileMode.Open throws if the file does not exist. The read-only stream is kept for the
    /// loader's lifetime and released in Dispose.
    /// </summary>
    public PackageLoader(string fileName) { inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read); inputPath = fileName; }
    public System.DateTime GetTimestamp() { return timestamp; }
    public void SetTimestamp(System.DateTime value) { timestamp = value; }
    public bool GetPreserveLayout() { return preserveLayout; }
    public void SetPreserveLayout(bool value) { preserveLayout = value; }
    public WebAlvetor.WordGlue4.Options GetImportOptions() { return importOptions; }
    public void SetImportOptions(WebAlvetor.WordGlue4.Options value) { importOptions = value; }
    /// <summary>
    /// Returns null when the part cannot be opened. A dummy container is pushed first so that the
    /// parsed frames have a parent on the element's frame stack. PopFrame then takes the top frame
    /// back off the stack, and the part stream is disposed once parsing ends.
    /// </summary>
    private static WebAlvetor.WordGlue4.Layout.Frame LoadPart(PackageReader reader, ConverterBase element, string partName, PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> definitions) { using (System.IO.Stream partStream = reader.OpenRelative(partName)) { if (partStream == null) { return null; } Cache<ConverterBase> parser = new Cache<ConverterBase>(definitions); element.FrameStack.Push(new WebAlvetor.WordGlue4.Layout.NullFrame(WebAlvetor.WordGlue4.Layout.NullFrame.NullFrameKind.DummyContainer)); parser.Dispatch(partStream, element); return element.PopFrame(); } }
    /// <summary>
    /// For each of the two children, the "attributes" value is read under the child paths bg1, tx1
    /// and bg2 into six fields of element.can. A missing child leaves its three fields untouched,
    /// and a missing path or key yields null.
    /// </summary>
    private static void ReadSettings(PackageReader reader, ConverterBase element) { WebAlvetor.WordGlue4.Layout.Frame settings = PackageLoader.LoadPart(reader, element, "word/settings.xml", DefaultRegistry.Registry); if (settings == null) { return; } MetaFrame colorMapping = MetaFrame.FindChild(settings, "clrSchemeMapping"); MetaFrame shapeDefaults = MetaFrame.FindChild(settings, "hdrShapeDefaults"); if (colorMapping != null) { element.can.Id = colorMapping.GetAttribute("bg1", "attributes"); element.can.Type = colorMapping.GetAttribute("tx1", "attributes"); element.can.Name = colorMapping.GetAttribute("bg2", "attributes"); } if (shapeDefaults != null) { element.can.Kind = shapeDefaults.GetAttribute("bg1", "attributes"); element.can.Target = shapeDefaults.GetAttribute("tx1", "attributes"); element.can.Source = shapeDefaults.GetAttribute("bg2", "attributes"); } }
    /// <summary>
    /// Each fontScheme with a non-empty majorFont gets an entry in cag, and a repeated name
    /// overwrites the earlier one. Fallbacks are split on ';' with empty entries dropped, so
    /// "Arial;;Tahoma" becomes [Arial, Tahoma], and no fallbacks stores null. With loadEmbedded,
    /// indexes 0 to 3 map to Regular, Bold, Italic and BoldItalic, and each style needs both a
    /// charset and a typeface. Exceptions are swallowed per style, so one failing font does not
    /// stop the other styles.
    /// </summary>
    private static void ReadThemeFonts(PackageReader reader, ConverterBase element, bool loadEmbedded) { WebAlvetor.WordGlue4.Layout.Frame theme = PackageLoader.LoadPart(reader, element, "word/theme/theme1.xml", FlowRuleRegistry.Rules); if (theme == null) { return; } foreach (MetaFrame fontScheme in MetaFrame.FindChildren(theme, "fontScheme")) { string fontName = fontScheme.GetAttribute("majorFont"); if (string.IsNullOrEmpty(fontName)) { continue; } string fallbacks = fontScheme.GetAttribute("attributes", "type"); if (string.IsNullOrEmpty(fallbacks)) { element.cag[fontName] = null; } else { element.cag[fontName] = new System.Collections.Generic.List<string>(fallbacks.Split(";".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries)); } if (loadEmbedded) { for (int index = 0; index < 4; index++) { System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular; string styleName = null; switch (index) { case 0: style = System.Drawing.FontStyle.Regular; styleName = "Regular"; break; case 1: style = System.Drawing.FontStyle.Bold; styleName = "Bold"; break; case 2: style = System.Drawing.FontStyle.Italic; styleName = "Italic"; break; case 3: style = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic; styleName = "BoldItalic"; break; } string key = "a:" + styleName; try { string reference = fontScheme.GetAttribute(key, "charset"); string typeface = fontScheme.GetAttribute(key, "typeface"); if (!string.IsNullOrEmpty(reference) && !string.IsNullOrEmpty(typeface)) { System.IO.MemoryStream fontStream = PackageLoader.LoadEmbeddedFont(element.Context, reference, ".ttf"); if (fontStream != null) { element.Context.Buffer.RegisterFontWithKey(fontName, style, fontStream, typeface); } } } catch (System.Exception) { } } } } }
    /// <summary>
    /// The reference is looked up as a relationship from /ppt/fonts. The bytes are copied into
    /// memory so that the result stays usable after the part stream is disposed. Returns null when
    /// the reference is empty or no relationship is found.
    /// </summary>
    private static System.IO.MemoryStream LoadEmbeddedFont(Document document, string reference, string extension) { if (!string.IsNullOrEmpty(reference)) { System.Uri fontsUri = new System.Uri("/ppt/fonts", System.UriKind.Relative); Lookup.LookupResult target = document.Source.store.FindRelationship(fontsUri, reference); if (target != null) { using (System.IO.Stream fontStream = document.Source.store.OpenStream(target.ResolveUri())) { System.IO.MemoryStream result = StreamUtil.ToMemoryStream(fontStream); return result; } } } return null; }
    /// <summary>
    /// Keys are the local names of each sysClr's parent slot, and values are the inner text. A
    /// repeated slot keeps the last value.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> ReadSystemColors(Lookup lookup) { System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>(); System.IO.Stream partStream = lookup.OpenPartStream("/ppt/theme/theme1.xml"); if (partStream != null) { using (partStream) { System.Xml.XmlDocument document = XmlValueParser.LoadXml(partStream); System.Xml.XmlNamespaceManager namespaces = XmlValueParser.CreateNamespaceManager(); namespaces.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main"); System.Xml.XmlNodeList nodes = document.SelectNodes("a:theme/a:themeElements/a:clrScheme/*/a:sysClr", namespaces); foreach (System.Xml.XmlNode node in nodes) { result[node.ParentNode.LocalName] = node.InnerText; } } } return result; }
    /// <summary>
    /// Maps each relationship Id to its Target. Nodes lacking either attribute are skipped.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> ReadRelationships(Lookup lookup) { System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>(); System.IO.Stream partStream = lookup.OpenPartStream("ppt/_rels/presentation.xml.rels"); if (partStream != null) { using (partStream) { System.Xml.XmlDocument document = XmlValueParser.LoadXml(partStream); System.Xml.XmlNamespaceManager namespaces = XmlValueParser.CreateNamespaceManager(); namespaces.AddNamespace("r", "http://schemas.openxmlformats.org/package/2006/relationships"); System.Xml.XmlNodeList nodes = document.SelectNodes("/r:Relationships/r:Relationship", namespaces); foreach (System.Xml.XmlNode node in nodes) { System.Xml.XmlNode target = node.SelectSingleNode("@Target", XmlValueParser.NamespaceManager); if ((target != null) && (node.Attributes["Id"] != null)) { result[node.Attributes["Id"].Value] = target.Value; } } } } return result; }
    /// <summary>
    /// Each attribute of sldSz becomes an entry keyed by its name.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> ReadSlideSize(Lookup lookup) { System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>(); System.IO.Stream partStream = lookup.OpenPartStream("/ppt/presentation.xml"); if (partStream != null) { using (partStream) { System.Xml.XmlDocument document = XmlValueParser.LoadXml(partStream); System.Xml.XmlNamespaceManager namespaces = XmlValueParser.CreateNamespaceManager(); namespaces.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main"); System.Xml.XmlNodeList nodes = document.SelectNodes("/p:presentation/p:sldSz/@*", namespaces); foreach (System.Xml.XmlNode node in nodes) { result[node.Name] = node.InnerText; } } } return result; }
    /// <summary>
    /// Either field may be null, and each one is disposed only when it has been set.
    /// </summary>
    public void Dispose() { if (zipReader != null) { zipReader.Dispose(); } if (inputStream != null) { inputStream.Dispose(); } }
}
