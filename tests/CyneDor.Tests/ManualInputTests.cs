using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyneDor;
using Xunit;
using static CyneDor.Tests.TestSupport;

namespace CyneDor.Tests
{
    /// <summary>Adding a device by typing its address (ManualInputForm), with the device stand-in on 127.0.0.13.</summary>
    public class ManualInputTests
    {
        const string DEVICE_IP = "127.0.0.13";

        [Fact]
        public void TypedAddressAddsDeviceAndStartScreenReturnsOk()
        {
            using (new DeviceStandIn(DEVICE_IP, "--sadp-port 37113 --serial SN202MANUAL"))
            {
                File.Delete(Path.Combine(Application.StartupPath, DataInfo.g_strDeviceIni));
                Stopwatch sw = Stopwatch.StartNew();

                // As Program: the start screen runs as a dialog; a timer plays the user
                using (LoginForm login = new LoginForm())
                {
                    int nStep = 0;
                    System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
                    user.Tick += delegate
                    {
                        ManualInputForm manual = Application.OpenForms.OfType<ManualInputForm>().FirstOrDefault(f => f.Visible);
                        if (nStep == 0 && login.Visible)
                        {
                            // 手动输入 (posted: its dialog blocks until it closes)
                            nStep = 1;
                            login.BeginInvoke(new MethodInvoker(() => Raise(login.Controls["ManualInputBtn"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0))));
                        }
                        else if (nStep == 1 && manual != null)
                        {
                            nStep = 2;
                            manual.Controls["textBoxIP"].Text = DEVICE_IP;
                            Raise(manual.Controls["btnLogin"], "OnClick", EventArgs.Empty);
                        }
                        else if (sw.ElapsedMilliseconds > 15000)
                        {
                            login.Close();
                        }
                    };
                    user.Start();
                    login.ShowDialog();
                    user.Dispose();

                    Assert.Equal(DialogResult.OK, login.GetDialogResult());
                }
                Assert.Equal(DEVICE_IP, DataInfo.IniReadIp("Location", "IP"));
                Assert.Equal("SN202MANUAL", DataInfo.IniReadIp("Device", "SN"));
            }
        }

        [Fact]
        public void MalformedAddressIsRefusedWithWarningAndSendsNothing()
        {
            using (ManualInputForm manual = new ManualInputForm())
            {
                manual.Show();
                ServerManage.Instance().m_strServerIP = "";
                string strWarning = null;
                // The warning box is modal: read its text and close it
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 50 };
                user.Tick += delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != manual && f.Visible && f.Modal);
                    if (box != null)
                    {
                        strWarning = string.Join(" ", box.Controls.OfType<Label>().Select(l => l.Text));
                        box.Close();
                    }
                };
                user.Start();
                manual.Controls["textBoxIP"].Text = "127.0.13";
                Raise(manual.Controls["btnLogin"], "OnClick", EventArgs.Empty);
                user.Dispose();

                Assert.Contains("IP地址格式不正确", strWarning);
                // nothing sent: no server address, the button was not disabled for a request
                Assert.Equal("", ServerManage.Instance().m_strServerIP);
                Assert.True(manual.Controls["btnLogin"].Enabled);
            }
        }
    }
}
