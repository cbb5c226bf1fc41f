using System.Net;
using System.Net.Sockets;

namespace CyneDor
{
    /// <summary>
    /// Remote route through the orbweb relay: one relay maps the device's management port (for the
    /// access-method request), the other the device's web port (the HTTP relay). Each runs its own
    /// exe copy under its own map name.
    /// </summary>
    static partial class DataInfo
    {
        private const int DEV_API_PORT = 80;    //设备管理接口端口
        private const int DEV_HTTP_PORT = 80;   //设备网页(文件管理)端口
        private const string DEV_PORT_MAP = "DorderixDevMap";

        private static orbweb m_devPortOrbweb = new orbweb();   //设备端口穿透
        private static orbweb m_httpOrbweb = new orbweb();      //HTTP 中继
        private static string m_strLoginIp = "";                //公网访问地址 addr:port

        public static void SetLoginIp(string strIp)
        {
            m_strLoginIp = strIp;
        }

        public static void StartRemoteDevPortConnect(string strUUid)
        {
            // Exec 返回 false 表示上一个中继还在运行, 共享块不变
            if (m_devPortOrbweb.Exec(FreeLocalPort(), DEV_API_PORT, strUUid, DEV_PORT_MAP))
            {
                m_devPortOrbweb.InitMemMap();
            }
        }

        public static bool IsRemoteDevPortConnect()
        {
            return m_devPortOrbweb.IsAlive();
        }

        public static int LocalDevPort()
        {
            return m_devPortOrbweb.LocalMapPort();
        }

        public static void StartOrbWeb(string strUUid)
        {
            if (m_httpOrbweb.Exec(FreeLocalPort(), DEV_HTTP_PORT, strUUid))
            {
                m_httpOrbweb.InitMemMap();
            }
        }

        public static bool IsOrbwebConnect()
        {
            return m_httpOrbweb.IsAlive();
        }

        public static int LocalHttpPort()
        {
            return m_httpOrbweb.LocalMapPort();
        }

        public static void CloseOrbWeb()
        {
            // 置停止标志, 中继自行退出并把状态清 0
            m_httpOrbweb.Stop();
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "CloseOrbWeb");
        }

        //本机空闲端口, 给中继映射
        private static int FreeLocalPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }
    }
}
