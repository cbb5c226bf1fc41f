using System.Windows.Forms;

namespace CyneDor
{
    // SKELETON (owner: QR work)
    enum DorderixMessageBoxButtons { OK, OKCancel }
    enum DorderixDialogResult { OK, Cancel }

    static class DorderixMessageBox
    {
        public static DorderixDialogResult ShowWarningMessageBox(string strText, string strCaption, DorderixMessageBoxButtons buttons)
        {
            return DorderixDialogResult.Cancel;
        }
    }
}
