using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Editor
{
	static class ZipUtilities
	{
		public static string GetZipEntryString(ZipArchive zip, string name)
		{
			// zip entries do not have a leading /, but we use it here because we are more used to it.
			// just strip any leading / before continuing
			if (name.Length > 1 && name.StartsWith("/"))
				name = name.Substring(1, name.Length - 1);

			// Throws if the entry does not exist.
			using (Stream stream = zip.GetEntry(name).Open())
			{
				// One Read call may return fewer bytes than requested; the buffer is assumed
				// filled at once.
				byte[] buffer = new byte[stream.Length];

				stream.Read(buffer, 0, buffer.Length);
				// A leading UTF-8 byte order mark survives as U+FEFF, which FormatXml removes.
				return Encoding.UTF8.GetString(buffer);
			}
		}

		// this function will delete an entry before it's recreated. This is important to ensure we don't get odd Word behaviour
		public static void SetZipEntryString(ZipArchive zip, string name, string value)
		{
			// zip entries do not have a leading /, but we use it here because we are more used to it.
			// just strip any leading / before continuing
			if (name.Length > 1 && name.StartsWith("/"))
				name = name.Substring(1, name.Length - 1);

			// The entry must already exist; recreating it gives a fresh entry with the new
			// content.
			zip.GetEntry(name).Delete();
			using (Stream stream = zip.CreateEntry(name).Open())
			{
				byte[] buffer = Encoding.UTF8.GetBytes(value);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// Null values mean unchanged parts and are skipped; the count is of entries rewritten.
		/// </summary>
		public static int CommitZipChanges(ZipArchive zip, Dictionary<string, string> changes)
		{
			int count = 0;

			foreach (var file in changes)
			{
				if (file.Value != null)
				{
					SetZipEntryString(zip, file.Key, file.Value);
					count++;
				}
			}
			return count;
		}
	}
}
