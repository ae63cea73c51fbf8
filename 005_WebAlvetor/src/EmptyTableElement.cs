/// <summary>
/// Second PlaceholderShape subclass that adds no members of its own.
/// </summary>
sealed class EmptyTableElement : PlaceholderShape
{
	public EmptyTableElement()
	{
	}
}
