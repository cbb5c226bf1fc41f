namespace CyneDor.LANScanForm
    {
        partial class LANScanMainForm
        {
            /// <summary>
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code

            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LANScanMainForm));
            this.panelscan = new System.Windows.Forms.Panel();
            this.webTest = new PlainBrowser.WebBrowser();
            this.btnLastStep = new CyneDor.Controls.DorderixButton();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.ipLinkLabel = new System.Windows.Forms.LinkLabel();
            this.QRCodeLinkLabel = new System.Windows.Forms.LinkLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.loadingCircle1 = new CNPOPSOFT.Controls.LoadingCircle();
            this.panelscan.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelscan
            // 
            this.panelscan.Controls.Add(this.webTest);
            this.panelscan.Location = new System.Drawing.Point(1, 45);
            this.panelscan.Name = "panelscan";
            this.panelscan.Size = new System.Drawing.Size(884, 414);
            this.panelscan.TabIndex = 0;
            // 
            // webTest
            // 
            this.webTest.Location = new System.Drawing.Point(832, 286);
            this.webTest.MinimumSize = new System.Drawing.Size(20, 20);
            this.webTest.Name = "webTest";
            this.webTest.Size = new System.Drawing.Size(30, 46);
            this.webTest.TabIndex = 0;
            // 
            // btnLastStep
            // 
            this.btnLastStep.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnLastStep.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnLastStep.BorderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLastStep.BorderBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLastStep.BorderMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLastStep.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLastStep.BorderMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLastStep.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLastStep.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLastStep.ButtonBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnLastStep.ButtonbackImage = null;
            this.btnLastStep.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnLastStep.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnLastStep.ButtonMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnLastStep.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLastStep.ButtonMouseDownImage = null;
            this.btnLastStep.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnLastStep.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnLastStep.ButtonMouseOverImage = null;
            this.btnLastStep.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLastStep.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnLastStep.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLastStep.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnLastStep.EnableForColor = System.Drawing.Color.White;
            this.btnLastStep.EnableImage = null;
            this.btnLastStep.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnLastStep.ForBackColor = System.Drawing.Color.White;
            this.btnLastStep.ForMouseDownBackColor = System.Drawing.Color.White;
            this.btnLastStep.ForMouseOverBackColor = System.Drawing.Color.White;
            this.btnLastStep.ForText = "添加设备";
            this.btnLastStep.ForTextPosition = new System.Drawing.Point(74, 11);
            this.btnLastStep.HasBorder = false;
            this.btnLastStep.Highlight = false;
            this.btnLastStep.IsChangingColor = false;
            this.btnLastStep.IsRoundRect = true;
            this.btnLastStep.Location = new System.Drawing.Point(337, 466);
            this.btnLastStep.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLastStep.Name = "btnLastStep";
            this.btnLastStep.Radius = 3;
            this.btnLastStep.Size = new System.Drawing.Size(222, 42);
            this.btnLastStep.TabIndex = 17;
            this.btnLastStep.Click += new System.EventHandler(this.OnBtnLastStepClick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Tick += new System.EventHandler(this.OnTimerRefresh);
            // 
            // ipLinkLabel
            // 
            this.ipLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.ipLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ipLinkLabel.AutoSize = true;
            this.ipLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.ipLinkLabel.DisabledLinkColor = System.Drawing.Color.Gray;
            this.ipLinkLabel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ipLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.ipLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.ipLinkLabel.Location = new System.Drawing.Point(272, 521);
            this.ipLinkLabel.Name = "ipLinkLabel";
            this.ipLinkLabel.Size = new System.Drawing.Size(121, 21);
            this.ipLinkLabel.TabIndex = 19;
            this.ipLinkLabel.TabStop = true;
            this.ipLinkLabel.Text = "手动输入IP地址";
            this.ipLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ipLinkLabel_LinkClicked);
            // 
            // QRCodeLinkLabel
            // 
            this.QRCodeLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.QRCodeLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.QRCodeLinkLabel.AutoSize = true;
            this.QRCodeLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.QRCodeLinkLabel.DisabledLinkColor = System.Drawing.Color.Gray;
            this.QRCodeLinkLabel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.QRCodeLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.QRCodeLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.QRCodeLinkLabel.Location = new System.Drawing.Point(519, 521);
            this.QRCodeLinkLabel.Name = "QRCodeLinkLabel";
            this.QRCodeLinkLabel.Size = new System.Drawing.Size(90, 21);
            this.QRCodeLinkLabel.TabIndex = 20;
            this.QRCodeLinkLabel.TabStop = true;
            this.QRCodeLinkLabel.Text = "二维码扫描";
            this.QRCodeLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.QRCodeLinkLabel_LinkClicked);
            // 
            // timer1
            // 
            this.timer1.Interval = 20000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.Active = true;
            this.loadingCircle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.loadingCircle1.Color = System.Drawing.Color.White;
            this.loadingCircle1.ForeColor = System.Drawing.Color.White;
            this.loadingCircle1.InnerCircleRadius = 8;
            this.loadingCircle1.Location = new System.Drawing.Point(346, 474);
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 10;
            this.loadingCircle1.OuterCircleRadius = 10;
            this.loadingCircle1.RotationSpeed = 100;
            this.loadingCircle1.Size = new System.Drawing.Size(33, 25);
            this.loadingCircle1.SpokeThickness = 4;
            this.loadingCircle1.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.loadingCircle1.TabIndex = 21;
            this.loadingCircle1.Text = "loadingCircle1";
            // 
            // LANScanMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(886, 580);
            this.Controls.Add(this.loadingCircle1);
            this.Controls.Add(this.QRCodeLinkLabel);
            this.Controls.Add(this.ipLinkLabel);
            this.Controls.Add(this.btnLastStep);
            this.Controls.Add(this.panelscan);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "LANScanMainForm";
            this.ReSizable = false;
            this.Text = CyneDor.Properties.Resources.strProgName;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LANScanMainForm_FormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.panelscan.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    #endregion

        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.LinkLabel ipLinkLabel;
        private System.Windows.Forms.LinkLabel QRCodeLinkLabel;
        private PlainBrowser.WebBrowser webTest;
        private System.Windows.Forms.Timer timer1;
        private CNPOPSOFT.Controls.LoadingCircle loadingCircle1;
}
}
