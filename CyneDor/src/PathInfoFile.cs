namespace CyneDor
{
    /// <summary>
    /// Details of a single file entry. The defaults are empty strings, zero for the times and size,
    /// and 1 for both readable and writable, so an entry that is never filled in looks accessible.
    /// </summary>
    public class PathInfoFile
    {
        public PathInfoFile()
        {

        }

        /// <summary>
        /// The name and path are kept separately and are never derived from each other. Setting one
        /// leaves the other unchanged.
        /// </summary>
        private string m_strName = string.Empty;

        private string m_strPath = string.Empty;

        /// <summary>
        /// The extension is a separate field and is not taken from the name, so it can disagree
        /// with the name if the caller sets them differently.
        /// </summary>
        private string m_strExt = string.Empty;

        /// <summary>
        /// The file type is a plain string with no fixed set of values enforced here.
        /// </summary>
        private string m_strType = string.Empty;

        /// <summary>
        /// The mode stays a string, so any format the caller supplies is kept as given and is not
        /// parsed.
        /// </summary>
        private string m_strMode = string.Empty;

        /// <summary>
        /// The times are raw long values and carry no unit or time zone. Any conversion to a date
        /// is left to the caller.
        /// </summary>
        private long m_lAtime = 0;

        private long m_lCtime = 0;

        private long m_lMtime = 0;

        /// <summary>
        /// This defaults to 1, while the folder's read flag defaults to 0. Code that treats both
        /// types alike sees different defaults for unset entries.
        /// </summary>
        private int m_nReadAble = 1;

        /// <summary>
        /// The flag is an int, not a bool, so values other than 0 and 1 are stored as given.
        /// </summary>
        private int m_nWriteAble = 1;

        /// <summary>
        /// The size is a long, so files larger than 2 GB fit without overflow.
        /// </summary>
        private long m_lSize = 0;

        /// <summary>
        /// The local download destination stays empty until it is set. An empty value means no
        /// location has been chosen yet.
        /// </summary>
        private string m_strDownloadPath = string.Empty;

        /// <summary>
        /// The checksum text is stored exactly as given. Case and format are not normalised, so any
        /// comparison must handle that itself.
        /// </summary>
        private string m_strMd5 = string.Empty;

        /// <summary>
        /// 设置文件名
        /// </summary>
        /// <param name="name"></param>
        public void SetName(string name)
        {
            // Stored with no validation, and null is accepted.
            this.m_strName = name;
        }
        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return this.m_strName;
        }
        /// <summary>
        /// 设置文件路径
        /// </summary>
        /// <param name="path"></param>
        public void SetPath(string path)
        {
            this.m_strPath = path;
        }
        /// <summary>
        /// 获取文件路径
        /// </summary>
        public string GetPath()
        {
            return this.m_strPath;
        }

        /// <summary>
        /// 设置文件扩展名
        /// </summary>
        /// <param name="ext"></param>
        public void SetExt(string ext)
        {
            this.m_strExt = ext;
        }
        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <returns></returns>
        public string GetExt()
        {
            return this.m_strExt;
        }
        /// <summary>
        /// 设置文件类型
        /// </summary>
        /// <param name="type"></param>
        public void SetFileType(string type)
        {
            // The setter is named SetFileType rather than SetType, unlike the folder class. Code
            // handling both types must call the matching name.
            this.m_strType = type;
        }
        /// <summary>
        /// 获取文件类型
        /// </summary>
        /// <returns></returns>
        public string GetFileType()
        {
            return this.m_strType;
        }
        /// <summary>
        /// 设置文件mode
        /// </summary>
        /// <param name="mode"></param>
        public void SetMode(string mode)
        {
            this.m_strMode = mode;
        }
        /// <summary>
        /// 获取文件mode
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
            // Kept in the same unit as the caller supplies, with no conversion.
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
        /// 设置文件创建时间
        /// </summary>
        /// <param name="ctime"></param>
        public void SetCtime(long ctime)
        {
            this.m_lCtime = ctime;
        }
        /// <summary>
        /// 获取文件创建时间
        /// </summary>
        /// <returns></returns>
        public long GetCtime()
        {
            return this.m_lCtime;
        }
        /// <summary>
        /// 设置文件修改时间
        /// </summary>
        /// <param name="mtime"></param>
        public void SetMtime(long mtime)
        {
            this.m_lMtime = mtime;
        }
        /// <summary>
        /// 获取文件修改时间
        /// </summary>
        /// <returns></returns>
        public long GetMtime()
        {
            return this.m_lMtime;
        }

        /// <summary>
        /// 设置是否可读
        /// </summary>
        /// <param name="readable"></param>
        public void SetReadAble(int readable)
        {
            // Any int is accepted, and no range check is made.
            this.m_nReadAble = readable;
        }
        /// <summary>
        /// 获取是否可读
        /// </summary>
        /// <returns></returns>
        public int GetReadAble()
        {
            return this.m_nReadAble;
        }
        /// <summary>
        /// 设置是否可写
        /// </summary>
        /// <param name="writeable"></param>
        public void SetWriteAble(int writeable)
        {
            this.m_nWriteAble = writeable;
        }
        /// <summary>
        /// 获取是否可写
        /// </summary>
        /// <returns></returns>
        public int GetWriteAble()
        {
            return this.m_nWriteAble;
        }

        /// <summary>
        /// 设置文件大小
        /// </summary>
        /// <param name="size"></param>
        public void SetSize(long size)
        {
            // Negative sizes are not rejected here.
            this.m_lSize = size;
        }
        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <returns></returns>
        public long GetSize()
        {
            return this.m_lSize;
        }

        /// <summary>
        /// 设置下载路径
        /// </summary>
        /// <param name="downloadpath"></param>
        public void SetDownloadPath(string downloadpath)
        {
            this.m_strDownloadPath = downloadpath;
        }
        /// <summary>
        /// 获取下载路径
        /// </summary>
        /// <returns></returns>
        public string GetDownloadPath()
        {
            return this.m_strDownloadPath;
        }
        
        /// <summary>
        /// 设置md5
        /// </summary>
        /// <param name="md5"></param>
        public void SetMd5(string md5)
        {
            // No length or hex check is made on the value.
            this.m_strMd5 = md5;
        }
        /// <summary>
        /// 获取md5
        /// </summary>
        /// <returns></returns>
        public string GetMd5()
        {
            return this.m_strMd5;
        }
    }
}
