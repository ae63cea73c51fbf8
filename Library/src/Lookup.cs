using System;
using System.Linq;

// The relationship lookups of Lookup, missing from every copy (005 Lookup.cs, 006 ContentPackage.cs).
// An entry's Id field holds the relationship type and its PartName field the relationship id (see
// ManifestReader); the filter classes of Lookup.cs are the matches these use.
internal sealed partial class Lookup
{
	/// <summary>
	/// The first package-level relationship of the type, or null.
	/// </summary>
	public Lookup.LookupResult FindEntry(string type)
	{
		Lookup.IdFilter filter = new Lookup.IdFilter();
		filter.Id = type;
		return this.source.GetEntries().FirstOrDefault(filter.MatchesId);
	}

	/// <summary>
	/// The first relationship of the type among those of the part at baseUri, or null.
	/// </summary>
	public Lookup.LookupResult FindEntry(Uri baseUri, string type)
	{
		Lookup.TargetFilter filter = new Lookup.TargetFilter();
		filter.TargetName = type;
		return this.source.GetEntries(baseUri).FirstOrDefault(filter.MatchesTarget);
	}

	/// <summary>
	/// The relationship with the id (r:id) among those of the part at baseUri, or null.
	/// </summary>
	public Lookup.LookupResult FindRelationship(Uri baseUri, string id)
	{
		Lookup.PartNameMatcher filter = new Lookup.PartNameMatcher();
		filter.PartName = id;
		return this.source.GetEntries(baseUri).FirstOrDefault(filter.MatchesPartNameValue);
	}
}
