/// <summary>The layer a LayoutBoxInfo pairs with its box frame.</summary>
internal sealed class dl
{
}
