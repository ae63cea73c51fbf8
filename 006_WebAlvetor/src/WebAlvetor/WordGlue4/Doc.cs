/*
 * Loads a word-processing document from a file or stream, lays it out on demand, and renders or
 * exports its pages. SetFile or SetStream first checks the license, then releases any earlier
 * document and creates a loader with a load deadline. The DocumentFrame getter parses the source
 * lazily on its first read, and EnsureReflowed lays out the pages before any page count, page size
 * or render is used. SaveAs picks an ExportFormat from an extension, and SaveFormat sends the work
 * to the writer for images, XPS, PDF, SVG or DOCX. The exposed Status reports Parsing or Reflow
 * while those steps run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

namespace WebAlvetor.WordGlue4;

public class Doc : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DocumentLoader loader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal DocumentFrame documentFrame;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Status status;

	private Options options = new Options();

	/// <summary>
	/// Carries the writer and page range into the STA worker thread in SaveXps, and carries any
	/// exception back out, because the thread delegate cannot throw to the caller.
	/// </summary>
	private sealed class XpsWriteState
	{
		public XpsDocumentWriter Writer;

		public Exception Error;

		public int StartPage;

		public int EndPage;

		public XpsWriteState(XpsDocumentWriter writer, int startPage, int endPage)
		{
			Writer = writer;
			StartPage = startPage;
			EndPage = endPage;
		}
	}

	/// <summary>
	/// Wraps one DrawingVisual as a UIElement so it can be added to FixedPage.Children. It reports
	/// exactly one child and returns that child for any index.
	/// </summary>
	private sealed class VisualHost : UIElement
	{
		private Visual visual;

		protected override int VisualChildrenCount => 1;

		public VisualHost(Visual visual)
		{
			this.visual = visual;
		}

		protected override Visual GetVisualChild(int index)
		{
			return visual;
		}
	}

	internal enum ExportFormat
	{
		Png,
		Xps,
		Docx,
		Pdf,
		Tiff,
		Jpeg,
		Gif,
		Bmp,
		Wmp,
		Svg
	}

	public DocumentFrame DocumentFrame
	{
		get
		{
			// Parsing runs once per loaded source, and later reads return the cached frame.
			if (documentFrame == null && loader != null)
			{
				status.Activity = Activity.Parsing;
				documentFrame = loader.Load();
				status.Activity = Activity.None;
			}
			return documentFrame;
		}
	}

	public Options Options
	{
		get
		{
			return options;
		}
		set
		{
			options = value;
		}
	}

	/// <summary>
	/// With no source set, DocumentFrame stays null, so PageCount returns 0 and Fields and
	/// Properties return null.
	/// </summary>
	public Doc()
	{
		status = new Status(this);
	}

	public Doc(string fileName)
	{
		SetFile(fileName);
	}

	public Doc(Stream stream)
	{
		SetStream(stream);
	}

	public Doc(Stream stream, string fileName)
	{
		SetStream(stream, fileName);
	}

	public void SetFile(string fileName)
	{
		status = new Status(this);
		CheckLicense();
		// The existence check comes before ReleaseDocument, so a missing file throws while the
		// currently loaded document stays usable.
		if (!File.Exists(fileName))
		{
			throw new FileNotFoundException(ResourceStrings.GetString(-1833391344), fileName);
		}
		ReleaseDocument();
		// Parsing itself happens in loader.Load, which the DocumentFrame getter calls on first
		// read.
		loader = new DocumentLoader(Options);
		loader.SetPath(fileName);
		// Sets a deadline of now plus Options.LoadTimeout. SaveDocx later passes this timestamp to
		// the binary converter.
		loader.SetTimestamp(DateTime.Now + Options.LoadTimeout);
	}

	public void SetStream(Stream stream)
	{
		status = new Status(this);
		CheckLicense();
		ReleaseDocument();
		loader = new DocumentLoader(Options);
		loader.LoadStream(stream, null);
		loader.SetTimestamp(DateTime.Now + Options.LoadTimeout);
	}

	public void SetStream(Stream stream, string fileName)
	{
		status = new Status(this);
		CheckLicense();
		ReleaseDocument();
		loader = new DocumentLoader(Options);
		loader.LoadStream(stream, fileName);
		loader.SetTimestamp(DateTime.Now + Options.LoadTimeout);
	}

	/// <summary>
	/// Disposes and clears both the frame and the loader, so the next load starts with neither.
	/// </summary>
	private void ReleaseDocument()
	{
		if (documentFrame != null)
		{
			documentFrame.Dispose();
			documentFrame = null;
		}
		if (loader != null)
		{
			loader.Dispose();
			loader = null;
		}
	}

	/// <summary>
	/// Throws InvalidLicenseException when no license is installed or when the installed one
	/// reports IsValid as false. If none is installed and ps.deq() returns null or whitespace, a
	/// trial license from LicenseManager is installed through InstallLicenseOnSystem first and then
	/// read again.
	/// </summary>
	private void CheckLicense()
	{
		WebAlvetor.WordGlue4.Utilities.License license = WebAlvetor.WordGlue4.Utilities.Settings.License;
		if (license == null && string.IsNullOrWhiteSpace(ps.deq()))
		{
			WebAlvetor.WordGlue4.Utilities.Settings.InstallLicenseOnSystem(WebAlvetor.WordGlue4.Product.LicenseManager.Instance.MakeTrialLicense());
			license = WebAlvetor.WordGlue4.Utilities.Settings.License;
		}
		if (license == null)
		{
			throw new WebAlvetor.WordGlue4.Utilities.InvalidLicenseException();
		}
		if (!license.IsValid)
		{
			throw new WebAlvetor.WordGlue4.Utilities.InvalidLicenseException(license.Description, null);
		}
	}

	/// <summary>
	/// Forces parsing and reflow before counting, so the first read can be slow. Returns 0 when no
	/// source has been set.
	/// </summary>
	public int PageCount
	{
		get
		{
			EnsureReflowed();
			if (DocumentFrame == null)
			{
				return 0;
			}
			return DocumentFrame.GetPageCount();
		}
	}

	public Status Status => status;

	/// <summary>
	/// Returns the frame's settingOverrides dictionary itself, or null when nothing is loaded.
	/// Reading it triggers parsing but not reflow.
	/// </summary>
	public IDictionary<string, string> Fields
	{
		get
		{
			if (DocumentFrame == null)
			{
				return null;
			}
			return DocumentFrame.settingOverrides;
		}
	}

	/// <summary>
	/// Works like Fields, but returns the source document's substitutions dictionary.
	/// </summary>
	public IDictionary<string, string> Properties
	{
		get
		{
			if (DocumentFrame == null)
			{
				return null;
			}
			return DocumentFrame.GetSourceDocument().substitutions;
		}
	}

	/// <summary>
	/// Page numbers are 1-based, the same as in GetPageSize and the save methods.
	/// </summary>
	public void Render(IRenderingContext renderingContext, int page)
	{
		EnsureReflowed();
		DocumentFrame.RenderPage(renderingContext, page);
	}

	/// <summary>
	/// Renders one page into the external document object and returns the context as an IDisposable
	/// that the caller then owns.
	/// </summary>
	public IDisposable Render(object doc, int page)
	{
		ABCpdfRenderingContext aBCpdfRenderingContext = new ABCpdfRenderingContext(doc);
		Render(aBCpdfRenderingContext, page);
		return aBCpdfRenderingContext;
	}

	/// <summary>
	/// Renders every page into the external document object and skips pages whose GetPageSize is
	/// zero. When a page fails, ErrorAction.ErrorOnLoad rethrows at once, and ErrorOnRender
	/// collects the failure and throws all of them as one AggregateException after the last page.
	/// Any other value drops the failure and moves on.
	/// </summary>
	public IDisposable Render(object doc)
	{
		List<Exception> list = null;
		ABCpdfRenderingContext aBCpdfRenderingContext = new ABCpdfRenderingContext(doc);
		// Set before DocumentFrame is read on the next line, because that read is where a pending
		// parse runs.
		Options.LoadEmbeddedFonts = aBCpdfRenderingContext.PreferEmbeddedFonts;
		aBCpdfRenderingContext.hdq(DocumentFrame);
		// PageCount is read again on each pass, but it reflows only the first time.
		for (int i = 1; i <= PageCount; i++)
		{
			try
			{
				Size pageSize = GetPageSize(i);
				if (pageSize.IsZero)
				{
					continue;
				}
				aBCpdfRenderingContext.GetDocument().GetFirstNested().Arrange(0.0, 0.0, pageSize.Width, pageSize.Height);
				aBCpdfRenderingContext.GetDocument().GetSecondNested().SetLabel(aBCpdfRenderingContext.GetDocument().GetFirstNested().GetLabel());
				aBCpdfRenderingContext.GetDocument().SetSectionIndex(aBCpdfRenderingContext.GetDocument().InvokeNoArgsB());
				Render(aBCpdfRenderingContext, i);
				aBCpdfRenderingContext.GetDocument().InvokeNoArgsA();
			}
			catch (Exception ex)
			{
				switch (Options.OnMultipageError)
				{
				case ErrorAction.ErrorOnLoad:
					throw;
				case ErrorAction.ErrorOnRender:
					if (list == null)
					{
						list = new List<Exception>();
					}
					list.Add(ex);
					break;
				}
			}
		}
		// Named destinations are written once, after all pages, even when errors were collected,
		// and before the aggregate is thrown.
		aBCpdfRenderingContext.WriteNamedDestinations();
		if (list != null)
		{
			throw new AggregateException(ResourceStrings.GetString(-1833391301), list);
		}
		return aBCpdfRenderingContext;
	}

	/// <summary>
	/// Lower-cases the extension with the invariant culture and compares it with resource strings,
	/// and two different strings both map to Docx. An extension that matches none of them throws
	/// NotSupportedException, with the extension in the message.
	/// </summary>
	private static ExportFormat GetFormat(string path)
	{
		string extension = Path.GetExtension(path);
		string text = extension.ToLowerInvariant();
		if (text == ResourceStrings.GetString(-1833391149))
		{
			return ExportFormat.Xps;
		}
		if (text == ResourceStrings.GetString(-1833355377))
		{
			return ExportFormat.Png;
		}
		if (text == ResourceStrings.GetString(-1833391140))
		{
			return ExportFormat.Pdf;
		}
		if (text == ResourceStrings.GetString(-1833355336))
		{
			return ExportFormat.Tiff;
		}
		if (text == ResourceStrings.GetString(-1833355390))
		{
			return ExportFormat.Jpeg;
		}
		if (text == ResourceStrings.GetString(-1833355284))
		{
			return ExportFormat.Gif;
		}
		if (text == ResourceStrings.GetString(-1833355274))
		{
			return ExportFormat.Bmp;
		}
		if (text == ResourceStrings.GetString(-1833391159))
		{
			return ExportFormat.Wmp;
		}
		if (text == ResourceStrings.GetString(-1833391118))
		{
			return ExportFormat.Svg;
		}
		if (text == ResourceStrings.GetString(-1833350475) || text == ResourceStrings.GetString(-1833350311))
		{
			return ExportFormat.Docx;
		}
		throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetString(-1833391105), extension));
	}

	/// <summary>
	/// Only Xps, Docx and Pdf count as multipage, and SaveAs refuses the other formats when no page
	/// number is given.
	/// </summary>
	private static bool IsMultipageFormat(ExportFormat format)
	{
		return format switch
		{
			ExportFormat.Xps => true, 
			ExportFormat.Docx => true, 
			ExportFormat.Pdf => true, 
			_ => false, 
		};
	}

	/// <summary>
	/// A null page means all pages, and a page outside 1 to the page count throws. WPF visuals need
	/// an STA thread, so on any other apartment the writing runs on a new STA thread that this
	/// method joins. That thread's exception is rethrown here, and its dispatcher is shut down so
	/// the thread can end.
	/// </summary>
	private void SaveXps(Stream stream, int? page)
	{
		if (page.HasValue && (page > DocumentFrame.GetPageCount() || page < 1))
		{
			throw new ArgumentOutOfRangeException();
		}
		// Example: page 3 gives the range 3 to 3, and null gives 1 to GetPageCount().
		int startPage = page.GetValueOrDefault(1);
		int endPage = page.GetValueOrDefault(DocumentFrame.GetPageCount());
		// The package and XpsDocument are disposed only after the worker thread joins, so the
		// writer never outlives them.
		using (Package package = Package.Open(stream, FileMode.Create))
		{
			using XpsDocument xpsDocument = new XpsDocument(package);
			XpsDocumentWriter xpsDocumentWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				WriteXps(xpsDocumentWriter, startPage, endPage);
				return;
			}
			XpsWriteState state = new XpsWriteState(xpsDocumentWriter, startPage, endPage);
			Thread thread = new Thread(delegate(object p)
			{
				XpsWriteState threadState = (XpsWriteState)p;
				try
				{
					WriteXps(threadState.Writer, threadState.StartPage, threadState.EndPage);
				}
				catch (Exception ex)
				{
					threadState.Error = ex;
				}
				finally
				{
					Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
					if (dispatcher != null)
					{
						dispatcher.InvokeShutdown();
					}
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(state);
			thread.Join();
			if (state.Error != null)
			{
				throw state.Error;
			}
		}
	}

	/// <summary>
	/// Writes the header, then BeginPage, RenderPage and EndPage for each page with a nonzero size,
	/// then Finish. Pages with no children produce no PDF page. Example: asking for page 2 of 5
	/// sets both firstPage and lastPage to 2.
	/// </summary>
	private void SavePdf(Stream stream, int? page)
	{
		int firstPage = 1;
		int lastPage = DocumentFrame.GetPageCount();
		if (page.HasValue)
		{
			if (page > lastPage || page < 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			firstPage = (lastPage = page.Value);
		}
		SourceDocument writer = new SourceDocument(stream);
		GlueRenderingContext context = new GlueRenderingContext(writer);
		writer.WriteHeader();
		for (int i = firstPage; i <= lastPage; i++)
		{
			Size pageSize = GetPageSize(i);
			if (!pageSize.IsZero)
			{
				writer.BeginPage(pageSize);
				DocumentFrame.RenderPage(context, i);
				writer.EndPage();
			}
		}
		writer.Finish();
	}

	/// <summary>
	/// Each page becomes its own SVG text, UTF-8 encoded and appended to the same stream, so a
	/// multi-page export holds several SVG outputs back to back. Unlike SavePdf, this method does
	/// not skip zero-size pages.
	/// </summary>
	private void SaveSvg(Stream stream, int? page)
	{
		int firstPage = 1;
		int lastPage = DocumentFrame.GetPageCount();
		if (page.HasValue)
		{
			if (page > lastPage || page < 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			firstPage = (lastPage = page.Value);
		}
		for (int i = firstPage; i <= lastPage; i++)
		{
			SvgRenderingContext svgRenderingContext = new SvgRenderingContext(GetPageSize(i), SvgRenderingContext.ImageHandling.Embedded, 1.0);
			Render(svgRenderingContext, i);
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			svgRenderingContext.Save(stringBuilder, null);
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString());
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	/// <summary>
	/// Builds one FixedPage per page, scaled by 4/3, so 612 by 792 becomes 816 by 1056. Each page
	/// is measured and arranged, then the page is drawn into its hosted DrawingVisual through
	/// WpfRenderingContext. The whole FixedDocument is written in one call at the end, on the STA
	/// thread that SaveXps arranges.
	/// </summary>
	private void WriteXps(XpsDocumentWriter writer, int startPage, int endPage)
	{
		FixedDocument fixedDocument = new FixedDocument();
		for (int i = startPage; i <= endPage; i++)
		{
			FixedPage fixedPage = new FixedPage();
			Size pageSize = GetPageSize(i);
			pageSize.Width *= 1.3333333333333333;
			pageSize.Height *= 1.3333333333333333;
			fixedPage.Width = pageSize.Width;
			fixedPage.Height = pageSize.Height;
			fixedPage.Measure(new System.Windows.Size(pageSize.Width, pageSize.Height));
			DrawingVisual drawingVisual = new DrawingVisual();
			fixedPage.Children.Add(new VisualHost(drawingVisual));
			fixedPage.Arrange(new System.Windows.Rect(0.0, 0.0, pageSize.Width, pageSize.Height));
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				DocumentFrame.RenderPage(new WpfRenderingContext(drawingContext), i);
				drawingContext.Close();
			}
			PageContent pageContent = new PageContent();
			pageContent.Child = fixedPage;
			fixedDocument.Pages.Add(pageContent);
		}
		writer.Write(fixedDocument.DocumentPaginator);
	}

	/// <summary>
	/// The range check goes through PageCount, which also forces reflow. A page with no children
	/// returns default(Size), and callers test IsZero on it to skip the page.
	/// </summary>
	public Size GetPageSize(int pageNumber)
	{
		if (pageNumber > PageCount || pageNumber < 1)
		{
			throw new ArgumentOutOfRangeException();
		}
		if (DocumentFrame.GetPage(pageNumber).Children.Count > 0)
		{
			return DocumentFrame.GetPage(pageNumber).GetPageSize();
		}
		return default(Size);
	}

	/// <summary>
	/// Rasterises one page through WPF. The page is drawn into a DrawingVisual, rendered to a 96
	/// DPI RenderTargetBitmap sized at 4/3 of the page and truncated to whole pixels, and encoded
	/// as a single frame. Example: 595.3 by 841.9 becomes 793 by 1122 pixels.
	/// </summary>
	private void SaveImage(Stream stream, int? page, ExportFormat format)
	{
		// The page defaults to 1 when null, and an out-of-range page throws in GetPageSize.
		page = new int?(page.GetValueOrDefault(1));
		Size pageSize = GetPageSize(page.Value);
		pageSize.Width *= 1.3333333333333333;
		pageSize.Height *= 1.3333333333333333;
		DrawingVisual drawingVisual = new DrawingVisual();
		using (DrawingContext drawingContext = drawingVisual.RenderOpen())
		{
			DocumentFrame.RenderPage(new WpfRenderingContext(drawingContext), page.Value);
		}
		RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)pageSize.Width, (int)pageSize.Height, 96.0, 96.0, PixelFormats.Default);
		renderTargetBitmap.Render(drawingVisual);
		BitmapEncoder bitmapEncoder = null;
		switch (format)
		{
		case ExportFormat.Png:
			bitmapEncoder = new PngBitmapEncoder();
			break;
		case ExportFormat.Tiff:
			bitmapEncoder = new TiffBitmapEncoder();
			break;
		case ExportFormat.Jpeg:
			bitmapEncoder = new JpegBitmapEncoder();
			break;
		case ExportFormat.Gif:
			bitmapEncoder = new GifBitmapEncoder();
			break;
		case ExportFormat.Bmp:
			bitmapEncoder = new BmpBitmapEncoder();
			break;
		case ExportFormat.Wmp:
			bitmapEncoder = new WmpBitmapEncoder();
			break;
		default:
			throw new FormatException($"{ResourceStrings.GetString(-1833391219)}{format}{ResourceStrings.GetString(-1833391199)}");
		}
		bitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
		bitmapEncoder.Save(stream);
	}

	/// <summary>
	/// Draws one page with GDI+ into a Bitmap sized at 4/3 of the page and saves it. Unlike
	/// SaveImage, it does not accept Wmp and throws FormatException for it.
	/// </summary>
	private void SaveGdiImage(Stream stream, int? page, ExportFormat format)
	{
		page = new int?(page.GetValueOrDefault(1));
		Size pageSize = GetPageSize(page.Value);
		using (System.Drawing.Bitmap image = new System.Drawing.Bitmap((int)(pageSize.Width * 1.3333333333333333), (int)(pageSize.Height * 1.3333333333333333)))
		{
			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
			{
				GdiRenderingContext renderingContext = new GdiRenderingContext(graphics);
				DocumentFrame.RenderPage(renderingContext, page.Value);
			}
			System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Png;
			switch (format)
			{
			case ExportFormat.Png:
				imageFormat = System.Drawing.Imaging.ImageFormat.Png;
				break;
			case ExportFormat.Tiff:
				imageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
				break;
			case ExportFormat.Jpeg:
				imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
				break;
			case ExportFormat.Gif:
				imageFormat = System.Drawing.Imaging.ImageFormat.Gif;
				break;
			case ExportFormat.Bmp:
				imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
				break;
			default:
				throw new FormatException($"{ResourceStrings.GetString(-1833391219)}{format}{ResourceStrings.GetString(-1833391199)}");
			}
			image.Save(stream, imageFormat);
		}
	}

	/// <summary>
	/// Saves all pages. The format is checked before the file is created, so a refused format
	/// leaves no file behind.
	/// </summary>
	public void SaveAs(string path)
	{
		ExportFormat format = GetFormat(path);
		if (!IsMultipageFormat(format))
		{
			throw new Exception(ResourceStrings.GetString(-1833392042));
		}
		using FileStream stream = new FileStream(path, FileMode.Create);
		SaveToStream(stream, format);
	}

	public void SaveAs(Stream fs, string format)
	{
		// format is treated as a path, so only its extension is compared. The format must be
		// multipage, and all pages are written into the caller's stream.
		ExportFormat exportFormat = GetFormat(format);
		if (!IsMultipageFormat(exportFormat))
		{
			throw new Exception(ResourceStrings.GetString(-1833392042));
		}
		SaveFormat(fs, exportFormat, null);
	}

	private void SaveToStream(Stream stream, ExportFormat format)
	{
		SaveFormat(stream, format, null);
	}

	public void SaveAs(string path, int page)
	{
		// No multipage check is made because one page is written. Docx still throws in SaveDocx
		// because a page is given.
		SaveAs(path, Path.GetExtension(path), page);
	}

	/// <summary>
	/// On any failure the partly written file is deleted and the exception is thrown on.
	/// </summary>
	public void SaveAs(string path, string format, int page)
	{
		try
		{
			using FileStream stream = File.Create(path);
			SaveAs(stream, format, page);
		}
		catch
		{
			FileHelper.TryDeleteFile(path);
			throw;
		}
	}

	public void SaveAs(Stream stream, string format, int page)
	{
		SaveFormat(stream, GetFormat(format), page);
	}

	private void SaveToStream(Stream stream, ExportFormat format, int page)
	{
		SaveFormat(stream, format, page);
	}

	/// <summary>
	/// A null ReflowState marks a frame that has not been laid out yet. Reflow runs once, and later
	/// calls return at once. Reading DocumentFrame here can trigger parsing first.
	/// </summary>
	private void EnsureReflowed()
	{
		if (DocumentFrame != null && DocumentFrame.ReflowState == null)
		{
			Status.Activity = Activity.Reflow;
			DocumentFrame.ReflowDocument();
			Status.Activity = Activity.None;
		}
	}

	/// <summary>
	/// Docx export copies or converts the source through the loader and never reads the layout, so
	/// it skips reflow.
	/// </summary>
	private static bool RequiresReflow(ExportFormat format)
	{
		return format != ExportFormat.Docx;
	}

	/// <summary>
	/// The single place that sends every export to its writer. A null page means all pages for the
	/// XPS, PDF and SVG writers, and page 1 for the image writers.
	/// </summary>
	private void SaveFormat(Stream stream, ExportFormat format, int? page)
	{
		if (RequiresReflow(format))
		{
			EnsureReflowed();
		}
		switch (format)
		{
		case ExportFormat.Png:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Tiff:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Jpeg:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Gif:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Bmp:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Wmp:
			SaveImage(stream, page, format);
			break;
		case ExportFormat.Xps:
			SaveXps(stream, page);
			break;
		case ExportFormat.Docx:
			SaveDocx(stream, page);
			break;
		case ExportFormat.Pdf:
			SavePdf(stream, page);
			break;
		case ExportFormat.Svg:
			SaveSvg(stream, page);
			break;
		default:
			throw new InvalidStateException();
		}
	}

	/// <summary>
	/// Exports the whole document only. An OpenXml source is copied byte for byte from the loader's
	/// path. A Binary source is converted into a temporary file under the loader's deadline, and
	/// that file is copied. Any other source format writes nothing.
	/// </summary>
	private void SaveDocx(Stream stream, int? page)
	{
		if (page.HasValue)
		{
			throw new NotSupportedException(ResourceStrings.GetString(-1833392022));
		}
		switch (loader.GetFormat())
		{
		case DocumentLoader.DocumentFormat.OpenXml:
		{
			byte[] array = File.ReadAllBytes(loader.GetPath());
			stream.Write(array, 0, array.Length);
			break;
		}
		case DocumentLoader.DocumentFormat.Binary:
			using (TempFile tempFile = new TempFile())
			{
				WordDocumentLoader.Create(loader.GetTimestamp()).ConvertFile(loader.GetPath(), tempFile.Path());
				byte[] array2 = File.ReadAllBytes(tempFile.Path());
				stream.Write(array2, 0, array2.Length);
			}
			break;
		}
	}

	public void Dispose()
	{
		if (documentFrame != null)
		{
			documentFrame.Dispose();
		}
		if (loader != null)
		{
			loader.Dispose();
		}
	}
}
