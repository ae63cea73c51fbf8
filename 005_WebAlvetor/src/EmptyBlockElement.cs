/// <summary>
/// Placeholder shape that adds no members beyond those of PlaceholderShape.
/// </summary>
sealed class EmptyBlockElement : PlaceholderShape
{
	public EmptyBlockElement()
	{
	}
}
