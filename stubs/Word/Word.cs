// Stand-in for Microsoft.Office.Interop.Word, the interop with Word, a host program that can't be had here: only what WordController calls. No Word runs behind it: it holds what is set, and opening, scrolling, closing and quitting do nothing.
namespace Microsoft.Office.Interop.Word
{
	public enum WdViewType
	{
		wdPrintView = 3,
	}

	public interface _Application
	{
		bool Visible { get; set; }
		Documents Documents { get; }
		void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}

	public class Application : _Application
	{
		public bool Visible { get; set; }
		public Documents Documents { get; } = new Documents();
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
	}

	public class Documents
	{
		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			return new Document();
		}
	}

	public interface _Document
	{
		Window ActiveWindow { get; }
		void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}

	public class Document : _Document
	{
		public Window ActiveWindow { get; } = new Window();
		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
	}

	public class Window
	{
		public View View { get; } = new View();
		public void PageScroll(ref object Down, ref object Up) { }
	}

	public class View
	{
		public Zoom Zoom { get; } = new Zoom();
		public WdViewType Type { get; set; }
	}

	public class Zoom
	{
		public int Percentage { get; set; }
	}
}
