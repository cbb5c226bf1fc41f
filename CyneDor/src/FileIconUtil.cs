using System.Drawing;

namespace CyneDor
{
    /// <summary>
    /// 文件图标: 按文件名(扩展名)取图标, true 为列表中画的大图标, false 为菜单用的小图标。
    /// 系统图标(shell32)在此不可用, 图标是空白占位图。
    /// </summary>
    public class FileIconUtil
    {
        public Image GetIcon(string strName, bool bLarge)
        {
            return Blank(bLarge ? 32 : 16);
        }

        public Image GetDirectoryIcon(bool bLarge)
        {
            return Blank(bLarge ? 32 : 16);
        }

        private Image Blank(int nSize)
        {
            Bitmap bmp = new Bitmap(nSize, nSize);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(230, 230, 230));
            }
            return bmp;
        }
    }

    /// <summary>列表项文字位置: 图标下方 / 图标右侧(传输列表) / 详细列表</summary>
    public enum ItemTxtPos { TXT_BOTTOM, TXT_LEFT, TXT_DETIALLIST }
}
