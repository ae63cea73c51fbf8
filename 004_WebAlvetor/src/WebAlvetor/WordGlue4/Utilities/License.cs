using System;

using rp = WebAlvetor.WordGlue4.Utilities.ReferenceParser;
using Internal = WebAlvetor.WordGlue4.Product.InternalLicense;
using InternalType = WebAlvetor.WordGlue4.Product.InternalLicenseType;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// Represents the license for the current installation.
    /// </summary>
    [Serializable]
    public class License
    {
        private readonly string _orderRef;
        private readonly string _licensee;
        private readonly LicenseType _type;
        private readonly DateTime? _expiry;
        private readonly bool _valid;
        private readonly string _description;

        /// <summary>
        /// Used only so the class has a parameterless constructor; it leaves every field at its
        /// default.
        /// </summary>
        private License()
        {
        }

        /// <summary>
        /// Only Trial and Standard internal types map to a public type; any other value throws, so
        /// a License never holds an unmapped type.
        /// </summary>
        internal License(Internal internalLicense, string description)
        {
            LicenseType t;
            switch (internalLicense.Type)
            {
                case InternalType.Trial:
                    t = LicenseType.Trial;
                    break;

                case InternalType.Standard:
                    t = LicenseType.Standard;
                    break;

                default:
                    throw new IndexFaultException(rp.dtg(-1932960124));
            }

            _orderRef = internalLicense.OrderRef;
            _licensee = internalLicense.Licensee;
            _type = t;
            _expiry = internalLicense.Expiry;
            // The description is the validation result: null or whitespace means valid, any other
            // text is the reason it is not.
            _valid = string.IsNullOrWhiteSpace(description);
            // A null description is stored as empty so Description never returns null.
            _description = description == null ? string.Empty : description;
        }

        /// <summary>
        /// Gets the reference for the order that resulted in the creation
        /// of this license.
        /// </summary>
        public string OrderRef
        {
            get { return _orderRef; }
        }

        /// <summary>
        /// Gets the name of the licensed user.
        /// </summary>
        public string Licensee
        {
            get { return _licensee; }
        }

        /// <summary>
        /// Gets the type of this license.
        /// </summary>
        public LicenseType LicenseType
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the expiry date for the license (if any).
        /// </summary>
        public DateTime? Expiry
        {
            get { return _expiry; }
        }

        /// <summary>
        /// Gets a description of the license.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets whether or not this license is valid.
        /// </summary>
        public bool IsValid
        {
            get { return _valid; }
        }
    }
}
