using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyneDor;
using Xunit;
using ZXing;
using ZXing.Common;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    /// <summary>
    /// The QR add as the user does it: start screen → 二维码添加 → 添加设备 → (mono's file dialog) → message box,
    /// against the device stand-in on 127.0.0.12 (SADP port 37112).
    /// </summary>
    public class QrCodeTests : IDisposable
    {
        private const string IP = "127.0.0.12";
        private const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly string m_strDir = TempDir();
        private DeviceStandIn m_device;
        private string m_strLastMessage;      // 最后一个提示框的文字
        private readonly string m_strOldSadp = Environment.GetEnvironmentVariable("SADP_ADDRESS");
        private readonly string m_strOldIni = DataInfo.g_strDeviceIni;

        public QrCodeTests()
        {
            Environment.SetEnvironmentVariable("SADP_ADDRESS", IP + ":37112");
            // Device.ini of this test alone (the test host's folder is shared by every test run on the machine)
            DataInfo.g_strDeviceIni = Path.Combine(m_strDir, "Device.ini");
            Environment.SetEnvironmentVariable("ORBWEB_DEVICE_HOST", IP);
            // orbweb.Exec runs StartupPath\orbweb\<map>orbweb.exe; under the test host StartupPath is the host's folder
            string strRelayDir = Path.Combine(Application.StartupPath, "orbweb");
            Directory.CreateDirectory(strRelayDir);
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "orbweb"), "*.exe"))
            {
                File.Copy(f, Path.Combine(strRelayDir, Path.GetFileName(f)), true);
            }
            // mono's file dialog falls back to the Desktop folder when its remembered one is gone, and refuses
            // to open anything while that folder is missing
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            DataInfo.UpdateAccessMethod(new AccessMethod());
            DataInfo.g_IsAccessSend = false;
        }

        public void Dispose()
        {
            DataInfo.CloseOrbWeb();
            Environment.SetEnvironmentVariable("SADP_ADDRESS", m_strOldSadp);
            DataInfo.g_strDeviceIni = m_strOldIni;
            m_device?.Dispose();
            Thread.Sleep(500);  // 中继读到停止标志后退出
            Directory.Delete(m_strDir, true);
        }

        private string QrImage(string strText)
        {
            string strPath = Path.Combine(m_strDir, Guid.NewGuid().ToString("N") + ".png");
            BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 240, Height = 240 } };
            using (Bitmap bmp = strText == null ? new Bitmap(240, 240) : writer.Write(strText))
            {
                bmp.Save(strPath, ImageFormat.Png);
            }
            return strPath;
        }

        private static string Payload(string strSn, string strUUid)
        {
            return "{\"Bios\":\"B1.0\",\"Version\":\"V1.2\",\"Sn\":\"" + strSn + "\",\"UUid\":\"" + strUUid + "\",\"Active\":\"1\",\"UUidType\":\"1\"}";
        }

        /// <summary>
        /// Answers the dialogs while <paramref name="action"/> runs: the file dialog gets <paramref name="strImage"/>,
        /// each message box OK (its text is kept in m_strLastMessage).
        /// </summary>
        private void WithDialogsAnswered(string strImage, Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                {
                    if (form.Text == "请选择二维码文件")
                    {
                        // mono's own file dialog: type the name, press Open
                        object dialog = form.GetType().GetField("owner", ANY).GetValue(form);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", ANY).GetValue(dialog)).Text = strImage;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", ANY).GetValue(dialog)).PerformClick();
                    }
                    else if (form is DorderixMessageBoxForm)
                    {
                        m_strLastMessage = form.Controls.OfType<Label>().First().Text;
                        form.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>LoginForm → 二维码添加 → 添加设备 with the image; returns the start screen's result.</summary>
        private DialogResult AddByQrCode(string strImage, string strWaitForSerial)
        {
            using (LoginForm login = new LoginForm())
            {
                login.Show();
                Pump(() => strWaitForSerial == null || SadpApi.GetDeviceList().Any(d => d.m_strSerialNo == strWaitForSerial), 5);
                System.Windows.Forms.Timer click = new System.Windows.Forms.Timer { Interval = 300 };
                click.Tick += (s, e) =>
                {
                    click.Stop();
                    QRCodeScanForm qr = Application.OpenForms.OfType<QRCodeScanForm>().First();
                    typeof(QRCodeScanForm).GetMethod("OnAddDeviceClick", ANY).Invoke(qr, new object[] { qr, EventArgs.Empty });
                    // A refused image leaves the QR form open: go back to the start screen
                    if (m_strLastMessage != "二维码识别成功，是否登录?")
                    {
                        typeof(QRCodeScanForm).GetMethod("QRCodeBackBtn_Click", ANY).Invoke(qr, new object[] { qr, EventArgs.Empty });
                    }
                };
                WithDialogsAnswered(strImage, () =>
                {
                    click.Start();
                    // The QR form is modal; remote polling ends in DeviceConnected within ~10 s
                    typeof(LoginForm).GetMethod("QrCodeBtn_MouseDown", ANY).Invoke(login, new object[] { login, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                });
                click.Dispose();
                return login.GetDialogResult();
            }
        }

        [Fact]
        public void QrImageOfFoundDeviceAddsItLocally()
        {
            m_device = new DeviceStandIn(IP, "--sadp-port 37112 --serial CDQR12LOCAL --uuid UUID-QR12-LOCAL");

            DialogResult result = AddByQrCode(QrImage(Payload("CDQR12LOCAL", "UUID-QR12-LOCAL")), "CDQR12LOCAL");

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(IP, DataInfo.IniReadIp("Location", "IP"));
            Assert.Equal("", DataInfo.IniReadIp("Remote", "UUID"));
            Assert.False(DataInfo.g_IsRemote);
        }

        // Not found by the scan: the relayed device port asks for the access method; with a public address the
        // device is reached there, without one through the HTTP relay.
        [Theory]
        [InlineData("")]
        [InlineData("--pub-addr " + IP + " --pub-http-port 80")]
        public void QrImageOfUnfoundDeviceConnectsRemotely(string strPub)
        {
            m_device = new DeviceStandIn(IP, "--sadp-port 37112 --no-sadp --serial CDQR12REMOTE --uuid UUID-QR12-REMOTE " + strPub);

            DialogResult result = AddByQrCode(QrImage(Payload("CDQR12REMOTE", "UUID-QR12-REMOTE")), null);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("UUID-QR12-REMOTE", DataInfo.IniReadIp("Remote", "UUID"));
            Assert.Equal("", DataInfo.IniReadIp("Location", "IP"));
            string strServer = ServerManage.Instance().m_strServerIP;
            Assert.Equal(strPub == "" ? "127.0.0.1:" + DataInfo.LocalHttpPort() : IP + ":80", strServer);
            Assert.NotNull(Get("http://" + strServer + "/explorer/"));
        }

        [Theory]
        [InlineData(null, "无法识别二维码")]
        [InlineData("{\"Bios\":\"B1.0\",\"Version\":\"V1.2\",\"Sn\":\"CDQR12\",\"UUid\":\"U\",\"Active\":\"1\"}", "二维码格式不正确!")]
        [InlineData("{\"Bios\":\"B1.0\",\"Version\":\"\",\"Sn\":\"CDQR12\",\"UUid\":\"U\",\"Active\":\"1\",\"UUidType\":\"1\"}", "未识别到设备信息.")]
        public void RefusedImageSaysWhy(string strText, string strMessage)
        {
            DialogResult result = AddByQrCode(QrImage(strText), null);

            Assert.Equal(strMessage, m_strLastMessage);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void CloseexeWithoutAStartedClientDoesNothing()
        {
            new orbweb().closeexe();
        }
    }
}
