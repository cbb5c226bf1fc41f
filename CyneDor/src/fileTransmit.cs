/*
 * Holds the state of one file transfer: task ID, status, source and destination, bytes transferred
 * so far, speed and two flags, each set and read through plain accessor pairs. The constructor
 * stores -1 in the task ID and the length to mark them as unset. CheckInvaild reports true only
 * once a destination, a positive task ID and a length have been supplied. SpeedFormat and
 * GetTransmitSizeFormat turn the byte counts into display strings scaled by powers of 1024.
 */
using System;

namespace CyneDor
{
    public class fileTransmit
    {
        /// <summary>
        /// 文件传输操作ID
        /// </summary>
        private int m_nTaskID;
        /// <summary>
        /// 文件传输操作错误码
        /// </summary>
        private FileStatus m_fileStatus;
        /// <summary>
        /// 源文件
        /// </summary>
        protected String m_strFrom;
        /// <summary>
        /// 目标文件
        /// </summary>
        protected String m_strTo;
        /// <summary>
        /// 已传输长度
        /// </summary>
        private long m_nTransmitSize;
        /// <summary>
        /// 以传输长度是否已经被记录
        /// </summary>
        private bool m_bRecord;
        /// <summary>
        /// 传输速率
        /// </summary>
        private long m_nSpeed;
        /// <summary>
        /// 文件相同性检查
        /// </summary>
        private bool m_bCheck;
        /// <summary>
        /// m_bCheck is not assigned here, so it starts as false.
        /// </summary>
        public fileTransmit()
        {
            m_nTaskID = -1;
            m_fileStatus = FileStatus.TRANS_INVAILD;
            m_strFrom = null;
            m_strTo = null;
            m_nTransmitSize = -1;
            m_bRecord = false;
            m_nSpeed = 0;
        }

        public Boolean CheckInvaild()
        {
            Boolean bReturn = false;
            // A task ID of 0 fails this check, as does an empty destination. A length of 0 passes,
            // since only -1 counts as unset.
            if (!String.IsNullOrEmpty(GetFileTo()) && GetTaskID() > 0 && m_nTransmitSize != -1)
            {
                bReturn = true;
            }
            return bReturn;
        }

        public void SetTaskID(int nTaskID) { m_nTaskID = nTaskID; }
        public void SetStatus(FileStatus sta) { m_fileStatus = sta; }
        public void SetBeRecord(bool bRecord) { m_bRecord = bRecord; }
        public void SetFrom(String strFromPath) { m_strFrom = strFromPath; }
        public void SetTo(String strToPath) { m_strTo = strToPath; }
        public void SetTransmitLength(long nTransLen) { m_nTransmitSize = nTransLen; }
        public void SetSpeed(long nSpeed) { m_nSpeed = nSpeed; }
        public void SetCheckState(bool bCheck) { m_bCheck = bCheck; }

        public int GetTaskID() { return m_nTaskID; }
        public FileStatus GetStatus() { return m_fileStatus; }
        public String GetFileFrom() { return m_strFrom; }
        public String GetFileTo() { return m_strTo; }
        public bool IsRecord() { return m_bRecord; }
        public long Speed() { return m_nSpeed; }
        public bool CheckState() { return m_bCheck; }

        public String SpeedFormat()
        {
            String strSpeedFormat = "";
            // Example: 1536 B/s gives 1536/1024 = 1.5 and prints "1.5KB/s", while 1572864 gives
            // 1.5 in the MB branch and prints "1.5MB/s". Values below 1024 print as whole bytes,
            // such as "512B/s". The "###.##" format drops trailing zeros, so exactly 2048 prints
            // "2KB/s".
            if (m_nSpeed < 1024)
            {
                strSpeedFormat = m_nSpeed + "B/s";
            }
            else if (m_nSpeed < 1048576)//1024*1024　M
            {
                strSpeedFormat = String.Format("{0:###.##}", m_nSpeed / 1024f) + "KB/s";
            }
            else if (m_nSpeed < 1073741824)//1024*1024*1024  G
            {
                strSpeedFormat = String.Format("{0:###.##}", m_nSpeed / 1024f / 1024f) + "MB/s";
            }
            else
            {
                strSpeedFormat = String.Format("{0:##.##}", (m_nSpeed / 1024f / 1024f / 1024f)) + "GB/s";
            }

            return strSpeedFormat;
        }

        public long GetTransmitSize() { return m_nTransmitSize; }
        /// <summary>
        /// 返回已经传输文件的大小 格式： GB,MB,KB,B
        /// </summary>
        public String GetTransmitSizeFormat()
        {
            String strFormat = "";
            // The unset value -1 falls in this branch and prints "-1B". Example: 3221225472 bytes
            // reaches the last branch and prints "3GB".
            if (m_nTransmitSize < 1024)
            {
                strFormat = m_nTransmitSize + "B";
            }
            else if (m_nTransmitSize < 1024 * 1024)//1024*1024　M
            {
                strFormat = String.Format("{0:###.##}", (m_nTransmitSize / 1024f)) + "KB";
            }
            else if (m_nTransmitSize < 1024 * 1024 * 1024)//1024*1024*1024  G
            {
                strFormat = String.Format("{0:###.##}", (m_nTransmitSize / 1024f) / 1024f) + "MB";
            }
            else
            {
                strFormat = String.Format("{0:##.##}", (m_nTransmitSize / 1024f / 1024f / 1024f)) + "GB";
            }
            return strFormat;
        }
    }
}
