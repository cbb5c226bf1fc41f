// Stand-in for CefSharp.WinForms (the embedded Chromium renderer, Windows-only and not served here).
// A plain control: ChromiumWebBrowser loads its address over HTTP with the global cookie store,
// shows the page title and address (and the page text), and raises FrameLoadEnd on its loading
// thread, as CefSharp does. Cef.GetGlobalCookieManager() reads that cookie store.
// There is no script engine here, so no page ever opens a popup through ILifeSpanHandler.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public interface IRequestContext { }

    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
    }

    /// <summary>弹出窗口回调</summary>
    public interface ILifeSpanHandler
    {
        /// <summary>Called before a page opens a new window; true cancels the popup.</summary>
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, out IWebBrowser newBrowser);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public string Url { get; private set; }
        /// <summary>0 when no response came</summary>
        public int HttpStatusCode { get; private set; }

        public FrameLoadEndEventArgs(string url, int httpStatusCode)
        {
            Url = url;
            HttpStatusCode = httpStatusCode;
        }
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public interface ICookieManager
    {
        Task<List<Cookie>> VisitUrlCookiesAsync(string url, bool includeHttpOnly);
    }

    public static class Cef
    {
        /// <summary>全局 cookie (所有 requestContext 为 null 的浏览器共用)</summary>
        internal static CookieContainer m_cookies = new CookieContainer();

        private class CookieManager : ICookieManager
        {
            public Task<List<Cookie>> VisitUrlCookiesAsync(string url, bool includeHttpOnly)
            {
                List<Cookie> list = new List<Cookie>();
                foreach (System.Net.Cookie c in m_cookies.GetCookies(new Uri(url)))
                {
                    if (includeHttpOnly || !c.HttpOnly)
                    {
                        list.Add(new Cookie { Name = c.Name, Value = c.Value });
                    }
                }
                return Task.FromResult(list);
            }
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return new CookieManager();
        }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, CefSharp.IWebBrowser
    {
        private string m_strAddress;
        private string m_strTitle = "";
        private string m_strText = "";

        public CefSharp.ILifeSpanHandler LifeSpanHandler { get; set; }
        public string Address { get { return m_strAddress; } }

        /// <summary>Raised on the loading thread, not the UI thread.</summary>
        public event EventHandler<CefSharp.FrameLoadEndEventArgs> FrameLoadEnd;

        public ChromiumWebBrowser(string address, CefSharp.IRequestContext requestContext)
        {
            m_strAddress = address;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!string.IsNullOrEmpty(m_strAddress))
            {
                Load(m_strAddress);
            }
        }

        public void Load(string url)
        {
            m_strAddress = url;
            m_strTitle = "";
            m_strText = "正在加载...";
            Invalidate();
            ThreadPool.QueueUserWorkItem(delegate { LoadPage(url); });
        }

        private void LoadPage(string url)
        {
            int nStatus = 0;
            string strBody;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = CefSharp.Cef.m_cookies;
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    nStatus = (int)response.StatusCode;
                    url = response.ResponseUri.ToString();
                    strBody = reader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                nStatus = response == null ? 0 : (int)response.StatusCode;
                strBody = "<title>无法访问此网站</title>" + ex.Message;
            }
            Match title = Regex.Match(strBody, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string strTitle = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : url;
            string strText = Regex.Replace(Regex.Replace(strBody, "<(script|style|title)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline), "<[^>]+>", " ");
            strText = WebUtility.HtmlDecode(Regex.Replace(strText, "[ \t]*\n[\\s]*", "\n").Trim());
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(() =>
                {
                    m_strAddress = url;
                    m_strTitle = strTitle;
                    m_strText = strText;
                    Invalidate();
                }));
            }
            if (FrameLoadEnd != null)
            {
                FrameLoadEnd(this, new CefSharp.FrameLoadEndEventArgs(url, nStatus));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            using (Font fontTitle = new Font(Font.FontFamily, 11f, FontStyle.Bold))
            using (Brush brushBar = new SolidBrush(Color.FromArgb(242, 242, 242)))
            {
                g.FillRectangle(brushBar, 0, 0, Width, 56);
                TextRenderer.DrawText(g, m_strTitle, fontTitle, new Rectangle(8, 4, Width - 16, 24), Color.Black, TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(g, m_strAddress, Font, new Rectangle(8, 30, Width - 16, 20), Color.FromArgb(80, 80, 80), TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(g, m_strText, Font, new Rectangle(8, 64, Width - 16, Height - 72), Color.FromArgb(51, 51, 51), TextFormatFlags.WordBreak);
                g.DrawRectangle(Pens.LightGray, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
