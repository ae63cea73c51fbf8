/*
 * Groups several string lists and a name lookup whose keys match regardless of letter case.
 */
using System;
using System.Collections.Generic;

internal sealed class NameList
{
	public List<string> Names = new List<string>();

	public Dictionary<string, string> Lookup =
		new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	public List<string> Pending = new List<string>();
	public List<string> Excluded = new List<string>();

	public List<string> Aliases = new List<string>();

	public NameList()
	{
	}

	/// <summary>
	/// Shares rather than copies the source's collections, so changes through either instance show
	/// in both.
	/// </summary>
	public NameList(NameList storage)
	{
		Names = storage.Names;
		Lookup = storage.Lookup;
		Pending = storage.Pending;
		Excluded = storage.Excluded;
		Aliases = storage.Aliases;
	}
}
