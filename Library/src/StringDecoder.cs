/// <summary>
/// The string lookup of part 007; forwards the id to <see cref="ResourceStrings.GetString"/>.
/// </summary>
internal static class StringDecoder
{
	internal static string bjh(int id) => ResourceStrings.GetString(id);
}
