using System;

namespace CyneDor
{
    /// <summary>
    /// Holder for one file entry of a device listing; same fields as a folder entry plus extension
    /// and size.
    /// </summary>
    public class FileList
    {
        /// <summary>
        /// 设置文件的名称
        /// </summary>
        /// <param name="name">文件的名称</param>
        public void SetFileName(string name)
        {
            m_strName = name;
        }
        /// <summary>
        /// 获取文件的名称
        /// </summary>
        /// <returns>文件的名称</returns>
        public string GetFileName()
        {
            return m_strName;
        }
        /// <summary>
        /// 设置文件的路径
        /// </summary>
        /// <param name="path">文件的路径</param>
        public void SetFilePath(string path)
        {
            m_strPath = path;
        }
        /// <summary>
        /// 获取路径的路径
        /// </summary>
        /// <returns>路径的路径</returns>
        public string GetFilePath()
        {
            return m_strPath;
        }
        /// <summary>
        /// 设置文件的扩展名
        /// </summary>
        /// <param name="ext">文件的扩展名</param>
        public void SetFileExt(string ext)
        {
            m_strExt = ext;
        }
        /// <summary>
        /// 获取文件的扩展名
        /// </summary>
        /// <returns>文件的扩展名</returns>
        public string GetFileExt()
        {
            return m_strExt;
        }
        /// <summary>
        /// 设置文件的类型
        /// </summary>
        /// <param name="type">文件的类型</param>
        public void SetFileType(string type)
        {
            m_strType = type;
        }
        /// <summary>
        /// 获取文件的类型
        /// </summary>
        /// <returns>文件的类型</returns>
        public string GetFileType()
        {
            return m_strType;
        }
        /// <summary>
        /// 设置文件的权限
        /// </summary>
        /// <param name="mode">文件的权限</param>
        public void SetFileMode(string mode)
        {
            this.m_strMode = mode;
        }
        /// <summary>
        /// 获取文件的权限
        /// </summary>
        /// <returns>文件的权限</returns>
        public string GetFileMode()
        {
            return this.m_strMode;
        }
        /// <summary>
        /// 设置文件的访问时间
        /// </summary>
        /// <param name="atime">文件的访问时间</param>
        public void SetFileAtime(long atime)
        {
            m_lAtime = atime;
        }
        /// <summary>
        /// 获取文件的访问时间
        /// </summary>
        /// <returns>文件的访问时间</returns>
        public long GetFileAtime()
        {
            return m_lAtime;
        }
        /// <summary>
        /// 设置文件的创建时间
        /// </summary>
        /// <param name="ctime">文件的创建时间</param>
        public void SetFileCtime(long ctime)
        {
            m_lCtime = ctime;
        }
        /// <summary>
        /// 获取文件的创建时间
        /// </summary>
        /// <returns>文件的创建时间</returns>
        public long GetFileCtime()
        {
            return m_lCtime;
        }
        /// <summary>
        /// 设置文件的修改时间
        /// </summary>
        /// <param name="mtime">文件的修改时间</param>
        public void SetFileMtime(long mtime)
        {
            m_lMtime = mtime;
        }
        /// <summary>
        /// 获取文件的修改时间
        /// </summary>
        /// <returns>文件的修改时间</returns>
        public long GetFileMtime()
        {
            return m_lMtime;
        }
        /// <summary>
        /// 设置文件的可读权限 0为只读 1为可读可写
        /// </summary>
        /// <param name="readable">可读权限</param>
        public void SetFileReadAble(int readable)
        {
            m_nReadAble = readable;
        }
        /// <summary>
        /// 获取文件的可读权限
        /// </summary>
        /// <returns>文件的可读权限</returns>
        public int GetFileReadAble()
        {
            return m_nReadAble;
        }
        /// <summary>
        /// 设置文件的可写权限 0为只读 1为可读可写
        /// </summary>
        /// <param name="writeable">可写权限</param>
        public void SetFileWriteAble(int writeable)
        {
            m_nWriteAble = writeable;
        }
        /// <summary>
        /// 获取文件的可写权限
        /// </summary>
        /// <returns>文件的可写权限</returns>
        public int GetFileWriteAble()
        {
            return m_nWriteAble;
        }
        /// <summary>
        /// 设置文件的大小
        /// </summary>
        /// <param name="size">文件的大小</param>
        public void SetSize(long size)
        {
            m_lSize = size;
        }
        /// <summary>
        /// 获取文件的大小
        /// </summary>
        /// <returns>文件的大小</returns>
        public long GetSize()
        {
            return m_lSize;
        }

        public void SetParent(string IsParent)
        {
            m_IsParent = IsParent;
        }

        public string GetParent()
        {
            return m_IsParent;
        }

        private string m_strName = String.Empty;
        private string m_strPath = String.Empty;
        private string m_strExt = String.Empty;
        private string m_strType = String.Empty;
        private string m_strMode = String.Empty;
        private Int64 m_lAtime = 0;
        private Int64 m_lCtime = 0;
        private Int64 m_lMtime = 0;
        /// <summary>
        /// Access flags default to 1, so files with unset flags read as readable and writable.
        /// </summary>
        private int m_nReadAble = 1;
        private int m_nWriteAble = 1;
        private Int64 m_lSize = 0;
        /// <summary>
        /// Parent marker is an empty string until set.
        /// </summary>
        private string m_IsParent = "";
    }
}
