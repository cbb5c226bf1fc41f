/*
 * Writes timestamped log lines both to a per-run file in a Log folder beside the executable and to
 * the debug output. InitLog must run first: it sets the file path that WriteLine appends to and
 * puts all three levels in the filter. Enable, AddFilter and RemoveFilter change static state that
 * WriteLine checks on every call. Each file write opens, appends and closes the file under a
 * mutex, and Error or Exception entries also record the calling methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyneDor
{
    public class RuntimeLog
    {
        public static void InitLog()
        {
            // If logging is disabled before InitLog, the path and the filter stay empty, so
            // enabling it later still writes nothing to a file.
            if (!m_bDisableLog)
            {
                //create directory and log file.
                String strLogDirectory = Application.StartupPath + "\\Log";

                if (Directory.Exists(strLogDirectory) == false)
                {
                    Directory.CreateDirectory(strLogDirectory);
                }

                // The name carries the start time to the second, so two InitLog calls within the
                // same second share one file.
                m_LogFilePath = strLogDirectory + "\\HFlog_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".log";

                if (File.Exists(m_LogFilePath) == false)
                {
                    FileStream fileStream = File.Create(m_LogFilePath);
                    fileStream.Close();
                }

                m_listLogFilter.Add(LogType.Exception);
                m_listLogFilter.Add(LogType.Error);
                m_listLogFilter.Add(LogType.Normal);
            }
        }

        public static void Enable(bool bEn = true)
        {
            m_bDisableLog = !bEn;
        }

        public static void AddFilter(LogType type)
        {
            if(!m_listLogFilter.Contains(type))
            {
                m_listLogFilter.Add(type);
            }
        }

        public static void RemoveFilter(LogType type)
        {
            if(m_listLogFilter.Contains(type))
            {
                m_listLogFilter.Remove(type);
            }
        }

        public static void Dispose()
        {
            m_streamLog?.Close();
        }

        public static void WriteLine(LogType type, String strMsg)
        {
            // The enum value indexes the label array, e.g. Error (0) gives "Error". The line is
            // built even when file logging is off, because it always goes to the debug output.
            String strLogMsg = "[ " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " " + m_strMsgType[(int)type] + " ] : " + strMsg;

            //write to log file.
            if (m_bDisableLog == false && m_listLogFilter.Contains(type))
            {
                // The mutex serializes writers across threads. The file is reopened on each call,
                // so it is not held open between writes.
                m_mutexLog.WaitOne();

                try
                {
                    m_streamLog = new StreamWriter(m_LogFilePath, true);

                    m_streamLog.WriteLine(strLogMsg);

                    if (LogType.Exception == type || LogType.Error == type)
                    {
                        // warning stack.
                        StackFrame[] sfs = new StackTrace().GetFrames();

                        String strStackMsg = String.Empty;
                        m_streamLog.WriteLine("\tCall Stark : ");
                        // Starting at 1 skips WriteLine's own frame. The loop stops at the first
                        // frame that has no IL offset.
                        for (Int32 i = 1; i < sfs.Length; ++i)
                        {
                            if (sfs[i].GetILOffset() == -1)
                                break;

                            strStackMsg += "\t\t" + sfs[i].GetMethod().DeclaringType.FullName + "." + sfs[i].GetMethod().Name + "()\r\n";
                        }
                        m_streamLog.WriteLine(strStackMsg);
                    }

                    m_streamLog.Close();
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }

                // The catch swallows write failures, so the mutex is always released.
                m_mutexLog.ReleaseMutex();
            }

            //write to output window.
            Debug.WriteLine(strLogMsg);
        }

        public enum LogType
        {
            Error = 0,
            Exception = 1,
            Normal = 2,
        }

        static String m_LogFilePath = "";
        static StreamWriter m_streamLog = null;

        static Boolean m_bDisableLog = false;

        /// <summary>
        /// Order must match the LogType values.
        /// </summary>
        static String[] m_strMsgType = { "Error", "Exception", "Normal" };
        static List<LogType> m_listLogFilter = new List<LogType>();

        static Mutex m_mutexLog = new Mutex();
    }
}
