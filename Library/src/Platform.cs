/// <summary>
/// The operating system the process runs on, as RuntimeHelpers.GetPlatform tells it.
/// </summary>
internal enum Platform
{
	Unknown,
	Windows,
	Linux,
	OSX,
	FreeBSD
}
