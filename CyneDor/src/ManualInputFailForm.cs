using CyneDor.BaseForms;
using CyneDor.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyneDor
{
    /// <summary>
    /// Shown after adding a device by manual input fails. A retry asks the same address again;
    /// the links go to the LAN scan and the QR code add.
    /// </summary>
    public class ManualInputFailForm : BaseLoginForm
    {
        public delegate void AddDeviceEvent(object sender, EventArgs e);

        private DorderixButton ManualFailFormBackBtn;
        private CNPOPSOFT.Controls.LoadingCircle loadingCircle1;
        private LinkLabel QRCodeBtn;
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
        private Timer timer1;
        private Label label6;

        private const int m_nThreadID = 41;        //重试请求线程
        private volatile int m_nRequestRet = 0;    //0 请求中, 1 设备已应答, -1 设备未应答
        private bool m_bHandOver = false;           //已交给下一个界面, 关闭时不再触发 BtnCloseFailClick

        private System.ComponentModel.IContainer components = null;

        public event AddDeviceEvent BtnBackFailClick = null;

        public event AddDeviceEvent BtnCloseFailClick = null;

        public event AddDeviceEvent FailFormExperientClick = null;

        public event AddDeviceEvent LANScanClick = null;

        public event AddDeviceEvent QRCodeClick = null;

        public ManualInputFailForm()
        {
            InitializeComponent();
        }

        private void ManualInputFailForm_Load(object sender, EventArgs e)
        {
            ShowIdle();
        }

        //恢复界面
        private void ShowIdle()
        {
            this.btnLogin.Enabled = true;
            this.btnLogin.ForText = "重新尝试";
            this.label1.Show();
            this.label2.Show();
            this.panel1.Show();
            this.panel2.Show();
            this.panel3.Show();
            this.loadingCircle1.Hide();
            this.LanScanBtn.Enabled = true;
            this.QRCodeBtn.Enabled = true;
        }

        private void ManualFailFormBackBtn_Click(object sender, EventArgs e)
        {
            if (BtnBackFailClick != null)
            {
                HideAndRaise(BtnBackFailClick);
            }
        }

        private void ManualInputFailForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.timer1.Enabled = false; //关闭后不再等待设备应答
            if (!m_bHandOver && BtnCloseFailClick != null)
            {
                BtnCloseFailClick(this, new EventArgs());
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
            this.DialogResult = DialogResult.OK;
            this.Hide();
            evt(this, new EventArgs());
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            this.btnLogin.Enabled = false;
            this.btnLogin.ForText = "设备连接中...";
            this.loadingCircle1.Show();
            this.label1.Hide();
            this.label2.Hide();
            this.panel1.Hide();
            this.panel2.Hide();
            this.panel3.Hide();
            this.LanScanBtn.Enabled = false;
            this.QRCodeBtn.Enabled = false;

            // 重试手动输入界面填写的地址
            string strIP = ServerManage.Instance().m_strServerIP;
            m_nRequestRet = 0;
            ThreadManager.AddNewthread(m_nThreadID, () => m_nRequestRet = ManualInputForm.RequestAddDevice(strIP) ? 1 : -1);
            ThreadManager.StartThread(m_nThreadID);
            this.timer1.Enabled = true;
        }

        //等待设备应答, 未应答时恢复界面
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (m_nRequestRet == 0)
            {
                return;
            }
            this.timer1.Enabled = false;
            if (m_nRequestRet > 0)
            {
                if (FailFormExperientClick != null)
                {
                    HideAndRaise(FailFormExperientClick);
                }
            }
            else
            {
                ShowIdle();
            }
        }

        private void LanScanBtn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (LANScanClick != null)
            {
                HideAndRaise(LANScanClick);
            }
        }

        private void QRCodeBtn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (QRCodeClick != null)
            {
                HideAndRaise(QRCodeClick);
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ManualFailFormBackBtn = new DorderixButton();
            this.loadingCircle1 = new CNPOPSOFT.Controls.LoadingCircle();
            this.QRCodeBtn = new LinkLabel();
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
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ManualFailFormBackBtn
            // 
            this.ManualFailFormBackBtn.BackColor = SystemColors.ButtonHighlight;
            this.ManualFailFormBackBtn.BorderBackColor = Color.White;
            this.ManualFailFormBackBtn.BorderBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.BorderMouseDownBackColor = Color.White;
            this.ManualFailFormBackBtn.BorderMouseDownBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.BorderMouseOverBackColor = Color.White;
            this.ManualFailFormBackBtn.BorderMouseOverBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.ButtonBackColor = Color.White;
            this.ManualFailFormBackBtn.ButtonBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.ButtonbackImage = null;
            this.ManualFailFormBackBtn.ButtonImagePosition = new Point(0, 0);
            this.ManualFailFormBackBtn.ButtonImageSize = new Size(25, 25);
            this.ManualFailFormBackBtn.ButtonMouseDownBackColor = Color.White;
            this.ManualFailFormBackBtn.ButtonMouseDownBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.ButtonMouseDownImage = null;
            this.ManualFailFormBackBtn.ButtonMouseOverBackColor = Color.White;
            this.ManualFailFormBackBtn.ButtonMouseOverBackColorLeft = Color.White;
            this.ManualFailFormBackBtn.ButtonMouseOverImage = null;
            this.ManualFailFormBackBtn.EnableBackColor = Color.FromArgb(192, 255, 192);
            this.ManualFailFormBackBtn.EnableBackColorLeft = Color.FromArgb(53, 53, 53);
            this.ManualFailFormBackBtn.EnableBorderColor = Color.FromArgb(192, 155, 155);
            this.ManualFailFormBackBtn.EnableBorderColorLeft = Color.FromArgb(53, 53, 53);
            this.ManualFailFormBackBtn.EnableForColor = Color.FromArgb(192, 155, 155);
            this.ManualFailFormBackBtn.EnableImage = null;
            this.ManualFailFormBackBtn.Font = new Font("SimSun", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.ManualFailFormBackBtn.ForBackColor = Color.Gray;
            this.ManualFailFormBackBtn.ForMouseDownBackColor = Color.FromArgb(0, 0, 192);
            this.ManualFailFormBackBtn.ForMouseOverBackColor = Color.FromArgb(128, 128, 255);
            this.ManualFailFormBackBtn.ForText = "<";
            this.ManualFailFormBackBtn.ForTextPosition = new Point(4, 5);
            this.ManualFailFormBackBtn.HasBorder = false;
            this.ManualFailFormBackBtn.Highlight = false;
            this.ManualFailFormBackBtn.IsChangingColor = false;
            this.ManualFailFormBackBtn.IsRoundRect = false;
            this.ManualFailFormBackBtn.Location = new Point(10, 8);
            this.ManualFailFormBackBtn.Margin = new Padding(5);
            this.ManualFailFormBackBtn.Name = "ManualFailFormBackBtn";
            this.ManualFailFormBackBtn.Radius = 3;
            this.ManualFailFormBackBtn.Size = new Size(28, 28);
            this.ManualFailFormBackBtn.TabIndex = 20;
            this.ManualFailFormBackBtn.Click += new EventHandler(this.ManualFailFormBackBtn_Click);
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
            // QRCodeBtn
            // 
            this.QRCodeBtn.ActiveLinkColor = Color.FromArgb(85, 126, 226);
            this.QRCodeBtn.AutoSize = true;
            this.QRCodeBtn.BackColor = Color.White;
            this.QRCodeBtn.DisabledLinkColor = Color.White;
            this.QRCodeBtn.Font = new Font("Microsoft YaHei", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.QRCodeBtn.LinkBehavior = LinkBehavior.NeverUnderline;
            this.QRCodeBtn.LinkColor = Color.FromArgb(101, 146, 255);
            this.QRCodeBtn.Location = new Point(275, 367);
            this.QRCodeBtn.Name = "QRCodeBtn";
            this.QRCodeBtn.Size = new Size(84, 19);
            this.QRCodeBtn.TabIndex = 35;
            this.QRCodeBtn.TabStop = true;
            this.QRCodeBtn.Text = "二维码添加";
            this.QRCodeBtn.LinkClicked += new LinkLabelLinkClickedEventHandler(this.QRCodeBtn_LinkClicked);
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
            this.label6.Size = new Size(138, 17);
            this.label6.TabIndex = 1;
            this.label6.Text = "4.输入的IP地址是否正确";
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
            this.label2.Location = new Point(140, 95);
            this.label2.Name = "label2";
            this.label2.Size = new Size(106, 21);
            this.label2.TabIndex = 28;
            this.label2.Text = "手动添加失败";
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // ManualInputFailForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(387, 458);
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.QRCodeBtn);
            this.Controls.Add(this.LanScanBtn);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ManualFailFormBackBtn);
            this.Font = new Font("Microsoft YaHei", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new Padding(5);
            this.Name = "ManualInputFailForm";
            this.Padding = new Padding(33, 95, 33, 32);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.ManualInputFailForm_FormClosed);
            this.Load += new EventHandler(this.ManualInputFailForm_Load);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
