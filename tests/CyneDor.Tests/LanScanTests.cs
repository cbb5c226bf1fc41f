using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyneDor;
using CyneDor.Controls;
using CyneDor.LANScanForm;
using Xunit;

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
        private readonly string m_strStorage = Path.Combine(Path.GetTempPath(), "cynedor-lan-" + Guid.NewGuid().ToString("N"));
        private Process m_device;

        public LanScanTests()
        {
            Environment.SetEnvironmentVariable("SADP_ADDRESS", IP + ":37111");
            File.Delete(Path.Combine(Application.StartupPath, DataInfo.g_strDeviceIni));
            ServerManage.Dispose();
            DataInfo.g_bHttps = false;
            StartDevice();
        }

        public void Dispose()
        {
            SadpApi.StopSearch();
            StopDevice();
            File.Delete(Path.Combine(Application.StartupPath, DataInfo.g_strDeviceIni));
            Directory.Delete(m_strStorage, true);
        }

        private void StartDevice()
        {
            string dir = Path.GetDirectoryName(typeof(LanScanTests).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs/device/device.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            m_device = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs/device/device.py") + "\" --storage \"" + m_strStorage
                + "\" --ip " + IP + " --sadp-port 37111 --serial " + SN) { UseShellExecute = false });
            Wait(() => Answers(), 5000);
        }

        private void StopDevice()
        {
            m_device.Kill();
            m_device.WaitForExit(5000);
        }

        private static bool Answers()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + IP + "/explorer/");
                request.Timeout = 1000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Runs the UI until the condition holds or the time is up.</summary>
        private static bool Wait(Func<bool> cond, int nMs)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!cond())
            {
                if (watch.ElapsedMilliseconds > nMs)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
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
            Assert.True(Wait(() => search.GetSearchDeviceCount() == 1, 10000));
            page = search;
            return form;
        }

        private static void PressAdd(LANScanMainForm form)
        {
            DorderixButton btn = form.Controls.OfType<DorderixButton>().Single();
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(btn, new object[] { EventArgs.Empty });
        }

        private static void TickCard(DeviceSearchPage page)
        {
            Wait(() => page.Controls.OfType<DorderixCheckBoxMultiItem>().Any(), 2000);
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
                Wait(() => false, 500);
                Assert.True(form.Visible);
                Assert.Null(DataInfo.IniReadIp("Location", "IP"));

                TickCard(page);
                PressAdd(form);
                Assert.True(Wait(() => !form.Visible, 10000));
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
                StopDevice();

                TickCard(page);
                PressAdd(form);
                // 添加失败页 (m_listForms[1]), 标题"添加失败", 按钮变为"重新尝试"
                Assert.True(Wait(() => form.Text == "添加失败", 10000));
                Assert.True(form.m_listForms[1].Visible);
                Assert.False(page.Visible);
                Assert.Equal("重新尝试", form.Controls.OfType<DorderixButton>().Single().ForText);
                Assert.Equal(DialogResult.Cancel, login.GetDialogResult());

                StartDevice();
                PressAdd(form);
                Assert.True(Wait(() => !form.Visible, 10000));
                Assert.Equal(DialogResult.OK, login.GetDialogResult());
                form.Dispose();
            }
        }
    }
}
