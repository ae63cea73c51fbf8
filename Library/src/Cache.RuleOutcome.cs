internal sealed partial class Cache<T0>
{
	/// <summary>
	/// What Dispatch does after a rule has run on an element. Close means the rule has already read
	/// past the element, so the reader's current node is handled next without another Read.
	/// TextOnly keeps only the text directly inside the element for its content handler.
	/// </summary>
	public enum RuleOutcome
	{
		Continue,
		Terminate,
		Close,
		TextOnly
	}
}
