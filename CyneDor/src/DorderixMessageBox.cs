using System;
using System.Drawing;
using System.Windows.Forms;
using CyneDor.BaseForms;
using CyneDor.Controls;

namespace CyneDor
{
    enum DorderixMessageBoxButtons { OK, OKCancel }
    enum DorderixDialogResult { OK, Cancel }

    /// <summary>
    /// 程序自己的提示框: 标题栏样式同登录窗口, 按钮为 DorderixButton. 模态显示, 返回用户的选择.
    /// </summary>
    static class DorderixMessageBox
    {
        public static DorderixDialogResult ShowWarningMessageBox(string strText, string strCaption, DorderixMessageBoxButtons buttons)
        {
            using (DorderixMessageBoxForm form = new DorderixMessageBoxForm(strText, strCaption, buttons))
            {
                // × 和取消都算 Cancel
                return form.ShowDialog() == DialogResult.OK ? DorderixDialogResult.OK : DorderixDialogResult.Cancel;
            }
        }
    }

    class DorderixMessageBoxForm : BaseLoginForm
    {
        public DorderixMessageBoxForm(string strText, string strCaption, DorderixMessageBoxButtons buttons)
        {
            InitializeComponent();
            this.Text = strCaption;
            this.lblText.Text = strText;
            if (buttons == DorderixMessageBoxButtons.OK)
            {
                // 只有确定按钮时, 确定放在取消的位置
                this.btnCancel.Hide();
                this.btnOK.Location = this.btnCancel.Location;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        #region Windows Form Designer generated code

        private Label lblText;
        private DorderixButton btnOK;
        private DorderixButton btnCancel;

        private void InitializeComponent()
        {
            this.lblText = new System.Windows.Forms.Label();
            this.btnOK = new DorderixButton();
            this.btnCancel = new DorderixButton();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.BackColor = System.Drawing.Color.White;
            this.lblText.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.lblText.Location = new System.Drawing.Point(30, 75);
            this.lblText.MaximumSize = new System.Drawing.Size(300, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(300, 20);
            this.lblText.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnOK.BorderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnOK.BorderBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnOK.BorderMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnOK.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnOK.BorderMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnOK.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnOK.ButtonBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnOK.ButtonBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnOK.ButtonbackImage = null;
            this.btnOK.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnOK.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnOK.ButtonMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnOK.ButtonMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(126)))), ((int)(((byte)(226)))));
            this.btnOK.ButtonMouseDownImage = null;
            this.btnOK.ButtonMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnOK.ButtonMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnOK.ButtonMouseOverImage = null;
            this.btnOK.EnableBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnOK.EnableBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnOK.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnOK.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(211)))), ((int)(((byte)(255)))));
            this.btnOK.EnableForColor = System.Drawing.Color.White;
            this.btnOK.EnableImage = null;
            this.btnOK.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOK.ForBackColor = System.Drawing.Color.White;
            this.btnOK.ForMouseDownBackColor = System.Drawing.Color.White;
            this.btnOK.ForMouseOverBackColor = System.Drawing.Color.White;
            this.btnOK.ForText = "确定";
            this.btnOK.ForTextPosition = new System.Drawing.Point(21, 6);
            this.btnOK.HasBorder = false;
            this.btnOK.Highlight = false;
            this.btnOK.IsChangingColor = false;
            this.btnOK.IsRoundRect = false;
            this.btnOK.Location = new System.Drawing.Point(150, 145);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Radius = 3;
            this.btnOK.Size = new System.Drawing.Size(80, 32);
            this.btnOK.TabIndex = 1;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnCancel.BorderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnCancel.BorderBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnCancel.BorderMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnCancel.BorderMouseDownBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnCancel.BorderMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnCancel.BorderMouseOverBackColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(162)))), ((int)(((byte)(252)))));
            this.btnCancel.ButtonBackColor = System.Drawing.Color.White;
            this.btnCancel.ButtonBackColorLeft = System.Drawing.Color.White;
            this.btnCancel.ButtonbackImage = null;
            this.btnCancel.ButtonImagePosition = new System.Drawing.Point(0, 0);
            this.btnCancel.ButtonImageSize = new System.Drawing.Size(25, 25);
            this.btnCancel.ButtonMouseDownBackColor = System.Drawing.Color.White;
            this.btnCancel.ButtonMouseDownBackColorLeft = System.Drawing.Color.White;
            this.btnCancel.ButtonMouseDownImage = null;
            this.btnCancel.ButtonMouseOverBackColor = System.Drawing.Color.White;
            this.btnCancel.ButtonMouseOverBackColorLeft = System.Drawing.Color.White;
            this.btnCancel.ButtonMouseOverImage = null;
            this.btnCancel.EnableBackColor = System.Drawing.Color.White;
            this.btnCancel.EnableBackColorLeft = System.Drawing.Color.White;
            this.btnCancel.EnableBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnCancel.EnableBorderColorLeft = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnCancel.EnableForColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.btnCancel.EnableImage = null;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.ForBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(85)))), ((int)(((byte)(85)))));
            this.btnCancel.ForMouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(119)))), ((int)(((byte)(240)))));
            this.btnCancel.ForMouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(146)))), ((int)(((byte)(255)))));
            this.btnCancel.ForText = "取消";
            this.btnCancel.ForTextPosition = new System.Drawing.Point(21, 6);
            this.btnCancel.HasBorder = true;
            this.btnCancel.Highlight = false;
            this.btnCancel.IsChangingColor = false;
            this.btnCancel.IsRoundRect = false;
            this.btnCancel.Location = new System.Drawing.Point(250, 145);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Radius = 3;
            this.btnCancel.Size = new System.Drawing.Size(80, 32);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DorderixMessageBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(360, 200);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblText);
            this.Font = new System.Drawing.Font("Microsoft YaHei", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DorderixMessageBoxForm";
            this.ReSizable = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
