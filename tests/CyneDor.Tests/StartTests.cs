using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyneDor;
using Xunit;

namespace CyneDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartScreenLoadsAndWritesLog()
        {
            RuntimeLog.InitLog();
            using (LoginForm form = new LoginForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.Equal(DialogResult.Cancel, form.GetDialogResult());
                form.Close();
            }
            string logDir = Path.Combine(Application.StartupPath, "Log");
            Assert.Contains(Directory.GetFiles(logDir), f => File.ReadAllText(f).Contains("Login Form Load"));
        }

        [Fact]
        public void NpfInstallReportsSuccess()
        {
            string exe = Path.Combine(Path.GetDirectoryName(typeof(StartTests).Assembly.Location), "npfInstall.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Contains("npf Install success!", output);
            }
        }
    }
}
