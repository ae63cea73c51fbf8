/// <summary>
/// The string lookups of parts 003-006 under their own names; each forwards the id to
/// <see cref="ResourceStrings.GetString"/>, the one reader of the encrypted string table.
/// </summary>
internal static class StringTable
{
	internal static string cin(int id) => ResourceStrings.GetString(id);
	internal static string Get(int id) => ResourceStrings.GetString(id);
	internal static string dtg(int id) => ResourceStrings.GetString(id);
	internal static string ajq(int id) => ResourceStrings.GetString(id);
	internal static string GetString(int id) => ResourceStrings.GetString(id);
}
