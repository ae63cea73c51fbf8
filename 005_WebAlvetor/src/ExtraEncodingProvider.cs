/*
 * Supplies a Windows1252Encoding for code page 1252 and for three names compared
 * case-insensitively. Every other code page or name, and a null name, yields null, so the lookup
 * moves on to other providers. Each call builds a new instance.
 */
using System;
using System.Text;

internal sealed class ExtraEncodingProvider : EncodingProvider
{
	public ExtraEncodingProvider()
	{
	}

	public static readonly ExtraEncodingProvider Instance = new ExtraEncodingProvider();

	public override Encoding GetEncoding(int codepage)
	{
		if (codepage != 1252)
		{
			return null;
		}

		return new Windows1252Encoding();
	}

	public override Encoding GetEncoding(string name)
	{
		if (name == null)
		{
			return null;
		}

		if (name.Equals(StringTable.cin(301729055), StringComparison.InvariantCultureIgnoreCase) || name.Equals(StringTable.cin(301729040), StringComparison.InvariantCultureIgnoreCase) || name.Equals(StringTable.cin(301730557), StringComparison.InvariantCultureIgnoreCase))
		{
			return new Windows1252Encoding();
		}

		return null;
	}
}
