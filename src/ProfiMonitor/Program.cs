using System;
using System.Windows.Forms;

namespace ProfiMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be turned on before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes, which ends the process.
            Application.Run(new ProfiMonitorForm());
        }
    }
}
