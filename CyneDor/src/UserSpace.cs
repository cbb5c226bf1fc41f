/*
 * Holds a maximum size as a double and a used size as a 64-bit integer, both starting at 0. The
 * setters store values exactly as given and never check that the used size stays within the
 * maximum.
 */
using System;
namespace CyneDor
{
    public class UserSpace
    {
        /// <summary>
        /// 设置UserSpace的SizeMax
        /// </summary>
        /// <param name="sizemax">UserSpace中的SizeMax</param>
        public void SetSizeMax(Double sizemax)
        {
            m_dSizeMax = sizemax;
        }
        /// <summary>
        /// 获取UserSpace的SizeMax
        /// </summary>
        /// <returns>UserSpace中的SizeMax</returns>
        public Double GetSizeMax()
        {
            return m_dSizeMax;
        }
        /// <summary>
        /// 设置UserSpace的SizeUse
        /// </summary>
        /// <param name="sizeuse">UserSpace中的SizeUse</param>
        public void SetSizeUse(Int64 sizeuse)
        {
            m_lSizeUse = sizeuse;
        }
        /// <summary>
        /// 获取UserSpace的SizeUse
        /// </summary>
        /// <returns>UserSpace中的SizeUse</returns>
        public Int64 GetSizeUse()
        {
            return m_lSizeUse;
        }
        private Double m_dSizeMax = 0;
        private Int64 m_lSizeUse = 0;
    }
}
