/// <summary>The context a DocumentSource holds.</summary>
internal sealed class kw
{
}
