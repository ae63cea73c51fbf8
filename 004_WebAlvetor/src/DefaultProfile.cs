/// <summary>
/// A ProfileBase subclass that adds nothing and takes no arguments.
/// </summary>
internal sealed class DefaultProfile : ProfileBase
{
    public DefaultProfile()
    {
    }
}
