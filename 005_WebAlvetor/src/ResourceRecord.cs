/*
 * Plain record of six string fields plus per-instance attribute and property dictionaries, which
 * compare keys case-sensitively by default.
 */
using System.Collections.Generic;

sealed class ResourceRecord
{
	public string Id;
	public string Name;
	public string Type;
	public string Kind;
	public string Source;
	public string Target;
	public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
	public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
	public ResourceRecord()
	{
	}
}
