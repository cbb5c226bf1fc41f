using System;
using System.Windows.Forms;

namespace CyneDor
{
    static class Program
    {
        /// <summary>
        /// Starts the log, then shows the start screen LoginForm.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RuntimeLog.InitLog();
            LoginForm login = new LoginForm();
            Application.Run(login);
            RuntimeLog.Dispose();
        }
    }
}
