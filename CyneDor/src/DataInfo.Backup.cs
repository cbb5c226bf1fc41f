using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CyneDor
{
    /// <summary>
    /// The auto-backup table and hours. The table is a text file beside Config.ini, one folder a
    /// line in the order added: "local|remoteBase|lastCompTs|lastStartTs" (times in seconds since
    /// 1970, "0" = never). The row index of AutoBackUpForm, the list index and FileTransmit's
    /// backup index are all this order.
    /// </summary>
    static partial class DataInfo
    {
        /// <summary>10 个备份文件夹的状态文字, null 为 "完成"</summary>
        public static string[] g_AutobackCurSatusRec = new string[10];
        /// <summary>退出登录时正在备份的行, −1 为无</summary>
        public static int m_nOffLineCurIdx = -1;

        public static string g_strBackupTable = "BackupTable.txt";

        private static readonly object m_backupLock = new object();
        private static List<string> m_listBackupDir = null;
        private static int m_nAutoBackupStart = -1;
        private static int m_nAutoBackupEnd = -1;

        #region 备份时间
        public static int GetAutoBackupStart()
        {
            LoadAutoBackupTime();
            return m_nAutoBackupStart;
        }

        public static int GetAutoBackupEnd()
        {
            LoadAutoBackupTime();
            return m_nAutoBackupEnd;
        }

        public static void SetAutoBackupTime(int nStart, int nEnd)
        {
            m_nAutoBackupStart = nStart;
            m_nAutoBackupEnd = nEnd;
        }

        //首次读取时从 Config.ini 取得
        private static void LoadAutoBackupTime()
        {
            if (m_nAutoBackupStart < 0)
            {
                m_nAutoBackupEnd = int.Parse(GetConfig("AutoBackupEnd"));
                m_nAutoBackupStart = int.Parse(GetConfig("AutoBackupStart"));
            }
        }
        #endregion

        #region 备份表
        /// <summary>A copy of the table; the file is read once and written on every change.</summary>
        public static List<string> GetBackupDirectory()
        {
            lock (m_backupLock)
            {
                if (m_listBackupDir == null)
                {
                    m_listBackupDir = new List<string>();
                    string path = IniPath(g_strBackupTable);
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                        {
                            if (line.Length > 0)
                            {
                                m_listBackupDir.Add(line);
                            }
                        }
                    }
                }
                return new List<string>(m_listBackupDir);
            }
        }

        private static void SaveBackupTable()
        {
            File.WriteAllLines(IniPath(g_strBackupTable), m_listBackupDir.ToArray(), Encoding.UTF8);
        }

        /// <summary>新增备份文件夹, 备份到 g_strBackUpPath, 尚未备份</summary>
        public static void InsertDirIntoBackupTable(string strDir)
        {
            lock (m_backupLock)
            {
                GetBackupDirectory();
                m_listBackupDir.Add(strDir + "|" + g_strBackUpPath + "|0|0");
                SaveBackupTable();
            }
        }

        public static void DeleteBackupDirectory(int nIndex)
        {
            lock (m_backupLock)
            {
                GetBackupDirectory();
                if (nIndex >= 0 && nIndex < m_listBackupDir.Count)
                {
                    m_listBackupDir.RemoveAt(nIndex);
                    SaveBackupTable();
                }
            }
        }

        /// <summary>删除第 nIndex 行后的状态数组: 其后各行上移一格</summary>
        public static string[] UpdateStatusRecArr(int nIndex, string[] arr)
        {
            string[] arrRet = new string[arr.Length];
            int j = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                if (i != nIndex)
                {
                    arrRet[j++] = arr[i];
                }
            }
            return arrRet;
        }

        public static void UpdateBackupStartTime(string strDir, string strTime)
        {
            UpdateBackupField(strDir, 3, strTime);
        }

        public static void UpdateBackupCompTime(string strDir, string strTime)
        {
            UpdateBackupField(strDir, 2, strTime);
        }

        private static void UpdateBackupField(string strDir, int nField, string strValue)
        {
            lock (m_backupLock)
            {
                GetBackupDirectory();
                for (int i = 0; i < m_listBackupDir.Count; i++)
                {
                    string[] fields = m_listBackupDir[i].Split('|');
                    if (fields[0] == strDir && fields.Length > nField)
                    {
                        fields[nField] = strValue;
                        m_listBackupDir[i] = string.Join("|", fields);
                        SaveBackupTable();
                        return;
                    }
                }
            }
        }

        /// <summary>最近一次备份完成的时间(秒), 未备份过为 0</summary>
        public static long GetLastBackUpTime(string strDir)
        {
            foreach (string strRec in GetBackupDirectory())
            {
                string[] fields = strRec.Split('|');
                if (fields[0] == strDir && fields.Length > 2)
                {
                    return long.Parse(fields[2]);
                }
            }
            return 0;
        }
        #endregion
    }
}
