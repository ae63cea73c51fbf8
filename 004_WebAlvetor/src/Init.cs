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

internal sealed class RequestHandler : NodeVisitorBase
{
    public RequestHandler()
    {
    }

    public void Apply(RenderTarget a)
    {
    }
}
