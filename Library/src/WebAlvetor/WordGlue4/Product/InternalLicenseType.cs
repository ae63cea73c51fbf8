namespace WebAlvetor.WordGlue4.Product
{
	internal enum InternalLicenseType
	{
		Trial,
		Standard
	}
}
