// Stand-in for the outside PDF library's document class (WebAlvetor.ABCpdf9.Doc), which can't be had here: compiled into the library, it serves the members PdfDocumentHandle calls for ABCpdfRenderingContext and what MainWindow.SaveABCpdf calls; the members the library reaches by reflection under hidden names it does not serve.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// A PDF document in memory. It holds the state set on it and numbers the objects added, but
	/// nothing is drawn into this stand-in, so it has no PDF to save.
	/// </summary>
	public class Doc : IDisposable
	{
		private readonly Dictionary<int, Dictionary<string, string>> info = new Dictionary<int, Dictionary<string, string>>();
		// Object 1 is the catalog.
		private int lastId = 1;

		public DocRect Rect { get; } = new DocRect();
		public DocRect MediaBox { get; } = new DocRect();
		public DocTransform Transform { get; } = new DocTransform();
		public DocColor Color { get; } = new DocColor();
		public DocTextStyle Text { get; } = new DocTextStyle();
		public DocPoint Pos { get; } = new DocPoint();
		public string FontName { get; set; }
		public bool FontSmoothing { get; set; }
		public double LineWidth { get; set; }
		public string DashPattern { get; set; }
		public int FontID { get; set; }
		public int PageNumber { get; set; }
		public int Page { get; set; }
		public int Root { get { return 1; } }

		// The size of the text, as set through Text.
		public double TextSize { get { return this.Text.Size; } }

		public void SetInfo(int id, string type, string value)
		{
			Dictionary<string, string> entries;
			if (!this.info.TryGetValue(id, out entries))
				this.info[id] = entries = new Dictionary<string, string>();
			entries[type] = value;
		}

		// An entry never set reads as empty text, and as 0 through GetInfoInt and GetInfoDouble.
		public string GetInfo(int id, string type)
		{
			Dictionary<string, string> entries;
			string value;
			return this.info.TryGetValue(id, out entries) && entries.TryGetValue(type, out value) ? value : string.Empty;
		}

		public int GetInfoInt(int id, string type)
		{
			int value;
			int.TryParse(this.GetInfo(id, type), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public double GetInfoDouble(int id, string type)
		{
			double value;
			double.TryParse(this.GetInfo(id, type), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		// Each Add call, FillRect and FrameRect make a new object and give its number.
		public int AddObject(string text) { return ++this.lastId; }
		public int AddLine(double x1, double y1, double x2, double y2) { return ++this.lastId; }
		public int FillRect() { return ++this.lastId; }
		public int FrameRect() { return ++this.lastId; }
		public int AddOval(bool filled) { return ++this.lastId; }
		public int AddText(string text) { return ++this.lastId; }
		public int AddFont(string name) { return ++this.lastId; }
		public int AddFont(string name, string encoding, bool option, bool embed, bool option2) { return ++this.lastId; }
		public int AddImageData(byte[] data) { return ++this.lastId; }
		public int AddImageObject(System.Drawing.Bitmap bitmap, bool transparent) { return ++this.lastId; }

		public void Save(string path)
		{
			throw new NotSupportedException("The outside PDF library is not part of this build.");
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A rectangle of the document: its numbers and, apart from them, the text last set as String.
	/// </summary>
	public class DocRect
	{
		private double x, y, width, height;

		public string String { get; set; }
		public double Width { get { return this.width; } }
		public double Height { get { return this.height; } }

		// A copy of the numbers; setting it takes the numbers of the rectangle given.
		public DocRect Rectangle
		{
			get { var copy = new DocRect(); copy.SetRect(this.x, this.y, this.width, this.height); return copy; }
			set { this.SetRect(value.x, value.y, value.width, value.height); }
		}

		public void SetRect(double x, double y, double width, double height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>
	/// The current transformation matrix, a, b, c, d, e, f, starting as the identity.
	/// </summary>
	public class DocTransform
	{
		public double[] Matrix { get; set; } = { 1, 0, 0, 1, 0, 0 };

		// Scales by sx and sy about the point (x, y), applied before the current matrix.
		public void Magnify(double sx, double sy, double x, double y)
		{
			double[] m = this.Matrix;
			double ex = x - sx * x, ey = y - sy * y;
			this.Matrix = new[] { sx * m[0], sx * m[1], sy * m[2], sy * m[3], ex * m[0] + ey * m[2] + m[4], ex * m[1] + ey * m[3] + m[5] };
		}
	}

	public class DocColor
	{
		public System.Drawing.Color Color { get; set; }
		public int Alpha { get; set; }
	}

	public class DocTextStyle
	{
		public bool BoldSynthetic { get; set; }
		public bool ObliqueSynthetic { get; set; }
		public double CharSpacing { get; set; }
		public double Size { get; set; }
		public int CharShift { get; set; }
		public double Rise { get; set; }
	}

	public class DocPoint
	{
		public double X { get; set; }
		public double Y { get; set; }
	}
}
