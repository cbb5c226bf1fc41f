using System.Collections.Generic;
using System.Drawing;

namespace CyneDor.Properties
{
    /// <summary>
    /// The program's resources. The art is not part of the sources: every image is a blank
    /// placeholder of the size the forms show it at.
    /// </summary>
    internal static class Resources
    {
        internal static string strProgName { get { return "CyneDor"; } }
        internal static string StrNetDiskName { get { return "网盘"; } }

        internal static Bitmap a_locnet_nor { get { return Blank(50, 50); } }
        internal static Bitmap a_locnet_hov { get { return Blank(50, 50); } }
        internal static Bitmap a_locnet_dow { get { return Blank(50, 50); } }
        internal static Bitmap a_manenter_nor { get { return Blank(50, 50); } }
        internal static Bitmap a_manenter_hov { get { return Blank(50, 50); } }
        internal static Bitmap a_manenter_dow { get { return Blank(50, 50); } }
        internal static Bitmap a_qrcode_nor { get { return Blank(50, 50); } }
        internal static Bitmap a_qrcode_hov { get { return Blank(50, 50); } }
        internal static Bitmap a_qrcode_dow { get { return Blank(50, 50); } }
        internal static Bitmap d_sca_suc1 { get { return Blank(260, 164); } }
        internal static Bitmap d_bl_hov { get { return Blank(80, 80); } }
        internal static Bitmap d_bl_hov1 { get { return Blank(80, 80); } }
        internal static Bitmap d_re_hov { get { return Blank(80, 80); } }
        internal static Bitmap d_re_hov1 { get { return Blank(80, 80); } }
        internal static Bitmap completed { get { return Blank(16, 16); } }
        internal static Bitmap stop { get { return Blank(16, 16); } }
        internal static Bitmap del1 { get { return Blank(16, 16); } }
        internal static Bitmap cg_backup { get { return Blank(16, 16); } }
        internal static Bitmap d_drive { get { return Blank(16, 16); } }

        private static Dictionary<Size, Bitmap> m_blank = new Dictionary<Size, Bitmap>();

        /// <summary>空白占位图片(浅灰)</summary>
        private static Bitmap Blank(int nWidth, int nHeight)
        {
            Size size = new Size(nWidth, nHeight);
            lock (m_blank)
            {
                Bitmap bmp;
                if (!m_blank.TryGetValue(size, out bmp))
                {
                    bmp = new Bitmap(nWidth, nHeight);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.Gainsboro);
                    }
                    m_blank[size] = bmp;
                }
                return (Bitmap)bmp.Clone();
            }
        }
    }
}
