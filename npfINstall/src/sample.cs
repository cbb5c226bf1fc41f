/*
 * Starts the native device-discovery service in Sadp.dll with its capture-driver install flag set,
 * prints a message if the start call succeeds, and then stops the service. Main wraps an empty
 * handler in a PDEVICE_FIND_CALLBACK delegate and passes it to SADP_Start_V30. For each device
 * found, the native side calls that delegate with a tagSADP_DEVICE_INFO marshalled from native
 * memory, and the handler ignores it. The calls run in order: start, a short wait, stop, then the
 * keep-alive.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace npfINstall
{
    class Program
    {
      
        /// <summary>  
        /// SADP启动SADP服务  
        /// </summary>  
        [DllImport(@"Sadp.dll")]
        private static extern bool SADP_Start_V30(PDEVICE_FIND_CALLBACK pDeviceFindCallBack, int bInstallNPF,IntPtr pUserData);
        /// <summary>  
        /// SADP关闭SADP服务  
        /// </summary> 
        [DllImport(@"Sadp.dll")]
        private static extern void SADP_Stop();


        /// <summary>
        /// Its signature matches PDEVICE_FIND_CALLBACK so it can be wrapped in that delegate. The
        /// body is empty, so any device data delivered here is discarded.
        /// </summary>
        public static void SadpDataCallBack(ref tagSADP_DEVICE_INFO _pDevInfo, IntPtr _pUserData)
        {
           
        }

        static void Main(string[] args)
        {
            Console.WriteLine("npfInstall");


            // The second argument is the install-capture-driver flag; 1 asks the native service to
            // install it while starting. The native side holds the delegate, so the local keeps it
            // alive (GC.KeepAlive below) until SADP_Stop returns.
            PDEVICE_FIND_CALLBACK callBack = new PDEVICE_FIND_CALLBACK(SadpDataCallBack);
            // A false return only skips the success message. The wait and SADP_Stop still run
            // afterwards.
            if (SADP_Start_V30(callBack,1,IntPtr.Zero))
            {
                Console.WriteLine("npf Install success!");
            }

            // The service runs for about 100 milliseconds before the stop call, so only callbacks
            // arriving in that window can reach the handler.
            Thread.Sleep(100);
            SADP_Stop();    //调用停止SADP服务
            GC.KeepAlive(callBack);
        }


    }

    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the order must match the native
    /// structure. Each ByValTStr field is an inline character array of SizeConst characters.
    /// Reordering, resizing or removing any field shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagSADP_DEVICE_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string szSeries;        //设备类型，12个字节
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
        public string szSerialNO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string szMAC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szIPv4Address;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szIPv4SubnetMask;
        public UInt32 dwDeviceType;
        public UInt32 dwPort;
        public UInt32 dwNumberOfEncoders;
        public UInt32 dwNumberOfHardDisk;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
        public string szDeviceSoftwareVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
        public string szDSPVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
        public string szBootTime;
        public Int32 iResult;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szDevDesc;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szOEMinfo;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szIPv4Gateway;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 46)]
        public string szIPv6Address;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 46)]
        public string szIPv6Gateway;
        public Byte byIPv6MaskLen;
        public Byte bySupport;
        public Byte byDhcpEnabled;
        public Byte byDeviceAbility;
        public UInt16 wHttpPort;
        public UInt16 wDigitalChannelNum;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szCmsIPv4;
        public UInt16 wCmsPort;
        public Byte byOEMCode;
        public Byte byActivated;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string szBaseDesc;
        public Byte bySupport1;
        public Byte byHCPlatform;
        public Byte byEnableHCPlatform;
        public Byte byEZVIZCode;
        public UInt32 dwDetailOEMCode;
        public Byte byModifyVerificationCode;
        /// <summary>
        /// The 7-character field is part of the structure's total size, so dropping it would shrink
        /// the marshalled layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string byRes2;
    }

    /// <summary>
    /// The ref parameter means the native side passes a pointer, which is marshalled into the
    /// struct.
    /// </summary>
    delegate void PDEVICE_FIND_CALLBACK(ref tagSADP_DEVICE_INFO _pDevInfo, IntPtr _pUserData);
}
