using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// Stand-in for the orbweb relay client (the real one tunnels through the server rdz.orbwebsys.com to the
// device with the given UID). Run by CyneDor's orbweb.Exec as
//   orbweb\<map>orbweb.exe client <localPort> <uid> <remotePort> <server> <map>
// It listens on 127.0.0.1:<localPort> (0 = any free port) and forwards each connection to the device
// stand-in at <ORBWEB_DEVICE_HOST, default 127.0.0.1>:<remotePort>; the server name passed is never used.
// It keeps the 35-int block that CyneDor created as the file <map>.map beside this exe (mono's named maps
// don't cross processes): offset 0 stop flag (1 = stop), 4 state (0 idle, 1 connecting, 2 connected,
// 7 route lost), 8 the mapped local port. It ends when the stop flag is 1 or when the process that started
// it is gone.
namespace orbweb
{
    static class Program
    {
        static string m_strHost = "127.0.0.1";
        static int m_nRemotePort = 0;
        static MemoryMappedViewAccessor m_view = null;

        static int Main(string[] args)
        {
            if (args.Length < 6 || args[0] != "client")
            {
                Console.Error.WriteLine("usage: orbweb client <localPort> <uid> <remotePort> <server> <map>");
                return 1;
            }
            int nLocalPort = int.Parse(args[1]);
            m_nRemotePort = int.Parse(args[3]);
            string strHost = Environment.GetEnvironmentVariable("ORBWEB_DEVICE_HOST");
            if (!string.IsNullOrEmpty(strHost))
            {
                m_strHost = strHost;
            }
            // CyneDor starts this exe by a backslash path (StartupPath + "\\orbweb\\..."), which mono keeps as given.
            string strDir = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
            string strMapFile = Path.Combine(strDir, args[5] + ".map");
            int nParent = ParentId();

            using (MemoryMappedFile mmf = MemoryMappedFile.CreateFromFile(strMapFile, FileMode.Open, null, 4 * 35))
            using (m_view = mmf.CreateViewAccessor(0, 4 * 35))
            {
                m_view.Write(0, 0);
                m_view.Write(4, 1);
                TcpListener listener = new TcpListener(IPAddress.Loopback, nLocalPort);
                listener.Start();
                m_view.Write(8, ((IPEndPoint)listener.LocalEndpoint).Port);
                new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();

                while (m_view.ReadInt32(0) == 0 && ParentId() == nParent)
                {
                    // Not connected yet (or the route was lost): try the device again.
                    if (m_view.ReadInt32(4) != 2 && CanReachDevice())
                    {
                        m_view.Write(4, 2);
                    }
                    Thread.Sleep(200);
                }
                listener.Stop();
                m_view.Write(4, 0);
                m_view.Write(0, 1);
            }
            return 0;
        }

        static bool CanReachDevice()
        {
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    c.Connect(m_strHost, m_nRemotePort);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient local;
                try
                {
                    local = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                TcpClient remote = new TcpClient();
                try
                {
                    remote.Connect(m_strHost, m_nRemotePort);
                }
                catch (SocketException)
                {
                    m_view.Write(4, 7);
                    local.Close();
                    continue;
                }
                new Thread(() => Forward(local, remote)) { IsBackground = true }.Start();
            }
        }

        // Copies both directions until both ends are done, then closes both.
        static void Forward(TcpClient local, TcpClient remote)
        {
            Thread up = new Thread(() => Pump(local, remote)) { IsBackground = true };
            up.Start();
            Pump(remote, local);
            up.Join();
            local.Close();
            remote.Close();
        }

        // Copies one direction; at its end the write side is shut so the other end sees the close.
        static void Pump(TcpClient from, TcpClient to)
        {
            byte[] buf = new byte[16384];
            try
            {
                int n;
                while ((n = from.GetStream().Read(buf, 0, buf.Length)) > 0)
                {
                    to.GetStream().Write(buf, 0, n);
                }
                to.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
                // One side broke: closing both ends the other direction too.
                from.Close();
                to.Close();
            }
        }

        // Parent process id from /proc/self/stat ("pid (comm) state ppid ...").
        static int ParentId()
        {
            string stat = File.ReadAllText("/proc/self/stat");
            string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            return int.Parse(fields[1]);
        }
    }
}
