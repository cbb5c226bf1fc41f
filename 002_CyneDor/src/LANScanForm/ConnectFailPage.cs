using System.Windows.Forms;

namespace CyneDor.LANScanForm
{
    // SKELETON (owner: LAN scan work)
    public class ConnectFailPage : Form
    {
    }
}
