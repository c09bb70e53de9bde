/*
 * Starts the Windows Forms application. It applies command-line options, then creates and runs the
 * main form. Unhandled exceptions are written to a crash report unless a debugger is attached.
 */
using System;
using System.Windows.Forms;
using CANcreate.Designer;

namespace CANcreate
{
    static class Program
    {
        public static MainForm mainForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Arguments are handled before MainForm is built, so a forced channel is already set
            // when the form starts.
            foreach (string arg in args)
            {
                ProcessArg(arg);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            mainForm = new MainForm();

            // With a debugger attached there is no catch, so the debugger stops at the exception
            // where it was thrown.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Run(mainForm);
            }
            else
            {
                try
                {
                    Application.Run(mainForm);
                }
                catch (Exception ex)
                {
                    Global.WriteCrashReport(ex.ToString());
                }
            }
        }

        private static void ProcessArg(string arg)
        {
            // Matching is case-insensitive, and both options set the same field. A 1-based number
            // becomes 0-based, so "+port=3" gives 2, and the last matching argument wins.
            arg = arg.ToLowerInvariant();
            if (arg.StartsWith("+port="))
            {
                string s = arg.Substring(6);
                Connect.forceChannel = Global.Atoi(s) - 1;
            }
            if (arg.StartsWith("+channel="))
            {
                string s = arg.Substring(9);
                Connect.forceChannel = Global.Atoi(s) - 1;
            }
        }
    }
}
