/*
 * Static helper that sends HTTP and HTTPS requests to one configured server and tracks whether
 * that link looks broken. InitServer stores the host and both ports; the Request and Get entry
 * points join host, port and path, and UrlCheck adds a scheme before a HttpWebRequest is built.
 * HttpRequest reads a response as text, and HttpStream hands back the raw response stream. Failed
 * requests while logged in raise m_nHttpFailCount, and Ping sets m_nPingReplyMs to -1 on failure;
 * GetHttpException turns either into a flag that stays set until ClearHttpException. All state is
 * static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Windows.Forms;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;

using CyneDor;

namespace CyneDor
{
    public class HttpUtility
    {
        private static string m_strServerIP = "";
        private static int    m_nHttpsPort = 0;
        private static int    m_nHttpPort = 0;
        /// <summary>
        /// Timeout in milliseconds given to each request's Timeout property: 30 * 1000 is 30
        /// seconds. RequestAlive uses its own 1500 ms instead.
        /// </summary>
        private static int    m_nTimeOut = 30 * 1000;
        /// <summary>
        /// Count of failed GetResponse calls made while the account is logged in; any successful
        /// response resets it to 0.
        /// </summary>
        private static long   m_nHttpFailCount = 0;
        /// <summary>
        /// Round-trip time of the last ping in milliseconds, or -1 after a failed ping.
        /// </summary>
        private static long   m_nPingReplyMs = 0;
        /// <summary>
        /// Value of WinApi.GetTimeStamp at the last ping that got a reply; Ping compares the
        /// current stamp with it.
        /// </summary>
        private static long   m_nLastPingTick = 0;
        private static long   m_nHttpDelayMs = 0;
        private static long   m_nLastHttpTick = 0;
        /// <summary>
        /// Once GetHttpException sets this, it stays true until ClearHttpException.
        /// </summary>
        private static bool   httpException = false;

        private static HttpWebRequest m_httpRequest = null;

        public static string GetServerIP()
        {
            return m_strServerIP;
        }

        public static void SetHttpTimeOut(int nTimeOut)
        {
            m_nTimeOut = nTimeOut;
            return;
        }

        public static int GetHttpTimeOUt()
        {
            return m_nTimeOut;
        }

        /// <summary>
        /// Both callbacks are process-wide ServicePointManager settings, so they also affect
        /// requests made outside this class. DefaultConnectionLimit is the number of connections
        /// allowed to each host at once.
        /// </summary>
        public static void InitServer(string strIP, int nPort, int nHttpPort)
        {
            m_strServerIP = strIP;
            m_nHttpsPort = nPort;
            m_nHttpPort = nHttpPort;

            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            ServicePointManager.DefaultConnectionLimit = 1024;

        }

        public static void ClearServer()
        {
            m_strServerIP = string.Empty;
            m_nHttpsPort = 0;
            m_nHttpPort = 0;
        }

        /// <summary>
        /// Only the first line of the stream is returned. A failure, including the StreamReader
        /// constructor rejecting a null stream, is logged and returns null.
        /// </summary>
        public static string ReadStream(Stream httpStream, int nLen)
        {
            string strResult = string.Empty;

            try
            {
                StreamReader reader = new StreamReader(httpStream);
                if (null != httpStream)
                {
                    strResult = reader.ReadLine();
                }
            }
            catch (System.Exception ex)
            {
                strResult = null;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
            }

            return strResult;
        }

        /// <summary>
        /// The method name is matched after ToUpper, so "post" and "Post" both work; any other
        /// method throws. Here url goes to Post or Get as given, without the server host in front.
        /// </summary>
        public static string Request(string method, string url, string param, Action<HttpStatusCode, string> onComplete = null)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException("URL");

            switch (method.ToUpper())
            {
                case "POST": return Post(url, param, onComplete);
                case "GET": return Get(url, param, onComplete);
                default: throw new EntryPointNotFoundException("method:" + method);
            }
        }

        public static Stream RequestStream(string method, string url, string param, bool bHttps = true)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentNullException("URL");

            // The path is joined to the configured host and port. For example, host "srv", HTTPS
            // port 443 and url "a/b" give "srv:443/a/b", and UrlCheck then adds the scheme.
            if (bHttps)
            {
                url = string.Concat(m_strServerIP, ":", m_nHttpsPort, "/", url);
            }
            else
            {
                url = string.Concat(m_strServerIP, ":", m_nHttpPort, "/", url);
            }

            switch (method.ToUpper())
            {
                case "POST": return PostStream(url, param, bHttps);
                case "GET": return GetStream(url, param, bHttps);
                default: throw new EntryPointNotFoundException("method:" + method);
            }
        }

        public static string RequestGet(string strUrl, bool bHttps = false)
        {
            // Returns null without sending anything when no path is given or InitServer has not
            // set a host.
            if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(m_strServerIP)) return null;

            HttpWebRequest httpRequest = null;

            if (bHttps)
            {
                strUrl = string.Concat(m_strServerIP, ":", m_nHttpsPort, "/", strUrl);
            }
            else
            {
                strUrl = string.Concat(m_strServerIP, ":", m_nHttpPort, "/", strUrl);
            }

            UrlCheck(ref strUrl, bHttps);

            httpRequest = WebRequest.Create(strUrl) as HttpWebRequest;
            httpRequest.Method = "GET";
            httpRequest.ContentType = "application/x-www-form-urlencoded";
            httpRequest.Timeout = m_nTimeOut;

            return HttpRequest(httpRequest, null);
        }

        /// <summary>
        /// Unlike RequestGet, strUrl is used as given and only gets a scheme; the server host is
        /// checked for being set but is not put in front.
        /// </summary>
        public static bool RequestMaker(ref HttpWebRequest request, string strUrl, bool bHttps = false)
        {
            if (string.IsNullOrEmpty(strUrl) || string.IsNullOrEmpty(m_strServerIP)) return false;

            UrlCheck(ref strUrl, bHttps);

            request = WebRequest.Create(strUrl) as HttpWebRequest;

            return true;
        }

        /// <summary>
        /// Builds one POST request per ID and keeps it in m_liveRequest; if the ID is already
        /// present, nothing is created and false is returned. ContentLength is fixed to nLen, so
        /// the caller must write exactly nLen bytes to the request stream before GetHttpRequest
        /// asks for the response.
        /// </summary>
        public static bool RequestAlive(int nID, string url, string param, long nLen)
        {
            bool bRet = false;
            if (string.IsNullOrEmpty(url)) return false;
            UrlCheck(ref url, false);

            if (!m_liveRequest.ContainsKey(nID))
            {

                byte[] data = Encoding.UTF8.GetBytes(param);

                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.Method = "POST";
                req.ContentLength = nLen;
                req.ContentType = "multipart/form-data;";
                req.Timeout = 1500;

                try
                {
                    m_liveRequest.Add(nID, req);
                    bRet = true;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "RequestAlive Connect : " + nID);
                }
                catch (System.Exception ex)
                {
                    bRet = false;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "RequestAlive Filed : " + ex.Message);
                }
            }
            return bRet;
        }

        public static HttpWebRequest GetRequest(int nID)
        {
            if (m_liveRequest.ContainsKey(nID))
            {
                return m_liveRequest[nID];
            }
            else
                return null;
        }

        /// <summary>
        /// Returns "" for an unknown ID, otherwise whatever HttpRequest returns (null when no
        /// response came). HttpRequest aborts the request, but the entry stays in the dictionary
        /// until ColseAlive removes it.
        /// </summary>
        public static string GetHttpRequest(int nID)
        {
            string strReus = "";
            if (m_liveRequest.ContainsKey(nID))
            {
                strReus = HttpRequest(m_liveRequest[nID], null);
            }
            return strReus;
        }

        /// <summary>
        /// Removes the entry if present; the result is false either way.
        /// </summary>
        public static bool ColseAlive(int nID)
        {
            if (m_liveRequest.ContainsKey(nID))
            {
                m_liveRequest.Remove(nID);
            }
            return false;
        }

        /// <summary>
        /// A server certificate is accepted only when the SSL checks report no error at all.
        /// </summary>
        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        public static string Post(string url, string param, Action<HttpStatusCode, string> onComplete = null)
        {
            if (string.IsNullOrEmpty(url)) return null;
            // The scheme is added before the body is encoded. ContentLength is the UTF-8 byte
            // count, not the character count: "中" is one character but three bytes.
            UrlCheck(ref url, false);

            byte[] data = Encoding.UTF8.GetBytes(param);
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ContentType = "application/json";
            req.Timeout = m_nTimeOut;

            try
            {
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception)
            {
                // A failure while writing the body returns null, as a request without a response
                // does.
                return null;
            }

            return HttpRequest(req, onComplete);
        }

        /// <summary>
        /// Same steps as Post but with a form-encoded content type, and the response comes back as
        /// a stream through HttpStream rather than as text.
        /// </summary>
        public static Stream PostStream(string url, string param, bool bHttps = true)
        {
            if (string.IsNullOrEmpty(url)) return null;
            UrlCheck(ref url, bHttps);
            byte[] data = Encoding.UTF8.GetBytes(param);
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.ContentType = "application/x-www-form-urlencoded;";
            req.Timeout = m_nTimeOut;

            try
            {
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + e.Message);
                return null;
            }

            return HttpStream(req);
        }

        public static string Get(string url, string param, Action<HttpStatusCode, string> onComplete = null)
        {
            if (string.IsNullOrEmpty(url)) return null;
            UrlCheck(ref url, false);

            // The query is appended to the URL, with a '?' added when param lacks one.
            if (!string.IsNullOrEmpty(param)) url = (param.StartsWith("?")) ? (url + param) : (url + "?" + param);

            // The callback is set again here, so a plain Get still uses CheckValidationResult when
            // InitServer has not run.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            System.GC.Collect();
            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "GET";
            req.ContentType = "application/json";
            req.Timeout = m_nTimeOut;
            // KeepAlive false closes the connection after this request instead of returning it to
            // the pool.
            req.KeepAlive = false;

            return HttpRequest(req, onComplete);
        }

        public static Stream GetStream(string url, string param, bool bHttps = true)
        {
            if (string.IsNullOrEmpty(url)) return null;
            UrlCheck(ref url, bHttps);

            // A non-empty param becomes the query: "a=1" is added as "?a=1", while "?a=1" is added
            // unchanged.
            if (!string.IsNullOrEmpty(param)) url = (param.StartsWith("?")) ? (url + param) : (url + "?" + param);

            HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
            req.Method = "GET";
            req.ContentType = "application/x-www-form-urlencoded";
            req.Timeout = m_nTimeOut;

            return HttpStream(req);
        }

        /// <summary>
        /// Reads the whole response as UTF-8 text. The result is null when there is no response, ""
        /// when the reader cannot be created or reading fails, and the body otherwise. onComplete
        /// gets the real status code only when a response arrived; otherwise it gets NotFound.
        /// </summary>
        public static string HttpRequest(HttpWebRequest request, Action<HttpStatusCode, string> onComplete = null)
        {
            if (null == request) return null;

            // Set on every call, because this is a process-wide setting that other code may change
            // between requests.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
            HttpWebResponse response = null;

            try
            {
                // HttpWebRequest throws a WebException for error statuses as well as for network
                // failures, so a 404 or 500 from the server also ends up in the catch and counts
                // as a failure.
                response = request.GetResponse() as HttpWebResponse;
                m_nHttpFailCount = 0;
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "Http Exception : " + ex.Message + request.Address);

                // Failures count toward GetHttpException only while the account is logged in;
                // reconnectkd is cleared on every failure.
                if (DataInfo.GetAccountStatus() == ACCOUNT_STATUS.LOGIN)
                {
                    m_nHttpFailCount++;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "尝试连接次数：" + m_nHttpFailCount);
                }
                DataInfo.reconnectkd = false;
            }

            if (null == response)
            {
                if (null != onComplete) onComplete(HttpStatusCode.NotFound, "请求远程返回为空");
                return null;
            }

            string strResult = string.Empty;
            StreamReader reader = null;

            try
            {
                reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8"));

                if (null == reader)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
                // strResult is still "" here, so this path returns an empty string and onComplete
                // is not called.
                return strResult;
            }

            try
            {
                strResult = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                strResult = string.Empty;
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.ToString());
            }
            if (null != onComplete) onComplete(response.StatusCode, strResult);

            // The response, the request and the reader are closed only after onComplete has run. A
            // return from one of the earlier failure paths skips this cleanup.
            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }
            if (reader != null)
            {
                reader.Close();
            }

            return strResult;
        }

        /// <summary>
        /// The response is not closed here; the returned stream keeps it open until the caller
        /// closes it. Only a WebException is caught, and in that case null is returned.
        /// </summary>
        public static Stream HttpStream(HttpWebRequest request)
        {
            if (null == request) return null;

            Stream stream = null;
            HttpWebResponse response = null;

            try
            {
                response = request.GetResponse() as HttpWebResponse;
                stream = response.GetResponseStream();
            }
            catch (WebException ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + MethodBase.GetCurrentMethod().Name + " Line:" + new StackTrace(new StackFrame(true)).GetFrame(0).GetFileLineNumber() + "] : " + ex.Message);
            }

            return stream;
        }

        /// <summary>
        /// The link counts as broken after a failed ping or after four failed logged-in requests in
        /// a row (more than 3). Both values are then reset by ClearHttpException, not here.
        /// </summary>
        public static bool GetHttpException()
        {
            if (m_nPingReplyMs == -1 || m_nHttpFailCount > 3)
            {
                httpException = true;
            }
            return httpException;
        }

        /// <summary>
        /// Clears the flag and every counter that can set it again, so the next GetHttpException
        /// starts from a clean state.
        /// </summary>
        public static void ClearHttpException()
        {
            httpException = false;
            m_nPingReplyMs = 0;
            m_nHttpFailCount = 0;
            m_nHttpDelayMs = 0;
            return;
        }

        public static void Ping()
        {
            // Pings when more than 30 timestamp units have passed since the last ping that got a
            // reply, or when the delay value is over 2000 or equal to -1.
            if (long.Parse(WinApi.GetTimeStamp()) - m_nLastPingTick > 30 || m_nHttpDelayMs > 2000 || m_nHttpDelayMs == -1)
            {
                string strIP = GetServerIP();
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                PingOptions pingOptions = new PingOptions();

                // 默认不分段传输
                pingOptions.DontFragment = true;
                string data = "";
                // The payload is empty, so only the ICMP header travels.
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);

                //超时时间设置
                int timeout = 10000;
                PingReply pingReply = null;

                try
                {
                    // Send is synchronous and can block for up to the 10000 ms timeout.
                    pingReply = ping.Send(strIP, timeout, buffer, pingOptions);
                }
                catch (System.Exception ex)
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "### Ping Exception1 : " + ex.Message);
                    // A ping that throws marks the link as broken and asks ThreadManager to force
                    // a stop. pingReply then stays null, so the method returns before
                    // m_nLastPingTick is updated, and the next call pings again.
                    m_nPingReplyMs = -1;
                    ThreadManager.SetThrForceStop(true);
                }
                if (null == pingReply)
                {
                    return ;
                }

                // Only a successful reply stores its round-trip time; any other status is treated
                // like the exception path.
                if (pingReply.Status == IPStatus.Success)
                {
                    m_nPingReplyMs = pingReply.RoundtripTime;

                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "Ping replay : " + m_nPingReplyMs + "ms");
                }
                else
                {
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "### Ping Exception2 : ");
                    m_nPingReplyMs = -1;
                    ThreadManager.SetThrForceStop(true);
                }

                // The stamp is updated after any reply, successful or not.
                m_nLastPingTick = long.Parse(WinApi.GetTimeStamp());
            }

        }

        /// <summary>
        /// Returns the version text found on the download page, or an empty string when it matches
        /// the local version, when the page has no version label, or on any error.
        /// </summary>
        public static string CheckVersion()
        {
            string strVersion = "";
            try
            {
                string sHTMLCode = "";
                string strURL = "http://www.vendor.example/cn/download_more_1738.html";
                string strLcVersion = "";
                
                Version verLocal = new Version(Application.ProductVersion);
                strLcVersion = verLocal.ToString();
                strLcVersion = strLcVersion.Substring(0, 5);
                using WebClient oWebClient = new WebClient();
                using System.IO.Stream oStream = oWebClient.OpenRead(strURL);
                System.Text.Encoding oEncoding = System.Text.Encoding.UTF8;
                using System.IO.StreamReader oStreamReader = new System.IO.StreamReader(oStream, oEncoding);
                sHTMLCode = oStreamReader.ReadToEnd();
                oStreamReader.Close();
                oStream.Close();

                Regex reg = new Regex("软件版本：");
                Match ma = reg.Match(sHTMLCode);
                if (ma.Success)
                {
                    // Takes 11 characters starting at the label and compares the five characters
                    // at offset 6 with the local version. The full 11-character text is returned
                    // only when they differ. A page that ends before those 11 characters makes
                    // Substring throw, which leads to "".
                    strVersion = sHTMLCode.Substring(ma.Index, 11);
                    if (strVersion.Substring(6, 5) == strLcVersion)
                    {
                        strVersion = "";
                    }
                }
                else
                {
                    // No version label on the page: no version to report.
                    strVersion = "";
                }
            }
            catch (Exception ex)
            {
                strVersion = "";
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "CheckVersion(): " + ex.Message);
            }

            return strVersion;
        }

        private static void UrlCheck(ref string url, bool bHttps = false)
        {
            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                if (DataInfo.g_bHttps)
                {
                    url = "https://" + url;
                }
                else
                {
                    url = "http://" + url;
                }
              }
        }

        /// <summary>
        /// Requests built by RequestAlive, keyed by the caller's ID; GetRequest, GetHttpRequest and
        /// ColseAlive read or remove them.
        /// </summary>
        private static Dictionary<int, HttpWebRequest> m_liveRequest = new Dictionary<int, HttpWebRequest>();
    }
}
