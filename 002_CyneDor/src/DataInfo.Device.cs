using System;
using System.Collections.Generic;

namespace CyneDor
{
    // SKELETON: device operations against the device's file manager (owner: device work).
    static partial class DataInfo
    {
        private static Dev_Info m_devInfo = new Dev_Info();
        private static AccessMethod m_accessMethod = new AccessMethod();

        public static void UpdateDevInfo(Dev_Info info) { m_devInfo = info; }
        public static Dev_Info GetDevInfo() { return m_devInfo; }
        public static void UpdateAccessMethod(AccessMethod access) { m_accessMethod = access; }
        public static AccessMethod GetAccessMethod() { return m_accessMethod; }
        public static void UpdataPathList(PathList list) { }
        public static void UpdataPatInfoFile(PathInfoFile info) { }
        public static void UpdataPatInfoFolder(PathInfoFolder info) { }
        public static void UpdataUserList(List<UserList> list) { }
        public static void GetTreeList() { }
        public static List<FileList> GetFileList(string strPath) { return null; }
        public static long GetFileMTime(string strFile) { return 0; }
        public static bool ExistBackUpDir(string strDir) { return false; }
        public static bool MkDirPath(string strDir) { return false; }
        public static void MkBackUpDirPath(string strDir) { }
        public static bool ExistBackUpFile(string strFile) { return false; }
        public static void DeleteFile(string strFile) { }
        public static void RenameFile(string strFrom, string strTo) { }
        public static bool MkFile(string strFile) { return false; }
    }
}
