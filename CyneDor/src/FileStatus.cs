namespace CyneDor
{
    /// <summary>文件传输状态, TRANS_INVAILD 为尚未开始</summary>
    public enum FileStatus { TRANS_INVAILD, TRANS_INIT, TRANS_RUNNING, TRANS_PAUSE, TRANS_DONE }

    /// <summary>
    /// 自动备份方式; the value is FileAutoBackupTask.TaskRun's mode: 0 walks the whole folder and
    /// uploads what the device lacks or holds older (first backup of an added folder), 2 the files
    /// the FileWatcher collected, 3 the files the start-up scan listed.
    /// </summary>
    enum AutoBackupType { AUTO_BACKUPDIR_STATISTICAL = 0, AUTO_BACKUPDIR_WATCHER = 2, AUTO_BACKUPDIR_DYNAMICALLY = 3 }
}
