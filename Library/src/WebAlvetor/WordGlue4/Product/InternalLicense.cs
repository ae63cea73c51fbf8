using System;

namespace WebAlvetor.WordGlue4.Product
{
	/// <summary>
	/// The fields of a license string, as LicenseManager.ReadLicenseString reads them.
	/// </summary>
	internal sealed class InternalLicense
	{
		public InternalLicenseType Type;
		public string OrderRef;
		public string Licensee;
		public DateTime? Expiry;
	}
}
