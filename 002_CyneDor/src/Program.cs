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
            bool bDevice = !string.IsNullOrEmpty(strIp);
            if (!bDevice)
            {
                LoginForm login = new LoginForm();
                Application.Run(login);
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
            RuntimeLog.Dispose();
        }
    }
}
