using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CyneDor
{
    /// <summary>账户状态: LOGINOUT 未登录, LOGIN 已取得令牌, NEXT 备份路径已知,可以备份</summary>
    public enum ACCOUNT_STATUS { LOGINOUT, LOGIN, NEXT }

    /// <summary>
    /// Global state of the client: the device being added or used, the account, and the two INI
    /// files beside the exe (Device.ini for the added device, Config.ini for the settings).
    /// The device operations, the relay and the backup table live in the other DataInfo files.
    /// </summary>
    static partial class DataInfo
    {
        public static bool g_IsRemote = false;          //远程连接
        public static bool g_IsAccessSend = false;      //已收到访问方式回复
        public static bool g_IsRemoteConnect = false;   //经 orbweb HTTP 中继连接
        public static bool g_bHttps = false;
        public static bool g_DevIsOnline = false;
        public static bool reconnectkd = true;
        public static bool reconnectkdfaile = false;
        public static string g_strSn = "";
        public static string g_strUUid = "";
        public static string g_strMyDocumentPath = "";
        public static string g_strBackUpPath = "";
        public static string g_strPcName = "";
        public static string g_strPCUserName = "";
        public static string g_strNewLoginId = "";

        /// <summary>保存已添加设备的 INI 文件</summary>
        public static string g_strDeviceIni = "Device.ini";

        private static DeviceInfo m_loginDevice = new DeviceInfo();
        private static AccountInfo m_account = new AccountInfo();

        public static void SetLoginDevice(DeviceInfo device)
        {
            m_loginDevice = device ?? new DeviceInfo();
        }

        public static DeviceInfo GetLoginDevice()
        {
            return m_loginDevice;
        }

        #region 账户
        public static void SetUserID(string strUserID) { m_account.SetUserID(strUserID); }
        public static void SetRole(string strRole) { m_account.SetRole(strRole); }
        public static void SetLoginTime(string strTime) { m_account.setLoginTime(strTime); }
        public static void SetAccessCode(string strCode) { m_account.setAccessCode(strCode); }
        public static void SetAccountRemainingTime(int nTime) { m_account.SetRemainingTime(nTime); }
        public static void MakeMD5Code() { m_account.MakeMD5Code(); }
        public static void SetAccountStatus(ACCOUNT_STATUS sta) { m_account.setAccountStatus(sta); }
        public static ACCOUNT_STATUS GetAccountStatus() { return m_account.getAccoutStatus(); }
        #endregion

        #region INI
        private static readonly object m_iniLock = new object();

        private static string IniPath(string strFile)
        {
            return Path.Combine(Application.StartupPath, strFile);
        }

        /// <summary>
        /// Reads one value of an INI file; null when the file, section or key is missing.
        /// </summary>
        public static string IniRead(string strFile, string section, string key)
        {
            lock (m_iniLock)
            {
                string path = IniPath(strFile);
                if (!File.Exists(path))
                {
                    return null;
                }
                string curSection = "";
                foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        curSection = line.Substring(1, line.Length - 2);
                    }
                    else if (curSection == section && line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim() == key)
                    {
                        return line.Substring(line.IndexOf('=') + 1).Trim();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Writes one value of an INI file, creating the file and the section as needed.
        /// </summary>
        public static void IniWrite(string strFile, string section, string key, string value)
        {
            lock (m_iniLock)
            {
                string path = IniPath(strFile);
                List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
                string curSection = null;
                int sectionEnd = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        curSection = line.Substring(1, line.Length - 2);
                        if (curSection == section)
                        {
                            sectionEnd = i + 1;
                        }
                        continue;
                    }
                    if (curSection != section)
                    {
                        continue;
                    }
                    sectionEnd = i + 1;
                    if (line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim() == key)
                    {
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
                        return;
                    }
                }
                if (sectionEnd < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionEnd = lines.Count;
                }
                lines.Insert(sectionEnd, key + "=" + value);
                File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
            }
        }

        /// <summary>写入已添加设备的信息</summary>
        public static void IniWriteIp(string section, string key, string value)
        {
            IniWrite(g_strDeviceIni, section, key, value);
        }

        public static string IniReadIp(string section, string key)
        {
            return IniRead(g_strDeviceIni, section, key);
        }

        public static bool ExistIniFile(string strFile)
        {
            return File.Exists(IniPath(strFile));
        }

        /// <summary>新建 Config.ini, 自动备份时间默认 0 点到 24 点</summary>
        public static void InitConfigFile()
        {
            IniWrite("Config.ini", "Config", "AutoBackupStart", "0");
            IniWrite("Config.ini", "Config", "AutoBackupEnd", "24");
        }

        public static string GetConfig(string key)
        {
            if (!ExistIniFile("Config.ini"))
            {
                InitConfigFile();
            }
            return IniRead("Config.ini", "Config", key);
        }

        public static void ModifyConfig(string key, string value)
        {
            IniWrite("Config.ini", "Config", key, value);
        }
        #endregion
    }
}
