using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Product;
using System;

namespace WebAlvetor.WordGlue4.Utilities
{
	/// <summary>
	/// Access to and control over the WordGlue system.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Reports on the current state of the WordGlue system license.
		/// </summary>
		public static License License
		{
			// A license installed in this session takes priority over one recorded on the system;
			// null means neither source holds any text.
			get
			{
				var license = localLicense;
				if (string.IsNullOrWhiteSpace(license))
				{
					license = InstallationUtility.GetLicense();
				}
				if (string.IsNullOrWhiteSpace(license))
				{
					return null;
				}
				var il = LicenseManager.Instance.ReadLicenseString(license);
				var err = LicenseManager.Instance.Validate(il);
				// An invalid license is still returned, with IsValid false and the validation
				// message as its description.
				return new License(il, err);
			}
		}
		/// <summary>
		/// Install a license for this system (the contents of the associated .license file).
		/// </summary>
		/// <param name="license">The license string that would be 'cut and pasted' from the .license file.</param>
		/// <param name="server">Whether or not this should be considered a server license.</param>
		public static void InstallLicense(string license, bool server = false)
		{
			// Set before reading the license so the manager reads and validates it in server or
			// non-server mode as requested.
			LicenseManager.UseMachineSet = server;
			var il = LicenseManager.Instance.ReadLicenseString(license);
			var err = LicenseManager.Instance.Validate(il);
			// Any non-null error rejects the license, even an empty message, and the previously
			// installed license is kept.
			if (err is object)
				throw new InvalidLicenseException(err, null);
			localLicense = license;
		}
		/// <summary>
		/// Install a license for this system (the contents of the associated .license file).
		/// Unlike InstallLicense, this call records the license in the current system's
		/// registry so that it is reused in future sessions.
		/// </summary>
		/// <param name="license">The license string that would be 'cut and pasted' from the .license file.</param>
		public static void InstallLicenseOnSystem(string license)
		{
			InstallLicense(license, false);
			// Reads the license back through the property before writing it to the registry, so an
			// unreadable one is never recorded.
			if (License is null)
			{
				throw new Exception("License installed but not recorded on system registry");
			}
			InstallationUtility.SetLicense(license);
		}

		[Obsolete("Use Doc.Options.UnsupportedDrawingTypesAction.")]
		public static ErrorAction OnDrawingTypeError { get => new Options().UnsupportedDrawingTypesAction; set => throw new InvalidOperationException(); }
		[Obsolete("Use Doc.Options.ReflowErrorAction.")]
		public static ErrorAction OnReflowError { get => new Options().ReflowErrorAction; set => throw new InvalidOperationException(); }
		[Obsolete("Use Doc.Options.ReflowErrorAction.")]
		public static ErrorAction OnMultipageError { get => new Options().OnMultipageError; set => throw new InvalidOperationException(); }
		[Obsolete("Use Doc.Options.LoadTimeout.")]
		public static TimeSpan LoadTimeout { get => new Options().LoadTimeout; set => throw new InvalidOperationException(); }

		private static string localLicense = null;
		private static object lockObject = new object();
	}
}
