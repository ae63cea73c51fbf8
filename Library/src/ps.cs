/// <summary>
/// Licence plumbing read by Doc.CheckLicense, which installs a trial license only while deq()
/// gives no text.
/// </summary>
internal static class ps
{
	/// <summary>
	/// This build carries no license text, so this is null and Doc.CheckLicense goes on to the
	/// trial license, which LicenseManager.Validate refuses.
	/// </summary>
	internal static string deq()
	{
		return null;
	}
}
