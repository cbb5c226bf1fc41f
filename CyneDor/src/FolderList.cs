using System;

namespace CyneDor
{
    /// <summary>
    /// Holder for one folder entry of a device listing; strings default to empty, times to 0 and
    /// both access flags to 1.
    /// </summary>
    public class FolderList
    {
        /// <summary>
        /// 设置文件夹的名称
        /// </summary>
        /// <param name="name">文件夹的名称</param>
        public void SetFolderName(string name)
        {
            m_strName = name;
        }
        /// <summary>
        /// 获取文件夹的名称
        /// </summary>
        /// <returns>文件夹的名称</returns>
        public string GetFolderName()
        {
            return m_strName;
        }
        /// <summary>
        /// 设置文件夹的路径
        /// </summary>
        /// <param name="path">文件夹的路径</param>
        public void SetFolderPath(string path)
        {
            m_strPath = path;
        }
        /// <summary>
        /// 获取文件夹的路径
        /// </summary>
        /// <returns>文件夹的路径</returns>
        public string GetFolderPath()
        {
            return m_strPath;
        }
        /// <summary>
        /// 设置文件夹的类型
        /// </summary>
        /// <param name="type">文件夹的类型</param>
        public void SetFolderType(string type)
        {
            m_strType = type;
        }
        /// <summary>
        /// 获取文件夹的类型
        /// </summary>
        /// <returns>文件夹的类型</returns>
        public string GetFolderType()
        {
            return m_strType;
        }
        /// <summary>
        /// 设置文件夹权限
        /// </summary>
        /// <param name="mode">文件夹的权限</param>
        public void SetFolderMode(string mode)
        {
            this.m_strMode = mode;
        }
        /// <summary>
        /// 获取文件夹的权限
        /// </summary>
        /// <returns>文件夹的权限</returns>
        public string GetFolderMode()
        {
            return this.m_strMode;
        }
        /// <summary>
        /// 设置文件夹的访问时间
        /// </summary>
        /// <param name="atime">文件的访问时间</param>
        public void SetFolderAtime(long atime)
        {
            m_lAtime = atime;
        }
        /// <summary>
        /// 获取文件夹的访问时间
        /// </summary>
        /// <returns>文件夹的访问时间</returns>
        public long GetFolderAtime()
        {
            return m_lAtime;
        }
        /// <summary>
        /// 设置文件夹的创建时间
        /// </summary>
        /// <param name="ctime">文件夹的创建时间</param>
        public void SetFolderCtime(long ctime)
        {
            m_lCtime = ctime;
        }
        /// <summary>
        /// 获取文件夹的创建时间
        /// </summary>
        /// <returns>文件夹的创建时间</returns>
        public long GetFolderCtime()
        {
            return m_lCtime;
        }
        /// <summary>
        /// 设置文件夹的修改时间
        /// </summary>
        /// <param name="mtime">文件夹的修改时间</param>
        public void SetFolderMtime(long mtime)
        {
            m_lMtime = mtime;
        }
        /// <summary>
        /// 获取文件夹的修改时间
        /// </summary>
        /// <returns>文件夹的修改时间</returns>
        public long GetFloderMtime()
        {
            return m_lMtime;
        }
        /// <summary>
        /// 设置文件夹的可读权限 0为只读 1为可读可写
        /// </summary>
        /// <param name="readable">可读权限</param>
        public void SetFolderReadAble(int readable)
        {
            m_nReadAble = readable;
        }
        /// <summary>
        /// 获取文件夹的可读权限
        /// </summary>
        /// <returns>文件夹的可读权限</returns>
        public int GetFolderReadAble()
        {
            return m_nReadAble;
        }
        /// <summary>
        /// 设置文件夹的可写权限 0为只读 1为可读可写
        /// </summary>
        /// <param name="writeable">可写权限</param>
        public void SetFolderWriteAble(int writeable)
        {
            m_nWriteAble = writeable;
        }
        /// <summary>
        /// 获取文件夹的可写权限
        /// </summary>
        /// <returns>文件夹的可写权限</returns>
        public int GetFolderWriteAble()
        {
            return m_nWriteAble;
        }

        /// <summary>
        /// The parent marker is kept as a string and defaults to empty.
        /// </summary>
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
        private string m_strType = String.Empty;
        private string m_strMode = String.Empty;
        private Int64 m_lAtime = 0;
        private Int64 m_lCtime = 0;
        private Int64 m_lMtime = 0;
        /// <summary>
        /// Both access flags start at 1, so a folder whose flags are never set reads as readable
        /// and writable.
        /// </summary>
        private int m_nReadAble = 1;
        private int m_nWriteAble = 1;
        private string m_IsParent = "";
    }
}
