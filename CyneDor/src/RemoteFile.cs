/*
 * Represents a path on the remote side, with every backslash stored as "%2f". One constructor
 * records only the path; the other also takes server-supplied times and size and marks the details
 * as loaded, which HasLoadInfo reports. FileName turns "%2f" back into backslashes before taking
 * the last path segment.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace CyneDor
{
    /// <summary>
    /// 远端文件
    /// </summary>
    public class RemoteFile : baseFile
    {
        /// <summary>
        /// 是否已双备份
        /// </summary>
        private bool m_bDoubleBkStatus;
        /// <summary>
        /// 是否有操作权限
        /// </summary>
        private bool m_bWriteable;
        /// <summary>
        /// 标记是否已经加载详细信息
        /// </summary>
        private bool m_bLoadInfo = false;
        /// <summary>
        /// 初始化远端文件
        /// </summary>
        /// <param name="strServerPath">文件路径</param>
        public RemoteFile(string strServerPath)
        {
            // Example: "docs\a.txt" is stored as "docs%2fa.txt". The path must not be null,
            // because Contains is called on it.
            if (strServerPath.Contains(@"\"))
            {
                strServerPath = strServerPath.Replace(@"\", "%2f");
            }
            SetFilePath(strServerPath);
            m_bLocal = false;
            m_bLoadInfo = false;
        }
        /// <summary>
        /// 初始化远端文件
        /// </summary>
        /// <param name="strServerPath">文件路径</param>
        /// <param name="nCTime">创建时间</param>
        /// <param name="nMTime">修改时间</param>
        /// <param name="nSize">文件大小</param>
        public RemoteFile(string strServerPath, long nCTime, long nMTime, long nSize)
        {
            if (strServerPath.Contains(@"\"))
            {
                strServerPath = strServerPath.Replace(@"\", "%2f");
            }

            // Unlike the path-only constructor, this one does not assign m_bLocal, which keeps the
            // base default of false. The directory flag is set to false here, and RemoteDirectory
            // sets it back to true afterwards.
            SetFilePath(strServerPath);
            SetFileCTime(nCTime);
            SetFileMTime(nMTime);
            SetFileSize(nSize);
            SetDirectory(false);
            m_bLoadInfo = true;
        }

        /// <summary>
        /// 判断是否已加载文件信息
        /// </summary>
        public bool HasLoadInfo() { return m_bLoadInfo; }

        public override string FileName()
        {
            String strFileName = null;
            try
            {
                // Example: "docs%2fsub%2fa.txt" becomes "docs\sub\a.txt" and yields "a.txt".
                // "docs%2fsub%2f" becomes "docs\sub\", whose name part is empty, so the fallback
                // below returns the whole restored path.
                strFileName = System.IO.Path.GetFileName(this.FileFullPath().Replace("%2f", "\\"));
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(
                    RuntimeLog.LogType.Normal,
                      "class ["
                    + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName
                    + "] -- Funcation : ["
                    + System.Reflection.MethodInfo.GetCurrentMethod().Name
                    + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber()
                    + "] : "
                    + ex.Message);
            }
            if (string.IsNullOrEmpty(strFileName))
            {
                strFileName = this.FileFullPath().Replace("%2f", "\\");//-------文件夹没有后缀名的，直接显示文件名
            }
            return strFileName;
        }
    }
}
