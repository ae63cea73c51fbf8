using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

// The window tests share one display, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Editor.Tests
{
	/// <summary>
	/// A folder of its own holding a small .docx: a main part, a styles part and the package parts.
	/// </summary>
	sealed class TestDocx : IDisposable
	{
		public const string Body = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p></w:body></w:document>";
		public const string Styles = "<w:styles xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"/>";

		public TestDocx(string name = "t.docx", string body = Body)
		{
			Dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			Path = Make(name, body);
		}

		public string Dir { get; }
		public string Path { get; }

		public string Make(string name, string body = Body)
		{
			var path = System.IO.Path.Combine(Dir, name);
			using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				Add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
				Add(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
				Add(zip, "word/document.xml", body);
				Add(zip, "word/styles.xml", Styles);
				Add(zip, "docProps/thumbnail.jpeg", "not xml");
			}
			return path;
		}

		public static string Read(string path, string entry)
		{
			using (var zip = ZipFile.OpenRead(path))
			using (var reader = new StreamReader(zip.GetEntry(entry).Open(), Encoding.UTF8))
				return reader.ReadToEnd();
		}

		private static void Add(ZipArchive zip, string name, string text)
		{
			using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
				writer.Write(text);
		}

		public void Dispose()
		{
			try { Directory.Delete(Dir, true); }
			catch { }
		}
	}
}
