/*
 * Runs a Windows Forms message loop for a Controller whose root directory is the first
 * command-line argument, or a fixed default otherwise.
 */
using System;
using System.Windows.Forms;

namespace Inspector
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var dir = @"K:\Projects\zzword-docs\baby";
            if (args.Length > 0) dir = args[0];
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var c = new Controller();
            c.RootDirectory = dir;
            Application.Run(c);
        }
    }
}
