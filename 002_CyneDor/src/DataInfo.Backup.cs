using System.Collections.Generic;

namespace CyneDor
{
    // SKELETON: auto-backup table and hours (owner: backup work).
    static partial class DataInfo
    {
        public static string[] g_AutobackCurSatusRec = new string[10];
        public static int m_nOffLineCurIdx = -1;

        public static int GetAutoBackupStart() { return 0; }
        public static int GetAutoBackupEnd() { return 24; }
        public static void SetAutoBackupTime(int nStart, int nEnd) { }
        public static List<string> GetBackupDirectory() { return new List<string>(); }
        public static void InsertDirIntoBackupTable(string strDir) { }
        public static void DeleteBackupDirectory(int nIndex) { }
        public static string[] UpdateStatusRecArr(int nIndex, string[] arr) { return arr; }
        public static void UpdateBackupStartTime(string strDir, string strTime) { }
        public static void UpdateBackupCompTime(string strDir, string strTime) { }
        public static long GetLastBackUpTime(string strDir) { return 0; }
    }
}
