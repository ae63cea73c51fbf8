using System.IO;
using WebAlvetor.WordGlue4.Layout;

// The load of PackageLoader, missing from every copy (006 DocumentLoader called it on a class of
// another name). Nothing shows its steps beyond the helpers of PackageLoader.cs it would call, so this
// is the plainest order: open the package, read the settings and the theme fonts, then parse the main
// part with the document rules. The presentation helpers (ReadSystemColors, ReadRelationships,
// ReadSlideSize) have no use in a word-processing package and are not called.
internal sealed partial class PackageLoader
{
	/// <summary>
	/// The timestamp is the deadline the document checks while it is read and laid out.
	/// </summary>
	public DocumentFrame Load()
	{
		zipReader = new ZipPackageReader(inputStream);
		Document document = new Document();
		document.Name = inputPath;
		document.SetDeadline(timestamp);
		document.options = importOptions;
		document.Source = new PackageReader(zipReader);
		ConverterBase element = new ConverterBase();
		element.Context = document;
		element.dza = importOptions;
		element.Styles = new StyleRegistry();
		element.BaseUri = document.Source.baseUri;
		PackageLoader.ReadSettings(document.Source, element);
		PackageLoader.ReadThemeFonts(document.Source, element, importOptions.LoadEmbeddedFonts);
		using (Stream partStream = document.Source.OpenDefault())
		{
			Cache<ConverterBase> parser = new Cache<ConverterBase>(BaseTable.DocumentRules);
			element.FrameStack.Push(new NullFrame(NullFrame.NullFrameKind.DummyContainer));
			parser.Dispatch(partStream, element);
			DocumentFrame frame = (DocumentFrame)element.PopFrame().Children.First.Value;
			// The frame takes its source document, the parse state (fields, numbering, properties)
			// and the options it is laid out with; nothing else calls Initialize.
			frame.Initialize(document, element, importOptions);
			return frame;
		}
	}
}
