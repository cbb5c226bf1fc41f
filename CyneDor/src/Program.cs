using System;
using System.Windows.Forms;

namespace CyneDor
{
    static class Program
    {
        /// <summary>
        /// Starts the log. With a device saved in Device.ini ([Location]IP) the main window opens at
        /// once; otherwise the start screen LoginForm, and the main window after a device is added.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RuntimeLog.InitLog();
            string strIp = DataInfo.IniReadIp("Location", "IP");
            string strUUid = DataInfo.IniReadIp("Remote", "UUID");
            bool bDevice = !string.IsNullOrEmpty(strIp) || (!string.IsNullOrEmpty(strUUid) && ConnectRemote(strUUid));
            if (!bDevice)
            {
                LoginForm login = new LoginForm();
                login.ShowDialog();
                bDevice = login.GetDialogResult() == DialogResult.OK;
                // 远程添加时 IP 为空, 服务器地址已由添加流程设置
                strIp = DataInfo.IniReadIp("Location", "IP");
            }
            if (bDevice)
            {
                if (!string.IsNullOrEmpty(strIp))
                {
                    ServerManage.Instance().m_strServerIP = strIp;
                }
                Application.Run(new MainForm());
            }
            SadpApi.StopSearch();
            RuntimeLog.Dispose();
        }

        /// <summary>
        /// A device added remotely is reached again through the HTTP relay; waits for it as long as
        /// the QR add does (60 s).
        /// </summary>
        private static bool ConnectRemote(string strUUid)
        {
            DataInfo.g_IsRemote = true;
            DataInfo.g_strUUid = strUUid;
            DataInfo.StartOrbWeb(strUUid);
            for (int i = 0; i < 60 && !DataInfo.IsOrbwebConnect(); i++)
            {
                System.Threading.Thread.Sleep(1000);
            }
            if (!DataInfo.IsOrbwebConnect())
            {
                DataInfo.CloseOrbWeb();
                return false;
            }
            DataInfo.g_IsRemoteConnect = true;
            ServerManage.Instance().m_strServerIP = "127.0.0.1:" + DataInfo.LocalHttpPort();
            return true;
        }
    }
}
