namespace CyneDor
{
    /// <summary>
    /// Image width and height in whatever units the caller supplies; both default to 0.
    /// </summary>
    public class ImageSize
    {
        /// <summary>
        /// 设置图片的宽度
        /// </summary>
        /// <param name="width">图片的宽度</param>
        public void SetWidth(int width)
        {
            m_nWidth = width;
        }
        /// <summary>
        /// 获取图片的宽度
        /// </summary>
        /// <returns>获取图片的宽度</returns>
        public int GetWidth()
        {
            return m_nWidth;
        }
        /// <summary>
        /// 设置图片的高度
        /// </summary>
        /// <param name="height">图片的高度</param>
        public void SetHeight(int height)
        {
            m_nHeight = height;
        }
        /// <summary>
        /// 获取图片的高度
        /// </summary>
        /// <returns>图片的高度</returns>
        public int GetHeight()
        {
            return m_nHeight;
        }
        private int m_nWidth = 0;
        private int m_nHeight = 0;
    }
}
