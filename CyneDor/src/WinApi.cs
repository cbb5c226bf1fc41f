using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace CyneDor
{
    /// <summary>
    /// user32 calls used by the custom window chrome, plus time stamp, image and file helpers.
    /// </summary>
    static class WinApi
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        public static extern int GetMenuItemCount(IntPtr hMenu);
        [DllImport("user32.dll")]
        public static extern int RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);
        [DllImport("user32.dll")]
        public static extern bool DrawMenuBar(IntPtr hWnd);

        /// <summary>当前时间戳(秒)</summary>
        public static string GetTimeStamp()
        {
            return GetTimeStamp(DateTime.Now);
        }

        /// <summary>时间戳(秒), 与 FileRequest.GetTimeStamp 同一刻度</summary>
        public static string GetTimeStamp(DateTime tm)
        {
            return FileRequest.GetTimeStamp(tm).ToString();
        }

        /// <summary>裁剪图片</summary>
        public static Bitmap img_tailor(Bitmap src, Rectangle range)
        {
            return src.Clone(Rectangle.Intersect(range, new Rectangle(0, 0, src.Width, src.Height)), src.PixelFormat);
        }

        public static void DeleteLocalFile(string strPath)
        {
            try
            {
                File.Delete(strPath);
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "DeleteLocalFile: " + ex.Message);
            }
        }
    }
}
