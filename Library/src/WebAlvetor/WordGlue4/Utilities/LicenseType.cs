namespace WebAlvetor.WordGlue4.Utilities
{
	/// <summary>
	/// Whether a license is a free trial or a paid standard license.
	/// </summary>
	public enum LicenseType
	{
		Trial,
		Standard
	}
}
