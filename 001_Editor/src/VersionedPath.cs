using System;
using System.Collections.Generic;
using System.IO;

namespace Editor
{
	class VersionedPath
	{
		public string OriginalPath;
		public string Directory;
		public string Name;
		public int Version;
		public string Extension;

		/// <summary>
		/// Breaks a path into it's constituent parts. A versioned path is represented as name;version.extension. Version will be 0
		/// For unversioned paths
		/// </summary>
		/// <param name="path">Path to parse</param>
		public VersionedPath(string path)
		{
			OriginalPath = path;
			// A separator is appended so the name can be concatenated directly.
			Directory = System.IO.Path.GetDirectoryName(path) + System.IO.Path.DirectorySeparatorChar;
			Name = System.IO.Path.GetFileNameWithoutExtension(path);
			Version = 0;
			Extension = System.IO.Path.GetExtension(path);

			// split the name up now
			int p = Name.LastIndexOf(';');

			if (p >= 0)
			{
				// A suffix after the last ';' that is not a positive integer leaves the name whole
				// with version 0, e.g. "a;x" stays "a;x".
				_ = int.TryParse(Name.Substring(p + 1), out Version);

				if (Version > 0)
				{
					Name = Name.Substring(0, p);
					return;
				}

				Version = 0;
			}
		}

		// note that path can be an extended file name with a version number because we don't include any version
		// numbers when searching through the directory
		public static List<VersionedPath> FindAll(string path)
		{
			VersionedPath vp = new VersionedPath(path);
			var paths = new List<VersionedPath>();
			// Every file in the folder is parsed; only versioned files with the same base name are
			// kept, in no set order.
			var versions = System.IO.Directory.GetFiles(vp.Directory);

			foreach (var i in versions)
			{
				var v = new VersionedPath(i);
				if (v.Version != 0 && v.Name == vp.Name)
					paths.Add(v);
			}

			return paths;
		}

		public string Path => System.IO.Path.Combine(Directory, FileName);
		public string FileName => $"{Name};{Version}{Extension}";
		/// <summary>
		/// The name for the next version up, e.g. "doc;3.docx" gives "doc;4.docx".
		/// </summary>
		public string Next => System.IO.Path.Combine(Directory, $"{Name};{Version + 1}{Extension}");
	}
}
