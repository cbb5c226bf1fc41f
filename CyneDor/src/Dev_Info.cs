using System;

namespace CyneDor
{
    /// <summary>
    /// Device details; strings default to empty and both integer fields to -1, which marks a value
    /// that was never set.
    /// </summary>
    public class Dev_Info
    {
        /// <summary>
        /// 设置型号
        /// </summary>
        /// <param name="model">录像机的型号</param>
        public void SetModel(string model)
        {
            m_strModel = model;
        }
        /// <summary>
        /// 获取型号
        /// </summary>
        /// <returns>返回录像机的型号</returns>
        public string GetModel()
        {
            return m_strModel;
        }
        /// <summary>
        /// 设置打包版本号
        /// </summary>
        /// <param name="strBios">打包版本号</param>
        public void SetBios(string strBios)
        {
            m_strBios = strBios;
        }
        /// <summary>
        /// 设置序列号
        /// </summary>
        /// <param name="strSerialNum">序列号</param>
        public void SetSerialNumber(string strSerialNum)
        {
            m_strSerialNumber = strSerialNum;
        }
        /// <summary>
        /// 设置系统版本号
        /// </summary>
        /// <param name="strVersion">系统版本号</param>
        public void SetVersion(string strVersion)
        {
            m_strVersion = strVersion;
        }
        /// <summary>
        /// 设置激活状态
        /// </summary>
        /// <param name="nActive">激活状态</param>
        public void SetActive(int nActive)
        {
            m_nActive = nActive;
        }
        /// <summary>
        /// 设置设备标识码
        /// </summary>
        /// <param name="strUUid">设备标识码</param>
        public void SetUUid(string strUUid)
        {
            m_strUUid = strUUid;
        }
        /// <summary>
        /// 设置设备类型 0-摄像机 1-编码器 2-录像机
        /// </summary>
        /// <param name="nUUidType">设备类型</param>
        public void SetUUidType(int nUUidType)
        {
            m_nUUidType = nUUidType;
        }
        /// <summary>
        /// 获取打包版本号
        /// </summary>
        /// <returns></returns>
        public string GetBios()
        {
            return m_strBios;
        }
        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <returns></returns>
        public string GetSerialNum()
        {
            return m_strSerialNumber;
        }
        /// <summary>
        /// 获取设备系统版本
        /// </summary>
        /// <returns></returns>
        public string GetVersion()
        {
            return m_strVersion;
        }
        /// <summary>
        /// 获取激活状态
        /// </summary>
        /// <returns>激活状态0-非激活，1-激活</returns>
        public int GetActive()
        {
            return m_nActive;
        }

        /// <summary>
        /// 获取设备标识码
        /// </summary>
        /// <returns>设备标识码</returns>
        public string GetUUid()
        {
            return m_strUUid;
        }

        /// <summary>
        /// 获取设备类型 0-摄像机 1-编码器 2-录像机
        /// </summary>
        /// <returns>设备类型</returns>
        public int GetUUidType()
        {
            return m_nUUidType;
        }

        private string m_strBios = String.Empty;
        private string m_strVersion = String.Empty;
        private string m_strSerialNumber = String.Empty;
        private string m_strModel = String.Empty;
        private int m_nActive = -1;
        private string m_strUUid = String.Empty;
        private int m_nUUidType = -1; // 0-摄像机 1-编码器 2-录像机
    }
}
