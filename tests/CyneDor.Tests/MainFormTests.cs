using System.IO;
using System.Windows.Forms;
using CyneDor;
using Xunit;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    public class MainFormTests
    {
        private const string IP = "127.0.0.14";

        [Fact]
        public void MainWindowGetsTokenAndUploadsIntoMyDocuments()
        {
            using (DeviceStandIn device = new DeviceStandIn(IP, "--sadp-port 37114 --no-sadp"))
            {
                string strBig = Path.Combine(device.Tmp, "big.bin");
                string strEmpty = Path.Combine(device.Tmp, "empty.txt");
                File.WriteAllBytes(strBig, new byte[10 * 1024 * 1024 + 1]);
                File.WriteAllBytes(strEmpty, new byte[0]);
                Assert.True(device.Answers());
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
                    Assert.Equal(10 * 1024 * 1024 + 1, new FileInfo(Path.Combine(device.Storage, "big.bin")).Length);
                    Assert.Equal(0, new FileInfo(Path.Combine(device.Storage, "empty.txt")).Length);
                    form.Close();
                }
            }
        }
    }
}
