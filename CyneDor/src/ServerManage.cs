/*
 * Keeps the connection state for the WEB server: its IP, the cookie from the IE login, and the
 * access token. StartGetToken stores the cookie, reads a login id from it, then requests the token
 * over HTTP or HTTPS as DataInfo.g_bHttps selects. On success it marks the account as logged in
 * and refreshes the tree list, then sets up the backup path and config file. One shared object is
 * reached through Instance(), and m_strServerIP must be set before URLs or token requests give
 * usable results.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;

namespace CyneDor
{
     class ServerManage
    {
        public string m_strServerIP = string.Empty;  //记录WEB服务器IP
        private string m_strKodToken = string.Empty;     //记录可道 Token
        private string m_strCookie = string.Empty;      //IE登录获取的Cookie
        private string m_strTokenTimeStamp = string.Empty;     //记录可道 Token 更新时间
        public ServerManage() 
        {
        }
        /// <summary>
        /// StartGetToken does its work only while this is null.
        /// </summary>
        private static DorderixThread m_thread = null;
        private static ServerManage m_instance = null;     //记录对象的静态指针
        /// <summary>
        /// Creates the shared object on the first call and returns that same object until Dispose
        /// clears it.
        /// </summary>
        public static ServerManage Instance()
        {
            if (m_instance == null)
            {
                m_instance = new ServerManage();
            }

            return m_instance;
        }
        /// <summary>
        /// Only drops the static reference. The next Instance call builds a fresh object with an
        /// empty IP, cookie and token.
        /// </summary>
        public static void Dispose()
        {
            if (m_instance != null)
            {
                m_instance = null;
            }
        }
        public string GetKodHomeUrl()
        {
            string strUrl = string.Empty;
            if (!string.IsNullOrEmpty(m_strServerIP))
            {
                if(!DataInfo.g_bHttps)
                    strUrl = "http://" + m_strServerIP + "/explorer/";
                else
                    strUrl = "https://" + m_strServerIP + "/explorer/";
            }

            return strUrl;
        }
        public void SetKodToken(string strToken)
        {
            m_strKodToken = strToken;
        }
        public string GetKodToken()
        {
            return m_strKodToken;
        }

        public void StartGetToken(string strCookie)
        {
            try
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "tttt可道初始化3");

                // A null or empty cookie makes the whole call do nothing. The cookie is stored
                // before the token request because that request sends m_strCookie, and the
                // request's return value is not checked.
                if (m_thread == null && !string.IsNullOrEmpty(strCookie))
                {
                    m_strCookie = strCookie;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "tttt可道初始化4");
                    ParseCookie(strCookie);

                    ConnectToServerGetKodToken();
                    DataInfo.g_strPCUserName = System.Environment.UserName; //获取本机登陆用户名
                    DataInfo.g_strPcName = System.Environment.MachineName;   //获取本机计算机名
                    DataInfo.g_strBackUpPath = DataInfo.g_strMyDocumentPath + "备份/" + DataInfo.g_strPcName + "-" + DataInfo.g_strPCUserName;
                    RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, " DataInfo.g_strBackUpPath=" + DataInfo.g_strBackUpPath);
                    // Config.ini is created with defaults only when it does not already exist.
                    if (!DataInfo.ExistIniFile("Config.ini"))
                    {
                        DataInfo.InitConfigFile();
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception here is logged and clears DataInfo.reconnectkd.
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.ToString());
                DataInfo.reconnectkd = false;
            }
        }
        /// <summary>
        /// Returns -1 only when the request throws. HttpRequest gives null instead of throwing when
        /// the device does not answer, so that returns 0 too. No reply or a reply without a token
        /// sets DataInfo.reconnectkdfaile.
        /// </summary>
        public int ConnectToServerGetKodToken()
        {
            int nRet = -1;

            string url = string.Empty;
            if(!DataInfo.g_bHttps)
                url = "http://" + m_strServerIP + "/?user/accessToken";
            else
                url = "https://" + m_strServerIP + "/?user/accessToken";

            if (string.IsNullOrEmpty(url))
            {
                return -1;
            }
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "GET";
            request.ContentType = "application/json";
            // The 10-second timeout and the disabled keep-alive apply to this single request.
            request.Timeout = 10000;

            //设置cookie
            request.KeepAlive = false;
            // The cookie string is sent as given, as a raw Cookie header.
            request.Headers.Add("Cookie",m_strCookie);
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "ConnectToServerGetKodToken:   " + request.Address.ToString());
            string strRes = "";
            //获取返回值字符串
            try
            {
                strRes = HttpUtility.HttpRequest(request, null);
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "class [" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "] -- Funcation : [" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
                DataInfo.reconnectkd = false;
                return -1;
            }

            // The token is read from the "data" key of the reply; an empty or missing value leaves
            // m_strKodToken empty.
            m_strKodToken = ParseManager.ParseKeyValue("data", strRes, true);
            if(string.IsNullOrEmpty(m_strKodToken))
            {
                DataInfo.reconnectkdfaile = true;
            }
            RuntimeLog.WriteLine(RuntimeLog.LogType.Normal, "m_strKodToken:" + (string.IsNullOrEmpty(m_strKodToken) ? "empty" : "received"));
            {
                if (!string.IsNullOrEmpty(m_strKodToken))
                {
                    DataInfo.SetAccountStatus(ACCOUNT_STATUS.LOGIN);
                }
            }

            // The timestamp and the tree list are refreshed even when no token came back.
            m_strTokenTimeStamp = WinApi.GetTimeStamp();    //记录下更新Token的时间
            DataInfo.GetTreeList();
            return 0;
        }
        //解析cookie
        private void ParseCookie(string cookie)
        {
            // Takes the text after the first '=' of the first ';'-separated part that contains
            // "kodUserID" and has a non-empty value. For "a=1; kodUserID=42" this gives "42".
            // Parts without '=' are skipped, and g_strNewLoginId stays unchanged if nothing
            // matches.
            string[] cookiearr = cookie.Split(';');
            foreach (string str in cookiearr)
            {
                if (str.Contains("kodUserID"))
                {
                    string[] cookiearrc = str.Split('=');
                    if (cookiearrc.Length < 2)
                        continue;
                    if (!string.IsNullOrEmpty(cookiearrc[1]))
                    {
                        DataInfo.g_strNewLoginId = cookiearrc[1];
                        break;
                    }
                }
            }
           

        }
    }
}
