using System.Drawing;
using System.Windows.Forms;

namespace CyneDor.LANScanForm
{
    /// <summary>
    /// 局域网扫描的第 1 页(m_listForms[1]): 已扫描到设备但添加(连接)失败时显示, 主窗口的"重新尝试"重新连接所选设备。
    /// ConnectFailPage 用同一布局, 只换文字。
    /// </summary>
    public class ConnectSuccessPage : Form
    {
        protected Label labelTitle;
        protected Label labelTip;
        private Label labelEnsure;
        private Panel panel1;
        private Panel panel2;
        private Panel panelCheck;
        private Label label1;
        protected Label label2;
        protected Label label3;

        public ConnectSuccessPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.labelTip = new Label();
            this.labelEnsure = new Label();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panelCheck = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.panelCheck.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new Font("Microsoft YaHei", 16F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelTitle.ForeColor = Color.FromArgb(255, 171, 51);
            this.labelTitle.Location = new Point(0, 90);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(884, 36);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "添加失败";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelTip
            // 
            this.labelTip.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelTip.ForeColor = Color.FromArgb(75, 75, 75);
            this.labelTip.Location = new Point(0, 132);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new Size(884, 26);
            this.labelTip.TabIndex = 1;
            this.labelTip.Text = "已找到设备, 但无法连接到设备";
            this.labelTip.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(214, 219, 229);
            this.panel1.Location = new Point(292, 188);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(120, 1);
            this.panel1.TabIndex = 2;
            // 
            // labelEnsure
            // 
            this.labelEnsure.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelEnsure.ForeColor = Color.FromArgb(166, 179, 192);
            this.labelEnsure.Location = new Point(412, 178);
            this.labelEnsure.Name = "labelEnsure";
            this.labelEnsure.Size = new Size(60, 20);
            this.labelEnsure.TabIndex = 3;
            this.labelEnsure.Text = "请确保";
            this.labelEnsure.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(214, 219, 229);
            this.panel2.Location = new Point(472, 188);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(120, 1);
            this.panel2.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.FromArgb(166, 179, 192);
            this.label1.Location = new Point(3, 3);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "1.设备是否正常开机";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.FromArgb(166, 179, 192);
            this.label2.Location = new Point(3, 24);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "2.电脑与设备是否在同一局域网";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.FromArgb(166, 179, 192);
            this.label3.Location = new Point(3, 45);
            this.label3.Name = "label3";
            this.label3.TabIndex = 2;
            this.label3.Text = "3.网络环境是否正常";
            // 
            // panelCheck
            // 
            this.panelCheck.Controls.Add(this.label1);
            this.panelCheck.Controls.Add(this.label2);
            this.panelCheck.Controls.Add(this.label3);
            this.panelCheck.Location = new Point(342, 208);
            this.panelCheck.Name = "panelCheck";
            this.panelCheck.Size = new Size(240, 70);
            this.panelCheck.TabIndex = 5;
            // 
            // ConnectSuccessPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(884, 414);
            this.Controls.Add(this.panelCheck);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.labelEnsure);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelTip);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ConnectSuccessPage";
            this.Text = "ConnectSuccessPage";
            this.panelCheck.ResumeLayout(false);
            this.panelCheck.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
