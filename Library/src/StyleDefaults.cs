using WebAlvetor.WordGlue4.Layout;

// The text colour of StyleDefaults, missing from both copies (006 StyleDefaults, 003 FontService).
internal static partial class StyleDefaults
{
	/// <summary>
	/// The run's FontColor. The default style sets Color.Empty (automatic), which is drawn black.
	/// Nothing shows how the original chose the automatic colour (it gets the frame too), so this is
	/// the plainest reading.
	/// </summary>
	public static System.Drawing.Color GetTextColor(Frame a, StyleReader b, CascadingStyleStore c)
	{
		System.Drawing.Color d = c.GetValue<System.Drawing.Color>(PropertyKey.FontColor, System.Drawing.Color.Empty);
		if (d.IsEmpty)
		{
			return System.Drawing.Color.Black;
		}
		return d;
	}
}
