using System;
using System.IO;
using Xunit;

namespace Editor.Tests
{
	public class UtilityTests
	{
		[Fact]
		public void Find_WholeWordSkipsPartsOfWords_AndWrapsAround()
		{
			Assert.Equal(9, SearchUtilities.Find("cat cats cat", 1, "cat", true, false, false));
			Assert.Equal(0, SearchUtilities.Find("cat cats", 1, "cat", true, false, true));
			Assert.Equal(-1, SearchUtilities.Find("cat cats", 1, "cat", true, false, false));
		}

		[Fact]
		public void Replace_GoesOnAfterTheReplacement()
		{
			string grown = "xab yab";
			Assert.Equal(7, SearchUtilities.Replace(ref grown, Tuple.Create(1, 2), "ab", "abab", false, true, false));
			Assert.Equal("xabab yab", grown);
		}

		[Fact]
		public void ReplaceAll_MovesTheSelectionWithTheTextBeforeIt()
		{
			string text = "aaaaX";
			var sel = SearchUtilities.ReplaceAll(ref text, Tuple.Create(4, 1), "a", "bbb", false, true, false);

			Assert.Equal("bbbbbbbbbbbbX", text);
			Assert.Equal(Tuple.Create(12, 1), sel);
		}

		[Fact]
		public void LineLength_OfTheLastLine_RunsToTheEnd()
		{
			Assert.Equal(2, TextUtilities.LineLength("ab\ncd", 3));
			Assert.Equal(2, TextUtilities.LineLength("ab\ncd", 0));
		}

		[Fact]
		public void FormatXml_IndentsWithoutAByteOrderMark()
		{
			string formatted = TextUtilities.FormatXml("\uFEFF<?xml version=\"1.0\"?><a><b/></a>");

			string nl = Environment.NewLine;
			Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + nl + "<a>" + nl + "\t<b />" + nl + "</a>", formatted);
		}

		// An unversioned name gets ;1: see WindowTests.SaveAs.
		[Fact]
		public void VersionedPath_Next_CountsTheVersionUp()
		{
			string dir = Path.GetTempPath();
			Assert.Equal(Path.Combine(dir, "a;4.docx"), new VersionedPath(Path.Combine(dir, "a;3.docx")).Next);
		}
	}
}
