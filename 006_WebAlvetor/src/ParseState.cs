using System.Text;
using System.Xml;

/// <summary>
/// The state shared while a shape element is read.
/// </summary>
internal sealed class ParseState
{
	public StringBuilder Text;
	public XmlTextReader Reader;
}
