using System;
using System.Windows.Forms;

namespace SyncDateTime
{
    /// <summary>
    /// Entry point; STAThread is required for Windows Forms and the message loop that receives
    /// device-change messages.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SyncDateTimeForm());
        }
    }
}
