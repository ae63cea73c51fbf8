using System;
using Internal = WebAlvetor.WordGlue4.Product.InternalLicense;
using GLic = WebAlvetor.WordGlue4.Product.LicenseManager;

using rp = WebAlvetor.WordGlue4.Utilities.ReferenceParser;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// Encapsulates static WordGlue4 settings.
    /// </summary>
    public static class Settings
    {
        private static string _licenseOverride = null;
        private static object _synchObject = new object();

        /// <summary>
        /// Gets the <see cref="License"/> installed on this system.
        /// </summary>
        public static License License
        {
            // A license installed in this process takes precedence over the one loaded by the
            // license manager.
            get
            {
                string resolved_license_override = _licenseOverride;
                if(string.IsNullOrWhiteSpace(resolved_license_override))
                    resolved_license_override = LicenseManager.LoadCurrentLicenseOverride();

                // With no license string from either source the property returns null instead of
                // an invalid License.
                if (string.IsNullOrWhiteSpace(resolved_license_override))
                {
                    return null;
                }

                Internal internalLicense = GLic.Instance.ReadLicenseString(resolved_license_override);
                // Validation runs on every read, so the result reflects the license state at call
                // time.
                string result = GLic.Instance.Validate(internalLicense);
                return new License(internalLicense, result);
            }
        }

        /// <summary>
        /// Installs the license with the provided value for the license string
        /// in this application domain.
        /// </summary>
        /// <param name="license">The license string.</param>
        /// <param name="server">Whether this is a server license or not.</param>
        public static void InstallLicense(string license, bool server = false)
        {
            // The machine-set choice is set before reading, as it is global state used by the
            // following license manager calls.
            GLic.UseMachineSet = server;
            Internal internalLicense = GLic.Instance.ReadLicenseString(license);
            string result = GLic.Instance.Validate(internalLicense);
            // A non-null validation result is the failure message and is thrown; only a passing
            // license is kept as the override.
            if (result != null)
            {
                throw new InvalidLicenseException(result, null);
            }

            _licenseOverride = license;
        }

        /// <summary>
        /// Installs the provided license in the local application directory
        /// of the current system. The license is installed for the current Windows
        /// user account only.
        /// </summary>
        /// <param name="license">The value for the license string.</param>
        public static void InstallLicenseOnSystem(string license)
        {
            // Installs for this process first so a bad license throws before anything is written
            // for the user.
            InstallLicense(license);
            if (Settings.License == null)
                throw new Exception(rp.dtg(-1932961528));
            LicenseManager.InstallUserSpecificLicense(license);
        }

        #region Deprecated

        /// <summary>
        /// This value is obsolete. Use <see cref="Doc.Options.UnsupportedDrawingTypesAction"/>.
        /// </summary>
        [Obsolete("Use Doc.Options.UnsupportedDrawingTypesAction.")]
        public static ErrorAction OnDrawingTypeError
        {
            // These getters read the default from a fresh Options, not any document's settings;
            // the setters always throw.
            get { return new Options().UnsupportedDrawingTypesAction; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// This value is obsolete. Use <see cref="Doc.Options.ReflowErrorAction"/>.
        /// </summary>
        [Obsolete("Use Doc.Options.ReflowErrorAction.")]
        public static ErrorAction OnReflowError
        {
            get { return new Options().ReflowErrorAction; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// This value is obsolete. Use <see cref="Doc.Options.ReflowErrorAction"/>.
        /// </summary>
        [Obsolete("Use Doc.Options.ReflowErrorAction.")]
        public static ErrorAction OnMultipageError
        {
            get { return new Options().OnMultipageError; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// This value is obsolete. Use <see cref="Doc.Options.LoadTimeout"/>.
        /// </summary>
        [Obsolete("Use Doc.Options.LoadTimeout.")]
        public static TimeSpan LoadTimeout
        {
            get { return new Options().LoadTimeout; }
            set { throw new InvalidOperationException(); }
        }

        #endregion Deprecated
    }
}
