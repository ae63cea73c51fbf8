using Microsoft.Win32;

namespace WebAlvetor.WordGlue4.Utilities
{
	/// <summary>
	/// Keeps the license string installed on this system in the current user's registry, where
	/// Settings.License finds it in later sessions.
	/// </summary>
	internal static class InstallationUtility
	{
		private const string KeyName = @"Software\WebAlvetor\WordGlue4";
		private const string ValueName = "License";

		/// <summary>
		/// Returns null when no license has been recorded.
		/// </summary>
		internal static string GetLicense()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
			{
				return key == null ? null : key.GetValue(ValueName) as string;
			}
		}

		internal static void SetLicense(string license)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
			{
				key.SetValue(ValueName, license);
			}
		}
	}
}
