using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyneDor.BaseForms;
using CyneDor.Controls;

namespace CyneDor
{
    /// <summary>
    /// 设置自动备份时间: the user picks the start and end hour (start before end, 0 to 24); the
    /// caller reads them after ShowDialog when GetExitResault is OK.
    /// </summary>
    public class BackupSettingForm : BaseLoginForm
    {
        private DialogResult m_exitResult = DialogResult.Cancel;

        private Label labelStart;
        private Label labelEnd;
        private Label labelStartUnit;
        private Label labelEndUnit;
        private ComboBox comboBoxStart;
        private ComboBox comboBoxEnd;
        private DorderixButton dorderixBtnOK;
        private DorderixButton dorderixBtnCancel;
        private IContainer components = null;

        public BackupSettingForm()
        {
            InitializeComponent();
            for (int i = 0; i < 24; i++)
            {
                this.comboBoxStart.Items.Add(i.ToString());
                this.comboBoxEnd.Items.Add((i + 1).ToString());
            }
            this.comboBoxStart.SelectedIndex = 0;
            this.comboBoxEnd.SelectedIndex = 23;
        }

        public void SetStartTime(int nHour)
        {
            this.comboBoxStart.SelectedIndex = Math.Max(0, Math.Min(23, nHour));
        }

        public void SetEndTime(int nHour)
        {
            this.comboBoxEnd.SelectedIndex = Math.Max(0, Math.Min(23, nHour - 1));
        }

        public int GetStartTime()
        {
            return this.comboBoxStart.SelectedIndex;
        }

        public int GetEndTime()
        {
            return this.comboBoxEnd.SelectedIndex + 1;
        }

        public DialogResult GetExitResault()
        {
            return m_exitResult;
        }

        private void OnBtnOKClick(object sender, EventArgs e)
        {
            // 备份时间段不跨零点, 开始须早于结束
            if (GetStartTime() >= GetEndTime())
            {
                DorderixMessageBox.ShowWarningMessageBox("开始时间必须早于结束时间！", "提示", DorderixMessageBoxButtons.OK);
                return;
            }
            m_exitResult = DialogResult.OK;
            this.Close();
        }

        private void OnBtnCancelClick(object sender, EventArgs e)
        {
            m_exitResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelStart = new Label();
            this.labelEnd = new Label();
            this.labelStartUnit = new Label();
            this.labelEndUnit = new Label();
            this.comboBoxStart = new ComboBox();
            this.comboBoxEnd = new ComboBox();
            this.dorderixBtnOK = new DorderixButton();
            this.dorderixBtnCancel = new DorderixButton();
            this.SuspendLayout();
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.BackColor = Color.White;
            this.labelStart.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelStart.Location = new Point(40, 84);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new Size(56, 17);
            this.labelStart.TabIndex = 0;
            this.labelStart.Text = "开始时间";
            // 
            // comboBoxStart
            // 
            this.comboBoxStart.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStart.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxStart.Location = new Point(120, 80);
            this.comboBoxStart.Name = "comboBoxStart";
            this.comboBoxStart.Size = new Size(120, 25);
            this.comboBoxStart.TabIndex = 1;
            // 
            // labelStartUnit
            // 
            this.labelStartUnit.AutoSize = true;
            this.labelStartUnit.BackColor = Color.White;
            this.labelStartUnit.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelStartUnit.Location = new Point(250, 84);
            this.labelStartUnit.Name = "labelStartUnit";
            this.labelStartUnit.Size = new Size(20, 17);
            this.labelStartUnit.TabIndex = 2;
            this.labelStartUnit.Text = "点";
            // 
            // labelEnd
            // 
            this.labelEnd.AutoSize = true;
            this.labelEnd.BackColor = Color.White;
            this.labelEnd.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelEnd.Location = new Point(40, 134);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new Size(56, 17);
            this.labelEnd.TabIndex = 3;
            this.labelEnd.Text = "结束时间";
            // 
            // comboBoxEnd
            // 
            this.comboBoxEnd.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEnd.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxEnd.Location = new Point(120, 130);
            this.comboBoxEnd.Name = "comboBoxEnd";
            this.comboBoxEnd.Size = new Size(120, 25);
            this.comboBoxEnd.TabIndex = 4;
            // 
            // labelEndUnit
            // 
            this.labelEndUnit.AutoSize = true;
            this.labelEndUnit.BackColor = Color.White;
            this.labelEndUnit.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelEndUnit.Location = new Point(250, 134);
            this.labelEndUnit.Name = "labelEndUnit";
            this.labelEndUnit.Size = new Size(20, 17);
            this.labelEndUnit.TabIndex = 5;
            this.labelEndUnit.Text = "点";
            // 
            // dorderixBtnOK
            // 
            this.dorderixBtnOK.BackColor = SystemColors.ButtonHighlight;
            this.dorderixBtnOK.BorderBackColor = Color.FromArgb(101, 145, 255);
            this.dorderixBtnOK.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
            this.dorderixBtnOK.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.dorderixBtnOK.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
            this.dorderixBtnOK.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
            this.dorderixBtnOK.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
            this.dorderixBtnOK.ButtonBackColor = Color.FromArgb(101, 145, 255);
            this.dorderixBtnOK.ButtonBackColorLeft = Color.FromArgb(101, 145, 255);
            this.dorderixBtnOK.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.dorderixBtnOK.ButtonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
            this.dorderixBtnOK.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
            this.dorderixBtnOK.ButtonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
            this.dorderixBtnOK.EnableBackColor = Color.FromArgb(193, 211, 255);
            this.dorderixBtnOK.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
            this.dorderixBtnOK.EnableBorderColor = Color.FromArgb(193, 211, 255);
            this.dorderixBtnOK.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
            this.dorderixBtnOK.EnableForColor = Color.White;
            this.dorderixBtnOK.ForBackColor = Color.White;
            this.dorderixBtnOK.ForMouseDownBackColor = Color.White;
            this.dorderixBtnOK.ForMouseOverBackColor = Color.White;
            this.dorderixBtnOK.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dorderixBtnOK.ForText = "确定";
            this.dorderixBtnOK.ForTextPosition = new Point(30, 6);
            this.dorderixBtnOK.Location = new Point(60, 190);
            this.dorderixBtnOK.Name = "dorderixBtnOK";
            this.dorderixBtnOK.Radius = 3;
            this.dorderixBtnOK.Size = new Size(90, 29);
            this.dorderixBtnOK.TabIndex = 6;
            this.dorderixBtnOK.Click += new EventHandler(this.OnBtnOKClick);
            // 
            // dorderixBtnCancel
            // 
            this.dorderixBtnCancel.BackColor = SystemColors.ButtonHighlight;
            this.dorderixBtnCancel.BorderBackColor = Color.FromArgb(101, 145, 255);
            this.dorderixBtnCancel.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
            this.dorderixBtnCancel.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.dorderixBtnCancel.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
            this.dorderixBtnCancel.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
            this.dorderixBtnCancel.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
            this.dorderixBtnCancel.ButtonBackColor = Color.White;
            this.dorderixBtnCancel.ButtonBackColorLeft = Color.White;
            this.dorderixBtnCancel.ButtonMouseDownBackColor = Color.FromArgb(224, 238, 250);
            this.dorderixBtnCancel.ButtonMouseDownBackColorLeft = Color.FromArgb(224, 238, 250);
            this.dorderixBtnCancel.ButtonMouseOverBackColor = Color.FromArgb(224, 238, 250);
            this.dorderixBtnCancel.ButtonMouseOverBackColorLeft = Color.FromArgb(224, 238, 250);
            this.dorderixBtnCancel.EnableBackColor = Color.FromArgb(193, 211, 255);
            this.dorderixBtnCancel.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
            this.dorderixBtnCancel.EnableBorderColor = Color.FromArgb(193, 211, 255);
            this.dorderixBtnCancel.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
            this.dorderixBtnCancel.EnableForColor = Color.White;
            this.dorderixBtnCancel.ForBackColor = Color.FromArgb(101, 145, 255);
            this.dorderixBtnCancel.ForMouseDownBackColor = Color.FromArgb(85, 126, 226);
            this.dorderixBtnCancel.ForMouseOverBackColor = Color.FromArgb(85, 126, 226);
            this.dorderixBtnCancel.Font = new Font("Microsoft YaHei", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dorderixBtnCancel.ForText = "取消";
            this.dorderixBtnCancel.ForTextPosition = new Point(30, 6);
            this.dorderixBtnCancel.HasBorder = true;
            this.dorderixBtnCancel.Location = new Point(190, 190);
            this.dorderixBtnCancel.Name = "dorderixBtnCancel";
            this.dorderixBtnCancel.Radius = 3;
            this.dorderixBtnCancel.Size = new Size(90, 29);
            this.dorderixBtnCancel.TabIndex = 7;
            this.dorderixBtnCancel.Click += new EventHandler(this.OnBtnCancelClick);
            // 
            // BackupSettingForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(340, 250);
            this.Controls.Add(this.labelStart);
            this.Controls.Add(this.comboBoxStart);
            this.Controls.Add(this.labelStartUnit);
            this.Controls.Add(this.labelEnd);
            this.Controls.Add(this.comboBoxEnd);
            this.Controls.Add(this.labelEndUnit);
            this.Controls.Add(this.dorderixBtnOK);
            this.Controls.Add(this.dorderixBtnCancel);
            this.Font = new Font("Microsoft YaHei", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupSettingForm";
            this.ReSizable = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设置备份时间";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
