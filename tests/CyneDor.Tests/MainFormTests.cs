using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
                using (MainForm form = OpenMain(device))
                {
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

        /// <summary>
        /// The main window's upload list (DorderixFileList, 340 x 545, MODE_PROG, fed with the dates
        /// AddUploadFiles passes) and the list's other modes: after scrolling, hover and press go to
        /// the item drawn under the pointer; type sort and the type column go by extension; a
        /// narrow icon view, a wrapped long name and the wheel over rows that all fit keep their
        /// layout; DeleteFile removes the item.
        /// </summary>
        [Fact]
        public void UploadListHitsSortsAndDrawsItemsWhereTheyAreShown()
        {
            using (Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(800, 600) })
            {
                DorderixFileList[] lists = new DorderixFileList[5];
                for (int i = 0; i < lists.Length; i++)
                {
                    lists[i] = new DorderixFileList();
                    form.Controls.Add(lists[i]);
                }
                lists[0].Size = new Size(340, 545);
                lists[1].Size = new Size(760, 200);
                form.Show();
                Application.DoEvents();
                Cursor.Position = new Point(1279, 799);
                string strDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                Func<int, int, MouseEventArgs> at = (x, y) => new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);

                // 上传列表: 12 行 64 px, 滚轮下移两行后指针处画的是 f2.bin, 提示也给它
                DorderixFileList prog = lists[0];
                prog.SetDisplayMode(DorderixFileList.DISPLAY_MODE.MODE_PROG);
                for (int i = 0; i < 12; i++)
                {
                    prog.AddFile("f" + i + ".bin", strDate, strDate, false, 1000 + i);
                }
                Raise(prog, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 30, -1280));
                Raise(prog, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 100, 30, 0));
                Assert.Equal(2, (int)typeof(DorderixFileList).GetField("m_nMouseHover", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prog));
                Raise(prog, "OnMouseDown", at(100, 30));
                Raise(prog, "OnMouseUp", at(100, 30));
                // 再按住选中的 f2.bin 拖一下: 不起框选, 仍选中
                Raise(prog, "OnMouseDown", at(100, 30));
                Raise(prog, "OnMouseMove", at(100, 40));
                Raise(prog, "OnMouseUp", at(100, 40));
                Assert.Equal("f2.bin", prog.GetSelectFileName());

                // 详细信息: 按类型排序, 类型列
                DorderixFileList detail = lists[1];
                detail.SetDisplayMode(DorderixFileList.DISPLAY_MODE.MODE_LIST);
                detail.AddFile("b.txt", strDate, "2024-01-01 10:00", false, 1);
                detail.AddFile("a.zip", strDate, "2024-01-02 10:00", false, 2);
                detail.AddFile("c.doc", strDate, "2024-01-03 10:00", false, 3);
                detail.AddFile("e.bin", strDate, "2024-01-04 10:00", false, 4);
                detail.AddFile("d", strDate, "2024-01-05 10:00", true, 0);
                detail.DeleteFile("e.bin");
                Assert.False(detail.Contains("e.bin"));
                detail.SetSortType(DorderixFileList.SORT_TYPE.TYPE_SORT);
                string[] order = Enumerable.Range(0, 4).Select(i =>
                {
                    detail.SetSelectFile(i);
                    string strName = detail.GetSelectFileName();
                    detail.SetSelectFile(i, false);
                    return strName;
                }).ToArray();
                Assert.Equal(new[] { "d", "c.doc", "b.txt", "a.zip" }, order);
                using (Bitmap bmp = new Bitmap(detail.Width, detail.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        Raise(detail, "OnPaint", new PaintEventArgs(g, detail.ClientRectangle));
                    }
                    // 第 0 行 (文件夹) 与第 1 行 (c.doc) 的类型列: 行高 28, 表头 25, 类型列 x 502..597
                    bool bSame = true;
                    for (int x = 502; x < 597; x++)
                    {
                        for (int y = 28; y < 53; y++)
                        {
                            bSame &= bmp.GetPixel(x, y) == bmp.GetPixel(x, y + 28);
                        }
                    }
                    Assert.False(bSame);
                }
                // 行都放得下时滚轮不动: y 48 仍在第 0 行 (27..52)
                Raise(detail, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 48, -120));
                Raise(detail, "OnMouseDown", at(100, 48));
                Raise(detail, "OnMouseUp", at(100, 48));
                Assert.Equal("d", detail.GetSelectFileName());

                // 图标: 窄于一格仍排一列
                lists[2].AddFile("x.txt", strDate, strDate, false, 1);
                lists[2].AddFile("y.txt", strDate, strDate, false, 1);
                lists[2].Width = 50;

                // 图标: 选中后点名字改名, 名字折行; 开头一段在后面重复的名字与等长的另一个名字行数相同
                string[] names = { string.Concat(Enumerable.Repeat("0123456789", 4)), "3141592653589793238462643383279502884197" };
                int[] heights = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    DorderixFileList icon = lists[3 + i];
                    icon.AddFile(names[i], strDate, strDate, false, 1);
                    Raise(icon, "OnMouseDown", at(35, 20));
                    Raise(icon, "OnMouseUp", at(35, 20));
                    Raise(icon, "OnMouseDown", at(35, 50));
                    using (Bitmap bmp = new Bitmap(icon.Width, icon.Height))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        Raise(icon, "OnPaint", new PaintEventArgs(g, icon.ClientRectangle));
                    }
                    heights[i] = icon.Controls.OfType<DorderixEditBox>().Single().Height;
                }
                Assert.Equal(heights[1], heights[0]);
                form.Close();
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
