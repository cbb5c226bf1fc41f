using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace CyneDor.Tests
{
    /// <summary>Plumbing shared by the tests.</summary>
    static class TestSupport
    {
        /// <summary>A fresh folder under the temp folder (the caller deletes it).</summary>
        public static string TempDir()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "cynedor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            return strDir;
        }

        /// <summary>Raises a control's own handlers as a mouse press or click would.</summary>
        public static void Raise(Control c, string strMethod, EventArgs e)
        {
            typeof(Control).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        // 处理界面消息直到条件成立或超时
        public static bool Pump(Func<bool> cond, double dSeconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!cond() && watch.Elapsed.TotalSeconds < dSeconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return cond();
        }

        /// <summary>GET like the browser does; null when nothing answers</summary>
        public static string Get(string strUrl, CookieContainer cookies = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);
            request.CookieContainer = cookies ?? new CookieContainer();
            request.Timeout = 5000;
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The device stand-in (stubs/device/device.py) on a test's own loopback address over Tmp/storage of a
    /// fresh temp folder; Dispose kills it and deletes the folder.
    /// </summary>
    sealed class DeviceStandIn : IDisposable
    {
        public readonly string IP;
        public readonly string Tmp = TestSupport.TempDir();
        public readonly string Storage;
        private readonly string m_strArgs;
        private Process m_process;

        /// <param name="strArgs">device.py's other arguments (--sadp-port ...)</param>
        public DeviceStandIn(string strIP, string strArgs)
        {
            IP = strIP;
            Storage = Path.Combine(Tmp, "storage");
            m_strArgs = strArgs;
            Start();
        }

        public bool Answers()
        {
            return TestSupport.Get("http://" + IP + "/explorer/") != null;
        }

        /// <summary>Starts device.py and waits (at most 10 s) until it answers.</summary>
        public void Start()
        {
            string dir = Path.GetDirectoryName(typeof(DeviceStandIn).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs/device/device.py")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            m_process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs/device/device.py") + "\" --storage \"" + Storage
                + "\" --ip " + IP + " " + m_strArgs) { UseShellExecute = false });
            TestSupport.Pump(Answers, 10);
        }

        public void Stop()
        {
            if (m_process.HasExited)
            {
                return;
            }
            m_process.Kill();
            m_process.WaitForExit(5000);
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(Tmp, true);
        }
    }
}
