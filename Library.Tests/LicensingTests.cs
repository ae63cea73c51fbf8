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
}
