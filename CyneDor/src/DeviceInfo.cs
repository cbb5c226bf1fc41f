namespace CyneDor
{
    /// <summary>
    /// A device found by the SADP search, or the one being added (QR code, manual input).
    /// </summary>
    public class DeviceInfo
    {
        public string m_strIPv4Address = "";
        public string m_strMAC = "";
        public string m_strSerialNo = "";
        public string m_strDeviceSoftVersion = "";
        public string m_strDSPVersion = "";
        public string m_strDeviceDesc = "";
        public string m_strBootTime = "";
        public string m_strDeviceType = "";
        public int m_nHttpPort = 0;
        public bool m_bActived = false;
        public string m_strUID = "";

        public string GetUUID()
        {
            return m_strUID;
        }
    }
}
