/// <summary>
/// The operating system the process runs on, as RuntimeHelpers.GetPlatform tells it. Windows is 0:
/// the callers test GetPlatform() != 0 for "not Windows" (WordDocumentLoader.Create,
/// NativeLibraryLoader; the 004 copy of the loader tests != Windows).
/// </summary>
internal enum Platform
{
	Windows,
	Linux,
	OSX,
	FreeBSD,
	Unknown
}
