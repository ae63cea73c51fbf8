using System;
using System.Linq;
using WebAlvetor.WordGlue4.Product;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// To share license information.  Can be used to determine how any product is currently licensed.
    /// </summary>
    [Serializable]
    public class License
    {
        /// <summary>
        /// Used for accounting and software upgrading functions.  Not relevant to the running of the software.
        /// </summary>
        public string OrderRef { get { return _orderRef; } }
        /// <summary>
        /// Name of the organisation to which the software is licensed.  This can be used in End User Licence Agreements that
        /// are passed on to your customers.
        /// </summary>
        public string Licensee { get { return _licensee; } }
        /// <summary>
        /// States whether the license is a fully paid for standard license or a free trial.
        /// </summary>
        public LicenseType LicenseType { get { return _type; } }
        /// <summary>
        /// Date after which the license becomes invalid - this safety mechanism is used to help prevent free trial software
        /// from becoming perpetually available.
        /// </summary>
        public DateTime? Expiry { get { return _expiry; } }
        /// <summary>
        /// An associated description that lists the bundled license entries for this license.
        /// </summary>
        public string Description { get { return _description; } }
        /// <summary>
        /// Determines whether or not this license is currently in force.
        /// </summary>
        public bool IsValid { get { return _valid; } }

        private License()
        {
        }

        /// <summary>
        /// Builds the public view of a parsed license; an empty, whitespace or null failString
        /// means the license is valid, and any other text becomes the Description.
        /// </summary>
        internal License(InternalLicense il, string failString)
        {
            // Only Trial and Standard map across; any other internal type throws rather than
            // producing a license with an undefined type.
            var type = (il.Type) switch
            {
                InternalLicenseType.Trial => LicenseType.Trial,
                InternalLicenseType.Standard => LicenseType.Standard,
                _ => throw new InvalidStateException("Unrecognised license type"),
            };
            _orderRef = il.OrderRef;
            _licensee = il.Licensee;
            _type = type;
            _expiry = il.Expiry;
            // Validity and description come from the same string, so a valid license normally has
            // an empty or whitespace description.
            _valid = string.IsNullOrWhiteSpace(failString);
            _description = failString ?? string.Empty;
        }

        private readonly string _orderRef;
        private readonly string _licensee;
        private readonly LicenseType _type;
        private readonly DateTime? _expiry;
        private readonly bool _valid;
        private readonly string _description;
    }
}
