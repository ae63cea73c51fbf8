using System;
using System.Globalization;

namespace WebAlvetor.WordGlue4.Product
{
	/// <summary>
	/// Reads and checks license strings. No license key exists for this build, so Validate refuses
	/// every license, the trial license included, and no document can be loaded.
	/// </summary>
	internal sealed class LicenseManager
	{
		private LicenseManager()
		{
		}

		public static LicenseManager Instance { get; } = new LicenseManager();

		/// <summary>
		/// Set for a server license, which is checked against the machine's store rather than the
		/// user's. With no key to check against, nothing reads it.
		/// </summary>
		public static bool UseMachineSet { get; set; }

		/// <summary>
		/// A license string is a list of "Name: value" lines (Type, OrderRef, Licensee, Expiry).
		/// Other lines are skipped; a missing or unknown Type reads as Trial.
		/// </summary>
		public InternalLicense ReadLicenseString(string license)
		{
			InternalLicense il = new InternalLicense();
			foreach (string line in license.Split('\n'))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
					continue;
				string value = line.Substring(colon + 1).Trim();
				switch (line.Substring(0, colon).Trim())
				{
				case "Type":
					il.Type = value == "Standard" ? InternalLicenseType.Standard : InternalLicenseType.Trial;
					break;
				case "OrderRef":
					il.OrderRef = value;
					break;
				case "Licensee":
					il.Licensee = value;
					break;
				case "Expiry":
					if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry))
						il.Expiry = expiry;
					break;
				}
			}
			return il;
		}

		/// <summary>
		/// Returns the reason the license is refused, or null for a valid one. There is no key to
		/// verify a license with, so every license is refused.
		/// </summary>
		public string Validate(InternalLicense license)
		{
			return "The license cannot be verified: this build has no license key.";
		}

		public string MakeTrialLicense()
		{
			return "Type: Trial";
		}
	}
}
