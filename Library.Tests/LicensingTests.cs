using Microsoft.Win32;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Product;
using WebAlvetor.WordGlue4.Utilities;
using Xunit;

public class LicensingTests
{
	// The trial license is the one Doc.CheckLicense installs when none is set; it is refused like
	// any other, with Validate's reason, and nothing is recorded on the system.
	[Fact]
	public void InstallLicenseRefusesTheTrialLicense()
	{
		string trial = LicenseManager.Instance.MakeTrialLicense();
		InvalidLicenseException e = Xunit.Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicenseOnSystem(trial));
		Xunit.Assert.Equal(LicenseManager.Instance.Validate(LicenseManager.Instance.ReadLicenseString(trial)), e.Message);
		Xunit.Assert.Null(Settings.License);
	}

	[Fact]
	public void InstallLicenseRefusesAStandardLicense()
	{
		Xunit.Assert.Throws<InvalidLicenseException>(() => Settings.InstallLicense("Type: Standard\nLicensee: Test", true));
		Xunit.Assert.Null(Settings.License);
	}

	// A licence recorded on the system in an earlier session is read back, refused with
	// Validate's reason, and Doc.SetFile refuses to load with that reason.
	[Fact]
	public void ALicenceRecordedOnTheSystemIsReadAndRefused()
	{
		InstallationUtility.SetLicense("Type: Standard\nLicensee: Test");
		try
		{
			License license = Settings.License;
			Xunit.Assert.False(license.IsValid);
			Xunit.Assert.Equal("Test", license.Licensee);
			InvalidLicenseException e = Xunit.Assert.Throws<InvalidLicenseException>(() => new Doc().SetFile("none.docx"));
			Xunit.Assert.Equal(license.Description, e.Message);
		}
		finally
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\WebAlvetor\WordGlue4", true))
			{
				key.DeleteValue("License");
			}
		}
	}
}
