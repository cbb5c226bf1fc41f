/*
 * Hosts the starting window that offers three routes named by its labels (manual input, LAN scan
 * and QR code) and moves the user among the dialogs for each. On load it starts request handling
 * and a device search, sets browser emulation and ends a named external process. Each route hides
 * this window, opens a child form modally with ShowDialog and subscribes this form's handlers to
 * that child's back, close, success and failure events, so a failure form can lead on to any other
 * route. Every success event reaches OnBtnExperientClick, which records OK and closes this window;
 * otherwise GetDialogResult reports the initial Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyneDor.Properties;
using System.Diagnostics;
using CyneDor.BaseForms;
using Cyotek.ApplicationServices.Windows.Forms;
using CyneDor.LANScanForm;
namespace CyneDor
{
    public class LoginForm : BaseLoginForm
    {
        /// <summary>
        /// Stays Cancel unless SetDialogResult is called; within this class only
        /// OnBtnExperientClick does that, so leaving through any close or back path keeps Cancel.
        /// </summary>
        private DialogResult m_result = DialogResult.Cancel;
        /// <summary>
        /// References to the child dialogs that are currently open. Handlers set them to null when
        /// moving away from a dialog, and the close handlers act only while their reference is
        /// non-null.
        /// </summary>
        private LANScanMainForm m_lanscanForm = null;
        private ManualInputForm m_manInputForm = null;//手动输入form
        private QRCodeScanForm m_QRCodeForm = null;
        private QRCodeLoginFailForm m_QRCodeFailForm = null;
        private ManualInputFailForm m_ManualFailForm = null;
        public DeviceInfo m_deviceInfo = null;
        private Label label2;
        private System.Windows.Forms.Timer timer1;
        private Label lblHint;
        private PictureBox ManualInputBtn;
        private PictureBox LanscanBtn;
        private PictureBox QrCodeBtn;
        private Label label1;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Returned by GetUserName; no method here changes it.
        /// </summary>
        private string m_userName = "admin";//当前登录设备的用户名
        private IContainer components = null;

        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once on the Load event wired in InitializeComponent, before the window first
        /// appears.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            RequestManager.RequestInit(false);
            SadpApi.StartSearch();
            //设置IE浏览器仿真模式
            InternetExplorerBrowserEmulation.SetBrowserEmulationVersion();
            try
            {
                // Kills every process whose name equals the given one, ignoring case under the
                // current culture. An exception from enumeration or Kill ends the whole loop, not
                // just that process, and is only logged.
                foreach (Process p in Process.GetProcesses())
                {
                    if (p.ProcessName.Equals("orbweb", StringComparison.CurrentCultureIgnoreCase))
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Login Form Load!!");
        }
        /// <summary>
        /// Shared success handler for manual ExperientClick, LAN LanLoginSuccess and both QR forms'
        /// DeviceConnected. Whichever route succeeds records OK and closes this window, which also
        /// fires LoginForm_FormClosed.
        /// </summary>
        public void OnBtnExperientClick(object sender, EventArgs e)
        {
            SetDialogResult(DialogResult.OK);
            this.Close();
        }

        /// <summary>
        /// Back from manual input. Clearing the reference turns a later OnBtnCloseClick into a
        /// no-op, and Show restores the window hidden in ManualInputBtn_MouseDown.
        /// </summary>
        public void OnBtnBackClick(object sender, EventArgs e)
        {
            m_manInputForm = null;
            this.Show();
        }

        /// <summary>
        /// Closes the manual form and then this window, but only while m_manInputForm is set; once
        /// back or failure has cleared it, nothing happens.
        /// </summary>
        public void OnBtnCloseClick(object sender, EventArgs e)
        {
            if (m_manInputForm != null)
            {
                m_manInputForm.Close();
                this.Close();
            }
        }
        /// <summary>
        /// 手动输入体验失败
        /// </summary>
        public void OnBtnExperientFailClick(object sender, EventArgs e)
        {
            // Clearing the manual form's reference first means OnBtnCloseClick no longer acts. The
            // failure form's five events lead to retry, close, success or one of the other two
            // routes.
            m_manInputForm = null;
            m_ManualFailForm = new ManualInputFailForm();
            m_ManualFailForm.BtnBackFailClick += OnBtnFailFormBackClick;
            m_ManualFailForm.BtnCloseFailClick += OnBtnFailFormCloseClick;
            m_ManualFailForm.FailFormExperientClick += OnBtnExperientClick;
            m_ManualFailForm.LANScanClick += OnBtnFailFormLanScanClicked;
            m_ManualFailForm.QRCodeClick += OnBtnFailFormQRCodeClickClicked;
            // ShowDialog blocks here until the failure form closes, so dialogs opened from its
            // events nest on top of it.
            m_ManualFailForm.ShowDialog();
        }
        /// <summary>
        /// 手动输入体验失败局域网扫描
        /// </summary>
        public void OnBtnFailFormLanScanClicked(object sender, EventArgs e)
        {
            // Switches from the manual failure form to LAN scan, wired the same way as
            // LanscanBtn_MouseDown, including SetActiveFlag(true) before showing.
            m_ManualFailForm = null;
            m_lanscanForm = new LANScanMainForm();
            m_lanscanForm.SetActiveFlag(true);
            m_lanscanForm.BtnCloseClick += OnBtnLanScanCloseClick;
            m_lanscanForm.QRCodeClick += OnScanFormBtnQRCodeClickClicked;
            m_lanscanForm.ManualInputClick += OnScanFormBtnManualInputClicked;
            m_lanscanForm.LanLoginSuccess += OnBtnExperientClick;
            m_lanscanForm.ShowDialog();
        }
        /// <summary>
        /// 输入体验失败二维码添加
        /// </summary>
        public void OnBtnFailFormQRCodeClickClicked(object sender, EventArgs e)
        {
            // Same QR wiring as QrCodeBtn_MouseDown; a QR failure then continues in
            // OnQRCodeLoginFailClick.
            m_ManualFailForm = null;
            m_QRCodeForm = new QRCodeScanForm();
            m_QRCodeForm.BtnBackClick += OnBtnQRCodeBackClick;
            m_QRCodeForm.BtnCloseClick += OnBtnQRCodeCloseClick;
            m_QRCodeForm.DeviceConnected += OnBtnExperientClick;
            m_QRCodeForm.DeviceUnConnected += OnQRCodeLoginFailClick;
            m_QRCodeForm.ShowDialog();
        }
        /// <summary>
        /// 手动输入体验失败返回
        /// </summary>
        public void OnBtnFailFormBackClick(object sender, EventArgs e)
        {
            // Retry from the failure form. A fresh ManualInputForm gets the same four handlers as
            // from the main window, so a second failure opens a new failure form.
            m_ManualFailForm = null;
            m_manInputForm = new ManualInputForm();
            m_manInputForm.ExperientClick += OnBtnExperientClick;
            m_manInputForm.ExperientFailClick += OnBtnExperientFailClick;
            m_manInputForm.BtnBackClick += OnBtnBackClick;
            m_manInputForm.BtnCloseClick += OnBtnCloseClick;
            m_manInputForm.ShowDialog();
        }
        /// <summary>
        /// 手动输入体验失败SBtnClose
        /// </summary>
        public void OnBtnFailFormCloseClick(object sender, EventArgs e)
        {
            // Only closes while the failure form reference is set; switching to another route
            // clears it first.
            if (m_ManualFailForm != null)
            {
                m_ManualFailForm.Close();
                this.Close();
            }
        }
        /// <summary>
        /// 添加设备界面返回按钮
        /// </summary>
        public void OnBtnQRCodeBackClick(object sender, EventArgs e)
        {
            // Unlike OnBtnBackClick, this also calls Activate to give the restored window focus.
            m_QRCodeForm = null;
            this.Show();
            Activate();
        }
        /// <summary>
        /// 二维码添加关闭按钮点击事件
        /// </summary>
        public void OnBtnQRCodeCloseClick(object sender, EventArgs e)
        {
            // Acts only while m_QRCodeForm is set; back or failure clears it first.
            if (m_QRCodeForm != null)
            {
                m_QRCodeForm.Close();
                this.Close();
            }
        }
        /// <summary>
        /// 二维码添加体验失败界面
        /// </summary>
        public void OnQRCodeLoginFailClick(object sender, EventArgs e)
        {
            // Mirrors the manual failure flow for QR. The scan form reference is cleared, and a
            // QRCodeLoginFailForm offers back, close, success, LAN scan and manual input.
            m_QRCodeForm = null;
            m_QRCodeFailForm = new QRCodeLoginFailForm();
            m_QRCodeFailForm.QRFailFormBackClick += OnBtnQRFormBackClick;
            m_QRCodeFailForm.QRFailFormCloseClick += OnBtnQRFailFormCloseClick;
            m_QRCodeFailForm.DeviceConnected += OnBtnExperientClick;
            m_QRCodeFailForm.LANScanClick += OnBtnQRFailLanScanClicked;
            m_QRCodeFailForm.ManualClick += OnBtnQRFailManualClick;
            m_QRCodeFailForm.ShowDialog();
        }
        /// <summary>
        ///二维码添加体验失败返回
        /// </summary>
        public void OnBtnQRFormBackClick(object sender, EventArgs e)
        {
            // Back from the QR failure form reopens a new scan form rather than returning to the
            // main window.
            m_QRCodeFailForm = null;

            m_QRCodeForm = new QRCodeScanForm();
            m_QRCodeForm.BtnBackClick += OnBtnQRCodeBackClick;
            m_QRCodeForm.BtnCloseClick += OnBtnQRCodeCloseClick;
            m_QRCodeForm.DeviceConnected += OnBtnExperientClick;
            m_QRCodeForm.DeviceUnConnected += OnQRCodeLoginFailClick;
            m_QRCodeForm.ShowDialog();
        }
        /// <summary>
        ///二维码添加体验失败关闭按钮
        /// </summary>
        public void OnBtnQRFailFormCloseClick(object sender, EventArgs e)
        {
            // Same rule as the other close handlers: nothing happens once the reference has been
            // cleared.
            if (m_QRCodeFailForm != null)
            {
                m_QRCodeFailForm.Close();
                this.Close();
            }
        }

        /// <summary>
        ///二维码添加体验失败局域网扫描按钮
        /// </summary>
        public void OnBtnQRFailLanScanClicked(object sender, EventArgs e)
        {
            // LAN route from the QR failure form, wired like LanscanBtn_MouseDown.
            m_QRCodeFailForm = null;
            m_lanscanForm = new LANScanMainForm();
            m_lanscanForm.SetActiveFlag(true);
            m_lanscanForm.BtnCloseClick += OnBtnLanScanCloseClick;
            m_lanscanForm.QRCodeClick += OnScanFormBtnQRCodeClickClicked;
            m_lanscanForm.ManualInputClick += OnScanFormBtnManualInputClicked;
            m_lanscanForm.LanLoginSuccess += OnBtnExperientClick;
            m_lanscanForm.ShowDialog();
        }
        /// <summary>
        ///二维码添加体验失败手动输入
        /// </summary>
        public void OnBtnQRFailManualClick(object sender, EventArgs e)
        {
            // Manual route from the QR failure form, with the same four handlers as
            // ManualInputBtn_MouseDown.
            m_QRCodeFailForm = null;
            m_manInputForm = new ManualInputForm();
            m_manInputForm.ExperientClick += OnBtnExperientClick;
            m_manInputForm.ExperientFailClick += OnBtnExperientFailClick;
            m_manInputForm.BtnBackClick += OnBtnBackClick;
            m_manInputForm.BtnCloseClick += OnBtnCloseClick;
            m_manInputForm.ShowDialog();
        }
        /// <summary>
        /// 局域网扫描界面关闭按钮点击事件
        /// </summary>
        public void OnBtnLanScanCloseClick(object sender, EventArgs e)
        {
            // Only shows this window again; unlike the other back handlers, it leaves
            // m_lanscanForm set and closes nothing.
            this.Show();
        }
        /// <summary>
        /// 局域网扫描界面手动输入Click
        /// </summary>
        public void OnScanFormBtnManualInputClicked (object sender, EventArgs e)
        {
            // Opened from the LAN scan form without clearing m_lanscanForm or hiding any window.
            m_manInputForm = new ManualInputForm();
            m_manInputForm.ExperientClick += OnBtnExperientClick;
            m_manInputForm.ExperientFailClick += OnBtnExperientFailClick;
            m_manInputForm.BtnBackClick += OnBtnBackClick;
            m_manInputForm.BtnCloseClick += OnBtnCloseClick;
            m_manInputForm.ShowDialog();
        }
        /// <summary>
        /// 局域网扫描界面二维码添加Click
        /// </summary>
        public void OnScanFormBtnQRCodeClickClicked(object sender, EventArgs e)
        {
            // Opened from the LAN scan form; a QR failure from here still leads to
            // OnQRCodeLoginFailClick.
            m_QRCodeForm = new QRCodeScanForm();
            m_QRCodeForm.BtnBackClick += OnBtnQRCodeBackClick;
            m_QRCodeForm.BtnCloseClick += OnBtnQRCodeCloseClick;
            m_QRCodeForm.DeviceConnected += OnBtnExperientClick;
            m_QRCodeForm.DeviceUnConnected += OnQRCodeLoginFailClick;
            m_QRCodeForm.ShowDialog();
        }
        /// <summary>
        /// Public setter; OnBtnExperientClick uses it to store OK before closing.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            m_result = result;
        }

        /// <summary>
        /// Reports OK only after a success route has run, and Cancel otherwise.
        /// </summary>
        public DialogResult GetDialogResult() { return m_result; }

        private void OnTimer(object sender, EventArgs e)
        {
        }

        public void SetDeviceSerialsNo(string strSerialsNo)
        {
        }

        public string GetUserName()
        {
            return m_userName;
        }


        private void OnTextBoxDeviceNoKeyPress(object sender, KeyPressEventArgs e)
        {
        }


        /// <summary>
        /// Hover and leave swap between the hover and normal images; MouseDown and MouseUp use the
        /// pressed and hover images.
        /// </summary>
        private void ManualInputHover(object sender, EventArgs e)
        {
            ManualInputBtn.Image = Resources.a_manenter_hov;
        }

        private void ManualInputleave(object sender, EventArgs e)
        {
            ManualInputBtn.Image = Resources.a_manenter_nor;
        }

        /// <summary>
        /// Shows the pressed image, hides this window and then blocks in ShowDialog until the
        /// manual form closes.
        /// </summary>
        private void ManualInputBtn_MouseDown(object sender, MouseEventArgs e)
        {
            ManualInputBtn.Image = Resources.a_manenter_dow;
            this.Hide();
            m_manInputForm = new ManualInputForm();
            m_manInputForm.ExperientClick += OnBtnExperientClick;
            m_manInputForm.ExperientFailClick += OnBtnExperientFailClick;
            m_manInputForm.BtnBackClick += OnBtnBackClick;
            m_manInputForm.BtnCloseClick += OnBtnCloseClick;
            m_manInputForm.ShowDialog();
        }

        private void ManualInputBtn_MouseUp(object sender, MouseEventArgs e)
        {
            ManualInputBtn.Image = Resources.a_manenter_hov;
        }

        /// <summary>
        /// Same pattern as ManualInputBtn_MouseDown for LAN scan; SetActiveFlag(true) is set before
        /// the events are subscribed and the form is shown.
        /// </summary>
        private void LanscanBtn_MouseDown(object sender, MouseEventArgs e)
        {
            LanscanBtn.Image = Resources.a_locnet_dow;
            this.Hide();
            m_lanscanForm = new LANScanMainForm();
            m_lanscanForm.SetActiveFlag(true);
            m_lanscanForm.BtnCloseClick += OnBtnLanScanCloseClick;
            m_lanscanForm.QRCodeClick += OnScanFormBtnQRCodeClickClicked;
            m_lanscanForm.ManualInputClick += OnScanFormBtnManualInputClicked;
            m_lanscanForm.LanLoginSuccess += OnBtnExperientClick;
            m_lanscanForm.ShowDialog();
        }

        private void LanscanBtn_MouseHover(object sender, EventArgs e)
        {
            LanscanBtn.Image = Resources.a_locnet_hov;
        }

        private void LanscanBtn_MouseLeave(object sender, EventArgs e)
        {
            LanscanBtn.Image = Resources.a_locnet_nor;
        }

        private void LanscanBtn_MouseUp(object sender, MouseEventArgs e)
        {
            LanscanBtn.Image = Resources.a_locnet_hov;
        }

        /// <summary>
        /// Same pattern for the QR route: pressed image, hide, then a modal QRCodeScanForm.
        /// </summary>
        private void QrCodeBtn_MouseDown(object sender, MouseEventArgs e)
        {
            QrCodeBtn.Image = Resources.a_qrcode_dow;
            this.Hide();
            m_QRCodeForm = new QRCodeScanForm();
            m_QRCodeForm.BtnBackClick += OnBtnQRCodeBackClick;
            m_QRCodeForm.BtnCloseClick += OnBtnQRCodeCloseClick;
            m_QRCodeForm.DeviceConnected += OnBtnExperientClick;
            m_QRCodeForm.DeviceUnConnected += OnQRCodeLoginFailClick;
            m_QRCodeForm.ShowDialog();
        }

        private void QrCodeBtn_MouseHover(object sender, EventArgs e)
        {
            QrCodeBtn.Image = Resources.a_qrcode_hov;
        }

        private void QrCodeBtn_MouseLeave(object sender, EventArgs e)
        {
            QrCodeBtn.Image = Resources.a_qrcode_nor;
        }

        private void QrCodeBtn_MouseUp(object sender, MouseEventArgs e)
        {
            QrCodeBtn.Image = Resources.a_qrcode_hov;
        }
        /// <summary>
        /// Runs after this window closes by any path, including the close handlers and
        /// OnBtnExperientClick.
        /// </summary>
        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ThreadManager.Dispose();
        }

        /// <summary>
        /// components owns timer1, so disposing it also disposes the timer; the child dialogs are
        /// not added to components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Three 50x50 picture boxes at x 57, 161 and 265 (104 pixels apart) act
        /// as buttons, each with a caption label below at y 256. Their mouse events, plus Load and
        /// FormClosed, are wired here, and timer1 starts enabled at the default interval and ticks
        /// into OnTimer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
            this.label2 = new Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblHint = new Label();
            this.ManualInputBtn = new PictureBox();
            this.LanscanBtn = new PictureBox();
            this.QrCodeBtn = new PictureBox();
            this.label1 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            ((ISupportInitialize)(this.ManualInputBtn)).BeginInit();
            ((ISupportInitialize)(this.LanscanBtn)).BeginInit();
            ((ISupportInitialize)(this.QrCodeBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.White;
            this.label2.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.FromArgb(85, 85, 85);
            this.label2.Location = new Point(123, 95);
            this.label2.Name = "label2";
            this.label2.Size = new Size(122, 21);
            this.label2.TabIndex = 10;
            this.label2.Text = "当前未添加设备";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new EventHandler(this.OnTimer);
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.BackColor = Color.White;
            this.lblHint.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblHint.ForeColor = Color.DarkGray;
            this.lblHint.Location = new Point(126, 132);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new Size(116, 17);
            this.lblHint.TabIndex = 11;
            this.lblHint.Text = "请选择一种添加方式";
            // 
            // ManualInputBtn
            // 
            this.ManualInputBtn.BackColor = Color.Transparent;
            this.ManualInputBtn.Image = Resources.a_manenter_nor;
            this.ManualInputBtn.Location = new Point(57, 190);
            this.ManualInputBtn.Name = "ManualInputBtn";
            this.ManualInputBtn.Size = new Size(50, 50);
            this.ManualInputBtn.TabIndex = 12;
            this.ManualInputBtn.TabStop = false;
            this.ManualInputBtn.MouseDown += new MouseEventHandler(this.ManualInputBtn_MouseDown);
            this.ManualInputBtn.MouseLeave += new EventHandler(this.ManualInputleave);
            this.ManualInputBtn.MouseHover += new EventHandler(this.ManualInputHover);
            this.ManualInputBtn.MouseUp += new MouseEventHandler(this.ManualInputBtn_MouseUp);
            // 
            // LanscanBtn
            // 
            this.LanscanBtn.BackColor = Color.Transparent;
            this.LanscanBtn.Image = Resources.a_locnet_nor;
            this.LanscanBtn.Location = new Point(161, 190);
            this.LanscanBtn.Name = "LanscanBtn";
            this.LanscanBtn.Size = new Size(50, 50);
            this.LanscanBtn.TabIndex = 12;
            this.LanscanBtn.TabStop = false;
            this.LanscanBtn.MouseDown += new MouseEventHandler(this.LanscanBtn_MouseDown);
            this.LanscanBtn.MouseLeave += new EventHandler(this.LanscanBtn_MouseLeave);
            this.LanscanBtn.MouseHover += new EventHandler(this.LanscanBtn_MouseHover);
            this.LanscanBtn.MouseUp += new MouseEventHandler(this.LanscanBtn_MouseUp);
            // 
            // QrCodeBtn
            // 
            this.QrCodeBtn.BackColor = Color.Transparent;
            this.QrCodeBtn.Image = Resources.a_qrcode_nor;
            this.QrCodeBtn.Location = new Point(265, 190);
            this.QrCodeBtn.Name = "QrCodeBtn";
            this.QrCodeBtn.Size = new Size(50, 50);
            this.QrCodeBtn.TabIndex = 12;
            this.QrCodeBtn.TabStop = false;
            this.QrCodeBtn.MouseDown += new MouseEventHandler(this.QrCodeBtn_MouseDown);
            this.QrCodeBtn.MouseLeave += new EventHandler(this.QrCodeBtn_MouseLeave);
            this.QrCodeBtn.MouseHover += new EventHandler(this.QrCodeBtn_MouseHover);
            this.QrCodeBtn.MouseUp += new MouseEventHandler(this.QrCodeBtn_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.FromArgb(153, 153, 153);
            this.label1.Location = new Point(54, 256);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 17);
            this.label1.TabIndex = 11;
            this.label1.Text = "手动输入";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.White;
            this.label3.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.FromArgb(153, 153, 153);
            this.label3.Location = new Point(152, 256);
            this.label3.Name = "label3";
            this.label3.Size = new Size(68, 17);
            this.label3.TabIndex = 11;
            this.label3.Text = "局域网扫描";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.White;
            this.label4.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = Color.FromArgb(153, 153, 153);
            this.label4.Location = new Point(258, 256);
            this.label4.Name = "label4";
            this.label4.Size = new Size(68, 17);
            this.label4.TabIndex = 11;
            this.label4.Text = "二维码添加";
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(388, 461);
            this.Controls.Add(this.QrCodeBtn);
            this.Controls.Add(this.LanscanBtn);
            this.Controls.Add(this.ManualInputBtn);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.label2);
            this.Font = new Font("Microsoft YaHei", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.IsRound = true;
            this.Margin = new Padding(5);
            this.Name = "LoginForm";
            this.Padding = new Padding(73, 95, 34, 32);
            this.Radio = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.strProgName;
            this.FormClosed += new FormClosedEventHandler(this.LoginForm_FormClosed);
            this.Load += new EventHandler(this.OnLoad);
            ((ISupportInitialize)(this.ManualInputBtn)).EndInit();
            ((ISupportInitialize)(this.LanscanBtn)).EndInit();
            ((ISupportInitialize)(this.QrCodeBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
