using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CyneDor;
using Xunit;

namespace CyneDor.Tests
{
    public class MainFormTests
    {
        private const string IP = "127.0.0.14";

        // 处理界面消息直到条件成立或超时
        private static bool Pump(Func<bool> cond, int nSeconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!cond() && watch.Elapsed.TotalSeconds < nSeconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return cond();
        }

        [Fact]
        public void MainWindowGetsTokenAndUploadsIntoMyDocuments()
        {
            string dir = Path.GetDirectoryName(typeof(MainFormTests).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs/device/device.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string strTmp = Path.Combine(Path.GetTempPath(), "cynedor-main-" + Guid.NewGuid().ToString("N"));
            string strStorage = Path.Combine(strTmp, "storage");
            Directory.CreateDirectory(strStorage);
            string strBig = Path.Combine(strTmp, "big.bin");
            string strEmpty = Path.Combine(strTmp, "empty.txt");
            File.WriteAllBytes(strBig, new byte[10 * 1024 * 1024 + 1]);
            File.WriteAllBytes(strEmpty, new byte[0]);
            Process device = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs/device/device.py") + "\" --storage \"" + strStorage
                + "\" --ip " + IP + " --sadp-port 37114 --no-sadp") { UseShellExecute = false });
            try
            {
                Assert.True(Pump(() => { try { WebRequest.Create("http://" + IP + "/explorer/").GetResponse().Close(); return true; } catch (WebException) { return false; } }, 10));
                RuntimeLog.InitLog();
                ServerManage.Dispose();
                ServerManage.Instance().m_strServerIP = IP;
                DataInfo.g_strMyDocumentPath = "";
                DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGINOUT);
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Assert.True(Pump(() => DataInfo.GetAccountStatus() == ACCOUNT_STATUS.NEXT, 15));
                    Assert.NotEmpty(ServerManage.Instance().GetKodToken());

                    form.AddUploadFiles(new string[] { strBig, strEmpty });
                    string strDest = DataInfo.g_strMyDocumentPath.TrimEnd('/') + "/";
                    Assert.True(Pump(() => FileTransmit.IsTaskCompleted(strDest + "big.bin") && FileTransmit.IsTaskCompleted(strDest + "empty.txt"), 30));
                    Assert.Equal(10 * 1024 * 1024 + 1, new FileInfo(Path.Combine(strStorage, "big.bin")).Length);
                    Assert.Equal(0, new FileInfo(Path.Combine(strStorage, "empty.txt")).Length);
                    form.Close();
                }
            }
            finally
            {
                device.Kill();
                device.WaitForExit(5000);
                Directory.Delete(strTmp, true);
            }
        }
    }
}
