using System;
using System.Windows.Forms;

namespace CyneDor
{
    public class UploadFile : LocalFile
    {
        private bool m_bContinue = false;
        private string m_strTimeStamp = null;
        private fileTransmit m_fileTransmit = new fileTransmit();
        /// <summary>
        /// A new upload gets a fresh timestamp and restarts transfer counters at zero. Constructors
        /// that take a timestamp mark the task as continued and leave the transferred length
        /// untouched.
        /// </summary>
        public UploadFile(string strFilePath,bool bRecord = false) : base(strFilePath)
        {
            m_strTimeStamp = WinApi.GetTimeStamp();

            m_fileTransmit.SetFrom(strFilePath);
            m_fileTransmit.SetBeRecord(bRecord);

            m_bContinue = false;

            m_fileTransmit.SetSpeed(0);
            m_fileTransmit.SetTransmitLength(0);
        }
        public UploadFile(string strFilePath, string strTimeStamp, bool bRecord = false) : base(strFilePath)
        {
            m_strTimeStamp = strTimeStamp;

            m_fileTransmit.SetFrom(strFilePath);
            m_fileTransmit.SetBeRecord(bRecord);

            m_fileTransmit.SetSpeed(0);
            m_bContinue = true;
        }

        public UploadFile(string strFilePath, string strRemotePath, string strTimeStamp, bool bRecord = false) : base(strFilePath)
        {
            m_strTimeStamp = strTimeStamp;

            m_fileTransmit.SetFrom(strFilePath);
            m_fileTransmit.SetTo(strRemotePath);
            m_fileTransmit.SetBeRecord(bRecord);
            m_fileTransmit.SetSpeed(0);
            m_bContinue = true;
        }

        public void SetTaskID(int nTaskID)
        {
            m_fileTransmit.SetTaskID(nTaskID);
        }
        public void SetDestPath(string strDestPath)
        {
            m_fileTransmit.SetTo(strDestPath);
        }
        public void SetTimeStamp(string strTimeStamp)
        {
            m_strTimeStamp = strTimeStamp;
        }
        public void SetTransmitLength(long nTransLen)
        {
            m_fileTransmit.SetTransmitLength(nTransLen);
        }
        public void SetSpeed(int nSpeed)
        {
            m_fileTransmit.SetSpeed(nSpeed);
        }

        public void SetCheckState(bool bCheck)
        {
            m_fileTransmit.SetCheckState(bCheck);
        }

        public bool CheckFileReady()
        {
            return m_fileTransmit.CheckInvaild();
        }
        public string GetDestPath()
        {
            return m_fileTransmit.GetFileTo();
        }
        /// <summary>
        /// While the upload runs, the target name has ".temptd_" and this task's timestamp added to
        /// it. That keeps runs of the same file from using the same temporary name.
        /// </summary>
        public string GetDestTmpPath()
        {
            //策略1：导入过程中，文件将新后缀生成
            return m_fileTransmit.GetFileTo() + ".temptd_" + m_strTimeStamp;
        }
        public string GetSrcPath()
        {
            return m_fileTransmit.GetFileFrom();
        }
        public long GetSpeed()
        {
            return m_fileTransmit.Speed();
        }

        public bool GetCheckState()
        {
            return m_fileTransmit.CheckState();
        }

        public string GetSpeedFormat()
        {
            return m_fileTransmit.SpeedFormat();
        }

        public string GetTimeStamp()
        {
            return m_strTimeStamp;
        }

        public void SetFileStatus(FileStatus sta)
        {
            m_fileTransmit.SetStatus(sta);
        }

        public int GetTaskID()
        {
            return m_fileTransmit.GetTaskID();
        }
        public FileStatus GetFileStatus()
        {
            return m_fileTransmit.GetStatus();
        }

        public long GetTransmitLength()
        {
            return m_fileTransmit.GetTransmitSize();
        }

        public bool IsRecorded()
        {
            return m_fileTransmit.IsRecord();
        }
        public bool IsContinue()
        {
            return m_bContinue;
        }
        public bool FileDone()
        {
            return m_fileTransmit.GetStatus() == FileStatus.TRANS_DONE;
        }

        /// <summary>
        /// Percentage of Size() sent so far, from 0 to 100. An empty file reports 100 at once.
        /// Example: 250 of 1000 bytes gives 25.
        /// </summary>
        public int GetProgress()
        {
            long nRecved = m_fileTransmit.GetTransmitSize();
            long nTotal = this.Size();

            if(nTotal != 0)
            {
                return (int)(nRecved * 100/ nTotal);
            }
            return 100;
        }
    }


    public class DownloadFile : RemoteFile
    {
        private string m_strTimeStamp;
        private bool m_bContinue = false;

        private fileTransmit m_fileTransmit = new fileTransmit();
        /// <summary>
        /// Like UploadFile, a fresh timestamp means a new task. A supplied timestamp marks it as
        /// continued.
        /// </summary>
        public DownloadFile(string strRemoteFile, bool bRecord = false) : base(strRemoteFile)
        {
            m_strTimeStamp = WinApi.GetTimeStamp();

            m_fileTransmit.SetFrom(strRemoteFile);
            m_fileTransmit.SetBeRecord(bRecord);
            m_bContinue = false;
        }

        public DownloadFile(string strRemoteFile, string strTimeStamp, bool bRecord = false) : base(strRemoteFile)
        {
            m_strTimeStamp = strTimeStamp;

            m_fileTransmit.SetFrom(strRemoteFile);
            m_fileTransmit.SetBeRecord(bRecord);
            m_bContinue = true;
        }

        /// <summary>
        /// 下载文件完整路径
        /// </summary>
        /// <param name="strRemoteFile">服务器完整路径</param>
        /// <param name="strDestPath">pc机本地完整路径</param>
        public DownloadFile(string strRemoteFile, string strDestPath, string strTimeStamp, bool bRecord = false) : base(strRemoteFile)
        {
            m_strTimeStamp = strTimeStamp;

            m_fileTransmit.SetFrom(strRemoteFile);
            m_fileTransmit.SetTo(strDestPath);
            m_fileTransmit.SetBeRecord(bRecord);
            m_bContinue = true;
        }

        /// <summary>
        /// Creates a continued download that copies times and size from an existing file but gets a
        /// fresh timestamp of its own.
        /// </summary>
        public DownloadFile(baseFile file,string strSrcPath,bool bRecord = false) :base(strSrcPath,file.CreateTime(), file.ModifyTime(),file.Size())
        {
            m_strTimeStamp = WinApi.GetTimeStamp();

            m_fileTransmit.SetFrom(strSrcPath);
            m_fileTransmit.SetBeRecord(bRecord);
            m_bContinue = true;
        }
        public void SetTaskID(int nTaskID)
        {
            m_fileTransmit.SetTaskID(nTaskID);
        }
        public void SetDestPath(string strDestPath)
        {
            m_fileTransmit.SetTo(strDestPath);
        }

        public void SetSrcPath(string strSrcPath)
        {
            m_fileTransmit.SetFrom(strSrcPath);
        }

        public bool IsContinue()
        {
            return m_bContinue;
        }
        /// <summary>
        /// The suffix here has no separator and does not include the timestamp, so every download
        /// of the same target uses the same temporary name.
        /// </summary>
        public string GetDestTmpPath()
        {
            //策略1：导入过程中，文件将新后缀生成
            return m_fileTransmit.GetFileTo() + "DorderixTmp";
        }

        public int GetTaskID()
        {
            return m_fileTransmit.GetTaskID();
        }

        public string GetSrcPath()
        {
            return m_fileTransmit.GetFileFrom();
        }

        public string GetDestPath()
        {
            return m_fileTransmit.GetFileTo();
        }
        public void SetTimeStamp(string strTimeStamp)
        {
            m_strTimeStamp = strTimeStamp;
        }
        public void SetTransmitLength(long nTransLen)
        {
            m_fileTransmit.SetTransmitLength(nTransLen);
        }

        public void SetSpeed(int nSpeed)
        {
            m_fileTransmit.SetSpeed(nSpeed);
        }
        public void SetSize(long nSize)
        {
            SetFileSize(nSize);
        }
        public void SetFileStatus(FileStatus sta)
        {
            m_fileTransmit.SetStatus(sta);
        }

        public bool IsRecorded()
        {
            return m_fileTransmit.IsRecord();
        }

        public long GetTransmitLength()
        {
            return m_fileTransmit.GetTransmitSize();
        }
        public long GetSpeed()
        {
            return m_fileTransmit.Speed();
        }
        public string GetSpeedFormat()
        {
            return m_fileTransmit.SpeedFormat();
        }
        public string GetTimeStamp()
        {
            return m_strTimeStamp;
        }
        public FileStatus GetFileStatus()
        {
            return m_fileTransmit.GetStatus();
        }
        public bool CheckFileReady()
        {
            return m_fileTransmit.CheckInvaild();
        }
        public bool FileDone()
        {
            return m_fileTransmit.GetStatus() == FileStatus.TRANS_DONE;
        }

        /// <summary>
        /// Same rule as the upload: an integer percentage of Size(), with 100 for a zero-size file.
        /// </summary>
        public int GetProgress()
        {
            long nRecved = m_fileTransmit.GetTransmitSize();
            long nTotal = this.Size();

            if (nTotal != 0)
            {
                return (int)(nRecved * 100 / nTotal);
            }
            return 100;
        }
    }

    /// <summary>
    ///目录下的所有文件管理
    /// </summary>
    public class UploadDirectory : LocalDirectory
    {
        private fileTransmit m_fileTransmit = new fileTransmit();
        public UploadDirectory(string strSrcPath,string strDestPath) : base(strSrcPath)
        {
            m_fileTransmit.SetFrom(strSrcPath);
            m_fileTransmit.SetTo(strDestPath);
        }

        public string GetSrcPath()
        {
            return m_fileTransmit.GetFileFrom();
        }

        public string GetDestPath()
        {
            return m_fileTransmit.GetFileTo();
        }
        public void SetDestPath(string strDestPath)
        {
            m_fileTransmit.SetTo(strDestPath);
        }
    }

    public class ThumbFile : LocalFile
    {
        System.Drawing.Image m_image = null;
        string m_LastAccessTime = WinApi.GetTimeStamp();
        public DownloadFile m_originalImage = null;

        /// <summary>
        /// With a remote path, the thumb tracks a download of the original into the local path.
        /// Without one, the local file counts as already complete.
        /// </summary>
        public ThumbFile(string strLoacalPath, string strRemotePath) : base(strLoacalPath)
        {
            if (strRemotePath == null)
            {
                m_originalImage = null;
            }
            else
            {
                m_originalImage = new DownloadFile(strRemotePath, strLoacalPath, WinApi.GetTimeStamp());

            }
        }

        public FileStatus GetFileStatus()
        {
            if(m_originalImage == null)
            {
                return FileStatus.TRANS_DONE;
            }
            return m_originalImage.GetFileStatus();
        }

        public bool LoadThumb()
        {
            bool bRet = false;
            // A thumb made without a local path takes the download target of the remote image as
            // its path.
            if(FileFullPath() == null && m_originalImage != null)
            {
                SetFilePath(m_originalImage.GetDestPath());
            }

            // The thumbnail is built only once, and only from a local file that exists and whose
            // download, if any, is finished. Later calls return false while m_image is already
            // set.
            if (m_image == null && System.IO.File.Exists(FileFullPath())&& GetFileStatus() == FileStatus.TRANS_DONE)
            {
                System.IO.Stream fs = null;
                try
                {
                    System.Drawing.Image oriImage = null;
                    fs = System.IO.File.Open(FileFullPath(), System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    oriImage = System.Drawing.Image.FromStream(fs);

                    int nWid = 80;
                    int nHei = 80;

                    // Fits the image inside an 80x80 box and keeps its shape. Example: 400x200
                    // gives width 80 and height 200 / (400 / 80) = 40. A result that rounds to 0
                    // is raised to 1.
                    if (oriImage.Width > nWid && !(oriImage.Width < oriImage.Height))
                    {
                        nHei = (int)(oriImage.Height / ((float)oriImage.Width / nWid));
                        if (nHei == 0)
                        {
                            nHei = 1;
                        }
                    }
                    else if (oriImage.Height > nHei && oriImage.Height > oriImage.Width)
                    {
                        nWid = (int)(oriImage.Width / ((float)oriImage.Height / nHei));
                        if (nWid == 0)
                        {
                            nWid = 1;
                        }
                    }
                    else if (oriImage.Height <= nHei && oriImage.Width <= nWid)
                    {
                        nHei = oriImage.Height;
                        nWid = oriImage.Width;
                    }

                    m_image = oriImage.GetThumbnailImage(nWid, nHei, null, System.IntPtr.Zero);
                    // The thumbnail is a separate image, so the decoded original goes now.
                    oriImage.Dispose();

                    fs.Close();
                    m_LastAccessTime = WinApi.GetTimeStamp();
                    bRet = true;
                }
                catch (Exception e)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                    // If the file could be opened but not decoded as an image, it is closed and
                    // then deleted. A file that could not be opened at all is left in place.
                    if (fs != null)
                    {
                        fs.Close();

                        WinApi.DeleteLocalFile(FileFullPath());
                    }
                    m_image = null;
                    bRet = false;
                }
            }
            return bRet;
        }
        public System.Drawing.Image GetThumbImage()
        {
            m_LastAccessTime = WinApi.GetTimeStamp();

            return m_image;
        }

        /// <summary>
        /// True once more than 30 seconds pass after the last load or GetThumbImage call. Both
        /// stamps must parse as integers counted in seconds; if either fails, the thumb is treated
        /// as still in use.
        /// </summary>
        public bool IsUnused()
        {
            long nCur = 0;
            long nOld = 0;
            try
            {
                nCur = long.Parse(WinApi.GetTimeStamp());
                nOld = long.Parse(m_LastAccessTime);
            }
            catch (Exception e)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, e.ToString());
                return false;
            }

            //单位：秒
            if ((nCur - nOld) > 30)
            {
                return true;
            }
            return false;
        }
        public override void Dispose()
        {

            if (m_image != null)
            {
                m_image = null;
            }
        }
    }

    /// <summary>
    /// 统一的文件结构管理工厂 --- 实现类
    /// </summary>
    public class FileFactory
    {
        /// <summary>
        /// Lazily created singleton. There is no locking, so two threads making the first call
        /// together may each build an instance.
        /// </summary>
        public static FileFactory Instance()
        {
            if (m_InstanceHandle == null)
            {
                m_InstanceHandle = new FileFactory();
            }
            return m_InstanceHandle;
        }
        // 接口提供给产品类
        public LocalFile CreateLocalFile(string strFilrPath)
        {
            LocalFile localFile = new LocalFile(strFilrPath);
            if (localFile.Invaild())
            {
                return localFile;
            }

            return null;
        }
        public RemoteFile CreateRemoteFile(string strPath)
        {
            return new RemoteFile(strPath);
        }

        /// <summary>
        /// Returns null when no file information was loaded for the remote path.
        /// </summary>
        public RemoteFile CreateRemoteFile(string strRemotePath, long nCTime, long nMTime, long nSize)
        {
            RemoteFile remoteFlie = new RemoteFile(strRemotePath, nCTime, nMTime, nSize);
            if (remoteFlie.HasLoadInfo())
            {
                return remoteFlie;
            }
            return null;
        }
        public RemoteDirectory CreateRemoteDirectory(string strRemotePath)
        {
            return new RemoteDirectory(strRemotePath);
        }
        
        public LocalDirectory CreateLocalDirectory(string strLocalPath)
        {
            return new LocalDirectory(strLocalPath);
        }

        public RemoteDirectory CreateRemoteDirectory(string strRemotePath,long nCTime,long nMTime,long nSize = 0)
        {
            return new RemoteDirectory(strRemotePath, nCTime, nMTime, nSize);
        }

        public UploadFile CreateUploadFile(string strLocalPath,bool bRecord = false)
        {
            return new UploadFile(strLocalPath, bRecord);
        }

        public UploadFile CreateUploadFile(string strLocalPath, string strTimeStamp, bool bRecord = false)
        {
            return new UploadFile(strLocalPath, strTimeStamp, bRecord);
        }

        public UploadFile CreateUploadFile(string strLocalPath, string strRemotePath, string strTimeStamp, bool bRecord = false)
        {
            return new UploadFile(strLocalPath, strRemotePath, strTimeStamp, bRecord);
        }

        public DownloadFile CreateDownloadFile(string strRemoteFile, bool bRecord = false)
        {
            return new DownloadFile(strRemoteFile, bRecord);
        }

        public DownloadFile CreateDownloadFile(baseFile file, string strSrcPath, bool bRecord=false)
        {
            return new DownloadFile(file, strSrcPath, bRecord);
        }
        public DownloadFile CreateDownloadFile(string strRemoteFile, string strTimeStamp, bool bRecord = false)
        {
            return new DownloadFile(strRemoteFile, strTimeStamp, bRecord);
        }

        public DownloadFile CreateDownloadFile(string strRemoteFile,string strDestPath, string strTimeStamp, bool bRecord = false)
        {
            return new DownloadFile(strRemoteFile, strDestPath, strTimeStamp, bRecord);
        }

        public UploadDirectory CreateUploadDirectory(string strSrcPath,string strDestPath)
        {
            return new UploadDirectory(strSrcPath,strDestPath);
        }

        // 增加缩略图
        public ThumbFile CreateThumbFile(string strLocalPath, string strSrcPath = null)
        {
            return new ThumbFile(strLocalPath, strSrcPath);
        }

        //单例
        static FileFactory m_InstanceHandle = null;
    }
    public class FileRequest
    {
        static System.DateTime m_timeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(
            new System.DateTime(1970, 1, 1));

        /// <summary>
        /// Whole seconds elapsed since local midnight of 1970-01-01; the epoch is converted to
        /// local time once, when the class is first used.
        /// </summary>
        public static long GetTimeStamp(System.DateTime tm)
        {
            return (long)(tm - m_timeStart).TotalSeconds;
        }
        public static int GetLastCode()
        {
            return m_nLastCode;
        }
        static int m_nLastCode = 0;
    }

    //文件传输任务
    abstract class FileTask
    {
        public enum TaskStatus
        {
            TASK_INIT = 0,
            TASK_ACTIVE,
            TASK_RUNNING,
            TASK_PAUSE,
            TASK_BREAK,
            TASK_DONE
        }
        protected int m_nTaskID;     //任务ID
        protected int m_nProgress;   //进度
        protected long m_nTotalSize;    //总文件大小
        protected int m_nSpeed;      //速度
        protected int m_nAverageSpeed; //平均速度
        protected TaskStatus m_taskStatus; //任务状态
        protected string m_strPath;     //文件相对路径
        protected string m_strPathDest;   //本地文件地址

        protected System.IO.FileStream m_fileStream; //文件流
        protected System.IO.Stream m_HttpStream;     //http流对象
        protected System.Net.HttpWebRequest m_WebRequest;   //Http请求
        protected byte[] m_fileBuffer;       //数据缓冲区
        protected int m_nTmpFileSize = 1024 * 1024;    //写文件大小
        protected string m_strTimeStamp;

        protected long m_nTransmitLen = 0;
        protected int m_nLimitSpeed = 0; //限速，0为不限速
        protected int m_nSleepCount = 0;

        protected bool m_bRecord = false;
        
        public virtual bool InitFile(int nTaskID, baseFile file) { return false; }
        /// <summary>
        /// Only closes the file stream. The HTTP stream and the request are left to the subclasses.
        /// </summary>
        public void Dispose()
        {
            if (m_fileStream != null)
            {
                m_fileStream.Close();
            }
        }

        public readonly System.IntPtr HFILE_ERROR = new System.IntPtr(-1);

        public const int OF_READWRITE = 2;
        public const int OF_SHARE_DENY_NONE = 0X00000040;
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern System.IntPtr _lopen(string lpPathName, int iReadWrite);
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool CloseHandle(System.IntPtr hObject);


        public void Stop()
        {
            m_taskStatus = TaskStatus.TASK_BREAK;
        }

        public int GetTaskID()
        {
            return m_nTaskID;
        }

        public bool BeRecord()
        {
            return m_bRecord;
        }

        public static int m_nStreamException = 0;
        public static int m_nDownloadException = 0;


        public string GetTimeStamp()
        {
            return m_strTimeStamp;
        }

        public string GetFileSrcPath()
        {
            return m_strPath;
        }
        public string GetFileDestPath()
        {
            return m_strPathDest;
        }
        public long GetFileTotalSize()
        {
            return m_nTotalSize;
        }
        public string GetDestPath()
        {
            return m_strPathDest;
        }

        public TaskStatus GetTaskStatus()
        {
            return m_taskStatus;
        }

        public bool IsTaskCompleted()
        {
            return m_taskStatus == TaskStatus.TASK_DONE;
        }
        /// <summary>
        /// Adjusts the pause between writes so the measured speed moves toward m_nLimitSpeed. Each
        /// call over the limit raises m_nSleepCount by one, and each call under it lowers it by
        /// one, within 0..300, so the sleep is 10 * m_nSleepCount ms, from 0 up to 3000 ms.
        /// </summary>
        public void SpeedLimitDelay()
        {
            if (m_nLimitSpeed != 0 && m_nSpeed > m_nLimitSpeed)
            {
                // Only when the speed is more than 1 MB/s over the limit does the chunk size
                // shrink, by 10240 bytes per call, never below 1024. Smaller gaps are handled by
                // sleeping alone.
                if(m_nSpeed - m_nLimitSpeed > 1024 * 1024)
                {
                    m_nTmpFileSize -= 10240;
                    if(m_nTmpFileSize < 1024)
                    {
                        m_nTmpFileSize = 1024;
                    }
                }

                m_nSleepCount++;

                if (m_nSleepCount > 300)
                {
                    m_nSleepCount = 300;
                }
                System.Threading.Thread.Sleep(10 * m_nSleepCount);
            }
            else if (m_nLimitSpeed != 0 && m_nSpeed < m_nLimitSpeed)
            {
                // Mirror of the shrink step: only when the speed is more than 1 MB/s under the
                // limit does the chunk size grow, by 10240 bytes per call, capped at 1 MB.
                if((m_nLimitSpeed - m_nSpeed) > (1024 * 1024))
                {
                    m_nTmpFileSize += 10240;
                    if (m_nTmpFileSize > 1024 * 1024)
                    {
                        m_nTmpFileSize = 1024 * 1024;
                    }
                }
                m_nSleepCount--;

                if (m_nSleepCount < 0)
                {
                    m_nSleepCount = 0;
                }

                System.Threading.Thread.Sleep(10 * m_nSleepCount);
            }
            else if (m_nLimitSpeed == 0)
            {
                m_nSleepCount = 0;
                m_nTmpFileSize = 1024 * 1024;
            }
        }
        public void SetSpeedLimitValue(int nLimit)
        {
            m_nLimitSpeed = nLimit;
        }

        /// <summary>
        /// The status changes to active only after RequestManager returns this task's timestamp.
        /// </summary>
        public virtual void FileTaskStart()
        {
            m_strTimeStamp = RequestManager.FileUpLoad(m_nTaskID,new DorderixTask(FileTaskRun));
            m_taskStatus = TaskStatus.TASK_ACTIVE;
        }

        public virtual void FileTaskRun()
        {
            System.Diagnostics.Debug.Write("No:" + m_nTaskID + "running");
        }

        /// <summary>
        /// 传输状态控制
        /// </summary>
        /// <returns></returns>
        public int GetCurrentProgress()
        {
            return m_nProgress;
        }

        /// <summary>
        /// 获取速度
        /// </summary>
        /// <returns></returns>
        public long GetCurrentSpeed()
        {
            return m_nSpeed;
        }

        public long GetAverageSpeed()
        {
            return m_nAverageSpeed;
        }

        /// <summary>
        /// Example: 1536 gives "1.5KB/s". With the "###.##" format, a value below 1 unit would show
        /// nothing before the unit.
        /// </summary>
        public string GetCurrentSpeedString()
        {
            string strSpeed = "";
            if(m_nSpeed < 1024)
            {
                strSpeed = m_nSpeed + "B/s";

            }
            else if(m_nSpeed < 1048576)
            {
                strSpeed = string.Format("{0:###.##}",(m_nSpeed / 1024f)) + "KB/s";
            }
            else
            {
                strSpeed = string.Format("{0:###.##}", (m_nSpeed / 1024f / 1024f)) + "MB/s";
            }

            return strSpeed;
        }

        /// <summary>
        /// 获取传输大小
        /// </summary>
        /// <returns></returns>
        public long GetTransmitLength()
        {
            return m_nTransmitLen;
        }
    }

    public class FileComplete
    {
        public string m_strSrcPath;
        public string m_strDestPath;
        public long m_nLength;
        public string m_strTimeStamp;
    }
}
