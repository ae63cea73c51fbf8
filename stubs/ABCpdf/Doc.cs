// Stand-in for the outside PDF library's document class (WebAlvetor.ABCpdf9.Doc), which can't be had here: only what MainWindow.SaveABCpdf calls; the library reaches the rest by reflection under hidden names, which this does not serve.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// A PDF document in memory. Nothing is drawn into this stand-in, so Save writes a valid PDF
	/// with an empty page tree.
	/// </summary>
	public class Doc : IDisposable
	{
		public void Save(string path)
		{
			var objects = new[]
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [] /Count 0 >>",
			};
			var pdf = new StringBuilder("%PDF-1.4\n");
			var offsets = new List<int>();
			for (int i = 0; i < objects.Length; i++)
			{
				offsets.Add(pdf.Length);
				pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
			}
			var xref = pdf.Length;
			pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Length + 1);
			foreach (var offset in offsets)
				pdf.AppendFormat("{0:D10} 00000 n \n", offset);
			pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Length + 1, xref);
			File.WriteAllBytes(path, Encoding.ASCII.GetBytes(pdf.ToString()));
		}

		public void Dispose()
		{
		}
	}
}
