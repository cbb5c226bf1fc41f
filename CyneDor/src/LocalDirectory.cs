/*
 * Wraps an existing local folder as a baseFile. The constructor records the folder's path and its
 * creation and last-write timestamps, and marks it as a local directory. The total byte size of
 * everything beneath the folder is worked out lazily, by a recursive walk, on the first
 * GetDirectorySize call.
 */
using System;
using System.IO;

namespace CyneDor
{
    /// <summary>
    /// 本地文件夹
    /// </summary>
    public class LocalDirectory : baseFile
    {
        /// <summary>
        /// If the folder does not exist, nothing is set: the path stays null, Size() stays -1 and
        /// IsLocalFile() is false.
        /// </summary>
        public LocalDirectory(String strFilePath)
        {
            if (Directory.Exists(strFilePath))
            {
                //路径放前面
                SetFilePath(strFilePath);

                String strTimeStamp = WinApi.GetTimeStamp(Directory.GetCreationTime(strFilePath));
                if (!string.IsNullOrEmpty(strTimeStamp))
                {
                    SetFileCTime(long.Parse(strTimeStamp));
                }

                strTimeStamp = WinApi.GetTimeStamp(Directory.GetLastWriteTime(strFilePath));
                if (!string.IsNullOrEmpty(strTimeStamp))
                {
                    SetFileMTime(long.Parse(strTimeStamp));
                }
                // Zero marks the size as not yet computed, and GetDirectorySize relies on this.
                SetFileSize(0);
                SetDirectory(true);
                m_bLocal = true;
            }
        }

        public String[] GetDirectorys() { return Directory.GetDirectories(FileFullPath()); }
        public String[] GetFiles() { return Directory.GetFiles(FileFullPath()); }
        /// <summary>
        /// 采用递归计算某个文件夹下的总长度
        /// </summary>
        private long GetDirectoryLength(string dirPath)
        {
            // A missing path counts as 0. Otherwise the sizes of the files directly inside are
            // summed, and each subfolder adds its own recursive total. Any exception from listing
            // a folder propagates to the caller.
            if (!Directory.Exists(dirPath))
                return 0;

            long len = 0;

            //定义一个DirectoryInfo对象
            DirectoryInfo di = new DirectoryInfo(dirPath);

            //通过GetFiles方法,获取di目录中的所有文件的大小
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }

            //获取di中所有的文件夹,并存到一个新的对象数组中，以进行递归
            DirectoryInfo[] dis = di.GetDirectories();

            if (dis.Length > 0)
            {
                //遍历数组
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetDirectoryLength(dis[i].FullName);//如果有子文件（夹）,就调用递归方法。实现计算文件大小
                }
            }
            return len;
        }

        public long GetDirectorySize()
        {
            // The result is cached after the first computation. An empty folder sums to 0, though,
            // so it is walked again on every call. A folder that did not exist at construction
            // keeps -1 and is never walked.
            if (Size() == 0)
            {
                SetFileSize(GetDirectoryLength(this.FileFullPath()));
            }
            return Size();
        }

    }
}
