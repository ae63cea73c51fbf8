using WebAlvetor.WordGlue4.Utilities;

/// <summary>
/// Extension that carries one fragment; Payload stays null until a caller assigns it.
/// </summary>
internal sealed class ExtendedPayload : OptionsBase
{
    public Fragment Payload;

    public ExtendedPayload()
    {
    }
}

#if WG_DUPLICATE // RequestHandler: a copy of NoOpVisitor; the built copy stands elsewhere
internal sealed class RequestHandler : NodeVisitorBase
{
    public RequestHandler()
    {
    }

    public void Apply(RenderTarget a)
    {
    }
}
#endif
