using System;
using System.Collections.Generic;

namespace CyneDor
{
    /// <summary>
    /// Device info, access method and the synchronous operations on the device's file manager (device
    /// paths, "/"-separated), sent through RequestManager. ParseManager stores each reply in one shared
    /// slot (Updata*), so a request and the read of its slot are done under one lock.
    /// </summary>
    static partial class DataInfo
    {
        private static Dev_Info m_devInfo = new Dev_Info();
        private static AccessMethod m_accessMethod = new AccessMethod();
        private static PathList m_pathList = null;
        private static PathInfoFile m_pathInfoFile = null;
        private static PathInfoFolder m_pathInfoFolder = null;
        private static List<UserList> m_listUser = new List<UserList>();
        private static readonly object m_remoteLock = new object();

        public static void UpdateDevInfo(Dev_Info info) { m_devInfo = info ?? new Dev_Info(); }
        public static Dev_Info GetDevInfo() { return m_devInfo; }
        public static void UpdateAccessMethod(AccessMethod access) { m_accessMethod = access ?? new AccessMethod(); }
        public static AccessMethod GetAccessMethod() { return m_accessMethod; }
        public static void UpdataPathList(PathList list) { m_pathList = list; }
        public static void UpdataPatInfoFile(PathInfoFile info) { m_pathInfoFile = info; }
        public static void UpdataPatInfoFolder(PathInfoFolder info) { m_pathInfoFolder = info; }
        public static void UpdataUserList(List<UserList> list) { m_listUser = list; }

        /// <summary>请求目录树, ParseTreeList 设置 g_strMyDocumentPath</summary>
        public static void GetTreeList()
        {
            ParseManager.ParseTreeList(RequestManager.RequestKod("treeList", "&app=explorer&type=init"));
        }

        /// <summary>远程目录下的文件列表, 失败返回 null</summary>
        public static List<FileList> GetFileList(string strPath)
        {
            lock (m_remoteLock)
            {
                m_pathList = null;
                WorkCmd cmd = RequestManager.RequestExplorer(ACTION_TYPE.PATHLIST, "pathList", "&path=" + Uri.EscapeDataString(strPath));
                if (cmd.errType != ERR_CODE.OPERATION_SUCCESS || m_pathList == null)
                {
                    return null;
                }
                return m_pathList.GetFileList();
            }
        }

        /// <summary>远程文件修改时间, 与 FileRequest.GetTimeStamp 同一刻度; 失败返回 0</summary>
        public static long GetFileMTime(string strFile)
        {
            lock (m_remoteLock)
            {
                m_pathInfoFile = null;
                WorkCmd cmd = RequestManager.RequestExplorer(ACTION_TYPE.PATHINFOFILE, "pathInfo", DataArr("file", strFile));
                if (cmd.errType != ERR_CODE.OPERATION_SUCCESS || m_pathInfoFile == null)
                {
                    return 0;
                }
                // 设备给 Unix 秒, 换成本地时间后按本地文件的同一方法计算
                return FileRequest.GetTimeStamp(DateTimeOffset.FromUnixTimeSeconds(m_pathInfoFile.GetMtime()).LocalDateTime);
            }
        }

        public static bool ExistBackUpDir(string strDir)
        {
            lock (m_remoteLock)
            {
                return RequestManager.RequestExplorer(ACTION_TYPE.PATHLIST, "pathList", "&path=" + Uri.EscapeDataString(strDir)).errType == ERR_CODE.OPERATION_SUCCESS;
            }
        }

        /// <summary>新建目录(缺少的上级目录一并新建)</summary>
        public static bool MkDirPath(string strDir)
        {
            return RequestManager.RequestExplorer(ACTION_TYPE.MKDIR, "mkdir", "&path=" + Uri.EscapeDataString(strDir)).errType == ERR_CODE.OPERATION_SUCCESS;
        }

        public static void MkBackUpDirPath(string strDir)
        {
            MkDirPath(strDir);
        }

        public static bool ExistBackUpFile(string strFile)
        {
            lock (m_remoteLock)
            {
                return RequestManager.RequestExplorer(ACTION_TYPE.PATHINFOFILE, "pathInfo", DataArr("file", strFile)).errType == ERR_CODE.OPERATION_SUCCESS;
            }
        }

        public static void DeleteFile(string strFile)
        {
            RequestManager.RequestKod("pathDelete", DataArr("file", strFile));
        }

        public static void RenameFile(string strFrom, string strTo)
        {
            RequestManager.RequestExplorer(ACTION_TYPE.PATHRENAME, "pathRname", "&path=" + Uri.EscapeDataString(strFrom) + "&rnameTo=" + Uri.EscapeDataString(strTo));
        }

        /// <summary>新建空文件</summary>
        public static bool MkFile(string strFile)
        {
            WorkCmd cmd = new WorkCmd();
            cmd.strRet = RequestManager.RequestKod("mkfile", "&path=" + Uri.EscapeDataString(strFile));
            return ParseManager.ParseCodeInfo(cmd) == 0;
        }

        // Kod 的 dataArr 参数: [{"type":..,"path":..}]
        private static string DataArr(string strType, string strPath)
        {
            return "&dataArr=" + Uri.EscapeDataString("[{\"type\":\"" + strType + "\",\"path\":\"" + strPath + "\"}]");
        }
    }
}
