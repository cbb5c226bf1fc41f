namespace CyneDor
{
    /// <summary>
    /// Details of a single folder entry, including counts of the files and subfolders it holds.
    /// Both read and write flags default to 0, whereas PathInfoFile defaults to 1.
    /// </summary>
    public class PathInfoFolder
    {
        public PathInfoFolder()
        {

        }

        /// <summary>
        /// The counts are plain ints supplied by the caller. They are not computed from any child
        /// list, so they can go stale if the contents change.
        /// </summary>
        private int m_nFileCount = 0;

        private int m_nFolderCount = 0;

        /// <summary>
        /// The size is a long, so totals above 2 GB fit. Nothing here ties it to the sizes of the
        /// contained files.
        /// </summary>
        private long m_lSize = 0;

        /// <summary>
        /// The name and path are independent fields, and neither is derived from the other.
        /// </summary>
        private string m_strName = string.Empty;

        private string m_strPath = string.Empty;

        /// <summary>
        /// Read and written through SetType and GetType, not through the FileType names used in
        /// PathInfoFile.
        /// </summary>
        private string m_strType = string.Empty;

        /// <summary>
        /// The mode is kept as an unparsed string.
        /// </summary>
        private string m_strMode = string.Empty;

        /// <summary>
        /// The times are raw long values with no unit attached. Interpreting them is up to the
        /// caller.
        /// </summary>
        private long m_lAtime = 0;

        private long m_lCtime = 0;

        private long m_lMtime = 0;

        /// <summary>
        /// This defaults to 0, so a folder that was never filled in appears neither readable nor
        /// writable.
        /// </summary>
        private int m_nIsRead = 0;

        private int m_nIsWrite = 0;

        /// <summary>
        /// 设置文件数量
        /// </summary>
        /// <param name="filecount"></param>
        public void SetFileCount(int filecount)
        {
            // Negative counts are not rejected.
            this.m_nFileCount = filecount;
        }
        /// <summary>
        /// 获取文件数量
        /// </summary>
        /// <returns></returns>
        public int GetFileCount()
        {
            return this.m_nFileCount;
        }

        /// <summary>
        /// 设置文件夹数量
        /// </summary>
        /// <param name="foldercount"></param>
        public void SetFolderCount(int foldercount)
        {
            // The value is stored as given, even if it disagrees with the actual contents.
            this.m_nFolderCount = foldercount;
        }
        /// <summary>
        /// 获取文件夹数量
        /// </summary>
        /// <returns></returns>
        public int GetFolderCount()
        {
            return this.m_nFolderCount;
        }

        /// <summary>
        /// 设置文件夹大小
        /// </summary>
        /// <param name="size"></param>
        public void SetSize(long size)
        {
            this.m_lSize = size;
        }
        /// <summary>
        /// 获取文件夹大小
        /// </summary>
        /// <returns></returns>
        public long GetSize()
        {
            return this.m_lSize;
        }

        /// <summary>
        /// 设置文件夹名
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            this.m_strName = name;
        }
        /// <summary>
        /// 获取文件夹名
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return this.m_strName;
        }
        /// <summary>
        /// 设置文件夹路径
        /// </summary>
        /// <param name="path"></param>
        public void SetPath(string path)
        {
            this.m_strPath = path;
        }
        /// <summary>
        /// 获取文件夹路径
        /// </summary>
        /// <returns></returns>
        public string GetPath()
        {
            return this.m_strPath;
        }
        /// <summary>
        /// 设置文件类型
        /// </summary>
        /// <param name="type"></param>
        public void SetFolderType(string type)
        {
            // Stored as given, with no set of allowed values.
            this.m_strType = type;
        }
        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <returns></returns>
        public string GetFolderType()
        {
            return this.m_strType;
        }
        /// <summary>
        /// 设置文件夹mode
        /// </summary>
        /// <param name="mode"></param>
        public void SetMode(string mode)
        {
            this.m_strMode = mode;
        }
        /// <summary>
        /// 获取文件夹mode
        /// </summary>
        /// <returns></returns>
        public string GetMode()
        {
            return this.m_strMode;
        }
        /// <summary>
        /// 设置文件访问时间
        /// </summary>
        /// <param name="atime"></param>
        public void SetAtime(long atime)
        {
            // The unit is whatever the caller supplies.
            this.m_lAtime = atime;
        }
        /// <summary>
        /// 获取文件访问时间
        /// </summary>
        /// <returns></returns>
        public long GetAtime()
        {
            return this.m_lAtime;
        }
        /// <summary>
        /// 设置文件夹创建时间
        /// </summary>
        /// <param name="ctime"></param>
        public void SetCtime(long ctime)
        {
            this.m_lCtime = ctime;
        }
        /// <summary>
        /// 获取文件夹创建时间
        /// </summary>
        /// <returns></returns>
        public long GetCtime()
        {
            return this.m_lCtime;
        }
        /// <summary>
        /// 设置文件夹修改时间
        /// </summary>
        /// <param name="mtime"></param>
        public void SetMtime(long mtime)
        {
            this.m_lMtime = mtime;
        }
        /// <summary>
        /// 获取文件夹修改时间
        /// </summary>
        /// <returns></returns>
        public long GetMtime()
        {
            return this.m_lMtime;
        }

        /// <summary>
        /// 设置是否可读
        /// </summary>
        /// <param name="read"></param>
        public void SetIsRead(int read)
        {
            // Any int is kept. Zero is the default.
            this.m_nIsRead = read;
        }
        /// <summary>
        /// 获取是否可读
        /// </summary>
        /// <returns></returns>
        public int GetIsRead()
        {
            return this.m_nIsRead;
        }
        /// <summary>
        /// 设置是否可写
        /// </summary>
        /// <param name="write"></param>
        public void SetIsWrite(int write)
        {
            // Any int is kept, and no range check is made.
            this.m_nIsWrite = write;
        }
        /// <summary>
        /// 获取是否可写
        /// </summary>
        /// <returns></returns>
        public int GetIsWrite()
        {
            return this.m_nIsWrite;
        }
    }
}
