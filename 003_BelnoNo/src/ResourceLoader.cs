/// <summary>
/// Abstract base whose subclasses supply OpenStream, which returns a stream for a conversion
/// context and options, and GetBaseUri; it also carries four settable fields.
/// </summary>
internal abstract class ResourceLoader
{
    public ResourceOptions Resources;
    public ElementEmitter Relations;
    public DocumentRelations Context;
    public FillWriter Styles;

    public abstract System.IO.Stream OpenStream(ConversionContext2 context, WebAlvetor.WordGlue4.Options options);

    public abstract System.Uri GetBaseUri();

    protected ResourceLoader()
    {
    }
}
