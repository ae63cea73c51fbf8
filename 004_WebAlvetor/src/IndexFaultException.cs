/*
 * Declares an internal sealed exception with the usual message and inner-exception constructors,
 * plus a private serialization constructor that passes stored data to the base class.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.IO.Compression;

internal sealed class IndexFaultException : System.Exception
{
    // constructors
    public IndexFaultException() : base() { }
    public IndexFaultException(string message) : base(message) { }
    /// <summary>
    /// Keeps the causing exception reachable through InnerException.
    /// </summary>
    public IndexFaultException(string message, System.Exception inner) : base(message, inner) { }

    // Constructor needed for serialization
    private IndexFaultException(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context) : base(info, context)
    { }
}
