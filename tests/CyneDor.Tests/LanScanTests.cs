using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyneDor;
using CyneDor.Controls;
using CyneDor.LANScanForm;
using Xunit;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    /// <summary>
    /// Adding a device by LAN scan: LANScanMainForm opened as LoginForm opens it, the device stand-in
    /// (stubs/device/device.py) on 127.0.0.11 answering the SADP inquiry on UDP 37111.
    /// </summary>
    public class LanScanTests : IDisposable
    {
        private const string IP = "127.0.0.11";
        private const string SN = "SNLAN0011";
        private readonly DeviceStandIn m_device;

        public LanScanTests()
        {
            Environment.SetEnvironmentVariable("SADP_ADDRESS", IP + ":37111");
            File.Delete(Path.Combine(Application.StartupPath, DataInfo.g_strDeviceIni));
            ServerManage.Dispose();
            DataInfo.g_bHttps = false;
            m_device = new DeviceStandIn(IP, "--sadp-port 37111 --serial " + SN);
        }

        public void Dispose()
        {
            SadpApi.StopSearch();
            m_device.Dispose();
            File.Delete(Path.Combine(Application.StartupPath, DataInfo.g_strDeviceIni));
        }

        /// <summary>The scan form as LoginForm.LanscanBtn_MouseDown opens it, shown, with the device's card listed.</summary>
        private static LANScanMainForm OpenScan(LoginForm login, out DeviceSearchPage page)
        {
            LANScanMainForm form = new LANScanMainForm();
            form.SetActiveFlag(true);
            form.BtnCloseClick += login.OnBtnLanScanCloseClick;
            form.LanLoginSuccess += login.OnBtnExperientClick;
            form.Show();
            DeviceSearchPage search = (DeviceSearchPage)form.m_listForms[0];
            Assert.True(Pump(() => search.GetSearchDeviceCount() == 1, 10));
            page = search;
            return form;
        }

        private static void PressAdd(LANScanMainForm form)
        {
            DorderixButton btn = form.Controls.OfType<DorderixButton>().Single();
            Raise(btn, "OnClick", EventArgs.Empty);
        }

        private static void TickCard(DeviceSearchPage page)
        {
            Pump(() => page.Controls.OfType<DorderixCheckBoxMultiItem>().Any(), 2);
            page.Controls.OfType<DorderixCheckBoxMultiItem>().Single().m_bSelected = true;
        }

        [Fact]
        public void TickedCardIsAddedAndSaved()
        {
            using (LoginForm login = new LoginForm())
            {
                DeviceSearchPage page;
                LANScanMainForm form = OpenScan(login, out page);

                // 未勾选设备: 什么也不变
                PressAdd(form);
                Pump(() => false, 0.5);
                Assert.True(form.Visible);
                Assert.Null(DataInfo.IniReadIp("Location", "IP"));

                TickCard(page);
                PressAdd(form);
                Assert.True(Pump(() => !form.Visible, 10));
                Assert.Equal(DialogResult.OK, login.GetDialogResult());
                Assert.Equal(IP, DataInfo.IniReadIp("Location", "IP"));
                Assert.Equal(SN, DataInfo.IniReadIp("Device", "SN"));
                Assert.Equal("", DataInfo.IniReadIp("Remote", "UUID"));
                form.Dispose();
            }
        }

        [Fact]
        public void AddFailsWhileDeviceIsDownAndRetrySucceeds()
        {
            using (LoginForm login = new LoginForm())
            {
                DeviceSearchPage page;
                LANScanMainForm form = OpenScan(login, out page);
                m_device.Stop();

                TickCard(page);
                PressAdd(form);
                // 添加失败页 (m_listForms[1]), 标题"添加失败", 按钮变为"重新尝试"
                Assert.True(Pump(() => form.Text == "添加失败", 10));
                Assert.True(form.m_listForms[1].Visible);
                Assert.False(page.Visible);
                Assert.Equal("重新尝试", form.Controls.OfType<DorderixButton>().Single().ForText);
                Assert.Equal(DialogResult.Cancel, login.GetDialogResult());

                m_device.Start();
                PressAdd(form);
                Assert.True(Pump(() => !form.Visible, 10));
                Assert.Equal(DialogResult.OK, login.GetDialogResult());
                form.Dispose();
            }
        }

        /// <summary>
        /// As Program runs the start screen: 局域网扫描 → 添加失败 → link 手动输入IP地址 → "<" in the manual form;
        /// the start screen shown again must take input (not stay disabled by the scan dialog).
        /// </summary>
        [Fact]
        public void FailPageLinkThenBackLeavesStartScreenEnabled()
        {
            using (LoginForm login = new LoginForm())
            {
                int nStep = 0;
                bool bEnabledAfterBack = false;
                Stopwatch sw = Stopwatch.StartNew();
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
                user.Tick += delegate
                {
                    LANScanMainForm scan = Application.OpenForms.OfType<LANScanMainForm>().FirstOrDefault(f => f.Visible);
                    ManualInputForm manual = Application.OpenForms.OfType<ManualInputForm>().FirstOrDefault(f => f.Visible);
                    if (nStep == 0 && login.Visible)
                    {
                        // 局域网扫描 (posted: its dialog blocks until it closes)
                        nStep = 1;
                        login.BeginInvoke(new MethodInvoker(() => Raise(login.Controls["LanscanBtn"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))));
                    }
                    else if (nStep == 1 && scan != null && ((DeviceSearchPage)scan.m_listForms[0]).GetSearchDeviceCount() == 1)
                    {
                        nStep = 2;
                        m_device.Stop();
                        TickCard((DeviceSearchPage)scan.m_listForms[0]);
                        PressAdd(scan);
                    }
                    else if (nStep == 2 && scan != null && scan.Text == "添加失败")
                    {
                        nStep = 3;
                        LinkLabel link = (LinkLabel)scan.Controls["ipLinkLabel"];
                        scan.BeginInvoke(new MethodInvoker(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) })));
                    }
                    else if (nStep == 3 && manual != null)
                    {
                        nStep = 4;
                        manual.BeginInvoke(new MethodInvoker(() => Raise(manual.Controls["ManualInputBackBtn"], "OnClick", EventArgs.Empty)));
                    }
                    else if ((nStep == 4 && login.Visible && scan == null && manual == null) || sw.ElapsedMilliseconds > 30000)
                    {
                        Pump(() => false, 0.5);
                        bEnabledAfterBack = nStep == 4 && login.Enabled;
                        user.Stop();
                        // a start screen left disabled does not close
                        login.Enabled = true;
                        login.Close();
                    }
                };
                user.Start();
                login.ShowDialog();
                user.Dispose();

                Assert.True(bEnabledAfterBack);
                Assert.Equal(DialogResult.Cancel, login.GetDialogResult());
            }
        }

        /// <summary>
        /// Devices reported on the SADP library's own thread while the list is read, as the search page's
        /// timer reads it: one test responder answers the inquiry for 200 devices.
        /// </summary>
        [Fact]
        public void DevicesFoundWhileTheListIsReadAreAllListed()
        {
            const int N = 200;
            using (UdpClient devices = new UdpClient(new IPEndPoint(IPAddress.Parse(IP), 37119)))
            {
                Environment.SetEnvironmentVariable("SADP_ADDRESS", IP + ":37119");
                Thread answer = new Thread(() =>
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    if (!devices.Client.Poll(10000000, SelectMode.SelectRead))
                    {
                        return;
                    }
                    devices.Receive(ref from);
                    for (int i = 0; i < N; i++)
                    {
                        byte[] data = Encoding.ASCII.GetBytes("serial=SNRACE" + i + "\nipv4=" + IP + "\ndesc=CyneDor-H202\nactivated=1\n");
                        devices.Send(data, data.Length, from);
                        Thread.Sleep(i % 10 == 0 ? 1 : 0);
                    }
                });
                answer.Start();
                SadpApi.StartSearch();
                // read without pause, as a busy page would
                Stopwatch watch = Stopwatch.StartNew();
                while (SadpApi.GetActiveDeviceList(true).Count < N && watch.Elapsed.TotalSeconds < 10)
                {
                }
                Assert.Equal(N, SadpApi.GetDeviceList().Select(d => d.m_strSerialNo).Distinct().Count());
                answer.Join();
            }
        }

        /// <summary>
        /// The listed card keeps the colours DeviceItem gives it before it loads; a click on it ticks it, and
        /// GetCheckState/SetCheck follow the tick the page reads.
        /// </summary>
        [Fact]
        public void CardKeepsItsColoursAndCheckStateFollowsClickAndSetCheck()
        {
            // 失败时也关掉扫描窗口, 免得它的定时器取走下一个用例的设备
            DeviceSearchPage page;
            using (LoginForm login = new LoginForm())
            using (LANScanMainForm form = OpenScan(login, out page))
            {
                Assert.True(Pump(() => page.Controls.OfType<DorderixCheckBoxMultiItem>().Any(c => c.Created), 2));
                Application.DoEvents();
                DorderixCheckBoxMultiItem card = page.Controls.OfType<DorderixCheckBoxMultiItem>().Single();
                Assert.Equal(System.Drawing.Color.FromArgb(51, 51, 51), card.TextForeColor);

                MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, card.m_rectSelect.X + 2, card.m_rectSelect.Y + 2, 0);
                Raise(card, "OnMouseDown", me);
                Raise(card, "OnMouseClick", me);
                Raise(card, "OnMouseUp", me);
                DeviceInfo info = null;
                Assert.True(page.GetCheckedDevice(ref info));
                Assert.Equal(CheckState.Checked, card.GetCheckState());

                // 调用方取消勾选: 页面不再有勾选的设备
                Assert.Equal(CheckState.Checked, card.SetCheck(CheckState.Unchecked));
                Assert.False(page.GetCheckedDevice(ref info));
                Assert.Equal(CheckState.Unchecked, card.GetCheckState());
                card.SetCheck(CheckState.Checked);
                Assert.True(page.GetCheckedDevice(ref info));
            }
        }
    }
}
