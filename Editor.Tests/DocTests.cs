using System.IO;
using Xunit;

namespace Editor.Tests
{
	public class DocTests
	{
		[Fact]
		public void SetFile_ListsTheXmlPartsAndSelectsTheMainPart()
		{
			using (var docx = new TestDocx())
			{
				var doc = new Doc();
				doc.SetFile(docx.Path, null);

				Assert.Equal(new[] { "/[Content_Types].xml", "/_rels/.rels", "/word/document.xml", "/word/styles.xml" }, doc.Changes.Keys);
				Assert.Equal("/word/document.xml", doc.Entry);
				Assert.Equal(TestDocx.Body, doc.Value);
				Assert.False(doc.Modified);
			}
		}

		[Fact]
		public void SetFile_OfNoPackage_ThrowsAndKeepsTheDocument()
		{
			using (var docx = new TestDocx())
			{
				var bad = Path.Combine(docx.Dir, "bad.docx");
				File.WriteAllText(bad, "not a zip");
				var doc = new Doc();
				doc.SetFile(docx.Path, null);

				Assert.ThrowsAny<InvalidDataException>(() => doc.SetFile(bad, null));
				Assert.Equal(docx.Path, doc.Path);
				Assert.Equal(TestDocx.Body, doc.Value);
			}
		}

		[Fact]
		public void Change_KeepsTheEditsOfThePartLeft()
		{
			using (var docx = new TestDocx())
			{
				var doc = new Doc();
				doc.SetFile(docx.Path, null);
				doc.Commit("<edited/>");

				Assert.Equal(TestDocx.Styles, doc.Change("/word/styles.xml"));
				Assert.Equal("<edited/>", doc.Change("/word/document.xml"));
			}
		}

		[Fact]
		public void Commit_OfTheUneditedText_IsNoChange()
		{
			using (var docx = new TestDocx())
			{
				var doc = new Doc();
				doc.SetFile(docx.Path, null);
				doc.Commit("<edited/>");
				Assert.True(doc.Modified);

				doc.Commit(TestDocx.Body);
				Assert.False(doc.Modified);
			}
		}

		[Fact]
		public void Save_WritesThePendingChangesIntoThePackage()
		{
			using (var docx = new TestDocx())
			{
				var doc = new Doc();
				doc.SetFile(docx.Path, "/word/styles.xml");
				doc.Commit("<edited/>");
				doc.Save();

				Assert.False(doc.Modified);
				Assert.Equal("<edited/>", TestDocx.Read(docx.Path, "word/styles.xml"));
				Assert.Equal(TestDocx.Body, TestDocx.Read(docx.Path, "word/document.xml"));
			}
		}

		[Fact]
		public void SaveAs_WritesACopyWithTheChangesAndStaysOnItsFile()
		{
			using (var docx = new TestDocx())
			{
				var doc = new Doc();
				doc.SetFile(docx.Path, null);
				doc.Commit("<edited/>");
				var copy = Path.Combine(docx.Dir, "copy.docx");
				doc.SaveAs(copy);

				Assert.Equal("<edited/>", TestDocx.Read(copy, "word/document.xml"));
				Assert.Equal(TestDocx.Body, TestDocx.Read(docx.Path, "word/document.xml"));
				Assert.Equal(docx.Path, doc.Path);
				Assert.True(doc.Modified);
			}
		}
	}
}
