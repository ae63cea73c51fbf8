/*
 * A sealed internal exception that adds nothing beyond its constructors, each passing its
 * arguments straight to Exception.
 */
#nullable enable

using System;

internal sealed class InvalidStateException : Exception
{
    #region Constructor
    public InvalidStateException() : base() { }

    public InvalidStateException(string msg) : base(msg) { }

    public InvalidStateException(string msg, Exception inner) : base(msg, inner) { }

#pragma warning disable SYSLIB0051
    private InvalidStateException(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext sc)
        : base(si, sc)
    { }
#pragma warning restore SYSLIB0051
    #endregion Constructor
}
