/*
 * Abstract base holding the path, creation and modification times, size, and directory and local
 * flags shared by local and remote files and folders. Subclasses fill these values in their
 * constructors through the protected setters, and callers read them through the public getters.
 * FileName is virtual so RemoteFile can undo its path encoding first.
 */
using System;

namespace CyneDor
{
    public abstract class baseFile
    {
        /// <summary>
        /// 文件全路径
        /// </summary>
        private String m_strFullPath;
        /// <summary>
        /// 创建时间
        /// </summary>
        private long m_nCreateTime;
        /// <summary>
        /// 修改时间
        /// </summary>
        private long m_nModifyTime;
        /// <summary>
        /// 文件大小
        /// </summary>
        private long m_nFileSize = -1;
        /// <summary>
        /// 是否是文件夹
        /// </summary>
        private bool m_bIsDirectory = false;
        /// <summary>
        /// 是否本地
        /// </summary>
        protected bool m_bLocal = false;

        public baseFile()
        {

        }

        /// <summary>
        /// 设置文件路径
        /// </summary>
        protected void SetFilePath(String strFilePath) { m_strFullPath = strFilePath; }
        /// <summary>
        /// 设置文件创建时间
        /// </summary>
        protected void SetFileCTime(long nCreateTime) { m_nCreateTime = nCreateTime; }
        /// <summary>
        /// 设置文件修改时间
        /// </summary>
        protected void SetFileMTime(long nModifyTime) { m_nModifyTime = nModifyTime; }
        /// <summary>
        /// 设置文件大小
        /// </summary>
        protected void SetFileSize(long nSize) { m_nFileSize = nSize; }
        /// <summary>
        /// 设置是否为文件夹
        /// </summary>
        public void SetDirectory(bool bDirectory) { m_bIsDirectory = bDirectory; }

        /// <summary>
        /// 获取文件路径
        /// </summary>
        public String FileFullPath() { return m_strFullPath; }
        /// <summary>
        /// 获取文件名
        /// </summary>
        public virtual String FileName()
        {
            // Path.GetFileName returns the segment after the last separator, and a null path gives
            // null. If the call throws, the error is logged with the class name, method name and
            // current line number, and null is returned.
            String strFileName = null;
            try
            {
                strFileName = System.IO.Path.GetFileName(this.m_strFullPath);
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(
                    RuntimeLog.LogType.Normal,
                      "class ["
                    + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName
                    + "] -- Funcation : ["
                    + System.Reflection.MethodInfo.GetCurrentMethod().Name
                    + " Line:" + new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(true)).GetFrame(0).GetFileLineNumber()
                    + "] : "
                    + ex.Message);
            }
           
            return strFileName;
        }
        /// <summary>
        /// 判断是否文件夹
        /// </summary>
        public bool IsDirectory() { return m_bIsDirectory; }
        /// <summary>
        /// 判断是否本地文件
        /// </summary>
        public bool IsLocalFile() { return m_bLocal; }
        /// <summary>
        /// 获取创建时间
        /// </summary>
        public long CreateTime() { return m_nCreateTime; }
        /// <summary>
        /// 获取修改时间
        /// </summary>
        public long ModifyTime() { return m_nModifyTime; }
        /// <summary>
        /// 获取文件大小
        /// </summary>
        public long Size() { return m_nFileSize; }

        /// <summary>
        /// Does nothing here; subclasses can override it.
        /// </summary>
        public virtual void Dispose()
        {

        }
    }
}
