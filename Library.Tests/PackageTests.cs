using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

/// <summary>
/// Package loading: parts found through their relationships in a zip package the test writes. The
/// library's own zip source (ZipPackageReader) reads its content types through the hidden strings, so
/// the package is served here by a small source over the same zip; the relationship parts are read
/// by the library's ManifestReader and looked up by Lookup.
/// </summary>
public class PackageTests
{
	private const string OfficeDocument = "test/officeDocument";
	private const string Settings = "test/settings";
	private const string Image = "test/image";

	// A package with a main part, a settings part related to it by type, and an image by id.
	private static byte[] WritePackage()
	{
		MemoryStream buffer = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
		{
			Write(zip, "_rels/.rels", Relationships(Relationship("rId1", OfficeDocument, "word/document.xml")));
			Write(zip, "word/document.xml", "<document/>");
			Write(zip, "word/_rels/document.xml.rels", Relationships(Relationship("rId3", Image, "media/image1.png") + Relationship("rId4", Settings, "settings.xml")));
			Write(zip, "word/settings.xml", "<settings/>");
		}
		return buffer.ToArray();
	}

	private static string Relationship(string id, string type, string target)
	{
		return "<Relationship Id=\"" + id + "\" Type=\"" + type + "\" Target=\"" + target + "\"/>";
	}

	private static string Relationships(string items)
	{
		return "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + items + "</Relationships>";
	}

	private static void Write(ZipArchive zip, string name, string text)
	{
		using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
		{
			writer.Write(text);
		}
	}

	private static string ReadAll(Stream stream)
	{
		using (StreamReader reader = new StreamReader(stream))
		{
			return reader.ReadToEnd();
		}
	}

	// Parts by "/" + entry name; the relationships of a part stand in _rels/<name>.rels beside it.
	private sealed class ZipSource : IPackageAccess
	{
		private readonly ZipArchive zip;
		public int Opened;

		public ZipSource(byte[] package)
		{
			zip = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read);
		}

		public Stream OpenStream(Uri uri)
		{
			ZipArchiveEntry entry = zip.GetEntry(uri.OriginalString.TrimStart('/'));
			if (entry == null)
			{
				return null;
			}
			Opened++;
			MemoryStream copy = new MemoryStream();
			using (Stream stream = entry.Open())
			{
				stream.CopyTo(copy);
			}
			copy.Position = 0;
			return copy;
		}

		public string GetContentType(Uri uri)
		{
			return null;
		}

		public IEnumerable<Lookup.LookupResult> GetEntries()
		{
			return GetEntries(new Uri("/", UriKind.Relative));
		}

		public IEnumerable<Lookup.LookupResult> GetEntries(Uri uri)
		{
			Uri folder = DigitConverter.GetFolder(uri);
			using (Stream stream = OpenStream(DigitConverter.ResolveUri(folder, new Uri("_rels/" + DigitConverter.GetFileName(uri) + ".rels", UriKind.Relative))))
			{
				return new ManifestReader(folder, stream).Entries;
			}
		}
	}

	// The main part is the package relationship of its type, and the parts it relates to by type
	// open against it; a type it has no relationship of gives no stream.
	[Fact]
	public void PartsAreFoundByRelationshipType()
	{
		Lookup lookup = new Lookup(new ZipSource(WritePackage()));
		Uri main = lookup.FindEntry(OfficeDocument).ResolveUri();
		Xunit.Assert.Equal("/word/document.xml", main.OriginalString);
		Xunit.Assert.Equal("<settings/>", ReadAll(lookup.OpenPartStream(main, Settings)));
		Xunit.Assert.Null(lookup.OpenPartStream(main, "test/missing"));
		Xunit.Assert.Null(lookup.FindEntry(Settings));
	}

	// An r:id is looked up among the relationships of its own part and resolves against that part's
	// folder; an id the part does not have gives null.
	[Fact]
	public void RelationshipIdResolvesAgainstItsPart()
	{
		Lookup lookup = new Lookup(new ZipSource(WritePackage()));
		Uri main = new Uri("/word/document.xml", UriKind.Relative);
		Xunit.Assert.Equal("/word/media/image1.png", lookup.FindRelationship(main, "rId3").ResolveUri().OriginalString);
		Xunit.Assert.Null(lookup.FindRelationship(main, "rId1"));
	}

	// A loaded part is kept per URI and not read again; a missing part is not kept.
	[Fact]
	public void LoadedPartsAreCachedPerUri()
	{
		ZipSource source = new ZipSource(WritePackage());
		Lookup lookup = new Lookup(source);
		Uri settings = new Uri("/word/settings.xml", UriKind.Relative);
		string first = lookup.LoadCached<string>(settings, ReadAll);
		Xunit.Assert.Same(first, lookup.LoadCached<string>(settings, ReadAll));
		Xunit.Assert.Equal(1, source.Opened);
		Xunit.Assert.Null(lookup.LoadCached<string>(new Uri("/word/none.xml", UriKind.Relative), ReadAll));
	}

	// An external file target loses its trailing slashes and nothing more.
	[Fact]
	public void ExternalFileTargetLosesOnlyItsTrailingSlashes()
	{
		byte[] rels = Encoding.UTF8.GetBytes(Relationships(Relationship("rId9", Image, "file:///C:/docs/dir//")));
		List<Lookup.LookupResult> entries = new ManifestReader(new Uri("/word/", UriKind.Relative), new MemoryStream(rels)).Entries;
		Xunit.Assert.Equal("file:///C:/docs/dir", entries[0].TargetUri.OriginalString);
	}

	// A part name is normalized without losing a parent step that has nothing before it to drop.
	[Fact]
	public void NormalizedPathKeepsParentStepsItCannotDrop()
	{
		Xunit.Assert.Equal("../a/b.txt", PathUtils.NormalizePath("../a/b.txt"));
		Xunit.Assert.Equal("../b", PathUtils.NormalizePath("a/../../b"));
	}
}
