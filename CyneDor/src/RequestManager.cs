using System;
using System.IO;
using System.Net;
using System.Text;

namespace CyneDor
{
    public enum CmdType { LOGIN, EXPLORER, CONFIG }
    public enum ACTION_TYPE { LOGIN, LOGOUT, SET_ACCOUNT, CHANGE_ACCOUNT, PATHLIST, PATHINFOFILE, PATHINFOFOLDER, MKDIR, PATHRENAME, PATHMOVE, Get_ACCESS_METHOD, GET_DEV_INFO }
    public enum ERR_CODE { OPERATION_FAILED = -1, OPERATION_SUCCESS = 0 }

    /// <summary>一次请求: 请求地址 strParam, 回复 strRet, 由 ParseManager 解析出 errType</summary>
    public class WorkCmd
    {
        public CmdType cmdType;
        public ACTION_TYPE actionType;
        public string strRet = "";
        public ERR_CODE errType = ERR_CODE.OPERATION_FAILED;
        public int nParsePos = 0;
        public string strParam = "";
    }

    /// <summary>
    /// Requests to the device at ServerManage's server address, sent through HttpUtility: the Kod file
    /// manager API (with ServerManage's token) and the device's own API (api/...). Replies go to ParseManager.
    /// </summary>
    static class RequestManager
    {
        private const int ACCESS_THREAD_ID = 30;        //访问方式请求线程
        private const int CONFIG_TIMEOUT = 5000;        //设备接口超时(毫秒)

        /// <summary>请求初始化, bHttps: 是否使用 https</summary>
        public static void RequestInit(bool bHttps)
        {
            DataInfo.g_bHttps = bHttps;
            HttpUtility.InitServer(ServerManage.Instance().m_strServerIP, 443, 80);
        }

        /// <summary>在后台线程请求访问方式, 回复设置 DataInfo.g_IsAccessSend / UpdateAccessMethod</summary>
        public static void RequestAccessMethod()
        {
            ThreadManager.AddNewthread(ACCESS_THREAD_ID, new DorderixTask(AccessMethodTask));
            ThreadManager.StartThread(ACCESS_THREAD_ID);
        }

        private static void AccessMethodTask()
        {
            RequestConfig(ACTION_TYPE.Get_ACCESS_METHOD, "api/access_method");
        }

        /// <summary>获取设备信息; 设备回复且解析成功返回 true</summary>
        public static bool RequestDevInfo()
        {
            return RequestConfig(ACTION_TYPE.GET_DEV_INFO, "api/dev_info").errType == ERR_CODE.OPERATION_SUCCESS;
        }

        private static WorkCmd RequestConfig(ACTION_TYPE actionType, string strQuery)
        {
            WorkCmd cmd = new WorkCmd();
            cmd.cmdType = CmdType.CONFIG;
            cmd.actionType = actionType;
            cmd.strParam = strQuery;
            cmd.strRet = Send(strQuery, CONFIG_TIMEOUT) ?? "";
            ParseManager.ParseHttpBody(cmd);
            return cmd;
        }

        /// <summary>上传任务在以任务 id 为键的线程上运行, 返回启动时间戳</summary>
        public static string FileUpLoad(int nTaskId, DorderixTask task)
        {
            ThreadManager.AddNewthread(nTaskId, task);
            ThreadManager.StartThread(nTaskId);
            return WinApi.GetTimeStamp();
        }

        /// <summary>可道文件管理请求, 回复经 ParseManager.ParseHttpBody 解析</summary>
        public static WorkCmd RequestExplorer(ACTION_TYPE actionType, string strAction, string strParams)
        {
            WorkCmd cmd = new WorkCmd();
            cmd.cmdType = CmdType.EXPLORER;
            cmd.actionType = actionType;
            cmd.strParam = KodQuery(strAction, strParams);
            cmd.strRet = Send(cmd.strParam, HttpUtility.GetHttpTimeOUt()) ?? "";
            ParseManager.ParseHttpBody(cmd);
            return cmd;
        }

        /// <summary>可道文件管理请求, 返回回复原文, 失败为 null</summary>
        public static string RequestKod(string strAction, string strParams)
        {
            return Send(KodQuery(strAction, strParams), HttpUtility.GetHttpTimeOUt());
        }

        /// <summary>空文件上传地址(完整 URL)</summary>
        public static WorkCmd MakeUpLoadZeroFileUrl(string strDir, string strLocalPath)
        {
            WorkCmd cmd = new WorkCmd();
            cmd.cmdType = CmdType.EXPLORER;
            cmd.strParam = (DataInfo.g_bHttps ? "https://" : "http://") + ServerManage.Instance().m_strServerIP + "/"
                + KodQuery("fileUpload", "&upload_to=" + Uri.EscapeDataString(strDir) + "&name=" + Uri.EscapeDataString(Path.GetFileName(strLocalPath)) + "&size=0&chunk=0&chunks=1");
            return cmd;
        }

        /// <summary>上传一个分片(multipart: name, size, chunk, chunks, file); 设备接收返回 true</summary>
        public static bool MakeUpLoadUrl(string strDir, string strName, byte[] data, long lFileLen, long lChunks, long lChunk)
        {
            HttpWebRequest request = MakeRequest(KodQuery("fileUpload", "&upload_to=" + Uri.EscapeDataString(strDir)));
            if (request == null)
            {
                return false;
            }
            string strBoundary = "----CyneDor" + DateTime.Now.Ticks.ToString("x");
            StringBuilder sb = new StringBuilder();
            string[,] fields = { { "name", strName }, { "size", lFileLen.ToString() }, { "chunk", lChunk.ToString() }, { "chunks", lChunks.ToString() } };
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                sb.Append("--" + strBoundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i, 0] + "\"\r\n\r\n" + fields[i, 1] + "\r\n");
            }
            sb.Append("--" + strBoundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + strName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] head = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + strBoundary + "--\r\n");

            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + strBoundary;
            request.ContentLength = head.Length + data.Length + tail.Length;
            request.AllowWriteStreamBuffering = false;
            request.Timeout = HttpUtility.GetHttpTimeOUt();
            request.KeepAlive = false;
            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(head, 0, head.Length);
                    stream.Write(data, 0, data.Length);
                    stream.Write(tail, 0, tail.Length);
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.WriteLine(RuntimeLog.LogType.Exception, "MakeUpLoadUrl: " + ex.Message);
                return false;
            }
            WorkCmd cmd = new WorkCmd();
            cmd.strRet = HttpUtility.HttpRequest(request, null);
            return ParseManager.ParseCodeInfo(cmd) == 0;
        }

        private static string KodQuery(string strAction, string strParams)
        {
            return "?explorer/" + strAction + "&accessToken=" + ServerManage.Instance().GetKodToken() + strParams;
        }

        // GET 请求设备, 失败返回 null
        private static string Send(string strQuery, int nTimeOut)
        {
            HttpWebRequest request = MakeRequest(strQuery);
            if (request == null)
            {
                return null;
            }
            request.Method = "GET";
            request.Timeout = nTimeOut;
            request.KeepAlive = false;
            return HttpUtility.HttpRequest(request, null);
        }

        // 以 ServerManage 的服务器地址建请求, 协议由 DataInfo.g_bHttps 决定
        private static HttpWebRequest MakeRequest(string strQuery)
        {
            string strIP = ServerManage.Instance().m_strServerIP;
            if (HttpUtility.GetServerIP() != strIP)
            {
                HttpUtility.InitServer(strIP, 443, 80);
            }
            HttpWebRequest request = null;
            if (!HttpUtility.RequestMaker(ref request, strIP + "/" + strQuery, DataInfo.g_bHttps))
            {
                return null;
            }
            return request;
        }
    }
}
