using System.Collections.Generic;
using WebAlvetor.WordGlue4;

/// <summary>
/// The members of the document source that the 006 callers use and the built copy (RALRODEX2.cs) lacks.
/// </summary>
internal sealed partial class Document
{
	/// <summary>
	/// The options the document is loaded with.
	/// </summary>
	public Options options;

	/// <summary>
	/// Bytes of outside resources by URI; a null value records a resource that could not be read.
	/// </summary>
	public readonly Dictionary<string, byte[]> ResourceCache = new Dictionary<string, byte[]>();
}
