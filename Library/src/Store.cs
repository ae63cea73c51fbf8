using System;
using System.IO;

/// <summary>
/// The package a ResourceCache reads from: opens a part by its URI and resolves a URI to the path
/// it names in the package.
/// </summary>
internal abstract class Store
{
	public abstract Stream Open(Uri uri);

	public abstract string ResolvePath(Uri uri);
}
