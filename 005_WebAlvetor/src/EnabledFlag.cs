/*
 * Holds one public switch, IsEnabled, which starts out true.
 */
using System.Drawing.Text;
using WebAlvetor.WordGlue4.Rendering;

sealed class EnabledFlag
{
	public EnabledFlag()
	{
	}

	public bool IsEnabled = true;
}
