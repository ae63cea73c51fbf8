/*
 * A sealed, serializable exception for signalling an invalid state, whose constructors all pass
 * their arguments unchanged to System.Exception.
 */
using System.IO.Compression;

[System.Serializable]
internal sealed class InvalidStateException : System.Exception
{
    public InvalidStateException() : base()
    {
        return;
    }

    public InvalidStateException(string xMessage) : base(xMessage)
    {
        return;
    }

    public InvalidStateException(string xMessage, System.Exception xInner) : base(xMessage, xInner)
    {
        return;
    }

    /// <summary>
    /// Runtime serialization calls this constructor to rebuild the exception from
    /// SerializationInfo.
    /// </summary>
    private InvalidStateException(System.Runtime.Serialization.SerializationInfo xInfo, System.Runtime.Serialization.StreamingContext xContext) : base(xInfo, xContext)
    {
        return;
    }
}
