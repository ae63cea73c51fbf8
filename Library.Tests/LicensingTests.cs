using System;
using Microsoft.Win32;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Product;
using WebAlvetor.WordGlue4.Utilities;
using Xunit;

public class LicensingTests
{
	/// <summary>
	/// Holds the licence given (or none) as the one recorded on the system, and afterwards puts back
	/// what was recorded before, removing the keys it made.
	/// </summary>
	private sealed class RecordedLicence : IDisposable
	{
		private const string Vendor = @"Software\WebAlvetor";
		private const string Key = Vendor + @"\WordGlue4";
		private readonly bool vendorExisted;
		private readonly bool keyExisted;
		private readonly object before;

		public RecordedLicence(string license)
		{
			using (RegistryKey vendor = Registry.CurrentUser.OpenSubKey(Vendor))
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
			{
				vendorExisted = vendor != null;
				keyExisted = key != null;
				before = key?.GetValue("License");
			}
			Set(license);
		}

		private static void Set(object license)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
			{
				if (license == null)
					key.DeleteValue("License", false);
				else
					key.SetValue("License", license);
			}
		}

		public void Dispose()
		{
			if (keyExisted)
				Set(before);
			else
				Registry.CurrentUser.DeleteSubKeyTree(vendorExisted ? Key : Vendor);
		}
	}

	// The trial license is the one Doc.CheckLicense installs when none is set; it is refused like
	// any other, with Validate's reason, and nothing is recorded on the system.
	[Fact]
	public void InstallLicenseRefusesTheTrialLicense()
	{
		using (new RecordedLicence(null))
		{
			string trial = LicenseManager.Instance.MakeTrialLicense();
			InvalidLicenseException e = Xunit.Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicenseOnSystem(trial));
			Xunit.Assert.Equal(LicenseManager.Instance.Validate(LicenseManager.Instance.ReadLicenseString(trial)), e.Message);
			Xunit.Assert.Null(Settings.License);
		}
	}

	// A licence recorded on the system in an earlier session is read back, refused with
	// Validate's reason, and Doc.SetFile refuses to load with that reason.
	[Fact]
	public void ALicenceRecordedOnTheSystemIsReadAndRefused()
	{
		using (new RecordedLicence("Type: Standard\nLicensee: Test"))
		{
			License license = Settings.License;
			Xunit.Assert.False(license.IsValid);
			Xunit.Assert.Equal("Test", license.Licensee);
			InvalidLicenseException e = Xunit.Assert.Throws<InvalidLicenseException>(() => new Doc().SetFile("none.docx"));
			Xunit.Assert.Equal(license.Description, e.Message);
		}
	}
}
