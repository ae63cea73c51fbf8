using System;
using System.Windows.Forms;

namespace Editor
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			string[] args = Environment.GetCommandLineArgs();
			// The first argument after the executable path, if given, is the file to open;
			// otherwise the window starts with no file.
			Application.Run(new DocxWindow(args.Length > 1 ? args[1] : null));
		}
	}
}
