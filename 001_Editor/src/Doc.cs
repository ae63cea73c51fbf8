using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Editor
{
	/// <summary>
	/// The open package: the text of its XML parts as read, the edits not yet saved, and the part
	/// being edited. Keys are entry names with a leading /.
	/// </summary>
	class Doc
	{
		/// <summary>
		/// One key per XML part; a null value means unchanged, as ZipUtilities.CommitZipChanges expects.
		/// </summary>
		public Dictionary<string, string> Changes { get; private set; } = new Dictionary<string, string>();
		public string Path { get; private set; }
		public string Entry { get; private set; }
		public bool Modified => Changes.Values.Any(v => v != null);
		public string Value => Entry == null ? null : Changes[Entry] ?? _text[Entry];

		/// <summary>
		/// Null file gives the blank state; null entry selects the main document part. On failure
		/// the document stays as it was.
		/// </summary>
		public void SetFile(string file, string entry)
		{
			var text = new Dictionary<string, string>();
			if (file != null)
			{
				// GetZipEntryString needs an archive opened for update, which rewrites the file on
				// close, so the parts are read from a copy.
				using (var shadow = new ShadowFile(file))
				using (var zip = ZipFile.Open(shadow.FileName, ZipArchiveMode.Update))
				{
					foreach (var e in zip.Entries)
					{
						if (e.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) || e.FullName.EndsWith(".rels", StringComparison.OrdinalIgnoreCase))
							text["/" + e.FullName] = ZipUtilities.GetZipEntryString(zip, e.FullName);
					}
				}

				// The main part is the target of the package's officeDocument relationship.
				if (entry == null)
				{
					var rels = XElement.Parse(text["/_rels/.rels"].TrimStart('\uFEFF'));
					var target = rels.Elements().First(r => ((string)r.Attribute("Type")).EndsWith("/officeDocument")).Attribute("Target").Value;
					entry = "/" + target.TrimStart('/');
				}
			}

			_text = text;
			Changes = text.Keys.ToDictionary(k => k, k => (string)null);
			Path = file;
			Entry = entry;
		}

		/// <summary>
		/// Keeps the text as the current part's change only if it differs from the part as read.
		/// </summary>
		public void Commit(string text)
		{
			Changes[Entry] = text == _text[Entry] ? null : text;
		}

		public string Change(string entry)
		{
			Entry = entry;
			return Value;
		}

		public void Save()
		{
			using (var zip = ZipFile.Open(Path, ZipArchiveMode.Update))
				ZipUtilities.CommitZipChanges(zip, Changes);

			// What was saved is now the part as read.
			foreach (var key in Changes.Keys.ToList())
			{
				_text[key] = Changes[key] ?? _text[key];
				Changes[key] = null;
			}
		}

		/// <summary>
		/// Writes a copy of the package with the pending changes; the document stays on its own
		/// file and the changes stay pending.
		/// </summary>
		public void SaveAs(string path)
		{
			File.Copy(Path, path);
			using (var zip = ZipFile.Open(path, ZipArchiveMode.Update))
				ZipUtilities.CommitZipChanges(zip, Changes);
		}

		private Dictionary<string, string> _text = new Dictionary<string, string>();
	}
}
