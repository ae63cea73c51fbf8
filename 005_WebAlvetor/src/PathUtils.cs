using System;
using System.Runtime.InteropServices;
using System.Text;

#pragma warning disable 618,649

/// <summary>
/// P/Invoke entry points into the zlib minizip API in zlibwapi.dll, plus string and path helpers.
/// </summary>
internal sealed class PathUtils
{
	[DllImport("zlibwapi.dll", EntryPoint = "zipOpen", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern IntPtr ZipOpen(string pathname, int append);
	[DllImport("zlibwapi.dll", EntryPoint = "zipOpenNewFileInZip", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern int ZipOpenNewFileInZip(IntPtr file, string filename, out zip_fileinfo zipfi, byte[] extrafield_local, uint size_extrafield_local, byte[] extrafield_global, uint size_extrafield_global, string comment, int method, int level);
	[DllImport("zlibwapi.dll", EntryPoint = "zipWriteInFileInZip")] public static extern int ZipWriteInFileInZip(IntPtr file, byte[] buf, uint len);
	[DllImport("zlibwapi.dll", EntryPoint = "zipCloseFileInZip")] public static extern int ZipCloseFileInZip(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "zipClose", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern int ZipClose(IntPtr file, string global_comment);
	[DllImport("zlibwapi.dll", EntryPoint = "unzOpen", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern IntPtr UnzOpen(string path);
	[DllImport("zlibwapi.dll", EntryPoint = "unzClose")] public static extern int UnzClose(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzGetGlobalInfo")] public static extern int UnzGetGlobalInfo(IntPtr file, out unz_global_info pglobal_info);
	[DllImport("zlibwapi.dll", EntryPoint = "unzGetGlobalComment")] public static extern int UnzGetGlobalComment(IntPtr file, sbyte[] szComment, UIntPtr uSizeBuf);
	[DllImport("zlibwapi.dll", EntryPoint = "unzGoToFirstFile")] public static extern int UnzGoToFirstFile(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzGoToNextFile")] public static extern int UnzGoToNextFile(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzLocateFile", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern int UnzLocateFile(IntPtr file, string filename, int iCaseSensitivity);
	[DllImport("zlibwapi.dll", EntryPoint = "unzGetCurrentFileInfo", ExactSpelling = true, CharSet = CharSet.Ansi)] public static extern int UnzGetCurrentFileInfo(IntPtr file, out unz_file_info pfile_info, sbyte[] szFileName, UIntPtr szFileNameBufferSize, byte[] extraField, UIntPtr extraFieldBufferSize, sbyte[] szComment, UIntPtr szCommentBufferSize);
	[DllImport("zlibwapi.dll", EntryPoint = "unzOpenCurrentFile")] public static extern int UnzOpenCurrentFile(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzCloseCurrentFile")] public static extern int UnzCloseCurrentFile(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzReadCurrentFile")] public static extern int UnzReadCurrentFile(IntPtr file, byte[] buf, uint len);
	[DllImport("zlibwapi.dll", EntryPoint = "unztell")] public static extern long UnzTell(IntPtr file);
	[DllImport("zlibwapi.dll", EntryPoint = "unzeof")] public static extern int UnzEof(IntPtr file);

	/// <summary>
	/// Only static members, so no instances are made.
	/// </summary>
	private PathUtils()
	{
	}

#if WG_DUPLICATE // tm_unz: a copy of DosTimestamp (003), which the zip structs use; the built copy stands elsewhere
	/// <summary>
	/// Sequential layout keeps field order and uint sizes as the native struct expects; reordering
	/// or retyping fields breaks marshalling.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct tm_unz
	{
		public uint tm_sec;
		public uint tm_min;
		public uint tm_hour;
		public uint tm_mday;
		public uint tm_mon;
		public uint tm_year;
	}
#endif

	[StructLayout(LayoutKind.Sequential)]
	public struct unz_global_info
	{
		public uint number_entry;
		public uint size_comment;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct unz_file_info
	{
		public uint version;
		public uint version_needed;
		public uint flags;
		public uint compression_method;
		public uint dosDate;
		public uint crc;
		public uint compressed_size;
		public uint uncompressed_size;
		public uint size_filename;
		public uint size_file_extra;
		public uint size_file_comment;
		public uint disk_num_start;
		public uint internal_fa;
		public uint external_fa;
		public DosTimestamp tmu_date;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct zip_fileinfo
	{
		public DosTimestamp tmz_date;
		public uint dosDate;
		public uint internal_fa;
		public uint external_fa;
	}

	/// <summary>
	/// The array is one longer than the string and starts zeroed, which gives the trailing
	/// terminator. Each char keeps only its low 8 bits.
	/// </summary>
	public static sbyte[] StringToSBytes(string st)
	{
		var stl = st.Length;
		var b = new sbyte[stl + 1];
		for (var c = 0; c < stl; c++) b[c] = (sbyte)st[c]; //* '\0' is automatic 
		return (b);
	}

	public static string SBytesToString(sbyte[] b)
	{
		var bl = b.Length;
		var sb = new StringBuilder();
		for (var c = 0; c < bl; c++) sb.Append((char)b[c]);
		return (sb.ToString());
	}

	public static string NormalizePath(string pathAndOrFilename)
	{
		// A name with no separator comes back unchanged, so "." or ".." alone is not resolved.
		if ((pathAndOrFilename.LastIndexOf("/") < 0) && (pathAndOrFilename.LastIndexOf("\\") < 0)) return pathAndOrFilename;		//* no need to process
																																//* step 1 - split off filename and put path components in a list
		var path = new System.Collections.ArrayList();
		// Both separators split, but the result always joins with '/'. Example: "a\\.\\b/../c"
		// becomes "a/c".
		var arr = pathAndOrFilename.Split(new[] { '/', '\\' });
		// c always equals path.Count.
		var c = 0;
		foreach (var s in arr)
		{
			// ".." drops the most recently kept component; with none to drop, it is kept.
			if (("..").Equals(s) && c > 0 && !("..").Equals(path[c - 1]))
			{							//* remove the previously added component
				path.RemoveAt(c - 1);
				c--;
			}
			else if (!(".").Equals(s))
			{
				// Empty components are kept, so "a//b" stays "a//b" and "/a" keeps its leading
				// slash.
				path.Add(s);						//* add the component and go on
				c++;
			}
		}
		//* step 2 - build the new path
		var cleanPath = (string)path[0];
		for (var i = 1; i < c; i++) cleanPath = cleanPath + "/" + path[i];
		return cleanPath;
	}
}
