using System.Windows.Forms;

namespace CyneDor.LANScanForm
{
    // SKELETON (owner: LAN scan work)
    public class LanScanBaseForm : Form
    {
        public bool ReSizable { get; set; }
    }
}
