using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace CyneDor
{
    /// <summary>
    /// Collects full paths of created or changed files under one directory tree. The list is owned
    /// here and handed out by reference, so callers see later additions.
    /// </summary>
    class FileWatcher
    {
        private string WatcherDir;
        private List<string> BackupFileList = new List<string>();
        private System.IO.FileSystemWatcher watcher; //留住 watcher, 否则回收后不再有事件
        public FileWatcher(string dir)
        {
            WatcherDir = dir;
            BackupFileList.Clear();
        }
        /// <summary>
        /// Handlers are attached before EnableRaisingEvents is set, so no event arrives with no
        /// handler. NotifyFilter and IncludeSubdirectories are set after raising starts, so they
        /// apply from that point on.
        /// </summary>
        public void WatcherStrat()
        {
            try
            {
                // The watcher is kept in a field, so it lives as long as this FileWatcher (which
                // FileTransmit stores per folder) and is not collected while events are wanted.
                watcher = new System.IO.FileSystemWatcher();
                watcher.Path = WatcherDir;
                watcher.Filter = "*.*";
                watcher.Changed += new System.IO.FileSystemEventHandler(OnProcess);
                watcher.Created += new System.IO.FileSystemEventHandler(OnProcess);
                watcher.Deleted += new System.IO.FileSystemEventHandler(OnProcess);
                watcher.Renamed += new System.IO.RenamedEventHandler(OnRenamed);
                watcher.EnableRaisingEvents = true;
                watcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.DirectoryName | System.IO.NotifyFilters.Attributes | System.IO.NotifyFilters.Size | System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime | System.IO.NotifyFilters.Security;
                watcher.IncludeSubdirectories = true;
            }
            catch (System.Exception ex) 
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
            }
        }
        /// <summary>
        /// Returns the live list, not a copy. Watcher events add to it on their own threads, so
        /// enumerating it while events fire can throw.
        /// </summary>
        public List<string> GetBackupList()
        {
            return BackupFileList;
        }
        /// <summary>
        /// Removing a path that is not in the list does nothing. Only the first matching entry is
        /// removed.
        /// </summary>
        public void deleteBackupFile(string Filename)
        {
            // The backup thread removes while watcher events add: both under the list's lock.
            lock (BackupFileList)
            if (BackupFileList.Contains(Filename)) 
            {
                BackupFileList.Remove(Filename);
            }
        }
        /// <summary>
        /// Renamed is routed to OnRenamed directly. Any other change type falls through here with
        /// no action.
        /// </summary>
        private void OnProcess(object source, System.IO.FileSystemEventArgs e)
        {
            // Events come on pool threads at the same time (Created and Changed for one new file):
            // one at a time, so a file is added to the list and logged once.
            lock (BackupFileList)
            {
                if(e.ChangeType == System.IO.WatcherChangeTypes.Created)
                {
                    OnCreated(source, e);
                }
                else if(e.ChangeType == System.IO.WatcherChangeTypes.Changed)
                {
                    OnChanged(source, e);
                }
                else if(e.ChangeType == System.IO.WatcherChangeTypes.Deleted)
                {
                    OnDeleted(source, e);
                }
            }
        }
        /// <summary>
        /// A created directory is scanned in full, because files copied in along with it may not
        /// raise events of their own. A created file is added once; duplicates are skipped.
        /// </summary>
        private void OnCreated(object source, System.IO.FileSystemEventArgs e)
        {
            if (Directory.Exists(e.FullPath))
            {
                CheckCreateFile(e.FullPath);
            }
            else
            {
                if (!BackupFileList.Contains(e.FullPath))
                {
                    BackupFileList.Add(e.FullPath);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "新增文件" + e.FullPath);
                }
            }
        }
        /// <summary>
        /// Changed also fires for directories. File.Exists filters those out, as well as files that
        /// were deleted before the handler ran.
        /// </summary>
        private void OnChanged(object source, System.IO.FileSystemEventArgs e)
        {
            if (!BackupFileList.Contains(e.FullPath))
            {
                if (File.Exists(e.FullPath))
                {
                    BackupFileList.Add(e.FullPath);
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "文件修改" + e.FullPath);
                }
            }
        }
        /// <summary>
        /// Deletions only write to the console. A deleted path stays in the backup list until
        /// deleteBackupFile removes it.
        /// </summary>
        private void OnDeleted(object source, FileSystemEventArgs e)
        {
                Console.WriteLine("文件删除事件处理逻辑{0}  {1}   {2}", e.ChangeType, e.FullPath, e.Name);
        }
        /// <summary>
        /// Renames only write to the console. The new name is not added and the old name is not
        /// removed.
        /// </summary>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
                Console.WriteLine("文件重命名事件处理逻辑{0}  {1}  {2}", e.ChangeType, e.FullPath, e.Name);
        }
        //搜索指定目录下所有文件并检测新增文件
        public void CheckCreateFile(string strLocalPath)
        {
            bool bOver = false;
            bool bSearch = true;
            int nRetry = 0;

            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "开始对比目录" + strLocalPath);

            if (!System.IO.Directory.Exists(strLocalPath))
            {
                return;
            }

            while (bSearch)
            {
                try
                {
                    bSearch = false;
                    // A directory that holds no files is itself added to the list, once.
                    String[] arrayMyFileTemp = System.IO.Directory.GetFiles(strLocalPath);
                    if (arrayMyFileTemp.Length == 0 && !BackupFileList.Contains(strLocalPath))
                    {
                        BackupFileList.Add(strLocalPath);
                    }
                    foreach (string file in arrayMyFileTemp)
                    {
                        //如果是隐藏文件，不进行处理
                        if (System.IO.Path.GetFileName(file).IndexOf('.') == 0)
                            continue;

                        //不存在的文件进行处理
                        if (!BackupFileList.Contains(file) && System.IO.File.Exists(file))
                        {
                            BackupFileList.Add(file);
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "新增文件" + file);
                        }
                    }

                    //搜索文件中是否存在新增文件夹
                    arrayMyFileTemp = System.IO.Directory.GetDirectories(strLocalPath);

                    // Recurses into every subdirectory, whether new or not. Files already in the
                    // list are skipped by the Contains check above.
                    foreach (string directory in arrayMyFileTemp)
                    {
                        if (System.IO.Directory.Exists(directory))
                        {
                            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "新增目录" + directory);
                            CheckCreateFile(directory);
                        }
                    }
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "结束对比目录" + strLocalPath);
                }
                catch (Exception ex)
                {
                    // Any failure, such as a locked directory, restarts the whole scan of this
                    // directory after a short pause, at most 10 times; a directory that stays
                    // inaccessible or is gone is then left out instead of spinning here.
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "目录被占用" + ex.ToString());
                    if (++nRetry < 10)
                    {
                        System.Threading.Thread.Sleep(100);
                        bSearch = true;
                    }
                }
            }
            
        }
    }
}
