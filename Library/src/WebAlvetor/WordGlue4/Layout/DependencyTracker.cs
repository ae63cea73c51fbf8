namespace WebAlvetor.WordGlue4.Layout
{
	/// <summary>
	/// The tracker a FieldResolver carries; it holds no state of its own.
	/// </summary>
	internal sealed class DependencyTracker
	{
	}
}
