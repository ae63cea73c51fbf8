/*
 * Gives URI-based and name-based access to the resources of a PackageSource, and caches objects
 * built from them. OpenStream and ReadText pass a URI straight to the source. OpenNamed first
 * turns its arguments into a ResourceLocator through ckm and then opens the URI that locator
 * resolves. GetOrLoad puts a per-instance cache, keyed by URI, in front of OpenStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed partial class ContentPackage
{
	private PackageSource source;
	private readonly Dictionary<Uri, object> cache = new Dictionary<Uri, object>();

	public ContentPackage(PackageSource arr)
	{
		source = arr;
	}

	public sealed class ResourceLocator
	{
		public readonly string name;
		public readonly string locale;
		public readonly Uri baseUri;
		public readonly Uri relativeUri;

		public ResourceLocator(string name, string locale, Uri baseUri, Uri relativeUri)
		{
			this.name = name;
			this.locale = locale;
			this.baseUri = baseUri;
			this.relativeUri = relativeUri;
		}

		public Uri ResolveUri()
		{
			return DigitConverter.bzc(baseUri, relativeUri);
		}
	}
	public Stream OpenStream(Uri a)
	{
		return source.__n652045ed61f6383933f9bf6c(a);
	}
	public string ReadText(Uri a)
	{
		return source.__n562d8011e3127b074917b6cc(a);
	}

	public Stream OpenNamed(string a)
	{
		ResourceLocator locator = ckm(a);
		// If ckm finds no locator, this returns null rather than throwing, so callers must check
		// the result.
		if (locator == null) return null;
		return OpenStream(locator.ResolveUri());
	}

	public Stream OpenNamed(Uri a, string b)
	{
		ResourceLocator locator = ckm(a, b);
		if (locator == null) return null;
		return OpenStream(locator.ResolveUri());
	}

	private sealed class PrimaryKeyFilter
	{
		public string key;
		public PrimaryKeyFilter()
		{
		}
		internal bool Matches(ResourceLocator locator)
		{
			return locator.name == this.key;
		}
	}

	private sealed class SecondaryKeyFilter
	{
		public string key;
		public SecondaryKeyFilter()
		{
		}
		internal bool Matches(ResourceLocator locator)
		{
			return locator.locale == this.key;
		}
	}

	private sealed class SecondaryKeyLookup
	{
		public string key;
		public SecondaryKeyLookup()
		{
		}
		internal bool Matches(ResourceLocator locator)
		{
			return locator.locale == this.key;
		}
	}

	private sealed class PrimaryKeyLookup
	{
		public string key;
		public PrimaryKeyLookup()
		{
		}
		internal bool Matches(ResourceLocator locator)
		{
			return locator.name == this.key;
		}
	}

	/// <summary>
	/// On a hit, the stored object is cast to T, so a URI first loaded as another type throws
	/// InvalidCastException. On a miss, a null stream returns null without caching, so later calls
	/// try again. Otherwise load runs on the open stream, the stream is disposed afterwards, and
	/// the result is cached, even if it is null. If load throws, nothing is cached.
	/// </summary>
	public T GetOrLoad<T>(Uri uri, Delegates.Projection<T, Stream> load) where T : class
	{
		if (cache.TryGetValue(uri, out object obj))
		{
			return (T)obj;
		}

		var stream = OpenStream(uri);
		if (stream == null) return null;

		using (stream)
		{
			T t = load.Invoke(stream);
			cache.Add(uri, t);
			return t;
		}
	}
}
