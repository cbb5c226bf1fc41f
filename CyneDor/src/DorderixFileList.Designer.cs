namespace CyneDor
{
    partial class DorderixFileList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.timerRefresh = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerRefresh
			// 
			this.timerRefresh.Interval = 50;
			this.timerRefresh.Tick += new System.EventHandler(this.OnTimerRefresh);
			// 
			// DorderixFileList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DorderixFileList";
			this.Size = new System.Drawing.Size(132, 168);
			this.Load += new System.EventHandler(this.DorderixFileList_Load);
			this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.OnScroll);
			this.SizeChanged += new System.EventHandler(this.OnSize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
			this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
			this.MouseCaptureChanged += new System.EventHandler(this.OnMouseCaptureChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseHover += new System.EventHandler(this.OnMouseHover);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.OnMouseWheel);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
			this.ResumeLayout(false);
		}
        #endregion

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer timerRefresh;
    }
}
