using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Small shared helpers: a pair usable as a dictionary key, hash combining, package part URIs and
/// reversing a built string.
/// </summary>
internal static class DigitConverter
{
	/// <summary>Two values compared and hashed together.</summary>
	internal struct IntPair<T1, T2>
	{
		public readonly T1 First;
		public readonly T2 Second;

		public IntPair(T1 first, T2 second)
		{
			First = first;
			Second = second;
		}

		public override bool Equals(object obj)
		{
			return obj is IntPair<T1, T2> other && EqualityComparer<T1>.Default.Equals(First, other.First) && EqualityComparer<T2>.Default.Equals(Second, other.Second);
		}

		public override int GetHashCode()
		{
			int hash = 17;
			Combine(ref hash, First == null ? 0 : First.GetHashCode());
			Combine(ref hash, Second == null ? 0 : Second.GetHashCode());
			return hash;
		}
	}

	public static void Combine(ref int hash, int value)
	{
		hash = unchecked(hash * 31 + value);
	}

	/// <summary>
	/// Resolves a relationship target against the part (or folder) it is relative to. Package part
	/// URIs are relative ("/word/document.xml"); the result is one too, with forward slashes.
	/// Absolute targets are returned as they are.
	/// </summary>
	public static Uri ResolveUri(Uri baseUri, Uri relativeUri)
	{
		if (relativeUri.IsAbsoluteUri)
		{
			return relativeUri;
		}
		if (baseUri.IsAbsoluteUri)
		{
			return new Uri(baseUri, relativeUri);
		}
		Uri package = new Uri("http://package/");
		Uri resolved = new Uri(new Uri(package, baseUri), relativeUri);
		return new Uri(Uri.UnescapeDataString(resolved.AbsolutePath), UriKind.Relative);
	}

	/// <summary>The folder of a part, with its trailing slash: "/word/document.xml" gives "/word/".</summary>
	public static Uri GetFolder(Uri partUri)
	{
		string path = partUri.OriginalString.Replace('\\', '/');
		return new Uri(path.Substring(0, path.LastIndexOf('/') + 1), UriKind.Relative);
	}

	/// <summary>The last segment of a part's name: "/word/document.xml" gives "document.xml".</summary>
	public static string GetFileName(Uri partUri)
	{
		string path = partUri.OriginalString.Replace('\\', '/');
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	/// <summary>Reverses the characters of the builder in place and returns it.</summary>
	public static StringBuilder Reverse(StringBuilder builder)
	{
		for (int i = 0, j = builder.Length - 1; i < j; i++, j--)
		{
			char c = builder[i];
			builder[i] = builder[j];
			builder[j] = c;
		}
		return builder;
	}
}
