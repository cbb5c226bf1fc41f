using CefSharp;
using CyneDor.Controls;
using CyneDor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CyneDor
{
	/// <summary>
	/// 主窗口: 左侧是设备的文件管理页面, 页面加载后用它的 cookie 取令牌; 右侧是上传列表和
	/// "上传文件"、"自动备份" 按钮。窗口打开期间上传引擎 (FileTransmit.TaskManage) 一直在跑。
	/// </summary>
	public class MainForm : DorderixBaseForm
	{
		private ExtChromiumBrowser extChromiumBrowser;

		private DorderixButton dorderixBtnUpload;

		private DorderixButton dorderixBtnAutoBackup;

		private Label labelUpload;

		private DorderixFileList dorderixFileListUpload;

		private Timer timerUpload;

		private MultiTaskThread m_threadTransmit = null;

		/// <summary>上传列表: 文件名 → 设备上的目标路径 / 文件大小</summary>
		private Dictionary<string, string> m_dicUploadDest = new Dictionary<string, string>();

		private Dictionary<string, long> m_dicUploadSize = new Dictionary<string, long>();

		private IContainer components = null;

		public MainForm()
		{
			this.InitializeComponent();
		}

		private void OnMainFormLoad(object sender, EventArgs e)
		{
			//启动上传引擎
			FileTransmit.InitConnect();
			m_threadTransmit = new MultiTaskThread();
			m_threadTransmit.AddTask(FileTransmit.TaskManage);
			m_threadTransmit.Start();

			RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Main Form Load: " + ServerManage.Instance().GetKodHomeUrl());
			this.extChromiumBrowser.Load(ServerManage.Instance().GetKodHomeUrl());
		}

		private void OnFileListLoad(object sender, EventArgs e)
		{
			// 列表自己的 Load 设为图标模式, 之后再切换为传输列表
			this.dorderixFileListUpload.SetDisplayMode(DorderixFileList.DISPLAY_MODE.MODE_PROG);
		}

		/// <summary>
		/// 在浏览器线程上运行: 页面加载完成后取该地址的 cookie 去拿令牌, 知道备份路径后账户进入 NEXT。
		/// </summary>
		private void OnBrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
		{
			RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "页面加载完成: " + e.Url + " " + e.HttpStatusCode);
			if (e.HttpStatusCode != 200 || DataInfo.GetAccountStatus() == ACCOUNT_STATUS.NEXT)
			{
				return;
			}
			List<Cookie> cookies = Cef.GetGlobalCookieManager().VisitUrlCookiesAsync(ServerManage.Instance().GetKodHomeUrl(), true).Result;
			string strCookie = string.Join("; ", cookies.Select(c => c.Name + "=" + c.Value));
			ServerManage.Instance().StartGetToken(strCookie);
			// 我的文档路径为空时备份路径无效
			if (!string.IsNullOrEmpty(DataInfo.g_strMyDocumentPath))
			{
				DataInfo.SetAccountStatus(ACCOUNT_STATUS.NEXT);
				this.BeginInvoke(new Action(() => this.dorderixBtnUpload.Enabled = true));
			}
		}

		private void OnBtnUploadClick(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = true;
			dlg.Title = "选择上传文件";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				AddUploadFiles(dlg.FileNames);
			}
		}

		/// <summary>把本地文件加入上传队列, 上传到设备的我的文档</summary>
		internal void AddUploadFiles(string[] arrFiles)
		{
			foreach (string strLocal in arrFiles)
			{
				string strName = Path.GetFileName(strLocal);
				string strDest = DataInfo.g_strMyDocumentPath.TrimEnd('/') + "/" + strName;
				UploadFile uploadFile = FileFactory.Instance().CreateUploadFile(strLocal, strDest, WinApi.GetTimeStamp(), true);
				if (FileTransmit.AddUpLoadTask(uploadFile) == 0)
				{
					continue;
				}
				FileInfo info = new FileInfo(strLocal);
				if (!this.dorderixFileListUpload.Contains(strName))
				{
					this.dorderixFileListUpload.AddFile(strName, info.CreationTime.ToString("yyyy-MM-dd HH:mm"), info.LastWriteTime.ToString("yyyy-MM-dd HH:mm"), false, info.Length);
				}
				m_dicUploadDest[strName] = strDest;
				m_dicUploadSize[strName] = info.Length;
				RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "添加上传: " + strLocal + " -> " + strDest);
			}
			this.dorderixFileListUpload.Refresh();
		}

		/// <summary>刷新上传列表的进度、已传长度和速度; 任务完成后引擎会删除它, 这时按完成显示</summary>
		private void OnTimerUpload(object sender, EventArgs e)
		{
			foreach (KeyValuePair<string, string> kv in m_dicUploadDest)
			{
				long nProgress = FileTransmit.GetProgressByFilename(kv.Key);
				if (nProgress >= 0)
				{
					this.dorderixFileListUpload.SetItemTransmitLen(kv.Key, FileTransmit.GetTransmitLengthByFilename(kv.Key));
					this.dorderixFileListUpload.SetItemSpeed(kv.Key, (int)FileTransmit.GetSpeedByFilename(kv.Key));
					this.dorderixFileListUpload.SetItemProgressStep(kv.Key, (int)nProgress);
				}
				else if (FileTransmit.IsTaskCompleted(kv.Value))
				{
					this.dorderixFileListUpload.SetItemTransmitLen(kv.Key, m_dicUploadSize[kv.Key]);
					this.dorderixFileListUpload.SetItemSpeed(kv.Key, 0);
					this.dorderixFileListUpload.SetItemProgressStep(kv.Key, 100);
				}
			}
		}

		private void OnBtnAutoBackupClick(object sender, EventArgs e)
		{
			new AutoBackUpForm().ShowDialog();
		}

		private void OnMainFormClosed(object sender, FormClosedEventArgs e)
		{
			this.timerUpload.Stop();
			if (m_threadTransmit != null)
			{
				m_threadTransmit.Stop();
			}
			FileTransmit.Dispose();
			ThreadManager.Dispose();
			RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Main Form Closed");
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
			this.components = new Container();
			this.timerUpload = new Timer(this.components);
			this.extChromiumBrowser = new ExtChromiumBrowser();
			this.dorderixBtnUpload = new DorderixButton();
			this.dorderixBtnAutoBackup = new DorderixButton();
			this.labelUpload = new Label();
			this.dorderixFileListUpload = new DorderixFileList();
			base.SuspendLayout();
			this.timerUpload.Enabled = true;
			this.timerUpload.Interval = 200;
			this.timerUpload.Tick += new EventHandler(this.OnTimerUpload);
			this.extChromiumBrowser.Location = new System.Drawing.Point(20, 60);
			this.extChromiumBrowser.Name = "extChromiumBrowser";
			this.extChromiumBrowser.Size = new System.Drawing.Size(700, 620);
			this.extChromiumBrowser.TabIndex = 0;
			this.extChromiumBrowser.FrameLoadEnd += new EventHandler<FrameLoadEndEventArgs>(this.OnBrowserFrameLoadEnd);
			this.dorderixBtnUpload.BackColor = SystemColors.ButtonHighlight;
			this.dorderixBtnUpload.BorderBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnUpload.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnUpload.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnUpload.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnUpload.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnUpload.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnUpload.ButtonBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnUpload.ButtonBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnUpload.ButtonbackImage = null;
			this.dorderixBtnUpload.ButtonImagePosition = new Point(0, 0);
			this.dorderixBtnUpload.ButtonImageSize = new Size(25, 25);
			this.dorderixBtnUpload.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnUpload.ButtonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnUpload.ButtonMouseDownImage = null;
			this.dorderixBtnUpload.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnUpload.ButtonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnUpload.ButtonMouseOverImage = null;
			this.dorderixBtnUpload.EnableBackColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnUpload.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnUpload.EnableBorderColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnUpload.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnUpload.EnableForColor = Color.White;
			this.dorderixBtnUpload.EnableImage = null;
			this.dorderixBtnUpload.Enabled = false;
			this.dorderixBtnUpload.ForBackColor = Color.White;
			this.dorderixBtnUpload.ForMouseDownBackColor = Color.White;
			this.dorderixBtnUpload.ForMouseOverBackColor = Color.White;
			this.dorderixBtnUpload.ForText = "上传文件";
			this.dorderixBtnUpload.ForTextPosition = new Point(32, 6);
			this.dorderixBtnUpload.HasBorder = false;
			this.dorderixBtnUpload.Highlight = false;
			this.dorderixBtnUpload.IsChangingColor = false;
			this.dorderixBtnUpload.IsRoundRect = false;
			this.dorderixBtnUpload.Location = new System.Drawing.Point(740, 60);
			this.dorderixBtnUpload.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.dorderixBtnUpload.Name = "dorderixBtnUpload";
			this.dorderixBtnUpload.Radius = 3;
			this.dorderixBtnUpload.Size = new System.Drawing.Size(120, 29);
			this.dorderixBtnUpload.TabIndex = 1;
			this.dorderixBtnUpload.Click += new EventHandler(this.OnBtnUploadClick);
			this.dorderixBtnAutoBackup.BackColor = SystemColors.ButtonHighlight;
			this.dorderixBtnAutoBackup.BorderBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAutoBackup.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAutoBackup.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAutoBackup.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAutoBackup.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAutoBackup.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAutoBackup.ButtonBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAutoBackup.ButtonBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAutoBackup.ButtonbackImage = null;
			this.dorderixBtnAutoBackup.ButtonImagePosition = new Point(0, 0);
			this.dorderixBtnAutoBackup.ButtonImageSize = new Size(25, 25);
			this.dorderixBtnAutoBackup.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAutoBackup.ButtonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAutoBackup.ButtonMouseDownImage = null;
			this.dorderixBtnAutoBackup.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAutoBackup.ButtonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAutoBackup.ButtonMouseOverImage = null;
			this.dorderixBtnAutoBackup.EnableBackColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAutoBackup.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAutoBackup.EnableBorderColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAutoBackup.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAutoBackup.EnableForColor = Color.White;
			this.dorderixBtnAutoBackup.EnableImage = null;
			this.dorderixBtnAutoBackup.ForBackColor = Color.White;
			this.dorderixBtnAutoBackup.ForMouseDownBackColor = Color.White;
			this.dorderixBtnAutoBackup.ForMouseOverBackColor = Color.White;
			this.dorderixBtnAutoBackup.ForText = "自动备份";
			this.dorderixBtnAutoBackup.ForTextPosition = new Point(32, 6);
			this.dorderixBtnAutoBackup.HasBorder = false;
			this.dorderixBtnAutoBackup.Highlight = false;
			this.dorderixBtnAutoBackup.IsChangingColor = false;
			this.dorderixBtnAutoBackup.IsRoundRect = false;
			this.dorderixBtnAutoBackup.Location = new System.Drawing.Point(880, 60);
			this.dorderixBtnAutoBackup.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.dorderixBtnAutoBackup.Name = "dorderixBtnAutoBackup";
			this.dorderixBtnAutoBackup.Radius = 3;
			this.dorderixBtnAutoBackup.Size = new System.Drawing.Size(120, 29);
			this.dorderixBtnAutoBackup.TabIndex = 2;
			this.dorderixBtnAutoBackup.Click += new EventHandler(this.OnBtnAutoBackupClick);
			this.labelUpload.AutoSize = true;
			this.labelUpload.BackColor = Color.White;
			this.labelUpload.Font = new System.Drawing.Font("Microsoft YaHei", 10.5f);
			this.labelUpload.ForeColor = Color.Black;
			this.labelUpload.Location = new System.Drawing.Point(740, 105);
			this.labelUpload.Name = "labelUpload";
			this.labelUpload.Size = new System.Drawing.Size(65, 20);
			this.labelUpload.TabIndex = 3;
			this.labelUpload.Text = "上传列表";
			this.dorderixFileListUpload.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.dorderixFileListUpload.BackColor = Color.White;
			this.dorderixFileListUpload.boderWidth = 1;
			this.dorderixFileListUpload.Location = new System.Drawing.Point(740, 135);
			this.dorderixFileListUpload.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.dorderixFileListUpload.Name = "dorderixFileListUpload";
			this.dorderixFileListUpload.Size = new System.Drawing.Size(340, 545);
			this.dorderixFileListUpload.TabIndex = 4;
			this.dorderixFileListUpload.Load += new EventHandler(this.OnFileListLoad);
			base.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			base.ClientSize = new Size(1100, 700);
			base.Controls.Add(this.dorderixFileListUpload);
			base.Controls.Add(this.labelUpload);
			base.Controls.Add(this.dorderixBtnAutoBackup);
			base.Controls.Add(this.dorderixBtnUpload);
			base.Controls.Add(this.extChromiumBrowser);
			this.Font = new System.Drawing.Font("Microsoft YaHei", 9f, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.ForeColor = SystemColors.ControlText;
			base.Location = new System.Drawing.Point(0, 0);
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.MaximizeBox = true;
			base.MinimizeBox = true;
			base.Name = "MainForm";
			base.Padding = new System.Windows.Forms.Padding(20, 60, 20, 20);
			base.ReSizable = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Resources.strProgName;
			base.Load += new EventHandler(this.OnMainFormLoad);
			base.FormClosed += new FormClosedEventHandler(this.OnMainFormClosed);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
