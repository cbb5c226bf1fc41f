/*
 * Holds one directory view: the current path plus the folder and file entries under it. The Updata
 * methods swap in a new list, first clearing the old one unless the same object is passed back.
 * The Get methods hand out the held list itself.
 */
using System.Collections.Generic;

namespace CyneDor
{
    public class PathList
    {
        /// <summary>
        /// 更新子文件列表
        /// </summary>
        /// <param name="folderlist"></param>
        public void UpdataFolderList(List<FolderList> folderlist)
        {
            // Passing back the list that GetFolderList returned keeps its entries; any other list
            // first empties the old one, also for callers still holding it.
            if (m_FolderList != folderlist)//传回的是同一列表时不清空
                m_FolderList.Clear();
            m_FolderList = folderlist;
        }
        /// <summary>
        /// 获取子文件列表
        /// </summary>
        /// <returns></returns>
        public List<FolderList> GetFolderList()
        {
            return m_FolderList;
        }
        /// <summary>
        /// 更新文件列表
        /// </summary>
        /// <param name="filselist"></param>
        public void UpdataFileList(List<FileList> filselist)
        {
            if (m_FileList != filselist)
                m_FileList.Clear();
            m_FileList = filselist;
        }
        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <returns></returns>
        public List<FileList> GetFileList()
        {
            return m_FileList;
        }

        public void SetThisPath(string thispath)
        {
            m_strThisPath = thispath;
        }

        public string GetThisPath()
        {
            return m_strThisPath;
        }

        private List<FolderList> m_FolderList = new List<FolderList>();
        private List<FileList> m_FileList = new List<FileList>();
        private string m_strThisPath = "";
    }
}
