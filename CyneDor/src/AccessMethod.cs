using System;

namespace CyneDor
{
    /// <summary>
    /// Remote access settings for the device: public address, mapped HTTP and HTTPS ports, access
    /// type and switch.
    /// </summary>
    public class AccessMethod
    {
        /// <summary>
        /// 设置外网访问地址
        /// </summary>
        /// <param name="addr">外网访问地址</param>
        public void SetPubreaccessAddr(string addr)
        {
            m_strPubreaccessAddr = addr;
        }
        /// <summary>
        /// 获取外网访问地址
        /// </summary>
        /// <returns>外网访问地址</returns>
        public string GetPubreaccessAddr()
        {
            return m_strPubreaccessAddr;
        }
        /// <summary>
        /// 设置外网访问的http端口号
        /// </summary>
        /// <param name="porthttp">外网访问的http端口号</param>
        public void SetPortMapHttp(int porthttp)
        {
            m_nPortMapHttp = porthttp;
        }
        /// <summary>
        /// 获取外网访问的http端口号
        /// </summary>
        /// <returns>外网访问的http端口号</returns>
        public int GetPortMapHttp()
        {
            return m_nPortMapHttp;
        }
        /// <summary>
        /// 设置外网访问的https端口号
        /// </summary>
        /// <param name="porthttps">外网访问的https端口号</param>
        public void SetPortMapHttps(int porthttps)
        {
            m_nPortMapHttps = porthttps;
        }
        /// <summary>
        /// 获取外网访问的https端口号
        /// </summary>
        /// <returns>外网访问的https端口号</returns>
        public int GetPortMapHttps()
        {
            return m_nPortMapHttps;
        }
        /// <summary>
        /// 设置公网访问类型 0表示用户名口令方式, 1表示双向认证,2表示禁用
        /// </summary>
        /// <param name="type">公网访问类型</param>
        public void SetPortType(int type)
        {
            m_nPortReaccessType = type;
        }
        /// <summary>
        /// 获取公网访问类型 0表示用户名口令方式, 1表示双向认证,2表示禁用
        /// </summary>
        /// <returns>公网访问类型</returns>
        public int GetPortType()
        {
            return m_nPortReaccessType;
        }
        /// <summary>
        /// 设置公网访问开关 0-关闭 1-打开
        /// </summary>
        /// <param name="pubswitch">公网访问开关</param>
        public void SetPubSwitch(int pubswitch)
        {
            m_nPubReaccessSwitch = pubswitch;
        }
        /// <summary>
        /// 获取公网访问开关 0-关闭 1-打开
        /// </summary>
        /// <returns>公网访问开关</returns>
        public int GetPubSwitch()
        {
            return m_nPubReaccessSwitch;
        }

        private string m_strPubreaccessAddr = String.Empty;
        /// <summary>
        /// Ports default to 0, meaning no mapping has been set.
        /// </summary>
        private int m_nPortMapHttp = 0;
        private int m_nPortMapHttps = 0;
        private int m_nPortReaccessType = 0;
        private int m_nPubReaccessSwitch = -1;
    }
}
