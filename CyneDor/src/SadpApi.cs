/*
 * Wraps the native Sadp.dll device search. StartSearch clears all earlier results, starts the
 * native search with SadpDataCallBack as its callback and sends an inquiry. From then on the
 * native side reports devices through the callback, which keeps only devices that pass fixed type
 * and description filters and whose serial number is not already listed. Each kept device goes
 * both into the list and into a queue. Readers either take a copy of the whole list, directly or
 * through the activated or inactive filters built on it, or drain the queue to get only the
 * devices found since the last drain.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using npfINstall;

namespace CyneDor
{
    class SadpApi
    {
        /// <summary>
        /// Native code calls back through this delegate, so the instance must stay reachable while
        /// a search runs; the static field m_findCallBack holds it.
        /// </summary>
        private delegate void PDEVICE_FIND_CALLBACK(ref tagSADP_DEVICE_INFO _pDevInfo, IntPtr _pUserData);
        [DllImport("Sadp.dll")]
        private static extern bool SADP_Start_V30(PDEVICE_FIND_CALLBACK pDeviceFindCallBack, int bInstallNPF, IntPtr pUserData);
        [DllImport("Sadp.dll")]
        private static extern bool SADP_SendInquiry();
        [DllImport("Sadp.dll")]
        private static extern void SADP_Stop();
        [DllImport("Sadp.dll", EntryPoint = "SADP_GetLastError")]
        private static extern int SADP_GetLastError();
        //清除当前SADP数据集合
        [DllImport("Sadp.dll", EntryPoint = "SADP_Clearup")]
        private static extern bool SADP_Clearup();
        /// <summary>
        /// Every accepted device of the current search, in the order found. Each StartSearch clears
        /// it. The native callback thread adds to it while the UI thread reads it, so it is changed
        /// and read only under its lock; readers enumerate the copy GetDeviceList makes.
        /// </summary>
        static List<DeviceInfo> m_listDevice = new List<DeviceInfo>();
        /// <summary>
        /// A new delegate is stored here before each native start, so the one the native side holds
        /// stays referenced by this field.
        /// </summary>
        static PDEVICE_FIND_CALLBACK m_findCallBack = new PDEVICE_FIND_CALLBACK(SadpDataCallBack);
        /// <summary>
        /// Holds accepted devices that GetNewDeviceList has not yet handed out; StartSearch empties
        /// it along with the list.
        /// </summary>
        static ConcurrentQueue<DeviceInfo> m_queDevice = new ConcurrentQueue<DeviceInfo>();

        public static bool StartSearch()
        {
            bool bRet = false;
            //开始搜索设备
            lock (m_listDevice) m_listDevice.Clear();
            DeviceInfo device = null;
            // Draining the queue here keeps devices from an earlier search from being reported as
            // new.
            while (m_queDevice.TryDequeue(out device)) 
            { 
                //取出数据
            }
            // A search that may still be running is stopped, and the native data set cleared,
            // before the native start is called again.
            StopSearch();
            SADP_Clearup();
            m_findCallBack = new PDEVICE_FIND_CALLBACK(SadpDataCallBack);
            bRet = SADP_Start_V30(m_findCallBack,1, IntPtr.Zero);  
            // On a failed start, the native error code is logged, npfInstall.exe is launched from
            // the application folder, and after a fixed 300 ms wait the start is tried once more.
            // The process is not waited on beyond that, and any exception on this path is only
            // logged.
            if(!bRet)
            {
                try
                {
                    int nRet = SADP_GetLastError();
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "扫描失败重启npf,错误码：" + nRet.ToString());
                    Process process = new Process();
                    process.StartInfo.FileName = Application.StartupPath + "\\npfInstall.exe";
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle= ProcessWindowStyle.Hidden;
                    process.Start();
                    System.Threading.Thread.Sleep(300);
                    m_findCallBack = new PDEVICE_FIND_CALLBACK(SadpDataCallBack);
                    bRet = SADP_Start_V30(m_findCallBack, 1, IntPtr.Zero);
                }
                catch(Exception ex)
                {
                     RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name +
                    " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                }
            }
            // The inquiry is sent even if both start attempts failed, and the method returns only
            // the inquiry's result.
            bRet = SADP_SendInquiry();
            if(!bRet)
            { 
                int nErr = SADP_GetLastError();
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "SendInquiry失败,错误码：" + nErr.ToString());
            }
            return bRet;
        }

        public static void StopSearch()
        {
            SADP_Stop();
        }

        /// <summary>
        /// Runs on whatever thread the native library calls from. It copies the struct fields into
        /// a new DeviceInfo; m_bActived is true exactly when byActivated is 0.
        /// </summary>
        public static void SadpDataCallBack(ref tagSADP_DEVICE_INFO _pDevInfo, IntPtr _pUserData)
        {
            //接收到设备信息加入设备列表
            DeviceInfo device = new DeviceInfo();
            device.m_strIPv4Address = _pDevInfo.szIPv4Address;
            device.m_strMAC = _pDevInfo.szMAC;
            device.m_strSerialNo = _pDevInfo.szSerialNO;
            device.m_strDeviceSoftVersion = _pDevInfo.szDeviceSoftwareVersion;
            device.m_strDSPVersion = _pDevInfo.szDSPVersion;
            device.m_strDeviceDesc = _pDevInfo.szDevDesc;
            device.m_strBootTime = _pDevInfo.szBootTime;
            device.m_strDeviceType = _pDevInfo.dwDeviceType.ToString();
            device.m_nHttpPort = _pDevInfo.wHttpPort;
            device.m_bActived = _pDevInfo.byActivated == 0;
            // The duplicate check and the add share one lock, so a serial number reported twice is
            // listed and queued only once.
            lock (m_listDevice)
            if(!Contians(device.m_strSerialNo))
            {
                // A device is kept if its type is "12345" and its description contains "304", or
                // if its description contains "202" whatever the type. For example, type "7" with
                // a description containing "202" is kept, while type "12345" whose description has
                // neither "304" nor "202" is dropped without a log line.
                if ((device.m_strDeviceType == "12345" && device.m_strDeviceDesc.Contains("304")) || device.m_strDeviceDesc.Contains("202"))
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "搜索局域网设备：" + device.m_strSerialNo);
                    m_listDevice.Add(device);
                    m_queDevice.Enqueue(device);
                }
            }
        }
        /// <summary>
        /// 根据序列号查找设备IP
        /// </summary>
        /// <param name="strSerialNO"></param>
        /// <returns></returns>
        public static string GetIPBySN(string strSerialNO)
        {
            // Scans a copy of the list, logging each serial number, and returns the IPv4 address
            // of the first match, or an empty string if none matches.
            string strIP = "";
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "搜索局域网IP：" + m_listDevice.Count.ToString());
            foreach (DeviceInfo info in GetDeviceList())
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, info.m_strSerialNo);
                {
                    if(info.m_strSerialNo == strSerialNO)
                    { 
                        strIP = info.m_strIPv4Address;
                        break;
                    }
                }
            }
            return strIP;
        }
        /// <summary>
        /// 检查是否包含此序列号
        /// </summary>
        /// <param name="strSerialNo"></param>
        /// <returns></returns>
        private static bool Contians(string strSerialNo)
        {
            // Linear scan by exact serial number; its only caller, SadpDataCallBack, holds the
            // m_listDevice lock around it.
            bool bRet = false;
            foreach (DeviceInfo info in m_listDevice)
            {
                {
                    if(info.m_strSerialNo == strSerialNo)
                    { 
                        bRet = true;
                        break;
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Number of accepted devices not yet drained by GetNewDeviceList.
        /// </summary>
        public static int GetDeviceQueueCount()
        {
            return m_queDevice.Count;
        }
        /// <summary>
        /// A negative index returns null, but an index past the end returns a new empty DeviceInfo.
        /// With three devices, for example, index 3 gives an empty object, not null.
        /// </summary>
        public static DeviceInfo GetDeviceByIndex(int nIdx)
        {
            if(nIdx < 0)
            {
                return null;
            }
            DeviceInfo device = new DeviceInfo();
            lock (m_listDevice)
            if (nIdx < m_listDevice.Count) 
            { 
                //同步返回数据
                device = m_listDevice[nIdx];
            }
            return device;
        }

        /// <summary>
        /// Splits a copy of the list into activated and inactive devices, keeping their found
        /// order, and indexes into the chosen group. For found devices A (active), B (inactive) and
        /// C (active), index 1 with bActive true gives C. Out-of-range indexes behave as in
        /// GetDeviceByIndex.
        /// </summary>
        public static DeviceInfo GetActiveDeviceByIndex(int nIdx,bool bActive)
        {
            if (nIdx < 0)
            {
                return null;
            }
            //用于分开返回激活和没有激活的设备
            List<DeviceInfo> active = new List<DeviceInfo>();
            List<DeviceInfo> inactive = new List<DeviceInfo>();
            DeviceInfo device = new DeviceInfo();
            foreach(DeviceInfo it in GetDeviceList())
            {
                if(it.m_bActived)
                {
                    active.Add(it);
                }
                else
                {
                    inactive.Add(it);
                }
            }
            if (bActive)
            {
                if (nIdx < active.Count)
                {
                    //同步返回数据
                    device = active[nIdx];
                }
            }
            else
            {
                if (nIdx < inactive.Count)
                {
                    //同步返回数据
                    device = inactive[nIdx];
                }
            }
            return device;
        }

        /// <summary>
        /// Each call builds and returns a new list, so later finds do not change it.
        /// </summary>
        public static List<DeviceInfo> GetActiveDeviceList(bool bActive)
        {
            //用于分开返回激活和没有激活的设备
            List<DeviceInfo> active = new List<DeviceInfo>();
            List<DeviceInfo> inactive = new List<DeviceInfo>();
            foreach (DeviceInfo it in GetDeviceList())
            {
                if (it.m_bActived)
                {
                    active.Add(it);
                }
                else
                {
                    inactive.Add(it);
                }
            }
            if (bActive)
            {
                return active;
            }
            else
            {
                return inactive;
            }
        }

        /// <summary>
        /// Returns a copy of the list, taken under its lock; later finds and StartSearch do not
        /// change it.
        /// </summary>
        public static List<DeviceInfo> GetDeviceList()
        {
            lock (m_listDevice) return new List<DeviceInfo>(m_listDevice);
        }
        public static List<DeviceInfo> GetNewDeviceList()
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            // Each dequeued device is returned by exactly one call. Devices the callback enqueues
            // while the loop is still draining are included in this call.
            while(m_queDevice.Count>0)
            { 
                DeviceInfo device = null;
                m_queDevice.TryDequeue(out device);
                if(device != null)
                {
                    list.Add(device);
                }
            }
            return list;
        }
    }
}
