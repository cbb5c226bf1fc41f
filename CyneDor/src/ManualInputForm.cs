using CNPOPSOFT.Controls;
using CyneDor.BaseForms;
using CyneDor.Controls;
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace CyneDor
{
    /// <summary>
    /// 手动输入添加设备: the user types the device's IP address, the device is asked for its
    /// device info on a worker thread, and the add succeeds when it answers.
    /// </summary>
    public class ManualInputForm : BaseLoginForm
    {
        public ManualInputForm()
        {
            InitializeComponent();
        }

        #region//数据成员
        private const int m_nThreadID = 40;        //设备信息请求线程 (重试界面用 41)
        private volatile int m_nRequestRet = 0;    //0 请求中, 1 设备已应答, -1 设备未应答
        private bool m_bHandOver = false;           //已交给下一个界面, 关闭时不再触发 BtnCloseClick
        #endregion

        #region//事件列表
        public delegate void AddDeviceEvent(object sender, EventArgs e);
        public event AddDeviceEvent ExperientClick = null;
        public event AddDeviceEvent ExperientFailClick = null;
        public event AddDeviceEvent BtnBackClick = null;
        public event AddDeviceEvent BtnCloseClick = null;
        #endregion

        private void OnLoad(object sender, EventArgs e)
        {
            btnLogin.Enabled = true;
            loadingCircle1.Hide();
        }

        //添加设备
        private void OnAddDeviceClick(object sender, EventArgs e)
        {
            string strIP = textBoxIP.Text.Trim();
            if (string.IsNullOrEmpty(strIP))
            {
                DorderixMessageBox.ShowWarningMessageBox("请输入设备IP地址", "", DorderixMessageBoxButtons.OK);
                return;
            }
            if (!IsIPv4Address(strIP))
            {
                DorderixMessageBox.ShowWarningMessageBox("IP地址格式不正确!", "", DorderixMessageBoxButtons.OK);
                return;
            }

            btnLogin.Enabled = false;
            btnLogin.ForText = "设备连接中...";
            textBoxIP.Enabled = false;
            loadingCircle1.Show();

            // The request runs on its own thread; timer1 waits for its result on the UI thread.
            m_nRequestRet = 0;
            ThreadManager.AddNewthread(m_nThreadID, () => m_nRequestRet = RequestAddDevice(strIP) ? 1 : -1);
            ThreadManager.StartThread(m_nThreadID);
            timer1.Enabled = true;
        }

        //等待设备应答
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_nRequestRet == 0)
            {
                return;
            }
            timer1.Enabled = false;
            if (m_nRequestRet > 0)
            {
                if (ExperientClick != null)
                {
                    HideAndRaise(ExperientClick);
                }
            }
            else
            {
                if (ExperientFailClick != null)
                {
                    HideAndRaise(ExperientFailClick);
                }
            }
        }

        /// <summary>
        /// Ends this dialog and raises evt while its modal loop still runs, so evt may open the
        /// next dialog. Under Mono a dialog ended by Dispose makes that next dialog close at once,
        /// and one only hidden leaves LoginForm disabled; DialogResult ends it cleanly.
        /// </summary>
        private void HideAndRaise(AddDeviceEvent evt)
        {
            m_bHandOver = true;
            DialogResult = DialogResult.OK;
            Hide();
            evt(this, new EventArgs());
        }

        /// <summary>
        /// Four dotted decimal parts, e.g. "192.168.1.20"; the device is reached on port 80.
        /// </summary>
        public static bool IsIPv4Address(string strIP)
        {
            IPAddress address;
            return strIP.Split('.').Length == 4 && IPAddress.TryParse(strIP, out address);
        }

        /// <summary>
        /// Asks the device at strIP for its device info (ParseManager saves [Location]UUID and
        /// [Device]SN); when it answers, it becomes the login device and [Location]IP is saved.
        /// Runs on a worker thread; also used by ManualInputFailForm's retry.
        /// </summary>
        public static bool RequestAddDevice(string strIP)
        {
            ServerManage.Instance().m_strServerIP = strIP;
            DataInfo.g_IsRemote = false;
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "手动输入添加设备 " + strIP);
            if (!RequestManager.RequestDevInfo())
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "设备未应答 " + strIP);
                return false;
            }
            DeviceInfo device = new DeviceInfo();
            device.m_strIPv4Address = strIP;
            device.m_strSerialNo = DataInfo.g_strSn;
            device.m_strUID = DataInfo.g_strUUid;
            DataInfo.SetLoginDevice(device);
            // Local mode: the IP identifies the device, the remote UUID is blanked.
            DataInfo.IniWriteIp("Location", "IP", strIP);
            DataInfo.IniWriteIp("Remote", "UUID", "");
            return true;
        }

        private void ManualInputBackBtn_Click(object sender, EventArgs e)
        {
            if (BtnBackClick != null)
            {
                HideAndRaise(BtnBackClick);
            }
        }

        private void ManualInputForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Enabled = false; //关闭后不再等待设备应答
            if (!m_bHandOver && BtnCloseClick != null)
            {
                BtnCloseClick(this, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timer1;
        private DorderixButton ManualInputBackBtn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblHint;
        private DorderixTextBox textBoxIP;
        private DorderixButton btnLogin;
        private LoadingCircle loadingCircle1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ManualInputBackBtn = new DorderixButton();
            this.label2 = new System.Windows.Forms.Label();
            this.lblHint = new System.Windows.Forms.Label();
            this.textBoxIP = new DorderixTextBox();
            this.btnLogin = new DorderixButton();
            this.loadingCircle1 = new LoadingCircle();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ManualInputBackBtn
            // 
            this.ManualInputBackBtn.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ManualInputBackBtn.BorderBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.BorderBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.BorderMouseDownBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.BorderMouseDownBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.BorderMouseOverBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.BorderMouseOverBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonbackImage = null;
            this.ManualInputBackBtn.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.ManualInputBackBtn.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.ManualInputBackBtn.ButtonMouseDownBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonMouseDownBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonMouseDownImage = null;
            this.ManualInputBackBtn.ButtonMouseOverBackColor = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonMouseOverBackColorLeft = System.Drawing.Color.White;
            this.ManualInputBackBtn.ButtonMouseOverImage = null;
            this.ManualInputBackBtn.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ManualInputBackBtn.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.ManualInputBackBtn.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            this.ManualInputBackBtn.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.ManualInputBackBtn.EnableForColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(155)))), ((int)(((byte)(155)))));
            this.ManualInputBackBtn.EnableImage = null;
            this.ManualInputBackBtn.Font = new System.Drawing.Font("SimSun", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ManualInputBackBtn.ForBackColor = System.Drawing.Color.Gray;
            this.ManualInputBackBtn.ForMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.ManualInputBackBtn.ForMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.ManualInputBackBtn.ForText = "<";
            this.ManualInputBackBtn.ForTextPosition = new System.Drawing.Point(4, 5);
            this.ManualInputBackBtn.HasBorder = false;
            this.ManualInputBackBtn.Highlight = false;
            this.ManualInputBackBtn.IsChangingColor = false;
            this.ManualInputBackBtn.IsRoundRect = false;
            this.ManualInputBackBtn.Location = new System.Drawing.Point(10, 9);
            this.ManualInputBackBtn.Margin = new System.Windows.Forms.Padding(5);
            this.ManualInputBackBtn.Name = "ManualInputBackBtn";
            this.ManualInputBackBtn.Radius = 3;
            this.ManualInputBackBtn.Size = new System.Drawing.Size(28, 28);
            this.ManualInputBackBtn.TabIndex = 20;
            this.ManualInputBackBtn.Click += new System.EventHandler(this.ManualInputBackBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.label2.Location = new System.Drawing.Point(152, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 21);
            this.label2.TabIndex = 21;
            this.label2.Text = "手动输入";
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.BackColor = System.Drawing.Color.White;
            this.lblHint.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHint.ForeColor = System.Drawing.Color.DarkGray;
            this.lblHint.Location = new System.Drawing.Point(126, 132);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(128, 17);
            this.lblHint.TabIndex = 23;
            this.lblHint.Text = "请输入设备的IP地址";
            // 
            // textBoxIP
            // 
            this.textBoxIP.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(219)))), ((int)(((byte)(229)))));
            this.textBoxIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxIP.EmptyTextTip = "例如 192.168.1.100";
            this.textBoxIP.EmptyTextTipColor = System.Drawing.Color.DarkGray;
            this.textBoxIP.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxIP.HotColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.textBoxIP.Location = new System.Drawing.Point(20, 172);
            this.textBoxIP.MaxLength = 15;
            this.textBoxIP.Name = "textBoxIP";
            this.textBoxIP.Size = new System.Drawing.Size(343, 29);
            this.textBoxIP.TabIndex = 0;
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnLogin.BorderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.BorderBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.BorderMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.BorderMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLogin.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.ButtonBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLogin.ButtonbackImage = null;
            this.btnLogin.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnLogin.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnLogin.ButtonMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLogin.ButtonMouseDownImage = null;
            this.btnLogin.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLogin.ButtonMouseOverImage = null;
            this.btnLogin.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnLogin.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLogin.EnableForColor = System.Drawing.Color.White;
            this.btnLogin.EnableImage = null;
            this.btnLogin.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLogin.ForBackColor = System.Drawing.Color.White;
            this.btnLogin.ForMouseDownBackColor = System.Drawing.Color.White;
            this.btnLogin.ForMouseOverBackColor = System.Drawing.Color.White;
            this.btnLogin.ForText = "添加设备";
            this.btnLogin.ForTextPosition = new System.Drawing.Point(134, 12);
            this.btnLogin.HasBorder = false;
            this.btnLogin.Highlight = false;
            this.btnLogin.IsChangingColor = false;
            this.btnLogin.IsRoundRect = false;
            this.btnLogin.Location = new System.Drawing.Point(20, 236);
            this.btnLogin.Margin = new System.Windows.Forms.Padding(5);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Radius = 3;
            this.btnLogin.Size = new System.Drawing.Size(343, 46);
            this.btnLogin.TabIndex = 22;
            this.btnLogin.Click += new System.EventHandler(this.OnAddDeviceClick);
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.loadingCircle1.Color = System.Drawing.Color.White;
            this.loadingCircle1.ForeColor = System.Drawing.Color.White;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new System.Drawing.Point(93, 246);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 10;
            this.loadingCircle1.OuterCircleRadius = 10;
            this.loadingCircle1.RotationSpeed = 100;
            this.loadingCircle1.Size = new System.Drawing.Size(33, 25);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = LoadingCircle.StylePresets.MacOSX;
            this.loadingCircle1.TabIndex = 28;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // ManualInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(387, 458);
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.textBoxIP);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ManualInputBackBtn);
            this.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ManualInputForm";
            this.Padding = new System.Windows.Forms.Padding(73, 95, 34, 32);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ManualInputForm_FormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }

}
