/*
 * Shows and manages the folders set for automatic backup, with a custom list view, a label giving
 * the backup hours, and buttons to add folders and set the hours. When the list view loads, the
 * form reads the hour window from config and fills the rows from DataInfo's directory records and
 * the shared status array DataInfo.g_AutobackCurSatusRec. A 50 ms timer then polls FileTransmit
 * and FileAutoBackupTask, writes each row's status text and image, and stores the statuses back
 * into that shared array. It rebuilds the list when the active backup row changes while logged in.
 * Per-row buttons pause or resume the running backup and remove a folder, shifting the tracked
 * index when an earlier row goes away.
 */
using CyneDor.BaseForms;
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
	public class AutoBackUpForm : DorderixBaseForm
	{
		public delegate void FormHandle(object sender, EventArgs e);

		private Image m_imgCompleted;

		private Label label1;

		/// <summary>
		/// Start and end of the backup window, in hours. They are shown in the label, saved to
		/// config as AutoBackupStart and AutoBackupEnd, and replaced from config when the list view
		/// loads.
		/// </summary>
		private int m_nStartBackupTime = 0;//默认0点

		private int m_nEndBackupTime = 24;//默认24点

		private Label label2;

		private DorderixButton dorderixBtnAddDirectory;

		private DorderixButton dorderixBtnSetBackTime;

		private Label labelBackupTime;

		private DorderixListView dorderixViewAutoBackup;

		private Timer timerUpdate;

		/// <summary>
		/// Row index of the backup last seen as active by UpdateAutoBackupStatus, or -1. Each tick
		/// compares it with FileTransmit's index to decide whether to rebuild the list, and a
		/// delete checks it before going ahead.
		/// </summary>
		private int m_nCurrentBackIndex = -1;

		/// <summary>
		/// Raw directory records from DataInfo, one per row and in row order. Each record is
		/// '|'-separated, with the folder path in field 0 and the last backup time in field 2 as
		/// seconds since 1970, where "0" means never.
		/// </summary>
		private List<string> m_listBackupDir = new List<string>();

		public event FormHandle EventToMainForm = null;

		private IContainer components = null;

		/// <summary>
		/// The completed image is loaded once here and reused for every finished row.
		/// </summary>
		public AutoBackUpForm()
		{
			m_nStartBackupTime = 0;
			m_nEndBackupTime = 24;
			this.InitializeComponent();
			this.m_imgCompleted = Resources.completed;
		}

		/// <summary>
		/// Fills a two-slot array with new buttons for one row's button cell: slot 0 is named
		/// stopBackup and toggles pause, and slot 1 is named deleteBackup and removes the folder.
		/// OnCellButtonClick tells them apart only by these names, so they must stay in step with
		/// it, and the caller must pass an array of at least two elements.
		/// </summary>
		public void InitDorderixButtonArray(DorderixButton[] dorderixButtonArray)
		{
			dorderixButtonArray[0] = new DorderixButton();
			dorderixButtonArray[0].BorderBackColor = Color.FromArgb(224, 238, 250);
			dorderixButtonArray[0].BorderMouseDownBackColor = Color.FromArgb(31, 111, 190);
			dorderixButtonArray[0].BorderMouseOverBackColor = Color.FromArgb(31, 111, 190);
			dorderixButtonArray[0].ButtonBackColor = Color.FromArgb(224, 238, 250);
			dorderixButtonArray[0].ButtonMouseDownBackColor = Color.FromArgb(255, 255, 255);
			dorderixButtonArray[0].ButtonMouseOverBackColor = Color.FromArgb(255, 255, 255);
			dorderixButtonArray[0].Radius = 2;
			dorderixButtonArray[0].HasBorder = true;
			dorderixButtonArray[0].IsRoundRect = true;
			dorderixButtonArray[0].Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			dorderixButtonArray[0].Name = "stopBackup";
			dorderixButtonArray[0].ButtonbackImage = Resources.stop;
			dorderixButtonArray[0].ButtonMouseDownImage = Resources.stop;
			dorderixButtonArray[0].ButtonMouseOverImage = Resources.stop;
			dorderixButtonArray[0].ButtonImageSize = new Size(20, 20);
			dorderixButtonArray[0].ButtonImagePosition = new Point(3, 1);
			dorderixButtonArray[1] = new DorderixButton();
			dorderixButtonArray[1].BorderBackColor = Color.FromArgb(224, 238, 250);
			dorderixButtonArray[1].BorderMouseDownBackColor = Color.FromArgb(31, 111, 190);
			dorderixButtonArray[1].BorderMouseOverBackColor = Color.FromArgb(31, 111, 190);
			dorderixButtonArray[1].ButtonBackColor = Color.FromArgb(224, 238, 250);
			dorderixButtonArray[1].ButtonMouseDownBackColor = Color.FromArgb(255, 255, 255);
			dorderixButtonArray[1].ButtonMouseOverBackColor = Color.FromArgb(255, 255, 255);
			dorderixButtonArray[1].Radius = 2;
			dorderixButtonArray[1].HasBorder = true;
			dorderixButtonArray[1].IsRoundRect = true;
			dorderixButtonArray[1].Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			dorderixButtonArray[1].Name = "deleteBackup";
			dorderixButtonArray[1].ButtonbackImage = Resources.del1;
			dorderixButtonArray[1].ButtonMouseDownImage = Resources.del1;
			dorderixButtonArray[1].ButtonMouseOverImage = Resources.del1;
			dorderixButtonArray[1].ButtonImageSize = new Size(20, 20);
			dorderixButtonArray[1].ButtonImagePosition = new System.Drawing.Point(3, 1);
		}

		/// <summary>
		/// Runs when the list view loads. It sets up four columns whose keys match the four slots
		/// of strItem in UpdateAutoBackupList, loads the hour window from config and fills the
		/// rows; int.Parse throws unless each config value is a whole number.
		/// </summary>
		private void OnDorderixViewListLoad(object sender, EventArgs e)
		{
			string[] strkey = new string[]
			{
				"Name",
				"BackupDate",
				"Status",
				"button"
			};
			string[] strhead = new string[]
			{
				"文件夹",
				"最近备份时间",
				"状态",
				""
			};
            int nColCnt = 4;
			this.m_nStartBackupTime = int.Parse(DataInfo.GetConfig("AutoBackupStart"));
			this.m_nEndBackupTime = int.Parse(DataInfo.GetConfig("AutoBackupEnd"));
			this.dorderixViewAutoBackup.SetDisplayMode(DISPLAY_MODE.MODE_LIST);
			this.dorderixViewAutoBackup.InitList(strkey);
			this.dorderixViewAutoBackup.InitHead(strhead);
            this.dorderixViewAutoBackup.SetColumnCount(nColCnt);
            for (int i = 0; i < nColCnt; i++)
            {
                this.dorderixViewAutoBackup.m_listHead.AddHeadCell(strhead[i]);
            }
            // The per-index widths assume exactly four head cells; with any other count the widths
            // are left unchanged.
            if (this.dorderixViewAutoBackup.m_listHead.m_listHeadCells.Count == 4)
            {
                this.dorderixViewAutoBackup.SetHeadCellWidthByIndex(0, 160);
                this.dorderixViewAutoBackup.SetHeadCellWidthByIndex(1, 120);
                this.dorderixViewAutoBackup.SetHeadCellWidthByIndex(2, 150);
                this.dorderixViewAutoBackup.SetHeadCellWidthByIndex(3, 120);
            }
			this.labelBackupTime.Text = string.Concat(new object[]
			{
				"私有",
				CyneDor.Properties.Resources.StrNetDiskName,
				"将在 ",
				this.m_nStartBackupTime,
				" 点 到 ",
				this.m_nEndBackupTime,
				" 点自动备份"
			});
            this.UpdateAutoBackupList(DataInfo.g_AutobackCurSatusRec);
		}

		/// <summary>
		/// Rebuilds every row from scratch: it reloads the directory records, clears the view and
		/// adds one row per record that has at least three '|' fields. The status array is read by
		/// row, so tempAutoBackStatus[i] belongs to record i, and a null entry is shown as finished
		/// (完成).
		/// </summary>
		private void UpdateAutoBackupList(string[] tempAutoBackStatus)
		{
			string[] strItem = new string[4];
			this.m_listBackupDir = DataInfo.GetBackupDirectory();
			this.dorderixViewAutoBackup.ClearAllFile();
			if (this.m_listBackupDir.Count > 0)
			{
				for (int i = 0; i < this.m_listBackupDir.Count; i++)
				{
					string[] strArray = this.m_listBackupDir[i].Split(new char[]
					{
						'|'
					});
					if (strArray.Length >= 3)
					{
						strItem[0] = Path.GetFileName(strArray[0]);
						RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "备份文件夹上次备份时间" + this.m_listBackupDir[i]);
                        if (strArray[2] == "0")
                        {
                            strItem[1] = "--:--";
                        }
                        else
                        {
                            long backDateTime = 0;
                            try
                            {
                                // Appending seven zeros multiplies the seconds by 10,000,000,
                                // which turns them into the 100-nanosecond ticks that TimeSpan
                                // takes. For example, "3600" becomes 36,000,000,000 ticks, one
                                // hour after the epoch; if parsing fails, the value stays 0 and
                                // the row shows the epoch itself.
                                backDateTime = long.Parse(strArray[2] + "0000000");
                            }
                            catch(Exception e)
                            {
                                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception,e.ToString());
                            }
                            // The 1970-01-01 base is shifted to local time before the ticks are
                            // added, so the date shown is local.
                            DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                            dateTimeStart = dateTimeStart.Add(new TimeSpan(backDateTime));
                            strItem[1] = dateTimeStart.ToShortDateString() + " " + dateTimeStart.ToShortTimeString();
                        }
						if (tempAutoBackStatus[i] == null)
						{
							strItem[2] = "完成";
						}
						else
						{
							strItem[2] = tempAutoBackStatus[i];
						}
						strItem[3] = "";
						this.dorderixViewAutoBackup.AddFile(i, strItem, false);
					}
				}
                // A second pass, after UpdateListDisplay, sets each row's status image (the
                // completed image for a null status, the backup image otherwise) and gives it a
                // new button pair; AddCellButtonToForm then places all the buttons.
                this.dorderixViewAutoBackup.UpdateListDisplay();
				for (int j = 0; j < this.m_listBackupDir.Count; j++)
				{
					if (tempAutoBackStatus[j] == null)
					{
						strItem[2] = "完成";
						this.dorderixViewAutoBackup.SetItemImage(j, 2, this.m_imgCompleted);
					}
					else
					{
						strItem[2] = tempAutoBackStatus[j];
						this.dorderixViewAutoBackup.SetItemImage(j, 2, Resources.cg_backup);
					}
					DorderixButton[] dorderixButtonArray = new DorderixButton[2];
					this.InitDorderixButtonArray(dorderixButtonArray);
					this.dorderixViewAutoBackup.SetItemButton(j, 3, dorderixButtonArray);
					this.dorderixViewAutoBackup.InitCellButtonPos(j, 3);
				}
				this.dorderixViewAutoBackup.AddCellButtonToForm();
			}
			this.dorderixViewAutoBackup.Refresh();
		}

		/// <summary>
		/// Swaps one cell button's image: the d_drive image when pause is true, the stop image
		/// otherwise.
		/// </summary>
		private void SetPauseButtonImage(int row, int cellIndex, int btnIndex, bool pause)
		{
			if (pause)
			{
				this.dorderixViewAutoBackup.SetCellButtonImage(row, cellIndex, btnIndex, global::CyneDor.Properties.Resources.d_drive);
			}
			else
			{
				this.dorderixViewAutoBackup.SetCellButtonImage(row, cellIndex, btnIndex, global::CyneDor.Properties.Resources.stop);
			}
		}

		/// <summary>
		/// Handles clicks on the row buttons. The button's Tag is read as its row index and its
		/// Name picks the action; right clicks are ignored.
		/// </summary>
		private void OnCellButtonClick(object sender, EventArgs e)
		{
			MouseEventArgs me = e as MouseEventArgs;
			if (me.Button == MouseButtons.Right)
			{
				return;
			}
			DorderixButton dorderixButton = sender as DorderixButton;
			int nCurIndex = (int)dorderixButton.Tag;
			if (dorderixButton.Name == "stopBackup")
			{
				// Pause and resume act only on the row FileTransmit is backing up now; clicks on
				// any other row do nothing.
				if (nCurIndex != FileTransmit.GetCurrentbackIndex())
				{
					return;
				}
				if (FileTransmit.IsAutoBackupTaskPase())
				{
					this.SetPauseButtonImage(nCurIndex, 3, 0, false);
					FileTransmit.SetAutobackupPause(false);
				}
				else
				{
					this.SetPauseButtonImage(nCurIndex, 3, 0, true);
					FileTransmit.SetAutobackupPause(true);
				}
			}
			else if (dorderixButton.Name == "deleteBackup")
			{
				// The row being backed up cannot be deleted while running; the user is told to
				// pause it first.
				if (this.m_nCurrentBackIndex == nCurIndex && !FileTransmit.IsAutoBackupTaskPase())
				{
					DorderixMessageBox.ShowWarningMessageBox("文件正在备份，请暂停后删除！", "提示", DorderixMessageBoxButtons.OK);
					return;
				}
				if (this.m_listBackupDir.Count > nCurIndex)
				{
					string[] strArray = this.m_listBackupDir[nCurIndex].Split(new char[]
					{
						'|'
					});
					if (strArray.Length == 0)
					{
						return;
					}
					string[] temStAutoBackSta = new string[10];
					// The shared status array is copied before the confirmation dialog, and the
					// later removal works on this copy.
					temStAutoBackSta = (string[])DataInfo.g_AutobackCurSatusRec.Clone();
					if (DorderixMessageBox.ShowWarningMessageBox("确定不再备份文件夹： " + strArray[0], "自动备份", DorderixMessageBoxButtons.OKCancel) == DorderixDialogResult.OK)
					{
						// Deleting the active row stops its task. Deleting a row above it moves
						// the active index up by one, both here and in FileTransmit, so it still
						// points at the same folder: with active row 3, deleting row 1 makes it 2.
						if (this.m_nCurrentBackIndex == nCurIndex)
						{
							FileTransmit.StopAutoBackTask();
						}
						else if (this.m_nCurrentBackIndex > nCurIndex)
						{
							this.m_nCurrentBackIndex--;
							FileTransmit.CurrentBackUpIndexChange(-1);
						}
						DataInfo.DeleteBackupDirectory(nCurIndex);
						// DataInfo.UpdateStatusRecArr receives the removed index and the copied
						// statuses, and the rows are rebuilt from its result.
						this.UpdateAutoBackupList(DataInfo.UpdateStatusRecArr(nCurIndex, temStAutoBackSta));
						RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Delete AutoBackFile : " + nCurIndex);
					}
					// The index is reset whether or not the user confirmed, so the next tick
					// treats any active backup as a new one and rebuilds the list.
					this.m_nCurrentBackIndex = -1;
				}
			}
		}

		/// <summary>
		/// Runs on every timer tick and builds a new ten-slot status array, whose size matches the
		/// ten-folder limit in OnBtnAdddDirectory. The active row gets a waiting, paused or
		/// progress text; the other rows get waiting or completed from FileTransmit's wait list,
		/// and the array then replaces DataInfo.g_AutobackCurSatusRec.
		/// </summary>
		public void UpdateAutoBackupStatus()
		{
			int nCurBackIndex = FileTransmit.GetCurrentbackIndex();
			string[] tempStAutoBackSta = new string[10];
			// The active-row branch runs only when FileTransmit's index is an existing row.
			if (nCurBackIndex > -1 && nCurBackIndex < this.dorderixViewAutoBackup.GetItemCount())
			{
                if (DataInfo.GetAccountStatus() != ACCOUNT_STATUS.LOGINOUT )
				{
                    // The active row's status is chosen in order: m_TimeToWait gives waiting, a
                    // paused task gives its percentage, and otherwise the task is running. When
                    // running, step 0 shows scanning and any other step shows its percentage, so
                    // step 42 gives 正在备份..42%.
                    if (FileTransmit.m_TimeToWait)
                    {
                        tempStAutoBackSta[nCurBackIndex] = "等待备份";
                        this.dorderixViewAutoBackup.SetItemText(nCurBackIndex, 2, "等待备份");
						this.dorderixViewAutoBackup.SetItemImage(nCurBackIndex, 2, Resources.cg_backup);
						this.SetPauseButtonImage(nCurBackIndex, 3, 0, false);
                    }
					else if (FileTransmit.IsAutoBackupTaskPase())
					{
						string strText = "已暂停.." + FileAutoBackupTask.GetBackUpStep().ToString() + "%";
						tempStAutoBackSta[nCurBackIndex] = strText;
                        this.dorderixViewAutoBackup.SetItemText(nCurBackIndex, 2, strText);
						this.SetPauseButtonImage(nCurBackIndex, 3, 0, true);
					}
					else
					{
						string strStatus = "";
						if (FileAutoBackupTask.GetBackUpStep().ToString() == "0")
						{
							strStatus = "正在扫描..";
                        }
                        else
                        {
                            strStatus = "正在备份.." + FileAutoBackupTask.GetBackUpStep().ToString() + "%";
                        }

						tempStAutoBackSta[nCurBackIndex] = strStatus;
                        this.dorderixViewAutoBackup.SetItemText(nCurBackIndex, 2, strStatus);
						this.SetPauseButtonImage(nCurBackIndex, 3, 0, false);
                        // The running row is remembered in DataInfo.m_nOffLineCurIdx so that after
                        // logout it can be shown as waiting again.
                        DataInfo.m_nOffLineCurIdx = nCurBackIndex;
					}
				}
                // After logout the task is stopped, and the remembered row goes back to waiting
                // with the stop image on its pause button.
                if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT && DataInfo.m_nOffLineCurIdx != -1)
                {
                    FileTransmit.StopAutoBackTask();
                    tempStAutoBackSta[DataInfo.m_nOffLineCurIdx] = "等待备份";
                    this.dorderixViewAutoBackup.SetItemText(DataInfo.m_nOffLineCurIdx, 2, "等待备份");
                    this.dorderixViewAutoBackup.SetItemImage(DataInfo.m_nOffLineCurIdx, 2, Resources.cg_backup);
                    this.SetPauseButtonImage(DataInfo.m_nOffLineCurIdx, 3, 0, false);
                }
				// The active row always ends with the backup image, even when it is paused.
				this.dorderixViewAutoBackup.SetItemImage(nCurBackIndex, 2, Resources.cg_backup);
			}
			// For every other row: while logged out, the remembered row stays waiting and skips
			// the wait-list check. While logged in, the remembered index is cleared once the wait
			// list is empty and no backup is active.
			for (int i = 0; i < this.dorderixViewAutoBackup.GetItemCount(); i++)
			{
				if (i != nCurBackIndex)
				{
                    if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                    {
                        if (i == DataInfo.m_nOffLineCurIdx && DataInfo.m_nOffLineCurIdx != -1)
                        {
                            tempStAutoBackSta[DataInfo.m_nOffLineCurIdx] = "等待备份";
                            this.dorderixViewAutoBackup.SetItemText(DataInfo.m_nOffLineCurIdx, 2, "等待备份");
                            this.dorderixViewAutoBackup.SetItemImage(DataInfo.m_nOffLineCurIdx, 2, Resources.cg_backup);
                            continue;
                        }
					}
					else
					{
						if (FileTransmit.GetBackupWaitlistCount() == 0 && nCurBackIndex == -1)
                        {
                            DataInfo.m_nOffLineCurIdx = -1;
                        }
					}
					// The full record string, with its '|' fields, is passed to the wait-list
					// check rather than only the path.
					if (FileTransmit.CheckBackupWait(this.m_listBackupDir[i]))
					{
						tempStAutoBackSta[i] = "等待备份";
                        this.dorderixViewAutoBackup.SetItemText(i, 2, "等待备份");
						this.dorderixViewAutoBackup.SetItemImage(i, 2, Resources.cg_backup);
					}
					else
					{
						tempStAutoBackSta[i] = "完成";
                        this.dorderixViewAutoBackup.SetItemText(i, 2, "完成");
						this.dorderixViewAutoBackup.SetItemImage(i, 2, this.m_imgCompleted);
					}
				}
			}
            DataInfo.g_AutobackCurSatusRec = (string[])tempStAutoBackSta.Clone();
			// The list is rebuilt only when the active row has changed and the user is logged in,
			// but the tracked index is updated in either case.
			if (this.m_nCurrentBackIndex != nCurBackIndex)
			{
				if (DataInfo.GetAccountStatus() != ACCOUNT_STATUS.LOGINOUT)
				{
                    this.UpdateAutoBackupList(DataInfo.g_AutobackCurSatusRec);
				}
				this.m_nCurrentBackIndex = nCurBackIndex;
			}
		}

		/// <summary>
		/// Opens the settings dialog with the current hours. Only an OK result applies the new
		/// hours to the fields and label, saves them to config and passes them to
		/// DataInfo.SetAutoBackupTime.
		/// </summary>
		private void OnBtnSetBackUpTime(object sender, EventArgs e)
		{
			using BackupSettingForm backupSettingForm = new BackupSettingForm();
			backupSettingForm.SetStartTime(this.m_nStartBackupTime);
			backupSettingForm.SetEndTime(this.m_nEndBackupTime);
			backupSettingForm.ShowDialog();
			if (DialogResult.OK == backupSettingForm.GetExitResault())
			{
				this.SetBackupTime(backupSettingForm.GetStartTime(), backupSettingForm.GetEndTime());
				DataInfo.ModifyConfig("AutoBackupStart", this.m_nStartBackupTime.ToString());
				DataInfo.ModifyConfig("AutoBackupEnd", this.m_nEndBackupTime.ToString());
				DataInfo.SetAutoBackupTime(this.m_nStartBackupTime, this.m_nEndBackupTime);
			}
		}

		/// <summary>
		/// Adds a folder after three checks: there are fewer than ten folders, the selection has a
		/// final name component (a drive root such as C:\ has none), and no record's path equals
		/// the selection exactly. The new path goes to DataInfo and to FileTransmit's wait list
		/// before the rows are rebuilt.
		/// </summary>
		private void OnBtnAdddDirectory(object sender, EventArgs e)
		{
			if (DataInfo.GetBackupDirectory().Count<string>() >= 10)
			{
				DorderixMessageBox.ShowWarningMessageBox("最多支持10个文件夹自动备份！", "提示", DorderixMessageBoxButtons.OK);
				return;
			}
			using FolderBrowserDialog folderDialog = new FolderBrowserDialog();
			folderDialog.Description = "请选择需要备份的文件夹";
			if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				if (string.IsNullOrEmpty(Path.GetFileName(folderDialog.SelectedPath)))
				{
					DorderixMessageBox.ShowWarningMessageBox("请选择一个文件夹！", "提示", DorderixMessageBoxButtons.OK);
					return;
				}
				foreach (string strBackupEntry in this.m_listBackupDir)
				{
					string[] strArray = strBackupEntry.Split(new char[]
					{
						'|'
					});
					if (strArray.Length == 0)
					{
						return;
					}
					if (strArray[0] == folderDialog.SelectedPath)
					{
						DorderixMessageBox.ShowWarningMessageBox("备份列表已存在,无需重复添加！", "提示", DorderixMessageBoxButtons.OK);
						return;
					}
				}
                DataInfo.InsertDirIntoBackupTable(folderDialog.SelectedPath);
                FileTransmit.AddNewBackupFileToWait(folderDialog.SelectedPath);
                this.UpdateAutoBackupList(DataInfo.g_AutobackCurSatusRec);
			}
            
		}

		/// <summary>
		/// Stores the hours and rewrites the label; the null check lets it run even when the label
		/// has not been created.
		/// </summary>
		public void SetBackupTime(int nStart, int nEnd)
		{
			this.m_nStartBackupTime = nStart;
			this.m_nEndBackupTime = nEnd;
			if (this.labelBackupTime != null)
			{
				this.labelBackupTime.Text = string.Concat(new object[]
				{
					"私有",
					CyneDor.Properties.Resources.StrNetDiskName,
					"将在 ",
					this.m_nStartBackupTime,
					" 点 到 ",
					this.m_nEndBackupTime,
					" 点自动备份"
				});
			}
		}

		private void OnUpdateListState(object sender, EventArgs e)
		{
			this.UpdateAutoBackupStatus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires their events: the 50 ms timer starts enabled and drives
		/// UpdateAutoBackupStatus, the list view's Load fills the rows, and its CellButtonClick
		/// reaches OnCellButtonClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoBackUpForm));
			this.timerUpdate = new Timer(this.components);
			this.labelBackupTime = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.dorderixViewAutoBackup = new DorderixListView();
			this.dorderixBtnSetBackTime = new DorderixButton();
			this.dorderixBtnAddDirectory = new DorderixButton();
			base.SuspendLayout();
			this.timerUpdate.Enabled = true;
			this.timerUpdate.Interval = 50;
			this.timerUpdate.Tick += new EventHandler(this.OnUpdateListState);
			this.labelBackupTime.AutoSize = true;
			this.labelBackupTime.BackColor = Color.White;
			this.labelBackupTime.ForeColor = Color.DarkGray;
			this.labelBackupTime.Location = new System.Drawing.Point(316, 89);
			this.labelBackupTime.Name = "labelBackupTime";
			this.labelBackupTime.Size = new System.Drawing.Size(209, 17);
			this.labelBackupTime.TabIndex = 3;
			this.labelBackupTime.Text = "私有" + CyneDor.Properties.Resources.StrNetDiskName + "将在 0 点 到 24 点 自动备份";
			this.label2.AutoSize = true;
			this.label2.BackColor = Color.White;
			this.label2.ForeColor = Color.DarkGray;
			this.label2.Location = new System.Drawing.Point(27, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(118, 17);
			this.label2.TabIndex = 1;
			this.label2.Text = "最多备份10个文件夹";
			this.label1.AutoSize = true;
			this.label1.BackColor = Color.White;
			this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 10.5f);
			this.label1.ForeColor = Color.Black;
			this.label1.Location = new System.Drawing.Point(26, 60);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "自动备份文件夹";
			this.dorderixViewAutoBackup.BackColor = SystemColors.Control;
			this.dorderixViewAutoBackup.BeSort = true;
			this.dorderixViewAutoBackup.boderWidth = 0;
			this.dorderixViewAutoBackup.Location = new System.Drawing.Point(5, 135);
			this.dorderixViewAutoBackup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.dorderixViewAutoBackup.Name = "dorderixViewAutoBackup";
			this.dorderixViewAutoBackup.Size = new System.Drawing.Size(583, 317);
			this.dorderixViewAutoBackup.TabIndex = 4;
			this.dorderixViewAutoBackup.CellButtonClick += new BaseList.CellButtonEventHandle(this.OnCellButtonClick);
			this.dorderixViewAutoBackup.Load += new EventHandler(this.OnDorderixViewListLoad);
			this.dorderixBtnSetBackTime.BackColor = SystemColors.ButtonHighlight;
			this.dorderixBtnSetBackTime.BorderBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnSetBackTime.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnSetBackTime.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnSetBackTime.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnSetBackTime.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnSetBackTime.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnSetBackTime.ButtonBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnSetBackTime.ButtonBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnSetBackTime.ButtonbackImage = null;
			this.dorderixBtnSetBackTime.ButtonImagePosition = new Point(0, 0);
			this.dorderixBtnSetBackTime.ButtonImageSize = new Size(25, 25);
			this.dorderixBtnSetBackTime.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnSetBackTime.ButtonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnSetBackTime.ButtonMouseDownImage = null;
			this.dorderixBtnSetBackTime.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnSetBackTime.ButtonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnSetBackTime.ButtonMouseOverImage = null;
			this.dorderixBtnSetBackTime.EnableBackColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnSetBackTime.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnSetBackTime.EnableBorderColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnSetBackTime.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnSetBackTime.EnableForColor = Color.White;
			this.dorderixBtnSetBackTime.EnableImage = null;
			this.dorderixBtnSetBackTime.ForBackColor = Color.White;
			this.dorderixBtnSetBackTime.ForMouseDownBackColor = Color.White;
			this.dorderixBtnSetBackTime.ForMouseOverBackColor = Color.White;
			this.dorderixBtnSetBackTime.ForText = "设置备份时间";
			this.dorderixBtnSetBackTime.ForTextPosition = new Point(30, 6);
			this.dorderixBtnSetBackTime.HasBorder = false;
			this.dorderixBtnSetBackTime.Highlight = false;
			this.dorderixBtnSetBackTime.IsChangingColor = false;
			this.dorderixBtnSetBackTime.IsRoundRect = false;
			this.dorderixBtnSetBackTime.Location = new System.Drawing.Point(452, 51);
			this.dorderixBtnSetBackTime.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
			this.dorderixBtnSetBackTime.Name = "dorderixBtnSetBackTime";
			this.dorderixBtnSetBackTime.Radius = 3;
			this.dorderixBtnSetBackTime.Size = new System.Drawing.Size(140, 29);
			this.dorderixBtnSetBackTime.TabIndex = 2;
			this.dorderixBtnSetBackTime.Click += new EventHandler(this.OnBtnSetBackUpTime);
			this.dorderixBtnAddDirectory.BackColor = SystemColors.ButtonHighlight;
			this.dorderixBtnAddDirectory.BorderBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAddDirectory.BorderBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAddDirectory.BorderMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAddDirectory.BorderMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAddDirectory.BorderMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAddDirectory.BorderMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAddDirectory.ButtonBackColor = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAddDirectory.ButtonBackColorLeft = Color.FromArgb(101, 145, 255);
			this.dorderixBtnAddDirectory.ButtonbackImage = null;
			this.dorderixBtnAddDirectory.ButtonImagePosition = new Point(0, 0);
			this.dorderixBtnAddDirectory.ButtonImageSize = new Size(25, 25);
			this.dorderixBtnAddDirectory.ButtonMouseDownBackColor = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAddDirectory.ButtonMouseDownBackColorLeft = Color.FromArgb(85, 126, 226);
			this.dorderixBtnAddDirectory.ButtonMouseDownImage = null;
			this.dorderixBtnAddDirectory.ButtonMouseOverBackColor = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAddDirectory.ButtonMouseOverBackColorLeft = Color.FromArgb(126, 162, 252);
			this.dorderixBtnAddDirectory.ButtonMouseOverImage = null;
			this.dorderixBtnAddDirectory.EnableBackColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAddDirectory.EnableBackColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAddDirectory.EnableBorderColor = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAddDirectory.EnableBorderColorLeft = Color.FromArgb(193, 211, 255);
			this.dorderixBtnAddDirectory.EnableForColor = Color.White;
			this.dorderixBtnAddDirectory.EnableImage = null;
			this.dorderixBtnAddDirectory.ForBackColor = Color.White;
			this.dorderixBtnAddDirectory.ForMouseDownBackColor = Color.White;
			this.dorderixBtnAddDirectory.ForMouseOverBackColor = Color.White;
			this.dorderixBtnAddDirectory.ForText = "添加备份文件夹";
			this.dorderixBtnAddDirectory.ForTextPosition = new Point(14, 6);
			this.dorderixBtnAddDirectory.HasBorder = false;
			this.dorderixBtnAddDirectory.Highlight = false;
			this.dorderixBtnAddDirectory.IsChangingColor = false;
			this.dorderixBtnAddDirectory.IsRoundRect = false;
			this.dorderixBtnAddDirectory.Location = new System.Drawing.Point(307, 51);
			this.dorderixBtnAddDirectory.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
			this.dorderixBtnAddDirectory.Name = "dorderixBtnAddDirectory";
			this.dorderixBtnAddDirectory.Radius = 3;
			this.dorderixBtnAddDirectory.Size = new System.Drawing.Size(120, 29);
			this.dorderixBtnAddDirectory.TabIndex = 2;
			this.dorderixBtnAddDirectory.Click += new EventHandler(this.OnBtnAdddDirectory);
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 17f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			base.ClientSize = new Size(595, 456);
			base.Controls.Add(this.dorderixViewAutoBackup);
			base.Controls.Add(this.labelBackupTime);
			base.Controls.Add(this.dorderixBtnSetBackTime);
			base.Controls.Add(this.dorderixBtnAddDirectory);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Microsoft YaHei", 9f, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.ForeColor = SystemColors.ControlText;
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.Location = new System.Drawing.Point(0, 0);
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.Name = "AutoBackUpForm";
			base.Padding = new System.Windows.Forms.Padding(23, 85, 23, 28);
			base.ReSizable = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "自动备份";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
