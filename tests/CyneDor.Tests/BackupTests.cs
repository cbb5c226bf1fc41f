using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyneDor;
using Xunit;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    public class BackupTests
    {
        private const string IP = "127.0.0.15";
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The device stand-in on 127.0.0.15, the main window (which starts the upload engine and
        /// reaches NEXT) and AutoBackUpForm shown over them, with an empty backup table and the
        /// hours 0 to 24.
        /// </summary>
        private sealed class Session : IDisposable
        {
            public readonly AutoBackUpForm Form;
            private readonly DeviceStandIn m_device = new DeviceStandIn(IP, "--sadp-port 37115 --no-sadp");
            private readonly MainForm m_main;

            public Session()
            {
                Assert.True(m_device.Answers());
                RuntimeLog.InitLog();
                ClearBackupTable();
                SetHours(0, 24);
                ServerManage.Dispose();
                ServerManage.Instance().m_strServerIP = IP;
                DataInfo.g_strMyDocumentPath = "";
                DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGINOUT);
                m_main = new MainForm();
                m_main.Show();
                Assert.True(Pump(() => DataInfo.GetAccountStatus() == ACCOUNT_STATUS.NEXT, 15));
                Form = new AutoBackUpForm();
                Form.Show();
                Application.DoEvents();
            }

            public string MakeFolder(string strName)
            {
                string strDir = Path.Combine(m_device.Tmp, "local", strName);
                Directory.CreateDirectory(strDir);
                return strDir;
            }

            /// <summary>设备上该本地文件的备份: 备份路径/文件夹/...</summary>
            public string Remote(string strLocal)
            {
                string strRel = strLocal.Substring(Path.Combine(m_device.Tmp, "local").Length + 1);
                return Path.Combine(m_device.Storage, DataInfo.g_strBackUpPath.TrimStart('/'), strRel);
            }

            public bool BackedUp(string strLocal)
            {
                string strRemote = Remote(strLocal);
                return File.Exists(strRemote) && File.ReadAllBytes(strRemote).SequenceEqual(File.ReadAllBytes(strLocal));
            }

            public void Dispose()
            {
                Form.Close();
                m_main.Close();
                m_main.Dispose();
                m_device.Dispose();
                ClearBackupTable();
                SetHours(0, 24);
            }
        }

        private static void ClearBackupTable()
        {
            while (DataInfo.GetBackupDirectory().Count > 0)
            {
                DataInfo.DeleteBackupDirectory(0);
            }
        }

        private static void SetHours(int nStart, int nEnd)
        {
            DataInfo.ModifyConfig("AutoBackupStart", nStart.ToString());
            DataInfo.ModifyConfig("AutoBackupEnd", nEnd.ToString());
            DataInfo.SetAutoBackupTime(nStart, nEnd);
        }

        private static object Field(object obj, string strName)
        {
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(strName, ALL | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(obj);
                }
            }
            throw new MissingFieldException(strName);
        }

        private static void Click(object control)
        {
            typeof(Control).GetMethod("OnClick", ALL).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static string RowText(AutoBackUpForm form, int nRow, int nCol)
        {
            List<Item> items = (List<Item>)Field(Field(form, "dorderixViewAutoBackup"), "m_listItems");
            return nRow < items.Count ? items[nRow].m_listCell[nCol].m_strText : null;
        }

        /// <summary>
        /// Clicks a button of the form that opens modal windows; each window that opens meanwhile
        /// is handed to answer (from a timer inside the modal loop). Returns the texts of the
        /// message boxes shown, which are closed.
        /// </summary>
        private static List<string> ClickWithDialogs(Control button, Action<Form> answer)
        {
            List<string> listMessage = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !handled.Contains(f)).ToList())
                {
                    handled.Add(dialog);
                    if (dialog.GetType().Name == "DorderixMessageBoxForm")
                    {
                        listMessage.Add(string.Join("", dialog.Controls.OfType<Label>().Select(l => l.Text)));
                        dialog.Close();
                    }
                    else
                    {
                        answer(dialog);
                    }
                }
            };
            timer.Start();
            Click(button);
            timer.Dispose();
            return listMessage;
        }

        /// <summary>添加备份文件夹: the folder dialog is answered with strDir (Cancel when null)</summary>
        private static List<string> AddFolder(AutoBackUpForm form, string strDir)
        {
            return ClickWithDialogs((Control)Field(form, "dorderixBtnAddDirectory"), dialog =>
            {
                // mono's dialog window keeps its FolderBrowserDialog in "owner"
                if (strDir == null)
                {
                    dialog.Close();
                    return;
                }
                ((FolderBrowserDialog)Field(dialog, "owner")).SelectedPath = strDir;
                dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
        }

        /// <summary>设置备份时间 through BackupSettingForm</summary>
        private static void SetHoursInForm(AutoBackUpForm form, int nStart, int nEnd)
        {
            ClickWithDialogs((Control)Field(form, "dorderixBtnSetBackTime"), dialog =>
            {
                BackupSettingForm setting = (BackupSettingForm)dialog;
                setting.SetStartTime(nStart);
                setting.SetEndTime(nEnd);
                Click(setting.Controls.Find("dorderixBtnOK", true)[0]);
            });
        }

        [Fact]
        public void AddedFoldersAreBackedUpToTheDeviceAndChangesFollow()
        {
            using (Session s = new Session())
            {
                string strDocs = s.MakeFolder("Docs");
                Directory.CreateDirectory(Path.Combine(strDocs, "sub"));
                File.WriteAllText(Path.Combine(strDocs, "a.txt"), "first");
                byte[] big = new byte[10 * 1024 * 1024 + 5];
                new Random(8).NextBytes(big);
                File.WriteAllBytes(Path.Combine(strDocs, "sub", "big.bin"), big);
                string strPics = s.MakeFolder("Pics");
                File.WriteAllText(Path.Combine(strPics, "p.txt"), "picture");

                Assert.Empty(AddFolder(s.Form, strDocs));
                Assert.Empty(AddFolder(s.Form, strPics));
                Assert.EndsWith("备份/" + Environment.MachineName + "-" + Environment.UserName, DataInfo.g_strBackUpPath);
                Assert.True(Pump(() => s.BackedUp(Path.Combine(strDocs, "a.txt")) && s.BackedUp(Path.Combine(strDocs, "sub", "big.bin"))
                    && s.BackedUp(Path.Combine(strPics, "p.txt")) && RowText(s.Form, 0, 2) == "完成" && RowText(s.Form, 1, 2) == "完成", 60));
                Assert.True(Pump(() => RowText(s.Form, 0, 1) != "--:--" && RowText(s.Form, 1, 1) != "--:--", 5));

                File.WriteAllText(Path.Combine(strDocs, "a.txt"), "changed");
                File.WriteAllText(Path.Combine(strPics, "new.txt"), "new file");
                Assert.True(Pump(() => s.BackedUp(Path.Combine(strDocs, "a.txt")) && s.BackedUp(Path.Combine(strPics, "new.txt")), 30));
            }
        }

        [Fact]
        public void HoursExcludingNowHoldTheBackupUntilChangedBack()
        {
            using (Session s = new Session())
            {
                int nHour = DateTime.Now.Hour;
                SetHoursInForm(s.Form, nHour == 0 ? 1 : 0, nHour == 0 ? 24 : nHour);
                Assert.Equal(nHour == 0 ? 24 : nHour, DataInfo.GetAutoBackupEnd());
                string strDir = s.MakeFolder("Held");
                File.WriteAllText(Path.Combine(strDir, "h.txt"), "held");
                Assert.Empty(AddFolder(s.Form, strDir));

                Assert.False(Pump(() => s.BackedUp(Path.Combine(strDir, "h.txt")), 4));
                Assert.Equal("等待备份", RowText(s.Form, 0, 2));

                SetHoursInForm(s.Form, 0, 24);
                Assert.Equal("24", DataInfo.GetConfig("AutoBackupEnd"));
                Assert.True(Pump(() => s.BackedUp(Path.Combine(strDir, "h.txt")) && RowText(s.Form, 0, 2) == "完成", 20));
            }
        }

        [Fact]
        public void BackupTableKeepsRecordsInOrderWithTheirTimes()
        {
            ClearBackupTable();
            DataInfo.g_strBackUpPath = "/备份/pc-user";
            DataInfo.InsertDirIntoBackupTable("/home/u/A");
            DataInfo.InsertDirIntoBackupTable("/home/u/B");
            DataInfo.UpdateBackupStartTime("/home/u/A", "100");
            DataInfo.UpdateBackupCompTime("/home/u/A", "200");

            Assert.Equal(new[] { "/home/u/A|/备份/pc-user|200|100", "/home/u/B|/备份/pc-user|0|0" }, DataInfo.GetBackupDirectory());
            Assert.Equal(DataInfo.GetBackupDirectory(), File.ReadAllLines(Path.Combine(Application.StartupPath, DataInfo.g_strBackupTable)));
            Assert.Equal(200, DataInfo.GetLastBackUpTime("/home/u/A"));
            Assert.Equal(0, DataInfo.GetLastBackUpTime("/home/u/B"));

            DataInfo.DeleteBackupDirectory(0);
            Assert.Equal(new[] { "/home/u/B|/备份/pc-user|0|0" }, DataInfo.GetBackupDirectory());
            string[] arrStatus = DataInfo.UpdateStatusRecArr(0, new string[] { "正在备份..5%", "等待备份", null, null, null, null, null, null, null, null });
            Assert.Equal(new string[] { "等待备份", null, null, null, null, null, null, null, null, null }, arrStatus);
            ClearBackupTable();
        }

        [Fact]
        public void AddingARootTheSameFolderOrAnEleventhFolderIsRefused()
        {
            ClearBackupTable();
            string strTmp = TempDir();
            try
            {
                DataInfo.InsertDirIntoBackupTable(strTmp);
                using (AutoBackUpForm form = new AutoBackUpForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Assert.Equal(new[] { "请选择一个文件夹！" }, AddFolder(form, "/"));
                    Assert.Equal(new[] { "备份列表已存在,无需重复添加！" }, AddFolder(form, strTmp));
                    for (int i = 1; i < 10; i++)
                    {
                        DataInfo.InsertDirIntoBackupTable(strTmp + i);
                    }
                    Assert.Equal(new[] { "最多支持10个文件夹自动备份！" }, AddFolder(form, null));
                    Assert.Equal(10, DataInfo.GetBackupDirectory().Count);
                    form.Close();
                }
            }
            finally
            {
                ClearBackupTable();
                Directory.Delete(strTmp, true);
            }
        }

        /// <summary>本次运行日志的各行 (程序仍在写)</summary>
        private static List<string> LogLines()
        {
            string strPath = (string)typeof(RuntimeLog).GetField("m_LogFilePath", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            using (StreamReader reader = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            }
        }

        [Fact]
        public void AWatchedFolderKeepsOneWatcherAcrossItsBackups()
        {
            using (Session s = new Session())
            {
                string strDir = s.MakeFolder("Watched");
                File.WriteAllText(Path.Combine(strDir, "a.txt"), "a");
                Assert.Empty(AddFolder(s.Form, strDir));
                Assert.True(Pump(() => s.BackedUp(Path.Combine(strDir, "a.txt")), 20));
                // 监控到的新文件引起一次备份, 之后该文件夹再次登记为监控
                File.WriteAllText(Path.Combine(strDir, "b.txt"), "b");
                Assert.True(Pump(() => s.BackedUp(Path.Combine(strDir, "b.txt")), 20));
                Pump(() => false, 1);

                // 每个在跑的 watcher 为新文件记一行 "新增文件" 或 "文件修改"
                string strNew = Path.Combine(strDir, "c.txt");
                File.WriteAllText(strNew, "c");
                Assert.True(Pump(() => s.BackedUp(strNew), 20));
                Assert.Single(LogLines().Where(l => l.EndsWith("新增文件" + strNew) || l.EndsWith("文件修改" + strNew)));
            }
        }

        [Fact]
        public void StoppingABackupThatReplacesADeviceFileKeepsTheOldCopyAndUploadsGoOn()
        {
            using (Session s = new Session())
            {
                string strDir = s.MakeFolder("Replace");
                string strLocal = Path.Combine(strDir, "r.bin");
                byte[] data = new byte[40 * 1024 * 1024];
                new Random(4).NextBytes(data);
                File.WriteAllBytes(strLocal, data);
                // 设备上已有较旧的备份
                string strRemote = s.Remote(strLocal);
                Directory.CreateDirectory(Path.GetDirectoryName(strRemote));
                File.WriteAllText(strRemote, "old copy");
                File.SetLastWriteTime(strRemote, new DateTime(2020, 1, 1));

                Assert.Empty(AddFolder(s.Form, strDir));
                // 旧文件改名为 r.binbk 后新文件开始上传; 如界面先暂停再删除该文件夹
                Assert.True(Pump(() => File.Exists(strRemote + "bk"), 30));
                FileTransmit.SetAutobackupPause(true);
                FileTransmit.StopAutoBackTask();
                Assert.True(Pump(() => File.Exists(strRemote) && File.ReadAllText(strRemote) == "old copy", 10));
                FileTransmit.SetAutobackupPause(false);

                // 之后主窗口的上传照常完成
                string strUp = Path.Combine(s.MakeFolder("Up"), "up.txt");
                File.WriteAllText(strUp, "up");
                ((MainForm)Field(s, "m_main")).AddUploadFiles(new string[] { strUp });
                Assert.True(Pump(() => FileTransmit.IsTaskCompleted(DataInfo.g_strMyDocumentPath.TrimEnd('/') + "/up.txt"), 15));
            }
        }

        [Fact]
        public void FilesOthersOnlyReadAreStillListedForBackup()
        {
            string strTmp = TempDir();
            string strReadOnly = Path.Combine(strTmp, "ro.txt");
            string strOpen = Path.Combine(strTmp, "open.txt");
            try
            {
                File.WriteAllText(strReadOnly, "read-only");
                File.SetAttributes(strReadOnly, FileAttributes.ReadOnly);
                File.WriteAllText(strOpen, "open in a viewer");
                FileTransmit.InitConnect();
                List<string> listNeed = new List<string>();
                // 另一程序只读打开着它, 不许别人写
                using (new FileStream(strOpen, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    FileTransmit.GetLocalFileLastEditTime(strTmp, 0, ref listNeed);
                }
                Assert.Equal(new[] { strOpen, strReadOnly }, listNeed.OrderBy(f => f, StringComparer.Ordinal));
            }
            finally
            {
                File.SetAttributes(strReadOnly, FileAttributes.Normal);
                Directory.Delete(strTmp, true);
            }
        }

        [Fact]
        public void TheLastQueuedUploadMovesToTheTop()
        {
            string strTmp = TempDir();
            List<int> listID = new List<int>();
            try
            {
                int nBase = FileTransmit.GetUploadTaskListCount();
                for (int i = 0; i < 3; i++)
                {
                    string strFile = Path.Combine(strTmp, i + ".txt");
                    File.WriteAllText(strFile, "upload " + i);
                    listID.Add(FileTransmit.AddUpLoadTask(FileFactory.Instance().CreateUploadFile(strFile, "/" + i + ".txt", WinApi.GetTimeStamp(), true)));
                }
                FileTransmit.PlaceUpLoadTaskToTheTop(nBase + 2);
                Assert.Equal(listID[2], FileTransmit.GetUpLoadTaskIDByIndex(0));
                // 队列之外的位置不改变顺序
                FileTransmit.PlaceUpLoadTaskToTheTop(nBase + 3);
                Assert.Equal(listID[2], FileTransmit.GetUpLoadTaskIDByIndex(0));
            }
            finally
            {
                listID.ForEach(n => FileTransmit.DeleteUploadTaskByTaskID(n));
                Directory.Delete(strTmp, true);
            }
        }

        [Fact]
        public void FoldersWaitingInTheSamePassAreAllBackedUp()
        {
            using (Session s = new Session())
            {
                // 等开机扫描结束, 之后被挤掉的备份不会再由它补上
                FieldInfo first = typeof(FileTransmit).GetField("m_Firstautoback", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.True(Pump(() => !(bool)first.GetValue(null), 20));
                int nHour = DateTime.Now.Hour;
                SetHours(nHour == 0 ? 1 : 0, nHour == 0 ? 24 : nHour);
                List<string> listFile = new List<string>();
                foreach (string strName in new[] { "One", "Two", "Three" })
                {
                    string strDir = s.MakeFolder(strName);
                    listFile.Add(Path.Combine(strDir, strName + ".txt"));
                    File.WriteAllText(listFile.Last(), strName);
                    Assert.Empty(AddFolder(s.Form, strDir));
                }

                // 三个文件夹都在等, 进入备份时段后一次只启动一个, 依次备份
                SetHours(0, 24);
                Assert.True(Pump(() => listFile.All(s.BackedUp), 30));
            }
        }

        [Fact]
        public void AFolderHoldingANameThatCannotBeReadIsStillBackedUp()
        {
            using (Session s = new Session())
            {
                string strDir = s.MakeFolder("Odd");
                File.WriteAllText(Path.Combine(strDir, "ok.txt"), "fine");
                Directory.CreateDirectory(Path.Combine(strDir, "sub"));
                // 旧压缩包里 GBK 编码的文件名 "文档.txt": 不是 UTF-8, 这里读不出它的大小
                string strOdd = "b'" + Path.Combine(strDir, "sub") + "/\\xce\\xc4\\xb5\\xb5.txt'";
                System.Diagnostics.Process.Start("python3", "-c \"open(" + strOdd + ", 'wb').write(b'gbk')\"").WaitForExit();
                try
                {
                    Assert.Equal(1, Directory.GetFiles(Path.Combine(strDir, "sub")).Length);
                    Assert.Empty(AddFolder(s.Form, strDir));
                    Assert.True(Pump(() => s.BackedUp(Path.Combine(strDir, "ok.txt")) && RowText(s.Form, 0, 2) == "完成", 30));
                }
                finally
                {
                    System.Diagnostics.Process.Start("python3", "-c \"import os; os.remove(" + strOdd + ")\"").WaitForExit();
                }
            }
        }
    }
}
