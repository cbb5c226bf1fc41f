using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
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

        /// <summary>Main window on the device stand-in, the file-manager token got (NEXT).</summary>
        private static MainForm OpenMain(DeviceStandIn device)
        {
            Assert.True(device.Answers());
            RuntimeLog.InitLog();
            ServerManage.Dispose();
            ServerManage.Instance().m_strServerIP = IP;
            DataInfo.g_strMyDocumentPath = "";
            DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGINOUT);
            MainForm form = new MainForm();
            form.Show();
            Assert.True(Pump(() => DataInfo.GetAccountStatus() == ACCOUNT_STATUS.NEXT, 15));
            return form;
        }

        [Fact]
        public void AFileAnotherProgramReadsIsHashedAndUploaded()
        {
            using (DeviceStandIn device = new DeviceStandIn(IP, "--sadp-port 37114 --no-sadp"))
            {
                string strHeld = Path.Combine(device.Tmp, "held.txt");
                File.WriteAllText(strHeld, "held open");
                string strMD5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("held open"))).Replace("-", "").ToLower();
                // 另一个程序以只读方式打开着该文件
                using (FileStream other = new FileStream(strHeld, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (MainForm form = OpenMain(device))
                {
                    Assert.Equal(strMD5, new LocalFile(strHeld).GetMD5());
                    form.AddUploadFiles(new string[] { strHeld });
                    Assert.True(Pump(() => FileTransmit.IsTaskCompleted(DataInfo.g_strMyDocumentPath.TrimEnd('/') + "/held.txt"), 15));
                    Assert.Equal("held open", File.ReadAllText(Path.Combine(device.Storage, "held.txt")));
                    form.Close();
                }
            }
        }

        [Fact]
        public void AnUploadWhoseLastChunkFailsIsNotShownDone()
        {
            using (DeviceStandIn device = new DeviceStandIn(IP, "--sadp-port 37114 --no-sadp"))
            {
                string strLost = Path.Combine(device.Tmp, "lost.txt");
                File.WriteAllText(strLost, "lost");
                using (MainForm form = OpenMain(device))
                {
                    string strDest = DataInfo.g_strMyDocumentPath.TrimEnd('/') + "/lost.txt";
                    device.Stop();
                    form.AddUploadFiles(new string[] { strLost });
                    int nID = FileTransmit.GetUpLoadTaskIDByDest(strDest);
                    Dictionary<int, FileUpLoadTask> tasks = (Dictionary<int, FileUpLoadTask>)typeof(FileTransmit).GetField("m_TaskUpLoad", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    FileUpLoadTask task;
                    Assert.True(Pump(() => FileTransmit.IsTaskCompleted(strDest) || (tasks.TryGetValue(nID, out task) && task.GetTaskStatus() == FileTask.TaskStatus.TASK_PAUSE), 15));
                    Assert.False(FileTransmit.IsTaskCompleted(strDest));
                    form.Close();
                }
            }
        }
    }
}
