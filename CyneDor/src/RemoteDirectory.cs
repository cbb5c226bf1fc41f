namespace CyneDor
{
    /// <summary>
    /// 远端文件夹
    /// </summary>
    public class RemoteDirectory : RemoteFile
    {
        /// <summary>
        ///  初始化远端文件夹
        /// </summary>
        /// <param name="strDirPath">文件路径</param>
        public RemoteDirectory(string strDirPath)
            : base(strDirPath)
        {
            // The base constructor leaves the folder flag false, so it is set after base runs.
            SetDirectory(true);
        }
        /// <summary>
        /// 初始化远端文件夹
        /// </summary>
        /// <param name="strDirPath">文件路径</param>
        /// <param name="nCTime">创建时间</param>
        /// <param name="nMTime">修改时间</param>
        /// <param name="nSize">文件大小</param>
        public RemoteDirectory(string strDirPath, long nCTime, long nMTime, long nSize = 0)
            : base(strDirPath, nCTime, nMTime, nSize)
        {
            // The base constructor sets the folder flag to false, so this must come after it.
            SetDirectory(true);
        }
    }
}
