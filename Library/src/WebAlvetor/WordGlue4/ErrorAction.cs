namespace WebAlvetor.WordGlue4
{
	/// <summary>
	/// What happens on an error: nothing (the default), an exception as soon as it occurs, or an
	/// exception when the output is rendered.
	/// </summary>
	public enum ErrorAction
	{
		Ignore,
		ErrorOnLoad,
		ErrorOnRender
	}
}
