/*
 * Uploads a local folder tree, one file at a time on a worker thread, in one of four walks chosen
 * by a stored backup type. SetDirectory stores the source folder and type, and Start hands TaskRun
 * to ThreadManager. TaskRun waits until DataInfo reports the account status NEXT, then recurses
 * through subfolders and mirrors each one as a remote folder under DataInfo.g_strBackUpPath. Each
 * file is queued with FileTransmit and polled until its transfer ends, while a percentage kept in
 * a static field under a static mutex is updated for GetBackUpStep. Pause, Stop and the account
 * status are checked between files and during transfers, and the last two walks take their files
 * from per-folder lists that FileTransmit holds and drop each entry once it is handled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Threading;

namespace CyneDor
{
    /// <summary>
    /// One instance backs up one source folder per run. TaskRun clears that folder when it ends, so
    /// SetDirectory has to be called again before another Start. Every instance shares the progress
    /// value and its mutex, because both are static.
    /// </summary>
    public class FileAutoBackupTask//文件夹自动备份任务
    {
        /// <summary>
        /// Key under which TaskRun is registered and started in ThreadManager; every instance
        /// starts with the same value.
        /// </summary>
        private int m_nThreadID = 100005;
        /// <summary>
        /// Moves from Created to WaitingToRun in SetDirectory, to WaitingForActivation in Start, to
        /// Running when TaskRun begins and to RanToCompletion when it ends; callers read it through
        /// GetTaskStatus.
        /// </summary>
        private TaskStatus m_taskStatus = TaskStatus.Created;
        /// <summary>
        /// Id returned by FileTransmit.AddUpLoadTask for the file being sent now. The polling
        /// loops, TaskExitCheck and Stop all address the transfer through it. It is 0 until the
        /// first upload and again after Stop.
        /// </summary>
        private int m_nCurrentUploadTaskID = 0;
        /// <summary>
        /// Chooses which walk TaskRun runs. A value that matches none of its four branches runs no
        /// walk, yet the run still records a completion time and status.
        /// </summary>
        private int m_backuptype;
        /// <summary>
        /// Root of the source tree. Recursive calls pass subfolders as a parameter, but the total
        /// size, the write-time check and the file-list lookups and removals all use this root.
        /// </summary>
        private string m_strSrcDirectory;
        /// <summary>
        /// Stored by SetDirectory and cleared when TaskRun ends; the walks take their destination
        /// from DataInfo.g_strBackUpPath.
        /// </summary>
        private string m_strDestDirectory;
        /// <summary>
        /// Static, so a single lock serves every instance. It is held around each write of m_nStep,
        /// including the re-measuring of m_nTotalLength once progress reaches 100.
        /// </summary>
        private static Mutex m_MutexBackup = new Mutex();
        /// <summary>
        /// Expected bytes for the whole run, used as the divisor of the percentage. Because it is a
        /// double, the long sums divide as floating point, so 350 of 1000 gives 35 and not 0.
        /// </summary>
        private double m_nTotalLength;
        /// <summary>
        /// Bytes of finished files in this run. TaskRun zeroes it before the walk, and each file
        /// that passes the read checks adds its whole length, whether or not a transfer actually
        /// ran.
        /// </summary>
        private long m_nUpLoadLength;
        /// <summary>
        /// Ticks of the root folder's LastWriteTime when m_nTotalLength was last computed. It
        /// starts at 0 and nothing resets it, so a later run on the same instance keeps the earlier
        /// total while the root's write time is unchanged.
        /// </summary>
        private Int64 m_nMtime;
        /// <summary>
        /// Percentage with three decimals, static and therefore shared by all instances. TaskRun
        /// resets it to 0, and it is held at 99 when the measured share runs past 100.
        /// </summary>
        private static double m_nStep;
        /// <summary>
        /// Set by Pause. The walks wait on it before each file, and TaskExitCheck holds each
        /// running transfer while it is true.
        /// </summary>
        private bool m_bPause;
        /// <summary>
        /// Cleared only by Start. Once it is set, the walks return at the top of each call, before
        /// each file and inside the first-upload polling loops.
        /// </summary>
        private bool m_bStop;
 
        public int GetTaskID()
        {
            return m_nCurrentUploadTaskID;
        }
        /// <summary>
        /// Resets both flags, so a task that was stopped or paused before can run again, and then
        /// runs TaskRun on the ThreadManager thread instead of the caller's.
        /// </summary>
        public void Start()
        {
            m_bPause = false;
            m_bStop = false;
            // 先设状态再启动线程, 否则可能覆盖 TaskRun 已设的 Running
            m_taskStatus = TaskStatus.WaitingForActivation;

            ThreadManager.AddNewthread(m_nThreadID, new DorderixTask(this.TaskRun));
            ThreadManager.StartThread(m_nThreadID);
        }

        /// <summary>
        /// Ends the active upload's worker thread, removes the upload from the transfer list and
        /// sets the stop flag that every loop checks; the walk ends at its next check.
        /// </summary>
        public void Stop()
        {
            // 暂停中的上传线程不会自己结束, 会占住该任务号, 之后同号的上传永远启动不了
            ThreadManager.CloseThread(m_nCurrentUploadTaskID);
            FileTransmit.DeleteBackUpUploadTask(m_nCurrentUploadTaskID);
            // Cleared only after the thread is closed and the transfer is removed, so both calls
            // above still receive the live id.
            m_nCurrentUploadTaskID = 0;
            m_bStop = true;
        }

        /// <summary>
        /// Pauses by default, and Pause(false) resumes. The walk sees the change at its wait before
        /// the next file, and during a transfer in TaskExitCheck, which also pauses or resumes the
        /// upload in FileTransmit.
        /// </summary>
        public void Pause(bool bPause = true)
        {
            m_bPause = bPause;
        }

        public TaskStatus GetTaskStatus()
        {
            return m_taskStatus;
        }

        public bool IsPause()
        {
            return m_bPause;
        }
        
        /// <summary>
        /// Static, so it reports the value written by whichever task updated progress last. The
        /// read is taken under the same mutex the walks hold while writing it.
        /// </summary>
        public static double GetBackUpStep()
        {
            m_MutexBackup.WaitOne();

            double nStep = m_nStep;

            m_MutexBackup.ReleaseMutex();

            return nStep;
        }
        /// <summary>
        /// Marks the task WaitingToRun. It must come before Start, because TaskRun reads the source
        /// folder at once and clears it when done.
        /// </summary>
        public void SetDirectory(string strSrcDir, string strDestDir, int backuptype)
        {
            m_strSrcDirectory = strSrcDir;
            m_strDestDirectory = strDestDir;
            m_backuptype = backuptype;
            m_taskStatus = TaskStatus.WaitingToRun;
        }

        /// <summary>
        /// Returns null before SetDirectory and an empty string once a run has finished, because
        /// TaskRun clears the field.
        /// </summary>
        public string GetDirectory()
        {
            return m_strSrcDirectory;
        }

        /// <summary>
        /// Sums the sizes of all files under the folder, recursing into every subfolder; a missing
        /// folder counts as 0. A folder or file that cannot be read is logged and the sum reached
        /// so far is returned, so callers holding the backup mutex are never left by an exception.
        /// </summary>
        public static long GetDirectoryLength(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return 0;
            long len = 0;
            try
            {
                DirectoryInfo di = new DirectoryInfo(dirPath);
                foreach (FileInfo fi in di.GetFiles())
                {
                    len += fi.Length;
                }
                // Files directly in this folder are summed first and then each subfolder's total
                // is added. For example, 100 and 200 bytes here plus a subfolder holding 50 gives
                // 350.
                DirectoryInfo[] dis = di.GetDirectories();
                if (dis.Length > 0)
                {
                    for (int i = 0; i < dis.Length; i++)
                    {
                        // Each nested call catches its own failures, so an unreadable subfolder
                        // drops only its own part and the remaining siblings are still summed.
                        len += GetDirectoryLength(dis[i].FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
            return len;
        }
        /// <summary>
        /// Sums the sizes of the listed paths that exist as files. Folders and paths that no longer
        /// exist add 0, so a list of a 40-byte file, a folder and a vanished file totals 40. Any
        /// exception, including one from a null list, is logged, and the sum reached so far is
        /// returned.
        /// </summary>
        public static long GetWatchFilesLength(List<string> files)
        {
            long len = 0;
            try
            {
                foreach(string s in files)
                {
                    if(File.Exists(s))
                    {
                        FileInfo fi = new FileInfo(s);
                        len += fi.Length;
                    }
                  
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
           

            return len;
        }


        /// <summary>
        /// Backs up one folder and then recurses into its subfolders. A file is sent only when the
        /// remote copy is missing or older than the local write time. strDest is the remote parent,
        /// so a source root ending in docs, with subfolder a holding x.txt, ends up as
        /// dest/docs/a/x.txt.
        /// </summary>
        public void AutoBackupDirectory(string strDir, string strDest)
        {
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "AutoBackUpDirectory启动");
            // Remote folder already created in this call. Because it is remembered, the creation
            // and its one-second wait happen once per folder and not once per file.
            string strPath = "";
            if (m_bStop)
                return;
            // A missing source folder returns without touching the remote side.
            if (Directory.Exists(strDir))
            {
                // Splits on both separators and takes the last piece as the remote folder name, so
                // C:\data\photos gives photos. A path that ends in a separator gives an empty last
                // piece.
                string[] strRoots = strDir.Split(new char[] { '\\', '/' });
                if (strRoots.Length == 0)
                    return;
                string strRootDir = strRoots[strRoots.Length - 1];//获取根目录
                // Only files directly in this folder are listed here; subfolders are reached by
                // the recursion at the end.
                string[] strFiles = Directory.GetFiles(strDir, "*.*");
                long nTransmitLen = 0;

                // Compares the root's write time, not strDir's, so the total is measured on the
                // first call of a run. After that it is measured only when the root's write time
                // moves, and recursive calls normally skip it.
                DirectoryInfo dirWatch = new DirectoryInfo(m_strSrcDirectory);
                if (dirWatch.LastWriteTime.Ticks != m_nMtime)
                {
                    m_nTotalLength = FileAutoBackupTask.GetDirectoryLength(m_strSrcDirectory);
                    m_nMtime = dirWatch.LastWriteTime.Ticks;
                }
                // An empty folder still gets its remote counterpart here, because the per-file
                // folder creation below never runs for it.
                if (strFiles.Length == 0)
                {
                    if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir) == false)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        Thread.Sleep(1000);
                    }
                }
                //磁盘不存在，创建目录
                if (DataInfo.ExistBackUpDir(strDest) == false)
                {
                    // Makes the remote parent when it is missing, before any file is sent into a
                    // child folder of it.
                    DataInfo.MkDirPath(strDest);
                }
                
                // Each file goes through the same order of steps: account, pause and stop checks,
                // a read test, size capture, upload or skip, and then the progress update.
                foreach (string s in strFiles)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 开始备份: " + s + "  to :" + strDest + @"/" + strRootDir);
                    // A logged-out account returns from this call at once, so the rest of this
                    // folder and all of its subfolders stay unsent.
                    if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                    {
                        return;
                    }

                    // Holds here while paused. A Stop during the pause leaves the loop, and the
                    // check below returns.
                    while (m_bPause == true)
                    {
                        if (m_bStop == true)
                            break;
                    }
                    if (m_bStop == true)
                        return;
                    FileInfo fi = new FileInfo(s);
                    try
                    {
                        // Opens and closes the file only to prove that it can be read. A locked or
                        // denied file throws, is logged and is skipped without counting toward
                        // progress.
                        FileStream fsread = new FileStream(s, FileMode.Open, FileAccess.Read);//只判断是否能够读，不保存
                        fsread.Close();
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        continue;
                    }
                    string strDestPath = strDest + @"/" + strRootDir + @"/" + Path.GetFileName(s);
                    
                    long nFileLength = 0;
                    DateTime dateTimePre;
                    try
                    {
                        // Read inside a try because FileInfo.Length throws when the file
                        // disappeared after the read test.
                        dateTimePre = fi.LastWriteTime;
                        nFileLength = fi.Length;
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        continue;
                    }
                    // Created before the branch, so the same UploadFile serves either a first
                    // upload or a replacement.
                    UploadFile uploadfile = FileFactory.Instance().CreateUploadFile(s, false);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc1: " + s + "  to :" + strDest + @"/" + strRootDir);
                    // There are three outcomes. With no remote copy the file is uploaded. With a
                    // remote copy older than the local write time it is replaced. Otherwise
                    // nothing is sent, but the file's size is still added to progress.
                    if (DataInfo.ExistBackUpFile(strDestPath) == false)//服务器磁盘没有这个文件
                    {
                        if (strPath != strDest + @"/" + strRootDir)
                        {
                            DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                            strPath = strDest + @"/" + strRootDir;
                            
                            Thread.Sleep(1000);
                            
                        }
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc2: " + s + "  to :" + strDest + @"/" + strRootDir);
                        uploadfile.SetDestPath(strDestPath);

                        // Kept in the field so that Stop, TaskExitCheck and the progress reads all
                        // act on this transfer.
                        m_nCurrentUploadTaskID = FileTransmit.AddUpLoadTask(uploadfile);
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== Backup file: " + s + "  to :" + strDest + @"/" + strRootDir);
                        // Each pass returns on Stop, reads the bytes sent so far, updates the
                        // percentage, lets TaskExitCheck hold a pause and sleeps 10 ms. Polling
                        // ends on completion or once the task no longer exists.
                        while (FileTransmit.IsTaskCompleted(m_nCurrentUploadTaskID) == false)
                        {
                            if (m_bStop == true)
                                return;
                            nTransmitLen = FileTransmit.GetUpLoadTransmitLengthByTaskID(m_nCurrentUploadTaskID);
                            m_MutexBackup.WaitOne();
                            if (0 != m_nTotalLength)
                            {
                                // Finished bytes plus the in-flight part, divided by the total.
                                // With 300 bytes done, 50 sent of the current file and 1000
                                // expected, the result is 35. Math.Round keeps three decimals.
                                m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                // At 100 or more the counted bytes have caught up with the stored
                                // total, so the tree is measured again. If the share still exceeds
                                // 100 it is held at 99: 1200 of a re-measured 1100 is 109.09 and
                                // becomes 99.
                                if(m_nStep >= 100)
                                {
                                    m_nTotalLength = GetDirectoryLength(m_strSrcDirectory);
                                    m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                    if(m_nStep > 100)
                                    {
                                        m_nStep = 99;
                                    }
                                }
                            }
                            else
                            {
                                // With no known total, a running transfer is shown as 99 instead
                                // of dividing by zero.
                                m_nStep = 99;
                            }
                            m_MutexBackup.ReleaseMutex();
                            // Called after the mutex is released, because it can block for the
                            // whole pause, and holding the lock then would stall GetBackUpStep and
                            // every other task's updates.
                            TaskExitCheck();
                            Thread.Sleep(10);
                            // A task removed from FileTransmit, by Stop or otherwise, ends polling
                            // even though it never reported completion.
                            if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))
                            {
                                break;
                            }
                        }
                    }
                    else//服务器上有该文件
                    {
                        // The remote modification time is compared with the local write time as
                        // converted by FileRequest.GetTimeStamp. Only a strictly newer local file
                        // is replaced, so equal times send nothing.
                        long lastmtime = DataInfo.GetFileMTime(strDestPath);
                        long stamptime = FileRequest.GetTimeStamp(dateTimePre);
                        if (lastmtime < stamptime)//本地文件比服务器文件新,数据不一样
                        {
                            // Re-checks the remote parent and folder before replacing, because
                            // this branch skips the new-file folder creation. If the parent cannot
                            // be made, this call returns.
                            if (DataInfo.ExistBackUpDir(strDest) == false)
                            {
                                if (DataInfo.MkDirPath(strDest) == false)
                                {
                                    return;
                                }
                            }
                            if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir) == false)
                            {
                                DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                                Thread.Sleep(1000);
                            }
                          
                            
                            // The old remote copy is renamed with a "bk" suffix before the new
                            // upload. It is deleted once the upload has finished; when the loop ends
                            // without it (stop, task removed) the old copy gets its name back.
                            DataInfo.RenameFile(strDestPath, strDestPath + "bk");//备份一下
                            uploadfile.SetDestPath(strDest + @"/" + strRootDir + @"/" + Path.GetFileName(s));
                            m_nCurrentUploadTaskID = FileTransmit.AddUpLoadTask(uploadfile);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== Backup Replace file: " + s + "  to :" + strDest + "%2f" + strRootDir);
                            // Polls the replacement the same way as a new file, and whether the
                            // task still exists afterwards decides the rename below.
                            while (FileTransmit.IsTaskCompleted(m_nCurrentUploadTaskID) == false)
                            {
                                nTransmitLen = FileTransmit.GetUpLoadTransmitLengthByTaskID(m_nCurrentUploadTaskID);
                                m_MutexBackup.WaitOne();
                                if (0 != m_nTotalLength)
                                {
                                    m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                    if (m_nStep >= 100)
                                    {
                                        m_nTotalLength = GetDirectoryLength(m_strSrcDirectory);
                                        m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                        if (m_nStep > 100)
                                        {
                                            m_nStep = 99;
                                        }
                                    }
                                }
                                else
                                {
                                    m_nStep = 99;
                                }
                                m_MutexBackup.ReleaseMutex();
                                TaskExitCheck();
                                Thread.Sleep(10);
                                if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))
                                {
                                    break;
                                }
                            }
                            if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))//上传未完成,恢复旧文件
                                DataInfo.RenameFile(strDestPath + "bk", strDestPath);
                            else
                                DataInfo.DeleteFile(strDestPath + "bk");
                     
                        }
                        
                    }
                    // Counts the whole file after its branch, also when the remote copy was
                    // current and nothing was sent. A skipped 200-byte file in a 1000-byte total
                    // still raises the share by 20.
                    m_nUpLoadLength += nFileLength;
                    m_MutexBackup.WaitOne();
                    if (0 != m_nTotalLength)
                    {
                        // Same formula without an in-flight part, so 500 done of 1000 gives 50;
                        // the same re-measure and 99 hold apply.
                        m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                        if(m_nStep >= 100)
                        {
                            m_nTotalLength = GetDirectoryLength(m_strSrcDirectory);
                            m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                            if (m_nStep > 100)
                            {
                                m_nStep = 99;
                            }
                        }
                    }
                    else
                    {
                        m_nStep = 99;
                    }
                    m_MutexBackup.ReleaseMutex();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 备份完成: " + s);
                    FileTransmit.DeleteBackUpUploadTask(m_nCurrentUploadTaskID);
                }
                try
                {
                    // Subfolders are walked after all files of this folder, each with this
                    // folder's remote path as its parent, so the remote tree mirrors the local
                    // one.
                    string[] dirs = Directory.GetDirectories(strDir);
                    foreach (string dir in dirs)
                    {
                        // Stop also ends the sibling loop, so no further subfolder is entered.
                        if (m_bStop == true)
                            break;
                        AutoBackupDirectory(dir, (strDest + @"/" + strRootDir));
                    }
                }
                catch (Exception ex)
                {
                    // Catches exceptions from listing subfolders and any that escape a nested
                    // call, which skips the remaining subfolders of this folder. The log names the
                    // type, the method and a line number from StackFrame, which is 0 when it
                    // cannot be determined.
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line:" + new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Walks the tree like AutoBackupDirectory but sends every readable file, with no remote
        /// existence or time check. A file that fails the read test or the size read is also passed
        /// to FileTransmit.RemoveFileList under the root folder before the walk moves on.
        /// </summary>
        public void AutoBackupDirectory1(string strDir, string strDest)
        {
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "AutoBackUpDirectory1启动");
            string strPath = "";
            if (m_bStop)
                return;
            if (Directory.Exists(strDir))
            {
                string[] strRoots = strDir.Split(new char[] { '\\', '/' });
                if (strRoots.Length == 0)
                    return;
                string strRootDir = strRoots[strRoots.Length - 1];//获取根目录
                string[] strFiles = Directory.GetFiles(strDir, "*.*");
                long nTransmitLen = 0;

                DirectoryInfo dirWatch = new DirectoryInfo(m_strSrcDirectory);
               // Same root write-time check as the first walk: the whole tree is measured only
               // when the root's write time differs from the cached ticks.
               if(dirWatch.LastWriteTime.Ticks != m_nMtime)
               {
                    m_nTotalLength = FileAutoBackupTask.GetDirectoryLength(m_strSrcDirectory);
                    m_nMtime = dirWatch.LastWriteTime.Ticks;
               }
               
                if (strFiles.Length == 0)
                {
                    if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir) == false)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        Thread.Sleep(1000);
                    }
                }
                //磁盘不存在，创建目录
                if (DataInfo.ExistBackUpDir(strDest) == false)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "备份目录不存在，创建");
                    DataInfo.MkDirPath(strDest);
                }

                foreach (string s in strFiles)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 开始备份: " + s + "  to :" + strDest + @"/" + strRootDir);
                    if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                    {
                        return;
                    }
                    while (m_bPause == true)
                    {
                        if (m_bStop == true)
                            break;
                    }
                    if (m_bStop == true)
                        return;
                    FileInfo fi = new FileInfo(s);
                    try
                    {
                        FileStream fsread = new FileStream(s, FileMode.Open, FileAccess.Read);
                        fsread.Close();
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        // Unreadable files are removed through RemoveFileList under the root
                        // folder key, not strDir, and do not add to the uploaded bytes.
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    string strDestPath = strDest + @"/" + strRootDir + @"/" + Path.GetFileName(s);

                    long nFileLength = 0;
                    try
                    {
                        DateTime dateTimePre = fi.LastWriteTime;
                        nFileLength = fi.Length;
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    UploadFile uploadfile = FileFactory.Instance().CreateUploadFile(s, false);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc1: " + s + "  to :" + strDest + @"/" + strRootDir);

                    // Because no per-file existence check exists in this walk, the remote folder
                    // is made before the first file of each call, and only once per call.
                    if (strPath != strDest + @"/" + strRootDir)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        strPath = strDest + @"/" + strRootDir;

                        Thread.Sleep(1000);

                    }
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc2: " + s + "  to :" + strDest + @"/" + strRootDir);
                    uploadfile.SetDestPath(strDestPath);

                    m_nCurrentUploadTaskID = FileTransmit.AddUpLoadTask(uploadfile);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== Backup file: " + s + "  to :" + strDest + @"/" + strRootDir);
                    // Polls as in AutoBackupDirectory; a task that disappears logs an exit line
                    // and ends polling.
                    while (FileTransmit.IsTaskCompleted(m_nCurrentUploadTaskID) == false)
                    {
                        if (m_bStop == true)
                            return;

                        nTransmitLen = FileTransmit.GetUpLoadTransmitLengthByTaskID(m_nCurrentUploadTaskID);
                        m_MutexBackup.WaitOne();
                        if (0 != m_nTotalLength)
                        {
                            m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                            if (m_nStep >= 100)
                            {
                                m_nTotalLength = GetDirectoryLength(m_strSrcDirectory);
                                m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                if (m_nStep > 100)
                                {
                                    m_nStep = 99;
                                }
                            }
                        }
                        else
                        {
                            m_nStep = 99;
                        }
                        m_MutexBackup.ReleaseMutex();
                        TaskExitCheck();
                        Thread.Sleep(10);
                        if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))
                        {
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 备份任务退出: " + s);
                            break;
                        }
                    }
                    // Counted even when polling ended because the task vanished, so progress also
                    // advances for files whose transfer was cut short.
                    m_nUpLoadLength += nFileLength;
                    m_MutexBackup.WaitOne();
                    if (0 != m_nTotalLength)
                    {
                        m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                        if (m_nStep >= 100)
                        {
                            m_nTotalLength = GetDirectoryLength(m_strSrcDirectory);
                            m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                            if (m_nStep > 100)
                            {
                                m_nStep = 99;
                            }
                        }
                    }
                    else
                    {
                        m_nStep = 99;
                    }
                    m_MutexBackup.ReleaseMutex();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 备份完成: " + s);
                    FileTransmit.DeleteBackUpUploadTask(m_nCurrentUploadTaskID);
                }
                try
                {
                    string[] dirs = Directory.GetDirectories(strDir);
                    foreach (string dir in dirs)
                    {
                        if (m_bStop == true)
                            break;
                        // The child's remote parent is this folder's remote path, so nesting
                        // matches the local tree.
                        AutoBackupDirectory1(dir, (strDest + @"/" + strRootDir));
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line:" + new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                }
            }
        }
        //type == 2 备份监控文件夹
        public void AutoBackupDirectory2(string strDir, string strDest)
        {
            // Sends only the files named in FileTransmit.GetWatchFileList for the root folder.
            // Each call handles only the entries whose parent folder is strDir and leaves the rest
            // to the recursive calls.
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "AutoBackUpDirectory2启动,备份文件夹" + strDir);
            string strPath = "";
            if (m_bStop)
                return;
            if (Directory.Exists(strDir))
            {
                string[] strRoots = strDir.Split(new char[] { '\\', '/' });
                if (strRoots.Length == 0)
                    return;
                string strRootDir = strRoots[strRoots.Length - 1];//获取根目录

                // Fetched again in every call. The list decides what is sent, while strFiles here
                // serves only the empty-folder check below.
                List<string> lstWatchFiles = FileTransmit.GetWatchFileList(m_strSrcDirectory);
                string[] strFiles = Directory.GetFiles(strDir, "*.*");
                long nTransmitLen = 0;
                
                //没有对应的监控文件
                if (lstWatchFiles.Count == 0)
                {
                    // With nothing listed, the call returns before creating any remote folder or
                    // recursing.
                    return;
                }

                DirectoryInfo dirWatch = new DirectoryInfo(m_strSrcDirectory);
                if (dirWatch.LastWriteTime.Ticks != m_nMtime)
                {
                    // The total here is the size of the listed files that exist, not the whole
                    // tree, so the percentage measures progress through the list.
                    m_nTotalLength = FileAutoBackupTask.GetWatchFilesLength(lstWatchFiles);
                    m_nMtime = dirWatch.LastWriteTime.Ticks;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "获取总长度 " + m_nTotalLength.ToString());
                }
                    
                if (strFiles.Length == 0)
                {
                    if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir) == false)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        Thread.Sleep(1000);
                    }
                }
                //磁盘不存在，创建目录
                if (DataInfo.ExistBackUpDir(strDest) == false)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "备份目录不存在2，创建");
                    // A failed parent creation is only logged, and the walk still goes on.
                    if (DataInfo.MkDirPath(strDest) == false)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "创建文件夹失败" + strDest);
                    }
                }
                // Indexes the list from its last entry to its first.
                for (int i = lstWatchFiles.Count - 1; i >= 0; i--)
                {
                    string s = lstWatchFiles[i];
                    string strCurDir = s.Substring(0, s.LastIndexOfAny(new char[] { '\\', '/' }));
                    if (strDir != strCurDir)
                    {

                        continue;
                    }
                    ////////如果是文件夹
                    if (Directory.Exists(s))
                    {
                        string[] strDirRoots = s.Split(new char[] { '\\', '/' });
                        string strDirRoot = strDirRoots[strDirRoots.Length - 1];
                        if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir + @"/" + strDirRoot) == false)
                        {
                            DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir + @"/" + strDirRoot);
                            Thread.Sleep(1000);
                        }
                        //目录备份完成,从监控文件夹中删除
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }

                    if (!File.Exists(s))
                    {//文件消失了，就从监控文件夹中删除
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }


                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 开始备份: " + s + "  to :" + strDest + @"/" + strRootDir);
                    if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                    {
                        return;
                    }
                    while (m_bPause == true)
                    {
                        if (m_bStop == true)
                            break;
                    }
                    if (m_bStop == true)
                        return;
                    FileInfo fi = new FileInfo(s);
                    try
                    {
                        FileStream fsread = new FileStream(s, FileMode.Open, FileAccess.Read);
                        fsread.Close();
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        // An unreadable file leaves the list without adding to the uploaded bytes,
                        // unlike a file that was sent.
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    string strDestPath = strDest + @"/" + strRootDir + @"/" + Path.GetFileName(s);

                    long nFileLength = 0;
                    try
                    {
                        DateTime dateTimePre = fi.LastWriteTime;
                        nFileLength = fi.Length;
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        FileTransmit.RemoveFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    UploadFile uploadfile = FileFactory.Instance().CreateUploadFile(s, false);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc1: " + s + "  to :" + strDest + @"/" + strRootDir);

                    // As in AutoBackupDirectory1, the remote folder is made once per call before
                    // the first listed file of this folder.
                    if (strPath != strDest + @"/" + strRootDir)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        strPath = strDest + @"/" + strRootDir;

                        Thread.Sleep(1000);

                    }
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc2: " + s + "  to :" + strDest + @"/" + strRootDir);
                    uploadfile.SetDestPath(strDestPath);

                    m_nCurrentUploadTaskID = FileTransmit.AddUpLoadTask(uploadfile);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== Backup file: " + s + "  to :" + strDest + @"/" + strRootDir);
                    while (FileTransmit.IsTaskCompleted(m_nCurrentUploadTaskID) == false)
                    {
                        if (m_bStop == true)
                            return;

                        nTransmitLen = FileTransmit.GetUpLoadTransmitLengthByTaskID(m_nCurrentUploadTaskID);
                        m_MutexBackup.WaitOne();
                        if (0 != m_nTotalLength)
                        {
                            m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "传输长度m_nUpLoadLength=" + m_nUpLoadLength.ToString() +"  CurUpLoadTransLen=" +nTransmitLen.ToString() + " m_nTotalLength=" + m_nTotalLength.ToString());
                            if (m_nStep >= 100)
                            {
                                // Re-measures from the listed files, not the whole tree, before
                                // applying the 99 hold.
                                m_nTotalLength = GetWatchFilesLength(lstWatchFiles);
                                m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                if (m_nStep > 100)
                                {
                                    m_nStep = 99;
                                }
                            }
                        }
                        else
                        {
                            m_nStep = 99;
                        }
                        m_MutexBackup.ReleaseMutex();
                        TaskExitCheck();
                        Thread.Sleep(10);
                        if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))
                        {
                            break;
                        }
                    }
                    // Added whether the transfer completed or its task vanished.
                    m_nUpLoadLength += nFileLength;
                    m_MutexBackup.WaitOne();
                    if (0 != m_nTotalLength)
                    {
                        m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "11传输长度m_nUpLoadLength=" + m_nUpLoadLength.ToString() + "  CurUpLoadTransLen=" +nTransmitLen.ToString() + " m_nTotalLength=" + m_nTotalLength.ToString());
                        if (m_nStep >= 100)
                        {
                            m_nTotalLength = GetWatchFilesLength(lstWatchFiles);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "dc" );
                            m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                            if (m_nStep > 100)
                            {
                                m_nStep = 99;
                            }
                        }
                    }
                    else
                    {
                        m_nStep = 99;
                    }

                    // The entry leaves the list after its bytes are counted and while the mutex is
                    // still held. A file whose task vanished is removed as well.
                    FileTransmit.RemoveFileList(m_strSrcDirectory, s);//监控文件夹中移除
                    m_MutexBackup.ReleaseMutex();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 备份完成: " + s);
                    FileTransmit.DeleteBackUpUploadTask(m_nCurrentUploadTaskID);
                }
                try
                {
                    string[] dirs = Directory.GetDirectories(strDir);
                    foreach (string dir in dirs)
                    {
                        // Checked before each subfolder, and an empty list returns from this call,
                        // not just from the loop.
                        if (lstWatchFiles.Count == 0)
                        {
                            return;
                        }
                        if (m_bStop == true)
                            break;
                        AutoBackupDirectory2(dir, (strDest + @"/" + strRootDir));
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line:" + new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same scheme as AutoBackupDirectory2, but driven by FileTransmit.GetNeedbackupFileList
        /// for the root and cleaned with RemoveNeedFileList. Folder entries get no handling of
        /// their own: a listed folder fails File.Exists and is removed without a remote folder
        /// being made.
        /// </summary>
        public void AutoBackupDirectory3(string strDir, string strDest)
        {
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "AutoBackUpDirectory3启动");
            string strPath = "";
            if (m_bStop)
                return;
            if (Directory.Exists(strDir))
            {
                string[] strRoots = strDir.Split(new char[] { '\\', '/' });
                if (strRoots.Length == 0)
                    return;
                string strRootDir = strRoots[strRoots.Length - 1];//获取根目录

                List<string> lstNeedFiles = FileTransmit.GetNeedbackupFileList(m_strSrcDirectory);
                string[] strFiles = Directory.GetFiles(strDir, "*.*");
                long nTransmitLen = 0;

                //没有对应的监控文件
                if (lstNeedFiles.Count == 0)
                {
                    // With no listed files the call returns before any remote work or recursion.
                    return;
                }

                DirectoryInfo dirWatch = new DirectoryInfo(m_strSrcDirectory);
                if (dirWatch.LastWriteTime.Ticks != m_nMtime)
                {
                    // Total is the size of the listed files that exist now, used as the divisor
                    // for this walk.
                    m_nTotalLength = FileAutoBackupTask.GetWatchFilesLength(lstNeedFiles);
                    m_nMtime = dirWatch.LastWriteTime.Ticks;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "获取总长度 " + m_nTotalLength.ToString());
                }

                if (strFiles.Length == 0)
                {
                    if (DataInfo.ExistBackUpDir(strDest + @"/" + strRootDir) == false)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        Thread.Sleep(1000);
                    }
                }
                //磁盘不存在，创建目录
                if (DataInfo.ExistBackUpDir(strDest) == false)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "备份目录不存在3，创建");
                    DataInfo.MkDirPath(strDest);
                }
                // Only entries whose parent folder equals strDir are sent in this call, starting
                // from the last entry.
                for (int i = lstNeedFiles.Count - 1; i >= 0; i--)
                {
                    string s = lstNeedFiles[i];
                    string strCurDir = s.Substring(0, s.LastIndexOfAny(new char[] { '\\', '/' }));
                    if (strDir != strCurDir)
                    {

                        continue;
                    }
                    if (!File.Exists(s))
                    {//文件消失了，就从监控文件夹中删除
                        // Entries from the need list are removed with RemoveNeedFileList, as on
                        // the open and read failure paths below.
                        FileTransmit.RemoveNeedFileList(m_strSrcDirectory, s);
                        continue;
                    }


                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 开始备份: " + s + "  to :" + strDest + @"/" + strRootDir);
                    if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGINOUT)
                    {
                        return;
                    }
                    while (m_bPause == true)
                    {
                        if (m_bStop == true)
                            break;
                    }
                    if (m_bStop == true)
                        return;
                    FileInfo fi = new FileInfo(s);
                    try
                    {
                        FileStream fsread = new FileStream(s, FileMode.Open, FileAccess.Read);
                        fsread.Close();
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        FileTransmit.RemoveNeedFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    string strDestPath = strDest + @"/" + strRootDir + @"/" + Path.GetFileName(s);

                    long nFileLength = 0;
                    try
                    {
                        DateTime dateTimePre = fi.LastWriteTime;
                        nFileLength = fi.Length;
                    }
                    catch (Exception ex)
                    {
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                        FileTransmit.RemoveNeedFileList(m_strSrcDirectory, s);
                        continue;
                    }
                    // Upload object and destination are built only after the entry passed both
                    // read checks.
                    UploadFile uploadfile = FileFactory.Instance().CreateUploadFile(s, false);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc1: " + s + "  to :" + strDest + @"/" + strRootDir);

                    if (strPath != strDest + @"/" + strRootDir)
                    {
                        DataInfo.MkBackUpDirPath(strDest + @"/" + strRootDir);
                        strPath = strDest + @"/" + strRootDir;

                        Thread.Sleep(1000);

                    }
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== dc2: " + s + "  to :" + strDest + @"/" + strRootDir);
                    uploadfile.SetDestPath(strDestPath);

                    // Each listed file is uploaded unconditionally; there is no remote time
                    // comparison in this walk.
                    m_nCurrentUploadTaskID = FileTransmit.AddUpLoadTask(uploadfile);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== Backup file: " + s + "  to :" + strDest + @"/" + strRootDir);
                    while (FileTransmit.IsTaskCompleted(m_nCurrentUploadTaskID) == false)
                    {
                        if (m_bStop == true)
                            return;

                        nTransmitLen = FileTransmit.GetUpLoadTransmitLengthByTaskID(m_nCurrentUploadTaskID);
                        m_MutexBackup.WaitOne();
                        if (0 != m_nTotalLength)
                        {
                            m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "传输长度m_nUpLoadLength=" + m_nUpLoadLength.ToString() + "  CurUpLoadTransLen=" + nTransmitLen.ToString() + " m_nTotalLength=" + m_nTotalLength.ToString());
                            if (m_nStep >= 100)
                            {
                                m_nTotalLength = GetWatchFilesLength(lstNeedFiles);
                                m_nStep = Math.Round((m_nUpLoadLength + nTransmitLen) / (m_nTotalLength) * 100, 3);
                                if (m_nStep > 100)
                                {
                                    m_nStep = 99;
                                }
                            }
                        }
                        else
                        {
                            m_nStep = 99;
                        }
                        m_MutexBackup.ReleaseMutex();
                        TaskExitCheck();
                        Thread.Sleep(10);
                        if (false == FileTransmit.IsTaskExisted(m_nCurrentUploadTaskID))
                        {
                            break;
                        }
                    }
                    // Added whether the transfer completed or its task vanished, as in the other
                    // walks.
                    m_nUpLoadLength += nFileLength;
                    m_MutexBackup.WaitOne();
                    if (0 != m_nTotalLength)
                    {
                        m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                        RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "11传输长度m_nUpLoadLength=" + m_nUpLoadLength.ToString() + "  CurUpLoadTransLen=" + nTransmitLen.ToString() + " m_nTotalLength=" + m_nTotalLength.ToString());
                        if (m_nStep >= 100)
                        {
                            m_nTotalLength = GetWatchFilesLength(lstNeedFiles);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "dc");
                            m_nStep = Math.Round(m_nUpLoadLength / (m_nTotalLength) * 100, 3);
                            if (m_nStep > 100)
                            {
                                m_nStep = 99;
                            }
                        }
                    }
                    else
                    {
                        m_nStep = 99;
                    }

                    // Removed from the list only after its bytes are counted, still under the
                    // mutex.
                    FileTransmit.RemoveNeedFileList(m_strSrcDirectory, s);//监控文件夹中移除
                    m_MutexBackup.ReleaseMutex();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "=================== 备份完成: " + s);
                    FileTransmit.DeleteBackUpUploadTask(m_nCurrentUploadTaskID);
                }
                try
                {
                    string[] dirs = Directory.GetDirectories(strDir);
                    foreach (string dir in dirs)
                    {
                        // An empty list returns from this call before the next subfolder is
                        // entered.
                        if (lstNeedFiles.Count == 0)
                        {
                            return;
                        }
                        if (m_bStop == true)
                            break;
                        AutoBackupDirectory3(dir, (strDest + @"/" + strRootDir));
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line:" + new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Runs on the ThreadManager thread. It records a start time, waits for the account, zeroes
        /// progress, runs the walk chosen by m_backuptype from the root into
        /// DataInfo.g_strBackUpPath, and then records completion.
        /// </summary>
        public void TaskRun()
        {
   
            // The start time is stored before the account wait, so it marks when the thread began,
            // not when uploading did.
            DataInfo.UpdateBackupStartTime(m_strSrcDirectory, FileRequest.GetTimeStamp(DateTime.Now).ToString());
            m_taskStatus = TaskStatus.Running;

            // Polls once a second with no limit, and only the account status reaching NEXT ends
            // this wait.
            while (DataInfo.GetAccountStatus() != ACCOUNT_STATUS.NEXT)
            {
                Thread.Sleep(1000);
            }

            // Progress restarts at 0 under the mutex. m_nTotalLength and m_nMtime are kept, and
            // the walk's write-time check decides whether the total is measured again.
            m_MutexBackup.WaitOne();

            m_nUpLoadLength = 0;
            m_nStep = 0;

            m_MutexBackup.ReleaseMutex();
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "tttttt备份路径：" + DataInfo.g_strBackUpPath);
            // Dispatches on the stored type. The literal 1 selects AutoBackupDirectory1, and the
            // other three compare against AutoBackupType members.
            if (m_backuptype == (int)AutoBackupType.AUTO_BACKUPDIR_STATISTICAL)
            {
                //目录本身不变化，目录下的文件发生变化备份所有数据
                AutoBackupDirectory(m_strSrcDirectory, DataInfo.g_strBackUpPath);
            }
            else if (m_backuptype == 1)
            {
                //备份文件夹中变化的文件夹及文件
                AutoBackupDirectory1(m_strSrcDirectory, DataInfo.g_strBackUpPath);
            }
            else if (m_backuptype == (int)AutoBackupType.AUTO_BACKUPDIR_WATCHER)
            {
                // The last two walks send only listed files; the first two send files from the
                // whole tree.
                AutoBackupDirectory2(m_strSrcDirectory, DataInfo.g_strBackUpPath);
            }
            else if(m_backuptype == (int)AutoBackupType.AUTO_BACKUPDIR_DYNAMICALLY)
            {
                //无变化目录，变化文件
                AutoBackupDirectory3(m_strSrcDirectory, DataInfo.g_strBackUpPath);
            }

            // Runs after the walk returns for any reason, whether finished, stopped or logged out,
            // so RanToCompletion does not mean every file was sent.
            m_MutexBackup.WaitOne();
            DataInfo.UpdateBackupCompTime(m_strSrcDirectory, FileRequest.GetTimeStamp(DateTime.Now).ToString());
            m_taskStatus = TaskStatus.RanToCompletion;
            m_MutexBackup.ReleaseMutex();
            // Cleared after the status is set, so GetDirectory returns an empty string once the
            // run is over.
            m_strSrcDirectory = "";
            m_strDestDirectory = "";
        }

        /// <summary>
        /// Holds the calling walk while the task is paused. It first pauses the current upload in
        /// FileTransmit and resumes it once Pause(false) is seen, and it returns at once when the
        /// task is not paused.
        /// </summary>
        private void TaskExitCheck()
        {
            if (m_bPause == true)
            {
                FileTransmit.SetUploadPause(m_nCurrentUploadTaskID, true);
            }
            // Checks every 200 ms. A resume is forwarded before the loop condition ends the wait.
            // A Stop during the pause leaves without resuming the upload, which Stop has already
            // closed and removed before setting the flag.
            while (m_bPause == true)
            {
                Thread.Sleep(200);
                if (m_bPause == false)
                {
                    FileTransmit.SetUploadPause(m_nCurrentUploadTaskID, false);
                }
                if (m_bStop == true)
                    break;
            }
        }
    }
}
