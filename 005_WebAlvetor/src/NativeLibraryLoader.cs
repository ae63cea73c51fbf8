using System;

internal static class NativeLibraryLoader
{
	/// <summary>
	/// Any platform code other than 0 goes through dlopen; only platform 0 calls the
	/// kernel32 imports directly.
	/// </summary>
	public static IntPtr LoadLibraryHandle(string name)
	{
		if (RuntimeHelpers.GetPlatform() != 0)
		{
			return LoadPortable(name);
		}
		else
		{
			return NativeMethods.LoadLibrary(name);
		}
	}

	public static IntPtr GetModuleHandleOrLoad(string name)
	{
		if (RuntimeHelpers.GetPlatform() != 0)
		{
			return LoadPortable(name);
		}
		else
		{
			return NativeMethods.GetModuleHandle(name);
		}
	}

	/// <summary>
	/// Returns IntPtr.Zero instead of throwing when the library cannot be loaded, so callers must
	/// check for a zero handle.
	/// </summary>
	private static IntPtr LoadPortable(string name)
	{
		IntPtr library = IntPtr.Zero;

		try
		{
			// RTLD_NOW (2): resolve every symbol at load time; null comes back as IntPtr.Zero.
			library = NativeMethods.dlopen(name, 2);
		}
		catch
		{
		}

		return library;
	}

	private static class NativeMethods
	{
		[System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "LoadLibrary", SetLastError = true)]
		public static extern IntPtr LoadLibrary(string fileName);

		[System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetModuleHandle")]
		public static extern IntPtr GetModuleHandle(string moduleName);

		[System.Runtime.InteropServices.DllImport("libdl.so.2", EntryPoint = "dlopen")]
		public static extern IntPtr dlopen(string fileName, int flags);
	}
}
