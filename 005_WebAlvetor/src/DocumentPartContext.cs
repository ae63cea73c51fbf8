/// <summary>
/// Mutable options holder that carries a single active style anchor position.
/// </summary>
sealed class DocumentPartContext : OptionsBase
{
	public AnchorPosition ActiveStyle;
	public DocumentPartContext()
	{
	}
}
