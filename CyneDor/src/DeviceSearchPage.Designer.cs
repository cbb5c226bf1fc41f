namespace CyneDor
{
    partial class DeviceSearchPage
    {
        private System.Windows.Forms.Label label;
        private CyneDor.Controls.DorderixButton btnRightWard;
        private CyneDor.Controls.DorderixButton btnLeftWard;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.PictureBox searchSpinner;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel refreshDeviceLink;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.searchSpinner = new System.Windows.Forms.PictureBox();
            this.btnLeftWard = new CyneDor.Controls.DorderixButton();
            this.btnRightWard = new CyneDor.Controls.DorderixButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.refreshDeviceLink = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.searchSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Font = new System.Drawing.Font("Microsoft YaHei", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label.ForeColor = System.Drawing.Color.FromArgb(75, 75, 75);
            this.label.Location = new System.Drawing.Point(397, 261);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(90, 21);
            this.label.TabIndex = 1;
            this.label.Text = "设备扫描中";
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.OnTickTimer);
            // 
            // searchSpinner
            // 
            this.searchSpinner.Image = global::CyneDor.Properties.Resources.d_sca_suc1;
            this.searchSpinner.InitialImage = null;
            this.searchSpinner.Location = new System.Drawing.Point(312, 96);
            this.searchSpinner.Name = "searchSpinner";
            this.searchSpinner.Size = new System.Drawing.Size(260, 164);
            this.searchSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.searchSpinner.TabIndex = 5;
            this.searchSpinner.TabStop = false;
            // 
            // btnLeftWard
            // 
            this.btnLeftWard.BackColor = System.Drawing.Color.White;
            this.btnLeftWard.BorderBackColor = System.Drawing.Color.White;
            this.btnLeftWard.BorderBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.BorderMouseDownBackColor = System.Drawing.Color.White;
            this.btnLeftWard.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.BorderMouseOverBackColor = System.Drawing.Color.White;
            this.btnLeftWard.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.ButtonBackColor = System.Drawing.Color.White;
            this.btnLeftWard.ButtonBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.ButtonbackImage = null;
            this.btnLeftWard.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnLeftWard.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnLeftWard.ButtonMouseDownBackColor = System.Drawing.Color.White;
            this.btnLeftWard.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.ButtonMouseDownImage = null;
            this.btnLeftWard.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(235, 241, 255);
            this.btnLeftWard.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnLeftWard.ButtonMouseOverImage = null;
            this.btnLeftWard.EnableBackColor = System.Drawing.Color.White;
            this.btnLeftWard.EnableBackColorLeft = System.Drawing.Color.FromArgb(53, 53, 53);
            this.btnLeftWard.EnableBorderColor = System.Drawing.Color.White;
            this.btnLeftWard.EnableBorderColorLeft = System.Drawing.Color.FromArgb(53, 53, 53);
            this.btnLeftWard.EnableForColor = System.Drawing.Color.FromArgb(187, 190, 196);
            this.btnLeftWard.EnableImage = null;
            this.btnLeftWard.Font = new System.Drawing.Font("SimSun", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLeftWard.ForBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnLeftWard.ForMouseDownBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnLeftWard.ForMouseOverBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnLeftWard.ForText = "<";
            this.btnLeftWard.ForTextPosition = new System.Drawing.Point(-6, 13);
            this.btnLeftWard.HasBorder = true;
            this.btnLeftWard.Highlight = false;
            this.btnLeftWard.IsChangingColor = false;
            this.btnLeftWard.IsRoundRect = true;
            this.btnLeftWard.Location = new System.Drawing.Point(54, 118);
            this.btnLeftWard.Margin = new System.Windows.Forms.Padding(4);
            this.btnLeftWard.Name = "btnLeftWard";
            this.btnLeftWard.Radius = 3;
            this.btnLeftWard.Size = new System.Drawing.Size(32, 74);
            this.btnLeftWard.TabIndex = 3;
            this.btnLeftWard.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnBtnLeftWardMouseClick);
            // 
            // btnRightWard
            // 
            this.btnRightWard.BackColor = System.Drawing.Color.White;
            this.btnRightWard.BorderBackColor = System.Drawing.Color.White;
            this.btnRightWard.BorderBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.BorderMouseDownBackColor = System.Drawing.Color.White;
            this.btnRightWard.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.BorderMouseOverBackColor = System.Drawing.Color.White;
            this.btnRightWard.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.ButtonBackColor = System.Drawing.Color.White;
            this.btnRightWard.ButtonBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.ButtonbackImage = null;
            this.btnRightWard.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnRightWard.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnRightWard.ButtonMouseDownBackColor = System.Drawing.Color.White;
            this.btnRightWard.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.ButtonMouseDownImage = null;
            this.btnRightWard.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(235, 241, 255);
            this.btnRightWard.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(73, 119, 240);
            this.btnRightWard.ButtonMouseOverImage = null;
            this.btnRightWard.EnableBackColor = System.Drawing.Color.White;
            this.btnRightWard.EnableBackColorLeft = System.Drawing.Color.FromArgb(53, 53, 53);
            this.btnRightWard.EnableBorderColor = System.Drawing.Color.White;
            this.btnRightWard.EnableBorderColorLeft = System.Drawing.Color.FromArgb(53, 53, 53);
            this.btnRightWard.EnableForColor = System.Drawing.Color.FromArgb(187, 190, 196);
            this.btnRightWard.EnableImage = null;
            this.btnRightWard.Font = new System.Drawing.Font("SimSun", 36F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRightWard.ForBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnRightWard.ForMouseDownBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnRightWard.ForMouseOverBackColor = System.Drawing.Color.FromArgb(111, 138, 254);
            this.btnRightWard.ForText = ">";
            this.btnRightWard.ForTextPosition = new System.Drawing.Point(-6, 13);
            this.btnRightWard.HasBorder = true;
            this.btnRightWard.Highlight = false;
            this.btnRightWard.IsChangingColor = false;
            this.btnRightWard.IsRoundRect = true;
            this.btnRightWard.Location = new System.Drawing.Point(814, 118);
            this.btnRightWard.Margin = new System.Windows.Forms.Padding(4);
            this.btnRightWard.Name = "btnRightWard";
            this.btnRightWard.Radius = 3;
            this.btnRightWard.Size = new System.Drawing.Size(32, 74);
            this.btnRightWard.TabIndex = 2;
            this.btnRightWard.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnBtnRightWardMouseClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(9, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 21);
            this.label1.TabIndex = 7;
            this.label1.Text = "选择要添加的设备";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 9.75F);
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label2.Location = new System.Drawing.Point(707, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 19);
            this.label2.TabIndex = 8;
            this.label2.Text = "如未找到设备可尝试";
            // 
            // refreshDeviceLink
            // 
            this.refreshDeviceLink.ActiveLinkColor = System.Drawing.Color.FromArgb(85, 126, 226);
            this.refreshDeviceLink.AutoSize = true;
            this.refreshDeviceLink.BackColor = System.Drawing.Color.Transparent;
            this.refreshDeviceLink.DisabledLinkColor = System.Drawing.Color.Gray;
            this.refreshDeviceLink.Font = new System.Drawing.Font("Microsoft YaHei", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.refreshDeviceLink.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.refreshDeviceLink.LinkColor = System.Drawing.Color.FromArgb(101, 146, 255);
            this.refreshDeviceLink.Location = new System.Drawing.Point(830, 7);
            this.refreshDeviceLink.Name = "refreshDeviceLink";
            this.refreshDeviceLink.Size = new System.Drawing.Size(35, 19);
            this.refreshDeviceLink.TabIndex = 20;
            this.refreshDeviceLink.TabStop = true;
            this.refreshDeviceLink.Text = "刷新";
            this.refreshDeviceLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.refreshDeviceLink_LinkClicked);
            // 
            // DeviceSearchPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 470);
            this.Controls.Add(this.refreshDeviceLink);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.searchSpinner);
            this.Controls.Add(this.btnLeftWard);
            this.Controls.Add(this.btnRightWard);
            this.Controls.Add(this.label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DeviceSearchPage";
            this.Text = "DeviceSearchPage";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.searchSpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
