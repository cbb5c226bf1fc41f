/*
 * Wraps an existing local file as a baseFile, taking its path, timestamps and length from FileInfo
 * in the constructor. It can also compute the file's MD5 digest as a lowercase hex string on
 * demand.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace CyneDor
{
   public class LocalFile : baseFile
    {
        /// <summary>
        /// 是否加载文件信息
        /// </summary>
        private bool m_bLoadFileInfo = false;

        /// <summary>
        /// 查看本地文件是否存在
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        public LocalFile(String strFilePath)
        {
            // For a missing path nothing is loaded and Invaild() returns false, which is how
            // callers tell whether construction found the file.
            if (File.Exists(strFilePath))
            {
                string strTimeStamp = string.Empty;
                FileInfo fileInfo = new FileInfo(strFilePath);
                // Only the creation-time read is guarded. On failure, the parameterless
                // GetTimeStamp overload is used instead and the error is logged. The last-write
                // read below has no such fallback.
                try
                {
                    strTimeStamp = WinApi.GetTimeStamp(fileInfo.CreationTime);

                }
                catch (Exception ex)
                {
                    strTimeStamp = WinApi.GetTimeStamp();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, ex.ToString());
                }
                if (!string.IsNullOrEmpty(strTimeStamp))
                {
                    SetFileCTime(long.Parse(strTimeStamp));
                }

                strTimeStamp = WinApi.GetTimeStamp(fileInfo.LastWriteTime);
                if (!string.IsNullOrEmpty(strTimeStamp))
                {
                    SetFileMTime(long.Parse(strTimeStamp));
                }
                SetFileSize(fileInfo.Length);
                SetDirectory(false);
                SetFilePath(strFilePath);
                m_bLocal = true;
                m_bLoadFileInfo = true;
            }
        }
        /// <summary>
        /// 判断对象创建是否有效
        /// </summary>
        public bool Invaild() { return m_bLoadFileInfo; }

        /// <summary>
        /// Opens the file at FileFullPath() for reading and hashes its contents. Each of MD5's 16
        /// bytes becomes two hex digits, giving 32 characters. Any failure, such as a missing file
        /// or a null path, is logged and an empty string is returned.
        /// </summary>
        public String GetMD5()
        {
            string strMD5Value = string.Empty;
            try
            {
                using FileStream pFile = new FileStream(this.FileFullPath(), System.IO.FileMode.Open, System.IO.FileAccess.Read);

                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] MD5Info = md5.ComputeHash(pFile);
                pFile.Close();
                strMD5Value = "";

                foreach (byte b in MD5Info)
                {
                    strMD5Value += string.Format("{0:x2}", b);
                }
                strMD5Value = strMD5Value.ToLower();
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception,
                    "Open File Exception: " + ex.Message);
            }
            return strMD5Value;
        }
    }
}
