/*
 * This window appears after a QR-code add has failed and lets the user retry. On retry it first
 * looks for the scanned serial in the SADP device list captured at load. If it is found, it logs
 * in over the LAN; otherwise it starts a remote port connection. timer1 then polls once a second
 * and escalates step by step from requesting an access method, to starting OrbWeb, to using a
 * public mapped address. timer2 restores the idle screen if no remote route has succeeded within
 * 60 s. Outcomes leave through events, and the handlers share DataInfo static flags such as
 * g_IsAccessSend, g_IsRemoteConnect and g_IsRemote.
 */
using CyneDor.BaseForms;
using CyneDor.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CyneDor
{
    public class QRCodeLoginFailForm : BaseLoginForm
    {
        /// <summary>
        /// Shared signature for all five outgoing events; every raise passes this form and an empty
        /// EventArgs.
        /// </summary>
        public delegate void AddDeviceEvent(object sender, EventArgs e);

        private DorderixButton QRFailFormBackBtn;
        private CNPOPSOFT.Controls.LoadingCircle loadingCircle1;
        private LinkLabel ManualInputBtn;
        private LinkLabel LanScanBtn;
        private DorderixButton btnLogin;
        private Panel panel3;
        private Label label5;
        private Label label4;
        private Label label3;
        private Panel panel2;
        private Panel panel1;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Set by timer1 once any remote route is adopted and cleared in Load; timer2 reads it to
        /// decide whether to time out.
        /// </summary>
        private bool m_bRemotePass = false;  //远程公网访问连接成功
        private Timer timer1;
        private Timer timer2;
        private Label label6;

        /// <summary>
        /// 设备信息
        /// </summary>
        public DeviceInfo m_deviceInfo = new DeviceInfo();

        /// <summary>
        /// 保存扫码获取的设备信息
        /// </summary>
        private Dictionary<string, string> m_QRDeviceInfo = new Dictionary<string, string>();
        
        /// <summary>
        /// 设备扫描列表
        /// </summary>
        private List<DeviceInfo> m_listSadpDevice = new List<DeviceInfo>();                //sadp搜索到设备

        /// <summary>
        /// 连接次数计时器
        /// </summary>
        private int m_nRequestPortTime = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Each event below is raised only when a handler is attached, and always after this form
        /// has called Dispose, so handlers must not touch its controls.
        /// </summary>
        public event AddDeviceEvent QRFailFormBackClick = null;

        public event AddDeviceEvent QRFailFormCloseClick = null;

        public event AddDeviceEvent DeviceConnected = null;

        public event AddDeviceEvent LANScanClick = null;

        public event AddDeviceEvent ManualClick = null;

        public QRCodeLoginFailForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent enables both timers, so they are switched off here until
        /// btnLogin_Click starts them; the rest puts the screen into its idle, clickable state.
        /// </summary>
        private void QRCodeLoginFailForm_Load(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            this.timer2.Enabled = false;
            this.m_bRemotePass = false;

            this.btnLogin.Enabled = true;
            this.btnLogin.ForText = "添加设备";
            this.label1.Show();
            this.label2.Show();
            this.panel1.Show();
            this.panel2.Show();
            this.panel3.Show();
            this.loadingCircle1.Hide();
            this.LanScanBtn.Enabled = true;
            this.ManualInputBtn.Enabled = true;

            // The device list is captured once here, so a retry checks this snapshot rather than a
            // fresh search.
            AddSadpSearchedDevice();
        }

        /// <summary>
        /// Dispose runs before the event; for a modal form, Dispose closes it with FormClosed
        /// detached, so QRFailFormCloseClick is not also raised.
        /// </summary>
        private void QRFailFormBackBtn_Click(object sender, EventArgs e)
        {
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (QRFailFormBackClick != null)
            {
                this.Dispose();
                QRFailFormBackClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reached on an ordinary close; it clears the same access flags as the button paths before
        /// notifying the owner.
        /// </summary>
        private void QRCodeLoginFailForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (QRFailFormCloseClick != null)
            {
                QRFailFormCloseClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// The busy state is shown first, and DoEvents lets it repaint before the synchronous SADP
        /// check and configuration writes.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            this.btnLogin.Enabled = false;
            this.btnLogin.ForText = "设备搜索中...";
            this.loadingCircle1.Show();
            this.label1.Hide();
            this.label2.Hide();
            this.panel1.Hide();
            this.panel2.Hide();
            this.panel3.Hide();

            Application.DoEvents();

            this.LanScanBtn.Enabled = false;
            this.ManualInputBtn.Enabled = false;

            // LAN path: the matched device's IPv4 address becomes the server address, and the
            // stored settings record IP and serial with an empty UUID.
            if (CheckSadpSearchRet())
            {
                ServerManage.Instance().m_strServerIP = m_deviceInfo.m_strIPv4Address;
                DataInfo.g_IsRemote = false;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote15" + DataInfo.g_IsRemote.ToString());

                DataInfo.SetLoginDevice(m_deviceInfo);
                DataInfo.IniWriteIp("Location", "IP", m_deviceInfo.m_strIPv4Address);
                DataInfo.IniWriteIp("Remote", "UUID", "");
                DataInfo.IniWriteIp("Device", "SN", m_deviceInfo.m_strSerialNo);




                // The form disposes before notifying, as on every exit path.
                if (DeviceConnected != null)
                {
                    this.Dispose();
                    DeviceConnected(this, new EventArgs());
                }
            }
            else
            {
                //开始启动定时器
                this.timer1.Enabled = true;
                this.timer2.Enabled = true;
                // timer1's stages are keyed on this counter from 0; a value of 6 or 10 left over
                // from an earlier attempt would skip the access-method requests.
                this.m_nRequestPortTime = 0; //一定要置0

                DataInfo.g_IsRemote = true;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote = true5");
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote16" + DataInfo.g_IsRemote.ToString());
                // Remote path: the stored settings swap to UUID plus serial with an empty IP, the
                // reverse of the LAN branch.
                DataInfo.IniWriteIp("Location", "IP", "");
                DataInfo.IniWriteIp("Remote", "UUID", DataInfo.g_strUUid);
                DataInfo.IniWriteIp("Device", "SN", DataInfo.g_strSn);

                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "设备登录5");

                // The outcome of this call is picked up by timer1_Tick through
                // IsRemoteDevPortConnect and IsOrbwebConnect.
                DataInfo.StartRemoteDevPortConnect(DataInfo.GetLoginDevice().GetUUID());
            }
        }

        #region 定时器

        /// <summary>
        /// 定时器1：连接状态判断及切换逻辑
        /// 定时器2：超时判断逻辑
        /// 
        /// 这里使用了两个定时器：定时器1（连接状态判断及相关动作，定时器1使能时间为运行期间随时变化）、定时器2（超时判定定时器，定时器2使能时间固定60s）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (DataInfo.IsOrbwebConnect())
            {
                ServerManage.Instance().m_strServerIP = "127.0.0.1:" + DataInfo.LocalHttpPort();
                m_deviceInfo.m_strIPv4Address = "127.0.0.1:" + DataInfo.LocalHttpPort();
                DataInfo.SetLoginDevice(m_deviceInfo);

                m_bRemotePass = true;
                DataInfo.g_IsRemoteConnect = true;
                
                if (DeviceConnected != null)
                {
                    this.timer1.Enabled = false;
                    this.Dispose();
                    DeviceConnected(this, new EventArgs());
                }
            }
            else if (DataInfo.IsRemoteDevPortConnect())
            {
                ServerManage.Instance().m_strServerIP = "127.0.0.1:" + DataInfo.LocalDevPort();
                m_deviceInfo.m_strIPv4Address = "127.0.0.1:" + DataInfo.LocalDevPort();
                // Stages by counter, starting with no public address. At 0..5 it sends
                // RequestAccessMethod each tick, so 0→1 … 5→6. At 6..9 it calls StartOrbWeb each
                // tick, 6→7 … 9→10. The else branch is taken once an address arrives or the
                // counter has reached 10.
                if (string.IsNullOrEmpty(DataInfo.GetAccessMethod().GetPubreaccessAddr()) && m_nRequestPortTime <= 5)
                {
                    //如果已经发起了，就不需要重复发起；
                    if (DataInfo.g_IsAccessSend)
                    {
                        // If a request is already in flight, jumping to 6 moves the next tick
                        // straight to the OrbWeb stage instead of sending more requests.
                        m_nRequestPortTime = 6;
                        return;
                    }
                    RequestManager.RequestAccessMethod();
                    m_nRequestPortTime++;
                }
                else if (m_nRequestPortTime > 5 && m_nRequestPortTime < 10 && string.IsNullOrEmpty(DataInfo.GetAccessMethod().GetPubreaccessAddr()))
                {
                    DataInfo.StartOrbWeb(DataInfo.GetLoginDevice().GetUUID());
                    m_nRequestPortTime++;
                }
                else
                {
                    // At 10, every tick returns here; from then on only an OrbWeb connection
                    // (first branch) or timer2's timeout ends the wait.
                    if (m_nRequestPortTime == 10)
                    {
                        //已经有进度了；
                        return;
                    }
                    // The HTTPS mapping is used when its port is non-zero, otherwise HTTP;
                    // g_bHttps records which one, and the address has the form addr:port.
                    if (DataInfo.GetAccessMethod().GetPortMapHttps() != 0)
                    {
                        ServerManage.Instance().m_strServerIP = DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttps();
                        DataInfo.SetLoginIp(DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttps());
                        DataInfo.g_bHttps = true;
                    }
                    else
                    {
                        ServerManage.Instance().m_strServerIP = DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttp();
                        DataInfo.SetLoginIp(DataInfo.GetAccessMethod().GetPubreaccessAddr() + ":" + DataInfo.GetAccessMethod().GetPortMapHttp());
                        DataInfo.g_bHttps = false;
                    }
                    DataInfo.g_IsRemote = true;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote = true6");
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "DataInfo.g_IsRemote17" + DataInfo.g_IsRemote.ToString());
                    DataInfo.SetLoginDevice(m_deviceInfo);
                    m_bRemotePass = true;
                    if (DeviceConnected != null)
                    {
                        this.timer1.Enabled = false;
                        this.Dispose();
                        DeviceConnected(this, new EventArgs());
                    }
                }
            }
        }


        /// <summary>
        /// 定时器2：超时判断逻辑，未连接成功时关闭连接并恢复界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // This fires 60 s after btnLogin_Click enables it. If a route was found, m_bRemotePass
            // makes it a no-op; otherwise it stops both timers and undoes the busy state from
            // btnLogin_Click.
            if (this.m_bRemotePass == false)
            {
                // OrbWeb is closed whether or not timer1 ever reached the StartOrbWeb stage.
                DataInfo.CloseOrbWeb();
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "orbweb关闭");
                this.timer1.Enabled = false;
                this.timer2.Enabled = false;
                this.label1.Show();
                this.label2.Show();
                this.panel1.Show();
                this.panel2.Show();
                this.panel3.Show();
                this.loadingCircle1.Hide();
                DataInfo.g_IsRemoteConnect = false;
                DataInfo.g_IsAccessSend = false;
                this.btnLogin.ForText = "添加设备";
                this.btnLogin.Enabled = true;
                this.LanScanBtn.Enabled = true;
                this.ManualInputBtn.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// Same exit pattern as the back button: reset the access flags, dispose, then hand control
        /// to the LAN-scan handler.
        /// </summary>
        private void LanScanBtn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (LANScanClick != null)
            {
                this.Dispose();
                LANScanClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same exit pattern, handing control to the manual-IP handler.
        /// </summary>
        private void ManualInputBtn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DataInfo.g_IsAccessSend = false;
            DataInfo.g_IsRemoteConnect = false;
            if (ManualClick != null)
            {
                this.Dispose();
                ManualClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// new List&lt;T&gt;(…) copies the elements, so later changes to the SADP list do not reach
        /// this snapshot.
        /// </summary>
        public void AddSadpSearchedDevice()
        {
            this.m_listSadpDevice = new List<DeviceInfo>(SadpApi.GetDeviceList());
        }

        /// <summary>
        /// g_strSn is compared with each device's UUID, IPv4 address, serial number, and
        /// "description/serial". The loop does not break, so the last match wins. With no match, or
        /// an empty list, it returns false and leaves m_deviceInfo unchanged.
        /// </summary>
        public bool CheckSadpSearchRet()
        {
            bool searched = false;
            string strSn = DataInfo.g_strSn;
            for (int i = 0; i < m_listSadpDevice.Count; i++)
            {
                if (strSn == m_listSadpDevice[i].GetUUID() || strSn == m_listSadpDevice[i].m_strIPv4Address
                    || strSn == m_listSadpDevice[i].m_strSerialNo || strSn == m_listSadpDevice[i].m_strDeviceDesc + "/" + m_listSadpDevice[i].m_strSerialNo)
                {
                    searched = true;
                    m_deviceInfo = m_listSadpDevice[i];

                }
            }
            return searched;

        }

        /// <summary>
        /// components, and with it both timers, is disposed in both branches; only the non-modal
        /// branch reaches base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // mono: 在自己的模态循环中销毁窗口, 该循环只等 WM_QUIT, 之后打开的对话框立即返回;
            // 故模态时改为关闭 (不触发本窗体的 FormClosed 事件, 同 Windows 上的 Dispose)
            if (disposing && Modal)
            {
                this.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(this.QRCodeLoginFailForm_FormClosed);
                Close();
                return;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout and wiring: timer1 ticks every 1000 ms and timer2 every 60000 ms, so one remote
        /// attempt gets about 60 polling ticks before timing out. The Load and FormClosed handlers
        /// are hooked at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QRCodeLoginFailForm));
            this.QRFailFormBackBtn = new DorderixButton();
            this.loadingCircle1 = new CNPOPSOFT.Controls.LoadingCircle();
            this.ManualInputBtn = new LinkLabel();
            this.LanScanBtn = new LinkLabel();
            this.btnLogin = new DorderixButton();
            this.panel3 = new Panel();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // QRFailFormBackBtn
            // 
            this.QRFailFormBackBtn.BackColor = SystemColors.ButtonHighlight;
            this.QRFailFormBackBtn.BorderBackColor = Color.White;
            this.QRFailFormBackBtn.BorderBackColorLeft = Color.White;
            this.QRFailFormBackBtn.BorderMouseDownBackColor = Color.White;
            this.QRFailFormBackBtn.BorderMouseDownBackColorLeft = Color.White;
            this.QRFailFormBackBtn.BorderMouseOverBackColor = Color.White;
            this.QRFailFormBackBtn.BorderMouseOverBackColorLeft = Color.White;
            this.QRFailFormBackBtn.ButtonBackColor = Color.White;
            this.QRFailFormBackBtn.ButtonBackColorLeft = Color.White;
            this.QRFailFormBackBtn.ButtonbackImage = null;
            this.QRFailFormBackBtn.ButtonImagePosition = new Point(0, 0);
            this.QRFailFormBackBtn.ButtonImageSize = new Size(25, 25);
            this.QRFailFormBackBtn.ButtonMouseDownBackColor = Color.White;
            this.QRFailFormBackBtn.ButtonMouseDownBackColorLeft = Color.White;
            this.QRFailFormBackBtn.ButtonMouseDownImage = null;
            this.QRFailFormBackBtn.ButtonMouseOverBackColor = Color.White;
            this.QRFailFormBackBtn.ButtonMouseOverBackColorLeft = Color.White;
            this.QRFailFormBackBtn.ButtonMouseOverImage = null;
            this.QRFailFormBackBtn.EnableBackColor = Color.FromArgb(192, 255, 192);
            this.QRFailFormBackBtn.EnableBackColorLeft = Color.FromArgb(53, 53, 53);
            this.QRFailFormBackBtn.EnableBorderColor = Color.FromArgb(192, 155, 155);
            this.QRFailFormBackBtn.EnableBorderColorLeft = Color.FromArgb(53, 53, 53);
            this.QRFailFormBackBtn.EnableForColor = Color.FromArgb(192, 155, 155);
            this.QRFailFormBackBtn.EnableImage = null;
            this.QRFailFormBackBtn.Font = new Font("SimSun", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.QRFailFormBackBtn.ForBackColor = Color.Gray;
            this.QRFailFormBackBtn.ForMouseDownBackColor = Color.FromArgb(0, 0, 192);
            this.QRFailFormBackBtn.ForMouseOverBackColor = Color.FromArgb(128, 128, 255);
            this.QRFailFormBackBtn.ForText = "<";
            this.QRFailFormBackBtn.ForTextPosition = new Point(4, 5);
            this.QRFailFormBackBtn.HasBorder = false;
            this.QRFailFormBackBtn.Highlight = false;
            this.QRFailFormBackBtn.IsChangingColor = false;
            this.QRFailFormBackBtn.IsRoundRect = false;
            this.QRFailFormBackBtn.Location = new Point(10, 8);
            this.QRFailFormBackBtn.Margin = new Padding(5);
            this.QRFailFormBackBtn.Name = "QRFailFormBackBtn";
            this.QRFailFormBackBtn.Radius = 3;
            this.QRFailFormBackBtn.Size = new Size(28, 28);
            this.QRFailFormBackBtn.TabIndex = 20;
            this.QRFailFormBackBtn.Click += new EventHandler(this.QRFailFormBackBtn_Click);
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.BackColor = Color.FromArgb(193, 211, 255);
            this.loadingCircle1.Color = Color.White;
            this.loadingCircle1.ForeColor = Color.White;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new Point(96, 306);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 10;
            this.loadingCircle1.OuterCircleRadius = 10;
            this.loadingCircle1.RotationSpeed = 100;
            this.loadingCircle1.Size = new Size(33, 25);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.loadingCircle1.TabIndex = 36;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // ManualInputBtn
            // 
            this.ManualInputBtn.ActiveLinkColor = Color.FromArgb(85, 126, 226);
            this.ManualInputBtn.AutoSize = true;
            this.ManualInputBtn.BackColor = Color.White;
            this.ManualInputBtn.DisabledLinkColor = Color.White;
            this.ManualInputBtn.Font = new Font("Microsoft YaHei", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.ManualInputBtn.LinkBehavior = LinkBehavior.NeverUnderline;
            this.ManualInputBtn.LinkColor = Color.FromArgb(101, 146, 255);
            this.ManualInputBtn.Location = new Point(245, 367);
            this.ManualInputBtn.Name = "ManualInputBtn";
            this.ManualInputBtn.Size = new Size(114, 19);
            this.ManualInputBtn.TabIndex = 35;
            this.ManualInputBtn.TabStop = true;
            this.ManualInputBtn.Text = "手动输入IP地址";
            this.ManualInputBtn.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ManualInputBtn_LinkClicked);
            // 
            // LanScanBtn
            // 
            this.LanScanBtn.ActiveLinkColor = Color.FromArgb(85, 126, 226);
            this.LanScanBtn.AutoSize = true;
            this.LanScanBtn.BackColor = Color.White;
            this.LanScanBtn.DisabledLinkColor = Color.White;
            this.LanScanBtn.LinkBehavior = LinkBehavior.NeverUnderline;
            this.LanScanBtn.LinkColor = Color.FromArgb(101, 146, 255);
            this.LanScanBtn.Location = new Point(18, 367);
            this.LanScanBtn.Name = "LanScanBtn";
            this.LanScanBtn.Size = new Size(84, 19);
            this.LanScanBtn.TabIndex = 34;
            this.LanScanBtn.TabStop = true;
            this.LanScanBtn.Text = "局域网扫描";
            this.LanScanBtn.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LanScanBtn_LinkClicked);
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = SystemColors.ButtonHighlight;
            this.btnLogin.BorderBackColor = Color.FromArgb(101, 146, 255);
            this.btnLogin.BorderBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.btnLogin.BorderMouseDownBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
            this.btnLogin.BorderMouseOverBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.ButtonBackColor = Color.FromArgb(101, 146, 255);
            this.btnLogin.ButtonBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.ButtonbackImage = null;
            this.btnLogin.ButtonImagePosition = new Point(0, 0);
            this.btnLogin.ButtonImageSize = new Size(25, 25);
            this.btnLogin.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.btnLogin.ButtonMouseDownBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.ButtonMouseDownImage = null;
            this.btnLogin.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
            this.btnLogin.ButtonMouseOverBackColorLeft = Color.FromArgb(73, 119, 240);
            this.btnLogin.ButtonMouseOverImage = null;
            this.btnLogin.EnableBackColor = Color.FromArgb(193, 211, 255);
            this.btnLogin.EnableBackColorLeft = Color.FromArgb(53, 53, 53);
            this.btnLogin.EnableBorderColor = Color.FromArgb(193, 211, 255);
            this.btnLogin.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
            this.btnLogin.EnableForColor = Color.White;
            this.btnLogin.EnableImage = null;
            this.btnLogin.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.btnLogin.ForBackColor = Color.White;
            this.btnLogin.ForMouseDownBackColor = Color.White;
            this.btnLogin.ForMouseOverBackColor = Color.White;
            this.btnLogin.ForText = "重新尝试";
            this.btnLogin.ForTextPosition = new Point(131, 12);
            this.btnLogin.HasBorder = false;
            this.btnLogin.Highlight = false;
            this.btnLogin.IsChangingColor = false;
            this.btnLogin.IsRoundRect = false;
            this.btnLogin.Location = new Point(22, 296);
            this.btnLogin.Margin = new Padding(5);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 3;
            this.btnLogin.Size = new Size(337, 46);
            this.btnLogin.TabIndex = 33;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = AnchorStyles.Top;
            this.panel3.BackColor = Color.White;
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new Point(110, 176);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(246, 90);
            this.panel3.TabIndex = 32;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.White;
            this.label6.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = Color.FromArgb(166, 179, 192);
            this.label6.Location = new Point(3, 54);
            this.label6.Name = "label6";
            this.label6.Size = new Size(225, 17);
            this.label6.TabIndex = 1;
            this.label6.Text = "4.请与管理员确认,协同办公空间是否创建";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.White;
            this.label5.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = Color.FromArgb(166, 179, 192);
            this.label5.Location = new Point(3, 37);
            this.label5.Name = "label5";
            this.label5.Size = new Size(114, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "3.网络环境是否正常";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.White;
            this.label4.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = Color.FromArgb(166, 179, 192);
            this.label4.Location = new Point(3, 20);
            this.label4.Name = "label4";
            this.label4.Size = new Size(114, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "2.设备是否已经激活";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.White;
            this.label3.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.FromArgb(166, 179, 192);
            this.label3.Location = new Point(3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new Size(114, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "1.设备是否正常开机";
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(214, 219, 229);
            this.panel2.Location = new Point(228, 153);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(60, 1);
            this.panel2.TabIndex = 30;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(214, 219, 229);
            this.panel1.Location = new Point(69, 153);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(60, 1);
            this.panel1.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.FromArgb(214, 219, 229);
            this.label1.Location = new Point(160, 145);
            this.label1.Name = "label1";
            this.label1.Size = new Size(44, 17);
            this.label1.TabIndex = 29;
            this.label1.Text = "请确保";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.White;
            this.label2.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.FromArgb(255, 171, 51);
            this.label2.Location = new Point(124, 95);
            this.label2.Name = "label2";
            this.label2.Size = new Size(122, 21);
            this.label2.TabIndex = 28;
            this.label2.Text = "二维码添加失败";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 60000;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            // 
            // QRCodeLoginFailForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(387, 458);
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.ManualInputBtn);
            this.Controls.Add(this.LanScanBtn);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.QRFailFormBackBtn);
            this.Font = new Font("Microsoft YaHei", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(5);
            this.Name = "QRCodeLoginFailForm";
            this.Padding = new Padding(33, 95, 33, 32);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosed += new FormClosedEventHandler(this.QRCodeLoginFailForm_FormClosed);
            this.Load += new EventHandler(this.QRCodeLoginFailForm_Load);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
