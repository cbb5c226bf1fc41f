/*
 * Keeps a process-wide queue of file uploads and runs a scheduled auto-backup on top of it. Upload
 * tasks live in m_TaskUpLoad keyed by integer ID, while m_listUpLoadOrder holds the IDs of
 * recorded tasks in start and display order; most readers and writers of both take m_MutexUpload.
 * TaskManage is the repeated pass: it starts INIT tasks whose files are ready until
 * m_nTransmitLimit tasks are running, moves completed ones into m_listFileUploadTaskComplete,
 * applies a pending pause-all, lets CheckBackUpTask start or supervise the single auto-backup
 * task, and launches the scan methods as threads 10 (only while m_Firstautoback is set) and 20.
 * The scans fill the dynamic and watcher waiting lists and AddNewBackupFileToWait fills the
 * first-run list, all under m_BackupListLock, and CheckBackUpTask takes one directory at a time
 * from them during the configured hours. Position-based getters resolve through the order list,
 * ID-based ones through the dictionary.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Diagnostics;

namespace CyneDor
{
	/// <summary>
	/// All state is static, so every caller in the process shares one upload queue and one
	/// auto-backup task; Dispose and ForceClear switch it off and InitConnect switches it back on.
	/// </summary>
	public class FileTransmit
	{
		/// <summary>
		/// A System.Threading.Mutex is re-entrant for the thread that owns it, which lets a method
		/// already holding it call SetUploadListPause and similar helpers that take it again; each
		/// WaitOne must be matched by a ReleaseMutex on the same thread.
		/// </summary>
		static Mutex m_MutexUpload = new Mutex();
		/// <summary>
		/// Keys come from AddUpLoadTask (1000 upward); entries leave through the Delete methods and
		/// through TaskManage once a task reports completion.
		/// </summary>
		static private Dictionary<int, FileUpLoadTask> m_TaskUpLoad = new Dictionary<int,FileUpLoadTask>();
		/// <summary>
		/// Folder uploads added by UpLoadDirectory; the concurrent queue lets callers enqueue
		/// without taking the mutex, and ClearQueue empties it.
		/// </summary>
		static private ConcurrentQueue<UploadDirectory> m_queUploadDirectory = new ConcurrentQueue<UploadDirectory>();
		/// <summary>
		/// The one auto-backup task, so at most one backup directory is in progress at any moment.
		/// </summary>
		static private FileAutoBackupTask m_taskAutoBackupTask = new FileAutoBackupTask();
		/// <summary>
		/// Value of CheckBackUpTask's nIndex for the directory being backed up, or -1 for none;
		/// reset when the backup task reaches RanToCompletion or StopAutoBackTask runs, and shifted
		/// by CurrentBackUpIndexChange.
		/// </summary>
		static private int m_nCurrentBackupIndex = -1;
        /// <summary>
        /// Set when the hour window closes while a backup is running and gets paused; the next
        /// in-window pass of CheckBackUpTask resumes it and clears the flag.
        /// </summary>
        public static bool m_TimeToWait = false;
        /// <summary>
        /// Only tasks whose BeRecord() is true are appended here, so tasks kept only in the
        /// dictionary are never reached by TaskManage's start loop or by any position-based method.
        /// </summary>
        static LinkedList<int> m_listUpLoadOrder = new LinkedList<int>();
		/// <summary>
		/// Position-to-ID snapshot rebuilt at the start of each TaskManage pass; the pass removes
		/// IDs from the linked list while walking it, and the map keeps the positions the list had
		/// when the pass began.
		/// </summary>
		static Dictionary<int, int> m_mapUploadOrder = new Dictionary<int, int>();
		static List<string> m_listAutoBackupDirectory = new List<string>();
		/// <summary>
		/// One record per finished upload whose task was recorded; entries are appended by
		/// UploadTaskComplete and removed only by ForceClear, and are read by index or searched by
		/// destination path.
		/// </summary>
		static List<FileComplete> m_listFileUploadTaskComplete = new List<FileComplete>();
		//备份时 ，由于动态检测机制，需要等待机制
		static LinkedList<string> m_listWaitForBackupDir = new LinkedList<string>();
  		//程序开机是第一次自动备份
 		static LinkedList<string> m_listFirstWaitForBackupDir = new LinkedList<string>();
		//watcher类备份
		static LinkedList<string> m_listWatcherBackupDir = new LinkedList<string>();
		/// <summary>
		/// One FileWatcher per backup directory path, created once by
		/// TaskWatcher_CheckBackupDirNeedUpload; its GetBackupList is the set of pending files for
		/// a watcher-type backup.
		/// </summary>
		static Dictionary<string, FileWatcher> m_WatchBackupDirList = new Dictionary<string, FileWatcher>();
		//保存自动备份文件的本地路径和备份日志
		static Dictionary<string, List<string>> m_BackupDirList = new Dictionary<string, List<string>>();
		//以上备份队列由扫描线程(10, 20)、界面和 TaskManage 同时改动, 改动和 CheckBackUpTask 的挑选都在此锁内
		static object m_BackupListLock = new object();

		/// <summary>
		/// Maximum number of uploads running at once; with 1, TaskManage starts a new task only
		/// when no listed task is RUNNING or ACTIVE.
		/// </summary>
		static private int m_nTransmitLimit = 1;
		/// <summary>
		/// Recomputed from GetUpLoadingCount at the start of each TaskManage pass, then raised by
		/// one for each task the pass starts.
		/// </summary>
		static int m_nUpLoadingCount = 0;
		/// <summary>
		/// Set by Dispose and ForceClear; TaskManage then only sleeps and returns, and the
		/// directory scans abort; InitConnect clears it.
		/// </summary>
		static bool m_bDispose = false;
		static bool m_bInvaild = false;
		/// <summary>
		/// While true, each TaskManage pass starts thread 10 again; TaskCheckBackupDirNeedUpload
		/// clears it after its fourth full pass, counted in m_nScanPassCount.
		/// </summary>
		static bool m_Firstautoback = true;
		static int m_nScanPassCount = 0;
		/// <summary>
		/// One-shot request read by PauseAllUploadTask: when set, every listed task gets the pause
		/// state held in m_bAllUpPause, and the request is cleared.
		/// </summary>
		static bool m_bAllUpCancel = false;
		static bool m_bAllUpPause = false;
		static bool m_bAllUpTaskDelete = false;
        /// <summary>
        /// Only clears the two flags; tasks, queues and the auto-backup task stopped by Dispose or
        /// ForceClear are not restarted here.
        /// </summary>
        public static void InitConnect()
        {
			m_bDispose = false;
            m_bInvaild = false;
        }

        /*传输队列已经无效*/
        public static bool TransmitInvaild()
        {
            return m_bInvaild;
        }

        /*强制清除传输队列*/
		public static void ForceClear()
		{
			// The invalid flag goes up before anything is torn down so scan loops that poll
			// TransmitInvaild stop early.
			m_bInvaild = true;
			DisposeTransMission();
			m_taskAutoBackupTask.Stop();
			ClearQueue();
			m_MutexUpload.WaitOne ();
			// The dictionary and the order list are emptied together under the mutex, so a reader
			// taking the mutex never sees an ID in the list without its task.
			m_TaskUpLoad.Clear ();
			m_listUpLoadOrder.Clear ();
			m_MutexUpload.ReleaseMutex ();
			m_listFileUploadTaskComplete.Clear ();
			// No task survives, so the running count starts from zero; the next TaskManage pass
			// recomputes it anyway.
			m_nUpLoadingCount = 0;
			m_bDispose = true;
		}

		/// <summary>
		/// Dequeued folders are discarded; the loop ends when TryDequeue finds the queue empty.
		/// </summary>
		public static void ClearQueue()
		{
			UploadDirectory ud = null;
			while (m_queUploadDirectory.TryDequeue (out ud)) {
			}
		}

		/// <summary>
		/// Unlike ForceClear, this leaves the disposed tasks in the dictionary and order list and
		/// keeps the completed records and the folder queue.
		/// </summary>
		public static void Dispose()
		{
			m_bDispose = true;
			m_bInvaild = true;
			DisposeTransMission();
			m_taskAutoBackupTask.Stop();
		}

		/// <summary>
		/// Walks the order list under the mutex, stopping each RUNNING task before disposing it;
		/// tasks held only in the dictionary are not touched.
		/// </summary>
		private static void DisposeTransMission()
		{
			m_MutexUpload.WaitOne();

			if (m_listUpLoadOrder.Count > 0)
			{
				for (int i = 0; i < m_listUpLoadOrder.Count; i++)
				{
					int nTaskID = m_listUpLoadOrder.ElementAt(i);
					if (m_TaskUpLoad[nTaskID].GetTaskStatus() == CyneDor.FileTask.TaskStatus.TASK_RUNNING)
					{
						m_TaskUpLoad[nTaskID].Stop();
					}

					m_TaskUpLoad[nTaskID].Dispose();
				}
			}

			m_MutexUpload.ReleaseMutex();
		}

		/*开始上传任务*/
		public static void StartUpLoadTask(int nTaskID)
		{
			m_MutexUpload.WaitOne();

			if (m_TaskUpLoad.ContainsKey(nTaskID))
			{
				if (m_TaskUpLoad[nTaskID].GetTaskStatus() != FileTask.TaskStatus.TASK_RUNNING)
				{
					m_TaskUpLoad[nTaskID].FileTaskStart();
				}
			}
			m_MutexUpload.ReleaseMutex();
		}

        /// <summary>
        /// Caller must hold the mutex. Example: an order list 1003, 1001, 1002 gives the map {0:
        /// 1003, 1: 1001, 2: 1002}, since each new key is the map's current count.
        /// </summary>
        private static void MakeUploadOrderMap()
        {
			LinkedListNode<int> first = m_listUpLoadOrder.First;
			m_mapUploadOrder.Clear ();

			while(first != null)
			{
				m_mapUploadOrder.Add(m_mapUploadOrder.Count, first.Value);
				first = first.Next;
			}
        }

        /*loop*/

		public static void TaskManage()
        {
            //控制文件上传任务状态
            m_nUpLoadingCount = GetUpLoadingCount();
			// The 100 ms sleep keeps the caller's loop from spinning while the class is disposed.
			if (m_bDispose)
			{
				Thread.Sleep (100);
				return;
			}
			// The outer test allows equality but the inner loop needs a free slot, so when the
			// limit is already reached the pass walks nothing: completed tasks are retired only in
			// passes where fewer than m_nTransmitLimit tasks are running.
			if (m_nUpLoadingCount <= m_nTransmitLimit) {
				if (m_TaskUpLoad.Count > 0) {
					m_MutexUpload.WaitOne ();
					MakeUploadOrderMap ();
					int nOrderIndex = 0;

					// Each position either drops a stale ID, retires a completed task or starts an
					// INIT task whose file is ready; running, paused and other states are passed
					// over. The loop ends at the limit or at the end of the list.
					while (m_nUpLoadingCount < m_nTransmitLimit) {
						if (nOrderIndex >= m_listUpLoadOrder.Count) {
							break;
						}
						int nTaskID = m_mapUploadOrder [nOrderIndex];

						// An ID in the order list with no task behind it is dropped from the order
						// so later passes and position getters skip it.
						if (!m_TaskUpLoad.ContainsKey (nTaskID)) {
							if (m_listUpLoadOrder.Contains (nTaskID)) {
								m_listUpLoadOrder.Remove (nTaskID);
							}
						} else {
							// UploadTaskComplete must run before DeleteTask because it reads size,
							// paths and timestamp from the dictionary entry. Example: task 1001
							// completes with BeRecord true, a FileComplete is added, 1001 leaves
							// the dictionary, and the second Remove finds nothing, since
							// LinkedList.Remove(T) returns false for a missing value.
							if (m_TaskUpLoad [nTaskID].IsTaskCompleted ()) {
								m_listUpLoadOrder.Remove (nTaskID);
								UploadTaskComplete (nTaskID);
								DeleteTask (nTaskID);
								m_listUpLoadOrder.Remove (nTaskID);
								// Log
								RuntimeLog.WriteLine (RuntimeLog.LogType.Normal, "Remove : " + nTaskID);
							} else {
								// Only tasks still in TASK_INIT are started here; a paused or
								// stopped task waits for an explicit start or unpause.
								if (m_TaskUpLoad [nTaskID].GetTaskStatus () == FileTask.TaskStatus.TASK_INIT) {
									// check whether upload file ready or not
									if (m_TaskUpLoad [nTaskID].CheckFileReady ()) {
										m_TaskUpLoad [nTaskID].FileTaskStart ();
										// Counting the start immediately lets the loop stop within
										// this pass once the limit is reached.
										m_nUpLoadingCount ++;
										RuntimeLog.WriteLine (RuntimeLog.LogType.Normal, "Start : " + nTaskID);
									}
								}
							}
						}
						nOrderIndex++;
					}
					m_MutexUpload.ReleaseMutex ();
				}
			}

			//暂停上传任务
			PauseAllUploadTask();

            //自动备份
            CheckBackUpTask();


			// Both scans are registered with ThreadManager under fixed IDs 10 and 20 and started
			// on every pass; thread 10 stops being launched once m_Firstautoback is cleared.
			if (m_Firstautoback) {
				ThreadManager.AddNewthread (10, TaskCheckBackupDirNeedUpload);  //检查备份目录是否有文件需要备份
				ThreadManager.StartThread (10);
			}
				
			ThreadManager.AddNewthread(20, TaskWatcher_CheckBackupDirNeedUpload);  //检查备份目录是否有文件需要备
			ThreadManager.StartThread(20);

		}

		/// <summary>
		/// The flag is cleared before the pause is applied, so each request is applied to the task
		/// list once.
		/// </summary>
		private static void PauseAllUploadTask()
		{
			if (m_bAllUpCancel)
			{
				m_bAllUpCancel = false;
				SetAllUploadTaskPause(m_bAllUpPause);
			}
		}

        
        /// <summary>
        /// 文件上传完成， 统计上传文件
        /// </summary>
		private static void UploadTaskComplete(int nTaskID)
		{
			FileComplete fc = new FileComplete();

			if (m_TaskUpLoad.ContainsKey(nTaskID) && m_TaskUpLoad[nTaskID].BeRecord())
			{
				fc.m_nLength       = m_TaskUpLoad[nTaskID].GetFileTotalSize();
				fc.m_strSrcPath    = m_TaskUpLoad[nTaskID].GetFileSrcPath();
				fc.m_strDestPath   = m_TaskUpLoad[nTaskID].GetFileDestPath();
				fc.m_strTimeStamp  = m_TaskUpLoad[nTaskID].GetTimeStamp();

				m_listFileUploadTaskComplete.Add(fc);
			}
		}

		/*设置上传任务的 优先级*/
		public static void PlaceUpLoadTaskToTheTop(int nIdx)
		{
			// A position past the end does nothing.
			if (nIdx < m_listUpLoadOrder.Count)
			{
				int taskid = m_listUpLoadOrder.ElementAt (nIdx);
				// The status is read before the other tasks are paused, so the chosen task is
				// unpaused only if it was not RUNNING at that moment.
				FileTask.TaskStatus status = m_TaskUpLoad [taskid].GetTaskStatus ();

				for (int i = 0; i < m_listUpLoadOrder.Count; i++)
				{
					if (i == nIdx)
					{
						continue;
					}
					SetUploadListPause(i, true);
				}

				if (FileTask.TaskStatus.TASK_RUNNING != status)
				{
					SetUploadListPause(nIdx, false);
				}

				// Position 0 is already first, so the list is left as it is.
				if (nIdx != 0)
				{
					m_listUpLoadOrder.Remove(taskid);
					m_listUpLoadOrder.AddFirst(taskid);
				}
			}
		}

		/// <summary>
		/// Same as PlaceUpLoadTaskToTheTop but by task ID and with the mutex held for the whole
		/// operation; the nested pause calls take the mutex again, which the re-entrant Mutex
		/// allows. An ID not in the order list is ignored.
		/// </summary>
		public static void PlaceUpLoadTaskToTheTopByTaskID(int nTaskID)
		{
			m_MutexUpload.WaitOne ();

			if (m_listUpLoadOrder.Contains (nTaskID)) {
				FileTask.TaskStatus status = m_TaskUpLoad [nTaskID].GetTaskStatus ();

				for (int i = 0; i < m_listUpLoadOrder.Count; i++) {
					if (m_listUpLoadOrder.ElementAt (i) == nTaskID) {
						continue;
					}
					SetUploadListPause(i, true);
				}

				if (FileTask.TaskStatus.TASK_RUNNING != status) {
					SetUploadListPauseByTaskID (nTaskID, false);
				}

				// Remove then AddFirst also runs when the task is already first, leaving the order
				// unchanged.
				m_listUpLoadOrder.Remove (nTaskID);
				m_listUpLoadOrder.AddFirst (nTaskID);
			}

			m_MutexUpload.ReleaseMutex ();
		}

        /*检查是否有自动备份任务需要拉起*/
		public static void CheckBackUpTask()
        {
			int nStart = DataInfo.GetAutoBackupStart();
			int nEnd = DataInfo.GetAutoBackupEnd();

			if (DateTime.Now.Hour >= nStart && DateTime.Now.Hour < nEnd)
			{
				// Auto Backup time
				if (m_taskAutoBackupTask.GetTaskStatus() == System.Threading.Tasks.TaskStatus.RanToCompletion || m_taskAutoBackupTask.GetTaskStatus() == System.Threading.Tasks.TaskStatus.Created)
				{
					// Entries are '|'-separated: field 0 is the local directory, field 1 the
					// remote path handed to SetDirectory, and field 3 the last start time in the
					// same units as FileRequest.GetTimeStamp.
					List<string> backuplist = DataInfo.GetBackupDirectory();

					if (backuplist.Count <= 0)
					{
						return;
					}
					// `nIndex` is the position of the entry in the backup list. It is stored in
					// m_nCurrentBackupIndex so that a directory already being backed up is not
					// started again.
					int nIndex = 0;
					// The lock covers the whole scan, so the waiting lists cannot change between
					// the test and the removal of the chosen directory.
					lock (m_BackupListLock)
					foreach(string strFileInfo in backuplist)
					{
						if (String.IsNullOrEmpty (strFileInfo))
						{
							continue;
						}

						string[] strFileInfos = strFileInfo.Split('|');
						// Empty and short entries continue without incrementing nIndex, so nIndex
						// counts only entries with at least four fields, not raw positions in the
						// list.
						if (strFileInfos.Length < 4)
						{
							continue;
						}

						// long.Parse throws on a non-numeric field 3; the exception leaves
						// CheckBackUpTask (and the lock is released by the lock statement).
						long  laststarttime =long.Parse(strFileInfos[3]);
						// An entry started no more than 86400 units ago is skipped unless a
						// waiting list already holds pending work for it, as tested by
						// CheckBackupWait.
						if(FileRequest.GetTimeStamp(DateTime.Now)-laststarttime <= 86400 && !CheckBackupWait(strFileInfos[0]))
					    {
							nIndex++;
							continue;
					    }


						// While logged out nothing starts, but the index still advances so later
						// entries keep their numbers.
						if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
						{
							nIndex++;
							continue;
						}

						// The entry already taken by the current backup is skipped so it is not
						// started twice.
						if (m_nCurrentBackupIndex == nIndex)
						{
							nIndex++;
							continue;
						}

						// Priority is dynamic list with pending files, then first-run list, then
						// watcher list with pending files; the first match starts the backup,
						// records nIndex and leaves its waiting list. The file lists in
						// m_BackupDirList and in the watcher stay behind for the backup task to
						// read.
						if (m_listWaitForBackupDir.Contains(strFileInfos[0]) && m_BackupDirList.ContainsKey(strFileInfos[0]) && m_BackupDirList[strFileInfos[0]].Count > 0)
						{
							m_taskAutoBackupTask.SetDirectory(strFileInfos[0], strFileInfos[1],(int)AutoBackupType.AUTO_BACKUPDIR_DYNAMICALLY);
							m_taskAutoBackupTask.Start();
                            // Log
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "BackUp : " + strFileInfos[0]);
							m_nCurrentBackupIndex = nIndex;
							m_listWaitForBackupDir.Remove(strFileInfos[0]);
							break;//一次只启动一个备份
						}
						else if (m_listFirstWaitForBackupDir.Contains(strFileInfos[0]))
						{
							m_taskAutoBackupTask.SetDirectory(strFileInfos[0], strFileInfos[1],(int)AutoBackupType.AUTO_BACKUPDIR_STATISTICAL);
							m_taskAutoBackupTask.Start();
							// Log
							RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "BackUp : " + strFileInfos[0]);
							m_nCurrentBackupIndex = nIndex;
							m_listFirstWaitForBackupDir.Remove(strFileInfos[0]);
							break;
						}
						else if (m_listWatcherBackupDir.Contains(strFileInfos[0]) && m_WatchBackupDirList.ContainsKey(strFileInfos[0]))
						{
							// A watched directory with no collected files stays on the watcher
							// list and is checked again on a later call.
							if (m_WatchBackupDirList [strFileInfos [0]].GetBackupList ().Count > 0) {
								m_taskAutoBackupTask.SetDirectory (strFileInfos [0], strFileInfos [1], (int)AutoBackupType.AUTO_BACKUPDIR_WATCHER);
								m_taskAutoBackupTask.Start ();
								// Log
								RuntimeLog.WriteLine (RuntimeLog.LogType.Normal, "BackUp : " + strFileInfos [0]);
								m_nCurrentBackupIndex = nIndex;
								m_listWatcherBackupDir.Remove (strFileInfos [0]);
								break;

							} else {
								nIndex++;
							}
						
						}
						else
						{
							nIndex++;
						}
					}
				}
				else if (m_taskAutoBackupTask.GetTaskStatus() == System.Threading.Tasks.TaskStatus.Running)
				{
					// ID of the upload the running backup is currently using; 0 means it has none
					// yet.
					int nTaskID = m_taskAutoBackupTask.GetTaskID();
					if (nTaskID != 0)
					{
						m_MutexUpload.WaitOne();

						// An upload that exists but is neither RUNNING, DONE nor ACTIVE while the
						// backup is not paused is restarted: stopped, its ThreadManager thread
						// closed by task ID, and started again.
						if (m_TaskUpLoad.ContainsKey(nTaskID) && m_TaskUpLoad[nTaskID].GetTaskStatus() != FileTask.TaskStatus.TASK_RUNNING && m_TaskUpLoad[nTaskID].GetTaskStatus() != FileTask.TaskStatus.TASK_DONE && m_TaskUpLoad[nTaskID].GetTaskStatus() != FileTask.TaskStatus.TASK_ACTIVE && !m_taskAutoBackupTask.IsPause())
						{
							m_TaskUpLoad [nTaskID].Stop ();
							ThreadManager.CloseThread (nTaskID);
							m_TaskUpLoad[nTaskID].FileTaskStart();
						}
						else if(m_TimeToWait)
						{
							SetAutobackupPause (false);
							m_TimeToWait = false;
						}

						m_MutexUpload.ReleaseMutex();
					}
				}
			}
			else
			{
				// Only a backup that CheckBackUpTask started (index not -1) and that has a current
				// upload is paused when the window closes.
				if (m_taskAutoBackupTask.GetTaskStatus () == System.Threading.Tasks.TaskStatus.Running &&  m_nCurrentBackupIndex != -1)
				{
					int nTaskID = m_taskAutoBackupTask.GetTaskID();
					if (nTaskID != 0)
					{
						SetAutobackupPause (true);
						m_TimeToWait = true;
					}
				}
			}

			// Checked on every call, inside or outside the window, so a finished backup frees its
			// index for the next selection.
			if (m_taskAutoBackupTask.GetTaskStatus() == System.Threading.Tasks.TaskStatus.RanToCompletion)
			{
				m_nCurrentBackupIndex = -1;
			}
        }
			
		//找到文件或文件夹的最新修改时间
		public static long GetLocalFileLastEditTime(string strFileOrDirectory, long lastbackuptime,ref List<string> needbackuplist)
		{
			long nLastModifyTime = 0;
			try
			{
				// Directory
				if (Directory.Exists(strFileOrDirectory))
				{
					string[] filelist = Directory.GetFiles(strFileOrDirectory);
					foreach (string strFile in filelist)
					{
						FileInfo fi = new FileInfo(strFile);

						// Checked for every file so a dispose or ForceClear stops a long scan
						// quickly.
						if (TransmitInvaild() || m_bDispose)
						{
							return 0;
						}
						long  writetimestamp = 0;
						try{
							writetimestamp = FileRequest.GetTimeStamp(fi.LastWriteTime);
							// Opening the file for reading is a probe: a file held by another
							// process throws and is skipped, so it is picked up by a later scan
							// instead.
							FileStream fs = new FileStream(strFile,FileMode.Open,FileAccess.Read);
							fs.Close();
						}
						catch(Exception)
						{
							writetimestamp = 0;
							RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "文件被占用");
							continue;
						}

						// The Contains test keeps the list free of duplicates across the recursion
						// and across the earlier CheckAutoDirectoryHasNewFile call that fills the
						// same list.
						if (writetimestamp > lastbackuptime)
							if(!needbackuplist.Contains(strFile))
						{
								needbackuplist.Add (strFile);
								RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "修改文件名"+strFile);
						}
					}

					string[] dirlist = Directory.GetDirectories(strFileOrDirectory);
					foreach (string strDir in dirlist)
					{
						if (TransmitInvaild() || m_bDispose)
						{
							return 0;
						}
						// The recursive result is ignored; subdirectory files reach the caller
						// through the shared list.
						GetLocalFileLastEditTime(strDir,lastbackuptime,ref needbackuplist);
					}
				}
				else if (File.Exists(strFileOrDirectory))
				{
					// File
					FileInfo fi = new FileInfo(strFileOrDirectory);
					try{
						nLastModifyTime = FileRequest.GetTimeStamp(fi.LastWriteTime);
						FileStream fs = new FileStream(strFileOrDirectory,FileMode.Open,FileAccess.Read);
						fs.Close();
						if (nLastModifyTime > lastbackuptime)
						{
							if (!needbackuplist.Contains (strFileOrDirectory)) {
								needbackuplist.Add (strFileOrDirectory);
								RuntimeLog.WriteLine (RuntimeLog.LogType.Normal, "修改文件名" + strFileOrDirectory);
							}
						}

					}
					catch(Exception e)
					{
						nLastModifyTime = 0;
						RuntimeLog.WriteLine(RuntimeLog.LogType.Exception,e.ToString());
					}
				}
			}
			catch (Exception e)
			{
				// The log line carries class, method and line number; the line number comes from
				// debug symbols and is 0 without them.
				RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- " + "Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + e.Message);
			}

			return nLastModifyTime;
		}

		/// <summary>
		/// Compares the local directory with the remote listing by file name only: a readable local
		/// file whose name does not appear in DataInfo.GetFileList(strRemotePath) is added to
		/// backuplist. A null listing or a missing local directory returns false without adding
		/// anything; the timestamp scan that follows may still add those files.
		/// </summary>
		public static bool CheckAutoDirectoryHasNewFile(string strLocalPath,string strRemotePath, ref List<string> backuplist)
		{
			bool bNeedBackUp = false;

			RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "开始对比目录"+strRemotePath);
			List<FileList> listFile = DataInfo.GetFileList(strRemotePath);

			if (listFile == null)
			{
				return false;
			}

			if (!Directory.Exists(strLocalPath))
			{
				return false;
			}

			string[] filelist = Directory.GetFiles(strLocalPath);
			foreach (string strFile in filelist)
			{
				// Names beginning with a dot, such as ".DS_Store", are never compared or backed
				// up.
				if(Path.GetFileName(strFile).IndexOf('.') ==0)
				{
					continue;
				}
				if (TransmitInvaild() || m_bDispose)
				{
					return false;
				}

				bool found = false;
				// Linear search of the remote listing for each local file, so cost grows with
				// local files times remote entries.
				foreach (FileList file in listFile)
				{
					if (file.GetFileName() == Path.GetFileName(strFile))
					{
						found = true;
						break;
					}
				}

				if (!found)
				{						
					try{
						// Same open-for-read probe as the timestamp scan: a file that cannot be
						// opened is logged and skipped.
						FileStream fs = new FileStream(strFile,FileMode.Open,FileAccess.Read);
						fs.Close();

						bNeedBackUp = true;

						if (!backuplist.Contains ("")) {
							backuplist.Add (strFile);
							RuntimeLog.WriteLine (RuntimeLog.LogType.Normal, "新增文件名" + strFile);
						}
						
					}
					catch(Exception e)
					{
						RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- " + "Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + e.Message);
						continue;

					}


				}
			}

			if (!Directory.Exists(strLocalPath))
			{
				return false;
			}

			string[] dirlist = Directory.GetDirectories(strLocalPath);
			foreach (string strDir in dirlist)
			{
				if (TransmitInvaild() || m_bDispose)
				{
					return false;
				}

				if (Directory.Exists(strDir))
				{
					// The remote path follows the local tree: local C:\A\B under remote /r/A is
					// compared with /r/A/B.
					bNeedBackUp = CheckAutoDirectoryHasNewFile(strDir, strRemotePath + "/" + Path.GetFileName(strDir),ref backuplist);
				}
			}

			RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "结束对比目录"+strRemotePath);
			return bNeedBackUp;
		}
        #region 
		//查找需要自动备份的并且未进入备份队列的目录
		/*检测备份目录是否有需要备份的文件*/
		public static bool CheckBackupWait(string strFileInfo)
		{
			bool bWaiting = false;
			string[] strFileInfos = strFileInfo.Split('|');
			if (strFileInfos.Length ==0) {
				return bWaiting;
			}
			try{
				//检测备份是否已经存在
				lock (m_BackupListLock)
				if (m_listWaitForBackupDir.Contains(strFileInfos[0]) && m_BackupDirList.ContainsKey(strFileInfos[0]) && m_BackupDirList[strFileInfos[0]].Count > 0
				    || m_listFirstWaitForBackupDir.Contains(strFileInfos[0]) 
				    || m_listWatcherBackupDir.Contains(strFileInfos[0]) && m_WatchBackupDirList[strFileInfos[0]].GetBackupList().Count>0)
				{
					bWaiting = true;
				}

			}
			catch(Exception e){
				RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
			}

			return bWaiting;
		}


		/// <summary>
		/// Queues a directory for the first-run (statistical) backup; a directory already queued is
		/// not added twice.
		/// </summary>
		public static void AddNewBackupFileToWait(string strBackupDirectory)
		{
			lock (m_BackupListLock)
			if (!m_listFirstWaitForBackupDir.Contains(strBackupDirectory))
			{
				m_listFirstWaitForBackupDir.AddLast(strBackupDirectory);
				RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "添加首次备份文件夹"+strBackupDirectory);
			}
		}
        #endregion


        //程序启动时调用
        //查找需要自动备份的并且未进入备份队列的目录
        //动态更新的日志也启用该任务 以便处理缓存在本机上的备份文件夹
        /*检测备份目录是否有需要备份的文件*/
        public static void TaskCheckBackupDirNeedUpload()
        {
            try
            {
                if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                {
                    return;
                }

                List<string> backuplist = DataInfo.GetBackupDirectory();

                foreach (string strFileInfo in backuplist)
                {
                    if (String.IsNullOrEmpty(strFileInfo))
                    {
                        continue;
                    }

                    string[] strFileInfos = strFileInfo.Split('|');
                    if (strFileInfos.Length < 2)
                    {
                        continue;
                    }
                    // These tests run without the lock to avoid scanning directories already
                    // handled; they are repeated under the lock before queuing because the slow
                    // scan gives other threads time to change the lists.
                    if (m_taskAutoBackupTask.GetDirectory() == strFileInfos[0])
                    {
                        continue;
                    }
                    if (m_listWaitForBackupDir.Contains(strFileInfos[0]))
                    {
                        continue;
                    }
                    // Read before the scan so both collectors compare against the same last-backup
                    // time.
                    long lastbackuptime = DataInfo.GetLastBackUpTime(strFileInfos[0]);

                    if (TransmitInvaild() || m_bDispose)
                    {
                        return;
                    }

                    // A new list per directory; both collectors append to it with their own
                    // duplicate checks.
                    List<string> needbackuplist = new List<string>();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "开始对比目录");
                    try
                    {
                        CheckAutoDirectoryHasNewFile(strFileInfos[0], strFileInfos[1] + "/" + Path.GetFileName(strFileInfos[0]), ref needbackuplist);

                        GetLocalFileLastEditTime(strFileInfos[0], lastbackuptime, ref needbackuplist);
                    }
                    catch (Exception e)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "查找备份目录" + e.ToString());
                    }

                    if (needbackuplist.Count > 0)
                    {
                        lock (m_BackupListLock)
                        if (!m_listWaitForBackupDir.Contains(strFileInfos[0]) && m_taskAutoBackupTask.GetDirectory() != strFileInfos[0])
                        {
						m_listWaitForBackupDir.AddLast(strFileInfos[0]);
						// The first time the list object itself is stored; later passes merge only
						// paths not already present.
						if (!m_BackupDirList.ContainsKey (strFileInfos [0])) {
							m_BackupDirList.Add (strFileInfos [0], needbackuplist);
						} else {
							for (int i = 0; i < needbackuplist.Count; i++) {
								if (!m_BackupDirList [strFileInfos [0]].Contains (needbackuplist [i])) {
									m_BackupDirList [strFileInfos [0]].Add (needbackuplist [i]);
								}
							}
						}
                        }
                    }

                    Thread.Sleep(100);
                }
                // Example: passes one to three leave m_Firstautoback set; on the fourth the count
                // reaches 4, which is above 3, the flag is cleared and the count restarts at 0.
                m_nScanPassCount++;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "线程运行次数" + m_nScanPassCount.ToString());
                if (m_nScanPassCount > 3)
                {
                    m_Firstautoback = false;
                    m_nScanPassCount = 0;
                }
                Thread.Sleep(2000);
            }
            catch (Exception e)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "查找备份目录" + e.ToString());
            }
        }

        /*检测备份目录是否有需要备份的文件*/
        public static void TaskWatcher_CheckBackupDirNeedUpload()
		{
			try{
				if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
				{
					return;
				}

				List<string> backuplist = DataInfo.GetBackupDirectory();

				foreach (string strFileInfo in backuplist)
				{
					if (String.IsNullOrEmpty (strFileInfo))
					{
						continue;
					}
					
					string[] strFileInfos = strFileInfo.Split('|');
					if (strFileInfos.Length == 0)
					{
						continue;
					}
					// Skipping directories already on the dynamic list means this method does not
					// queue a directory that is waiting for a dynamic backup.
					if (m_listWatcherBackupDir.Contains(strFileInfos[0]) || m_listWaitForBackupDir.Contains(strFileInfos[0]))
					{
						continue;
					}
					if (!Directory.Exists(strFileInfos[0]))
					{
						continue;
					}

					// The watcher is started before the directory is recorded as watched. A path
					// gets one watcher: when its backup has taken it off the watched list, the
					// stored watcher (and the files it collected) is used again.
					if (!m_WatchBackupDirList.ContainsKey (strFileInfos [0])) {
						FileWatcher fw = new FileWatcher(strFileInfos[0]);
						fw.WatcherStrat();
						lock (m_BackupListLock) m_WatchBackupDirList.Add (strFileInfos [0], fw);
					}
					lock (m_BackupListLock) m_listWatcherBackupDir.AddLast (strFileInfos[0]);

				Thread.Sleep(100);
				}


			}
			catch(Exception e){
				RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
			}
		}


		/// <summary>
		/// An unknown directory gives a new empty list; otherwise the result is whatever the
		/// watcher's GetBackupList returns.
		/// </summary>
		public static List<string> GetWatchFileList(string backupdir)
		{
			List<string> ret =new List<string>();
			if (m_WatchBackupDirList.ContainsKey (backupdir)) {
				ret = m_WatchBackupDirList [backupdir].GetBackupList ();
			}
			return ret;
		}
		/// <summary>
		/// Forwards the removal to the directory's watcher; an unknown directory is ignored.
		/// </summary>
		public static void RemoveFileList(string backupdir,string Filename)
		{
			if (m_WatchBackupDirList.ContainsKey (backupdir)) {
				m_WatchBackupDirList [backupdir].deleteBackupFile (Filename);
			}
		}
		/// <summary>
		/// Returns the stored list object itself, so changes the caller makes are seen by this
		/// class; an unknown directory gives a new empty list.
		/// </summary>
		public static List<string> GetNeedbackupFileList(string backupdir)
		{
			List<string> ret =new List<string>();
			if (m_BackupDirList.ContainsKey (backupdir)) {
				ret = m_BackupDirList [backupdir];
			}
			return ret;

		}
		/// <summary>
		/// Removes one file from a directory's pending list, typically once it has been handled;
		/// unknown directories and files are ignored.
		/// </summary>
		public static void RemoveNeedFileList(string backupdir,string Filename)
		{
			if (m_BackupDirList.ContainsKey (backupdir)) {
				if (m_BackupDirList [backupdir].Contains (Filename)) {
					m_BackupDirList [backupdir].Remove (Filename);
				}

			}

		}


		public static int GetCurrentbackIndex()
		{
			return m_nCurrentBackupIndex;
		}


		/// <summary>
		/// Counts directories waiting for a dynamic backup, not files.
		/// </summary>
		public static int GetBackupWaitlistCount()
		{
			return m_listWaitForBackupDir.Count;
		}



        /*上传文件夹*/
        public static void UpLoadDirectory(UploadDirectory uploadfile)
        {
            m_queUploadDirectory.Enqueue(uploadfile);
        }

        /*添加上传文件*/
        public static int AddUpLoadTask(baseFile file)
        {
            UploadFile uf = file as UploadFile;
            // generate task index
            int    nTaskID = 0;

            FileUpLoadTask  fileUpload = new FileUpLoadTask();

            m_MutexUpload.WaitOne();
            
            // get next task id
            nTaskID = 1000;
            // The search stops at 100000, so if every ID from 1000 to 99999 is taken, 100000 is
            // the candidate.
            for ( ; nTaskID < 100000; nTaskID++ )
            {
                if ( !m_TaskUpLoad.ContainsKey(nTaskID) )
                {
                    break;
                }
            }
		
            // init file
            if (fileUpload.InitFile(nTaskID, file))
            {
                m_TaskUpLoad.Add(nTaskID, fileUpload);
                // Tasks that are not recorded are added to the dictionary only, outside the order
                // list and TaskManage's scheduling.
                if (fileUpload.BeRecord())
                {
                    m_listUpLoadOrder.AddLast(nTaskID);
                }
            }
            else
            {
                nTaskID = 0;
            }
            
            // set task id
            uf.SetTaskID(nTaskID);
            m_MutexUpload.ReleaseMutex();
            return   nTaskID;
        }

        /*设置自动备份暂停状态*/
        public static void SetAutobackupPause(bool bPause = true)
        {
            m_taskAutoBackupTask.Pause(bPause);

            int nTaskID = m_taskAutoBackupTask.GetTaskID();

            if (bPause)
            {
                SetUploadPause(nTaskID, true);
            }
            else
            {
                SetUploadPause(nTaskID, false);
            }
        }

        /*自动备份是否暂停*/
        public static bool IsAutoBackupTaskPase()
        {
            return m_taskAutoBackupTask.IsPause();
        }

        /*停止自动备份任务*/
        public static void StopAutoBackTask()
        {
            m_taskAutoBackupTask.Stop();
            m_nCurrentBackupIndex = -1;
        }

        /*自动备份路径偏移*/
        public static void CurrentBackUpIndexChange(int nOfst = -1)
        {
            m_nCurrentBackupIndex += nOfst;
        }

        /*设置上传暂停状态*/
		public static void SetUploadListPause(int nIndex, bool bPause = true)
        {
            m_MutexUpload.WaitOne();
            if (nIndex < m_listUpLoadOrder.Count)
            {
                m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIndex)].Pause(bPause);
            }
            m_MutexUpload.ReleaseMutex();
        }

		/// <summary>
		/// Same as SetUploadPause: pauses or resumes by task ID, ignoring unknown IDs.
		/// </summary>
		public static void SetUploadListPauseByTaskID(int nTaskID, bool bPause = true)
		{
			m_MutexUpload.WaitOne();
			if (m_TaskUpLoad.ContainsKey(nTaskID))
			{
				m_TaskUpLoad[nTaskID].Pause(bPause);
			}
			m_MutexUpload.ReleaseMutex();
		}

        /*设置上传任务暂停*/
        public static void SetUploadPause(int nTaskID, bool bPause = true)
        {
            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                m_TaskUpLoad[nTaskID].Pause(bPause);
            }
            m_MutexUpload.ReleaseMutex();
        }

        /*全部上传任务*/
        public static void SetAllUploadTaskPause(bool bPause)
        {
            m_MutexUpload.WaitOne();

			if (m_listUpLoadOrder == null || m_TaskUpLoad == null)
			{
				return;
			}

            for (int i = 0; i < m_listUpLoadOrder.Count; i++)
            {
                m_TaskUpLoad[m_listUpLoadOrder.ElementAt(i)].Pause(bPause);
            }
            m_MutexUpload.ReleaseMutex();
        }

        /// <summary>
        /// 停止所有上传任务
        /// </summary>
        /// <param name="bDelete"></param>
        public static void SetAllUpDelete(bool bDelete)
        {
            m_bAllUpTaskDelete = bDelete;
        }

        /// <summary>
        /// 移除done 状态的任务
        /// </summary>
        /// <param name="nTaskID"></param>
        /// <returns></returns>
        private static bool DeleteTask(int nTaskID)
        {
            bool bRet = false;

            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                if (m_TaskUpLoad[nTaskID].IsTaskCompleted())
                {
                    m_TaskUpLoad.Remove(nTaskID);

                    bRet = true;
                }
            }
            return bRet;
        }

        /*设置上传任务删除*/
        public static bool DeleteUploadTask(int nIndex)
        {
            bool bRet = false;

            if (nIndex < m_listUpLoadOrder.Count)
            {
                m_MutexUpload.WaitOne();

                int nTaskID = m_listUpLoadOrder.ElementAt(nIndex);

                if (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_RUNNING)
                {
                    m_TaskUpLoad[nTaskID].Stop();
                }

                m_TaskUpLoad[nTaskID].Dispose();

                m_TaskUpLoad.Remove(nTaskID);

                m_listUpLoadOrder.Remove(nTaskID);
                bRet = true;

                m_MutexUpload.ReleaseMutex();
            }
            
            return bRet;
        }

		/// <summary>
		/// The task is disposed without being stopped first and is not looked up in the order list.
		/// </summary>
		public static void DeleteBackUpUploadTask(int nTaskID)
		{
			if (m_TaskUpLoad.ContainsKey (nTaskID)) {
				m_MutexUpload.WaitOne();
				m_TaskUpLoad [nTaskID].Dispose ();
				m_TaskUpLoad.Remove (nTaskID);
				m_MutexUpload.ReleaseMutex();
			}
		}
        /**
        * 通过TaskID 删除
        */
        public static bool DeleteUploadTaskByTaskID(int nTaskID)
        {
            bool bRet = false;
            m_MutexUpload.WaitOne();

            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                if (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_RUNNING)
                {
                    m_TaskUpLoad[nTaskID].Stop();
                }

                m_TaskUpLoad[nTaskID].Dispose();

                m_TaskUpLoad.Remove(nTaskID);

                m_listUpLoadOrder.Remove(nTaskID);
                bRet = true;
            }

            m_MutexUpload.ReleaseMutex();

            return bRet;
        }

        /*依据Dest 路径重置Index*/
		private static void RemapFileIndex(ref Dictionary<string, int> map, List<FileComplete> lst)
		{
			map.Clear();

			int    i = 0;

			foreach (FileComplete fc in lst)
			{
				map.Add(fc.m_strDestPath, i);
				i++;
			}
		}

        /*上传列表是否存在*/
        public static bool IsUploadTaskExist(int nIdx)
        {
            bool bRet = false;
            if (nIdx < m_listUpLoadOrder.Count)
            {
                m_MutexUpload.WaitOne();

                int nTaskID = m_listUpLoadOrder.ElementAt(nIdx);
                if (m_TaskUpLoad.ContainsKey(nTaskID))
                {
                    bRet = true;
                }

                m_MutexUpload.ReleaseMutex();
            }
            return bRet;
        }

        /*上传列表是否存在*/
        public static bool IsUploadTaskExist(string strDestPath)
        {
            bool bRet = false;

            if (strDestPath == "")
            {
                return bRet;
            }

            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileDestPath() == strDestPath)
                {
                    bRet = true;
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return bRet;
        }

        /*上传列表任务是否正在运行*/
        public static bool IsUploadTaskRunning(int nIdx)
        {
            bool bRet = false;
            m_MutexUpload.WaitOne();

            if (nIdx < m_listUpLoadOrder.Count)
            {
                int nTaskID = m_listUpLoadOrder.ElementAt(nIdx);
                if (!m_TaskUpLoad[nTaskID].IsTaskCompleted())
                {
                    bRet = (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_RUNNING);
                }
            }

            m_MutexUpload.ReleaseMutex();
            
            return bRet;
        }

        /*上传列表任务是否正在运行*/
        public static bool IsUploadTaskRunningID(int nTaskID)
        {
            bool bRet = false;
            m_MutexUpload.WaitOne();

            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                if (!m_TaskUpLoad[nTaskID].IsTaskCompleted())
                {
                    bRet = (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_RUNNING);
                }
            }

            m_MutexUpload.ReleaseMutex();

            return bRet;
        }

        /*清除任务*/
        public static void ClearAllTask()
        {
        }

        /*上传下载任务总个数*/
        public static int GetTaskCount()
        {
            return m_TaskUpLoad.Count;
        }

        /*上传任务总个数*/
        public static int GetUpLoadTaskCount()
        {
            return m_TaskUpLoad.Count;
        }

        /*上传任务队列中的个数*/
        public static int GetUploadTaskListCount()
        {
            return m_listUpLoadOrder.Count;
        }

        /*上传完成任务个数*/
        public static int GetUploadCompletedCount()
        {
            return m_listFileUploadTaskComplete.Count;
        }

        /*上传完成文件信息*/
		public static void GetUploadCompletedInfo(int nIndex, ref string strSrcPath, ref string strDestPath, ref long nLength, ref string strTimeStamp)
        {
            if (nIndex < m_listFileUploadTaskComplete.Count)
            {
                strSrcPath = m_listFileUploadTaskComplete[nIndex].m_strSrcPath;
				strDestPath = m_listFileUploadTaskComplete[nIndex].m_strDestPath;
				nLength = m_listFileUploadTaskComplete[nIndex].m_nLength;
                strTimeStamp = m_listFileUploadTaskComplete[nIndex].m_strTimeStamp;
            }
        }

        /*正在上传的任务个数*/
		public static int GetUpLoadingCount()
        {
			int    nTaskCount = 0;

			m_MutexUpload.WaitOne();
			
			for (int i = 0; i < m_listUpLoadOrder.Count; i++)
            {
			    int nTaskID = m_listUpLoadOrder.ElementAt(i);

			    if (m_TaskUpLoad.ContainsKey(nTaskID))
			    {
			        if (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_RUNNING || m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_ACTIVE)
			        {
			            nTaskCount++;
			        }
			    }
            }

			m_MutexUpload.ReleaseMutex();

			return nTaskCount;
        }

        /**
         * 通过 task id 获取 状态
         */
        public static FileStatus GetUpLoadStatusByTaskID(int nTaskID)
        {
            m_MutexUpload.WaitOne();

            FileStatus ret = FileStatus.TRANS_INIT;

            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                if (m_TaskUpLoad[nTaskID].GetTaskStatus() == FileTask.TaskStatus.TASK_DONE)
                {
                    ret = FileStatus.TRANS_DONE;
                }
            }

            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /*获取文件目录*/
        public static string GetUpLoadFileDestByIndex(int nIdx)
        {
            string ret = "";

            int i = 0;  

            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (i == nIdx)
                {
                    ret = task.Value.GetFileDestPath();
                    break;
                }
                i++;
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /**
        * 获取任务的TaskID
        */
        public static int GetUpLoadTaskIDByDest(string strDest)
        {
            int ret = -1;

            m_MutexUpload.WaitOne();

            foreach (int nTaskID in m_listUpLoadOrder)
            {
                if (m_TaskUpLoad[nTaskID].GetDestPath() == strDest)
                {
                    ret = nTaskID;
                    break;
                }
            }

            m_MutexUpload.ReleaseMutex();

            return ret;
        }


		/// <summary>
		/// Built from a copy of the order list, so the map lists tasks in upload order as of the
		/// call.
		/// </summary>
		public static Dictionary<int, string> GetAllUpLoadTaskDestMap()
		{
			Dictionary<int, string> dictRet = new Dictionary<int, string>();

			m_MutexUpload.WaitOne();

			int []arrTaskID = m_listUpLoadOrder.ToArray ();

			foreach (int nTaskID in arrTaskID)
			{
				if (m_TaskUpLoad.ContainsKey(nTaskID))
				{
					dictRet.Add(nTaskID, m_TaskUpLoad[nTaskID].GetFileDestPath());
				}
			}

			m_MutexUpload.ReleaseMutex();

			return dictRet;
		}

		/// <summary>
		/// Each value packs the task ID into the high 32 bits and the progress into the low bits:
		/// ID 1002 with progress 350 gives 1002 × 4294967296 + 350 = 4303557230942, and value
		/// &gt;&gt; 32 recovers 1002 while value &amp; 0xFFFFFFFF recovers 350.
		/// </summary>
		public static Dictionary<string, long> GetAllUpLoadTaskDestReMap()
		{
			Dictionary<string, long> dictRet = new Dictionary<string, long>();

			m_MutexUpload.WaitOne();

			int []arrTaskID = m_listUpLoadOrder.ToArray ();

			foreach (int nTaskID in arrTaskID)
			{
				// 同一目标的两个任务 (同一文件上传两次) 只记顺序在前的一个; 否则 Add 抛出, 互斥量不再释放
				if (m_TaskUpLoad.ContainsKey(nTaskID) && !dictRet.ContainsKey(m_TaskUpLoad[nTaskID].GetFileDestPath()))
				{
					dictRet.Add(m_TaskUpLoad[nTaskID].GetFileDestPath(), ((long)nTaskID << 32) + m_TaskUpLoad[nTaskID].GetCurrentProgress());
				}
			}

			m_MutexUpload.ReleaseMutex();

			return dictRet;
		}

        /**
        * 通过顺序获取任务的ID
        */
        public static int GetUpLoadTaskIDByIndex(int nIdx)
        {
            int ret = 0;

            m_MutexUpload.WaitOne();
            if (nIdx < m_listUpLoadOrder.Count)
            {
                ret = m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIdx)].GetTaskID();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /*任务是否完成*/
        public static bool IsTaskCompleted(int nID)
        {
            bool ret = true;

            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nID))
            {
                ret = m_TaskUpLoad[nID].IsTaskCompleted();
            }
            m_MutexUpload.ReleaseMutex();
            
            return ret;
        }

        //已完成的任务中是否存在
		public static bool FindUploadCompleteTask(string strFilePath)
		{
			bool ret = false;
			if (m_listFileUploadTaskComplete == null)
			{
				return ret;
			}
			for (int i = 0; i < m_listFileUploadTaskComplete.Count; i++)
			{
				if (strFilePath == m_listFileUploadTaskComplete[i].m_strDestPath)
				{
					ret = true;
					break;
				}
			}

			return ret;
		}
        
        /*任务是否完成2*/
        public static bool IsTaskCompleted(string strFilePath, bool bUpLoad = true)
        {
            bool    ret = false;

            if (bUpLoad)
            {
                m_MutexUpload.WaitOne();
				if (FindUploadCompleteTask(strFilePath))
                {
                    ret = true;
                }
                m_MutexUpload.ReleaseMutex();
            }

            return ret;
        }

        /*任务是否存在*/
        public static bool IsTaskExisted(int nID)
        {
            bool ret = false;

            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nID))
            {
                ret = true;
            }
            m_MutexUpload.ReleaseMutex();
            
            return ret;
        }

        /*获取文件名*/
        public static string GetUpLoadFileNameByIndex(int nIndex)
        {
            if (nIndex == -1)
            {
                return "";
            }

            string ret = "";

            m_MutexUpload.WaitOne();
            if (nIndex < m_listUpLoadOrder.Count)
            {
                ret = m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIndex)].GetFileSrcPath();
            }
            m_MutexUpload.ReleaseMutex();
            
            return ret;
        }

        /*获取上传目标目录*/
        public static string GetUpLoadDestPathByIndex(int nIndex)
        {
        	if (nIndex == -1)
        	{
        		return "";
        	}
        
        	string ret = "";
        
        	m_MutexUpload.WaitOne();
        	if (nIndex < m_listUpLoadOrder.Count)
        	{
        		ret = m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIndex)].GetFileDestPath();
        	}
        	m_MutexUpload.ReleaseMutex();
        	
        	return ret;
        }

        /*获取01文件完成的文件名*/
        public static string GetUpLoadCompletedFileNameByIndex(int nIndex)
        {
            string ret = "";

            m_MutexUpload.WaitOne();
            if (nIndex < m_listFileUploadTaskComplete.Count)
            {
                ret = m_listFileUploadTaskComplete[nIndex].m_strSrcPath;
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /*文件完成大小*/
        public static long GetUploadCompletefileLengthByIdx(int nIdx)
        {
            long ret = 0;

            m_MutexUpload.WaitOne();
            if (nIdx < m_listFileUploadTaskComplete.Count)
            {
                ret = m_listFileUploadTaskComplete[nIdx].m_nLength;
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /// <summary>
        /// Total size of the task at an ordered position; 0 for a position past the end.
        /// </summary>
        public static long GetUpLoadFileTotalSizeByIndex(int nIndex)
        {
            long ret = 0;
            m_MutexUpload.WaitOne();
            if (nIndex < m_listUpLoadOrder.Count)
            {
                ret = m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIndex)].GetFileTotalSize();
            }

            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        public static string GetFileSrcPathByID(int nID)
        {
            string ret = "";
            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nID))
            {
                ret = m_TaskUpLoad[nID].GetFileSrcPath();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        public static string GetFileDestPathByID(int nID)
        {
            string ret = "";
            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nID))
            {
                ret = m_TaskUpLoad[nID].GetFileDestPath();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /*获取任务上传速度*/
        public static int GetUpLoadSpeedByTaskID(int nTaskID)
        {
            int ret = 0;

            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                ret = (int)m_TaskUpLoad[nTaskID].GetCurrentSpeed();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /**
        * 根据TaskID 获取进度
        */
        public static int GetUpLoadProgressByTaskID(int nTaskID)
        {
            int ret = 1000;

            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                ret = m_TaskUpLoad[nTaskID].GetCurrentProgress();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /*传输进度*/
        public static int GetUpLoadProgressByIndex(int nIndex)
        {
            int ret = 1000;

            // Positions past the end return 1000.
            m_MutexUpload.WaitOne();
            if (nIndex < m_listUpLoadOrder.Count)
            {
                ret = m_TaskUpLoad[m_listUpLoadOrder.ElementAt(nIndex)].GetCurrentProgress();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /// <summary>
        /// -1 distinguishes an unknown ID from a task that has sent nothing yet.
        /// </summary>
        public static long GetUpLoadTransmitLengthByTaskID(int nTaskID)
        {
            long ret = -1;

            m_MutexUpload.WaitOne();
            if (m_TaskUpLoad.ContainsKey(nTaskID))
            {
                ret = m_TaskUpLoad[nTaskID].GetTransmitLength();
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

		/// <summary>
		/// Includes every unfinished task in the dictionary, paused ones and those outside the
		/// order list alike.
		/// </summary>
		public static List<int> GetUpLoadingTaskID()
		{
			List<int> lstRet = new List<int>();
			m_MutexUpload.WaitOne();
			foreach (var task in m_TaskUpLoad)
			{
				if (!task.Value.IsTaskCompleted())
				{
					lstRet.Add(task.Key);
				}
			}
			m_MutexUpload.ReleaseMutex();

			return lstRet;
		}

		public static List<int> GetUpLoadingCompleteTaskID()
		{
			List<int> lstRet = new List<int>();
			m_MutexUpload.WaitOne();
			foreach (var task in m_TaskUpLoad)
			{
				if (task.Value.IsTaskCompleted())
				{
					lstRet.Add(task.Key);
				}
			}
			m_MutexUpload.ReleaseMutex();

			return lstRet;
		}

        /// <summary>
        /// File names are not unique, so the same name can appear more than once in the result.
        /// </summary>
        public static List<string> GetUpLoadingTaskFileName()
        {
        	List<string> lstRet = new List<string>();
        	m_MutexUpload.WaitOne();
        	foreach (var task in m_TaskUpLoad)
        	{
        		if (!task.Value.IsTaskCompleted())
        		{
        			lstRet.Add(task.Value.GetFileName());
        		}
        	}
        	m_MutexUpload.ReleaseMutex();
        
        	return lstRet;
        }

        /// <summary>
        /// The first task in dictionary enumeration with that name wins; an unknown name gives 0.
        /// </summary>
        public static int GetUpLoadSpeedByFileName(string strFileName)
        {
            int ret = 0;
            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileName() == strFileName)
                {
                    ret = (int)task.Value.GetCurrentSpeed();
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return ret;
        }

        /// <summary>
        /// 获取正在自动备份目录
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentAutoBackupDirectory()
        {
            return m_taskAutoBackupTask.GetDirectory();
        }

        /// <summary>
        /// Android GET File Size BY Filename
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static long GetFileSizeByFilename(string strFileName)
        {
            long lRet = -1;
            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileName() == strFileName)
                {
                    lRet = task.Value.GetFileTotalSize();
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return lRet;
        }

        /// <summary>
        /// Android 获取速度
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static long GetSpeedByFilename(string strFileName)
        {
            long lRet = -1;
            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileName() == strFileName)
                {
                    lRet = task.Value.GetCurrentSpeed();
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return lRet;
        }

        /// <summary>
        /// Android 获得进度
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static long GetProgressByFilename(string strFileName)
        {
            long lRet = -1;
            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileName() == strFileName)
                {
                    lRet = task.Value.GetCurrentProgress();
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return lRet;
        }

        /// <summary>
        /// Android 获得传输长度
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public static long GetTransmitLengthByFilename(string strFileName)
        {
            long lRet = -1;
            m_MutexUpload.WaitOne();
            foreach (var task in m_TaskUpLoad)
            {
                if (task.Value.GetFileName() == strFileName)
                {
                    lRet = task.Value.GetTransmitLength();
                    break;
                }
            }
            m_MutexUpload.ReleaseMutex();

            return lRet;
        }
    }
}
