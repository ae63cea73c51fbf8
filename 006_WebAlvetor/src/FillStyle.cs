/*
 * Empty class: it has only a parameterless constructor and no fields or methods.
 */
using ArrayOfstring = string[];
using ArrayOfint = int[];

class FillStyle
{
	public FillStyle()
	{
	}
}
