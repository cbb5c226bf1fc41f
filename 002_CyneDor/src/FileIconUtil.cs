using System.Drawing;

namespace CyneDor
{
    // SKELETON (owner: main window work)
    public class FileIconUtil
    {
        public Image GetIcon(string strName, bool bLarge) { return new Bitmap(bLarge ? 32 : 16, bLarge ? 32 : 16); }
        public Image GetDirectoryIcon(bool bLarge) { return new Bitmap(bLarge ? 32 : 16, bLarge ? 32 : 16); }
    }
    public enum ItemTxtPos { TXT_BOTTOM, TXT_LEFT, TXT_DETIALLIST }
}
