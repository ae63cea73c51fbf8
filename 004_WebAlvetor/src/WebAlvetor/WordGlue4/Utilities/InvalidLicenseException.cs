using System;
using System.Runtime.Serialization;

using rp = StringTable;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    /// The exception that is thrown when a licensing problem occurs.
    /// </summary>
    [Serializable]
    public class InvalidLicenseException : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLicenseException"/> class.
        /// </summary>
        public InvalidLicenseException()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLicenseException"/> class
        /// with the specified inner exception.
        /// </summary>
        /// <param name="inner">The inner exception causing this exception. See
        /// <see cref="Exception.InnerException"/>.
        /// </param>
        public InvalidLicenseException(Exception inner)
            : base(rp.dtg(-1932960028), inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLicenseException"/> class
        /// with the specified message and inner exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.
        /// See <see cref="Exception.Message"/>.
        /// </param>
        /// <param name="inner">The inner exception causing this exception. See
        /// <see cref="Exception.InnerException"/>.
        /// </param>
        public InvalidLicenseException(string message, Exception inner)
            : base(message, inner)
        {
        }

        #endregion Constructors

        #region Serialization

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLicenseException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized
        /// object data about the exception being thrown.
        /// </param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual
        /// information about the source or destination.
        /// </param>
        protected InvalidLicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Sets the <see cref="SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized
        /// object data about the exception being thrown.
        /// </param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual
        /// information about the source or destination.
        /// </param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds no fields of its own, so the base data is all that is serialized.
            base.GetObjectData(info, context);
        }

        #endregion Serialization
    }
}
