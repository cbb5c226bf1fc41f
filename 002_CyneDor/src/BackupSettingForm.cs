using System.Windows.Forms;
using CyneDor.BaseForms;

namespace CyneDor
{
    // SKELETON (owner: backup work)
    public class BackupSettingForm : BaseLoginForm
    {
        public void SetStartTime(int nHour) { }
        public void SetEndTime(int nHour) { }
        public DialogResult GetExitResault() { return DialogResult.Cancel; }
        public int GetStartTime() { return 0; }
        public int GetEndTime() { return 24; }
    }
}
