using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;
using WebAlvetor.WordGlue4.Utilities;
using Xunit;

/// <summary>
/// The jobs of Doc behind the licence check. A load can't pass the licence, and the .docx parse
/// stops at the hidden strings, so these Docs hold a frame tree the test builds in place of the
/// parsed body (one section, paragraphs of fixed-size rules) and initialize it as the loader does.
/// </summary>
public class DocJobTests
{
	// Twelve paragraphs of one 10 pt line each; a 200 x 100 pt page with 10 pt margins holds 8.
	private static Doc NewDoc(Action<ConverterBase> parsed = null)
	{
		// The style defaults the parsed styles would give (their font names are hidden strings),
		// reached the way every frame's cascade reaches an inherited source.
		CascadingStyleStore defaults = new CascadingStyleStore();
		defaults.SetTypedValue(PropertyKey.SpaceBefore, 0d);
		defaults.SetTypedValue(PropertyKey.SpaceAfter, 0d);
		defaults.SetTypedValue(PropertyKey.ParagraphIndentationLeft, 0d);
		defaults.SetTypedValue(PropertyKey.ParagraphIndentationRight, 0d);
		defaults.SetTypedValue(PropertyKey.ZOrder, 0);
		defaults.SetTypedValue(PropertyKey.HorizontalRuleYOffsetPercent, 0.5);
		defaults.SetTypedValue(PropertyKey.HorizontalRuleLineWidth, 1d);
		DocumentFrame document = new DocumentFrame();
		document.StyleStore.inheritedFrom = defaults;
		SectionFrame section = new SectionFrame();
		section.StyleStore.SetTypedValue(PropertyKey.PageSize, new Size(200, 100));
		section.StyleStore.SetTypedValue(PropertyKey.PageMargin, new Inset(10, 10, 10, 10));
		section.StyleStore.SetTypedValue(PropertyKey.ColumnCount, 1);
		document.AppendChild(section);
		for (int i = 0; i < 12; i++)
		{
			ParagraphFrame paragraph = new ParagraphFrame();
			paragraph.AppendChild(new HorizontalRuleFrame { Bounds = new Rect(0, 0, 50, 10) });
			section.AppendChild(paragraph);
		}
		ConverterBase converter = new ConverterBase { Context = new Document() };
		if (parsed != null)
		{
			parsed(converter);
		}
		document.Initialize(converter.Context, converter, new Options());
		Doc doc = new Doc();
		doc.documentFrame = document;
		return doc;
	}

	// The licence is checked before anything else: even a missing file gives the licence error,
	// and nothing is loaded.
	[Fact]
	public void SetFileAndSetStreamRefuseToLoadWithoutALicence()
	{
		Doc doc = new Doc();
		Xunit.Assert.Throws<InvalidLicenseException>(() => doc.SetFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx")));
		Xunit.Assert.Throws<InvalidLicenseException>(() => doc.SetStream(new MemoryStream(new byte[] { 80, 75, 3, 4 })));
		Xunit.Assert.Equal(0, doc.PageCount);
	}

	// The loader tells the format by the file's first bytes, whatever its extension.
	[Fact]
	public void LoaderTellsTheFormatByTheSignatureBeforeTheExtension()
	{
		string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".doc");
		string compound = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
		File.WriteAllBytes(zip, new byte[] { 80, 75, 3, 4, 0 });
		File.WriteAllBytes(compound, new byte[] { 208, 207, 17, 224, 0 });
		try
		{
			DocumentLoader loader = new DocumentLoader(new Options());
			loader.SetPath(zip);
			Xunit.Assert.Equal(DocumentLoader.DocumentFormat.OpenXml, loader.GetFormat());
			loader.SetPath(compound);
			Xunit.Assert.Equal(DocumentLoader.DocumentFormat.Binary, loader.GetFormat());
		}
		finally
		{
			File.Delete(zip);
			File.Delete(compound);
		}
	}

	// Reading PageCount lays the document out once; Status charges that time to Reflow and is
	// idle again after it.
	[Fact]
	public void PageCountLaysOutOnceAndStatusTimesTheReflow()
	{
		Doc doc = NewDoc();
		Xunit.Assert.Null(doc.DocumentFrame.ReflowState);

		Xunit.Assert.Equal(2, doc.PageCount);
		ReflowState state = doc.DocumentFrame.ReflowState;
		Xunit.Assert.Equal(2, doc.PageCount);

		Xunit.Assert.Same(state, doc.DocumentFrame.ReflowState);
		Xunit.Assert.Equal(Activity.None, doc.Status.Activity);
		Xunit.Assert.True(doc.Status.Timers[Activity.Reflow].ElapsedTicks > 0);
		Xunit.Assert.False(doc.Status.Timers[Activity.Reflow].IsRunning);
		Xunit.Assert.Equal(2, doc.Status.PagesLoaded);
	}

	[Fact]
	public void GetPageSizeIsTheSectionsAndRefusesPagesOutsideTheDocument()
	{
		Doc doc = NewDoc();
		Size size = doc.GetPageSize(2);
		Xunit.Assert.Equal(200d, size.Width);
		Xunit.Assert.Equal(100d, size.Height);
		Xunit.Assert.Throws<ArgumentOutOfRangeException>(() => doc.GetPageSize(3));
		Xunit.Assert.Throws<ArgumentOutOfRangeException>(() => doc.GetPageSize(0));
	}

	// Page 2 holds the last 4 paragraphs, from its top margin down; each rule is drawn at half
	// its height.
	[Fact]
	public void RenderDrawsThePagesFramesThroughTheContext()
	{
		Doc doc = NewDoc();
		SvgRenderingContext svg = new SvgRenderingContext(new Size(200, 100), SvgRenderingContext.ImageHandling.None, 1.0);
		doc.Render(svg, 2);
		StringBuilder text = new StringBuilder();
		svg.Save(text, null);

		string[] lines = text.ToString().Split('\n').Where(l => l.StartsWith("<line")).ToArray();
		Xunit.Assert.Equal(new[] { "15", "25", "35", "45" }, lines.Select(l => l.Split('"')[3]));
		Xunit.Assert.All(lines, l => Xunit.Assert.Contains("x1=\"10\" ", l));
	}

	// Fields hands out the frame's own dictionary; the layout takes its entries for the field
	// codes, by name in any case.
	[Fact]
	public void FieldsReachTheLayoutByNameInAnyCase()
	{
		Doc doc = NewDoc();
		doc.Fields["Client"] = "Acme";
		Xunit.Assert.Equal(2, doc.PageCount);
		Xunit.Assert.Equal("Acme", doc.DocumentFrame.ReflowState.sectionState.GetStyleProperties()["CLIENT"]);
		Xunit.Assert.Null(new Doc().Fields);
	}

	// The core properties come first: a custom property of the same name doesn't replace one.
	[Fact]
	public void PropertiesMergeTheCoreAndCustomPropertiesCoreFirst()
	{
		Doc doc = NewDoc(converter =>
		{
			converter.coreProperties = new Dictionary<string, string> { { "Title", "Report" } };
			converter.customProperties = new Dictionary<string, string> { { "Title", "Draft" }, { "Client", "Acme" } };
		});
		Xunit.Assert.Equal("Report", doc.Properties["Title"]);
		Xunit.Assert.Equal("Acme", doc.Properties["Client"]);
		Xunit.Assert.Equal(2, doc.Properties.Count);
	}

	private sealed class Resource : IDisposable
	{
		public bool Disposed;

		public void Dispose()
		{
			Disposed = true;
		}
	}

	// Dispose releases what the source document holds.
	[Fact]
	public void DisposeReleasesTheSourceDocument()
	{
		Resource resource = new Resource();
		Doc doc = NewDoc(converter => converter.Context.disposables.Add(resource));
		Xunit.Assert.Equal(2, doc.PageCount);
		doc.Dispose();
		Xunit.Assert.True(resource.Disposed);
	}

	// Saving one page never leaves a partly written file: the file is deleted and the failure
	// reaches the caller. (Here the format lookup itself fails: the extensions are hidden strings.)
	[Fact]
	public void SaveAsOnePageLeavesNoFileWhenItFails()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
		Doc doc = NewDoc();
		Xunit.Assert.ThrowsAny<Exception>(() => doc.SaveAs(path, 1));
		Xunit.Assert.False(File.Exists(path));
	}
}
