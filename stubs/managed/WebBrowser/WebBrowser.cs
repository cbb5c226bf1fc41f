// Stand-in for the IE WebBrowser control (System.Windows.Forms.WebBrowser has no engine under Mono:
// Navigate sends nothing, DocumentCompleted never fires, Document is null). It renders nothing.
// Navigate loads the address over HTTP on a worker thread with a cookie container kept for the
// browser's life, then raises DocumentCompleted on the thread that called Navigate (the UI thread).
// Document.Cookie gives the page's script-visible cookies as "name=value; ..." (empty when the page
// could not be loaded, as for IE's error page). ScriptErrorsSuppressed is only kept.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PlainBrowser
{
    public class WebBrowser : Control
    {
        private CookieContainer m_cookies = new CookieContainer();
        private HtmlDocument m_document = null;

        public bool ScriptErrorsSuppressed { get; set; }

        /// <summary>最近载入完成的页面; 还没有载入完成时为 null</summary>
        public HtmlDocument Document
        {
            get { return m_document; }
        }

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public void Navigate(string urlString)
        {
            Uri uri = new Uri(urlString);
            SynchronizationContext context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(delegate
            {
                HtmlDocument document = Load(uri);
                context.Post(delegate
                {
                    if (IsDisposed)
                    {
                        return;
                    }
                    m_document = document;
                    if (DocumentCompleted != null)
                    {
                        DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(document.Url));
                    }
                }, null);
            });
        }

        private HtmlDocument Load(Uri uri)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.CookieContainer = m_cookies;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // 脚本只能看到非 HttpOnly 的 cookie
                    List<string> listCookie = new List<string>();
                    foreach (Cookie cookie in m_cookies.GetCookies(response.ResponseUri))
                    {
                        if (!cookie.HttpOnly)
                        {
                            listCookie.Add(cookie.Name + "=" + cookie.Value);
                        }
                    }
                    return new HtmlDocument(response.ResponseUri, string.Join("; ", listCookie.ToArray()));
                }
            }
            catch (Exception)
            {
                // 载入失败: 与 IE 的错误页一样没有 cookie
                return new HtmlDocument(uri, "");
            }
        }
    }

    /// <summary>载入的页面: 地址和 cookie</summary>
    public class HtmlDocument
    {
        public HtmlDocument(Uri url, string strCookie)
        {
            Url = url;
            Cookie = strCookie;
        }

        public Uri Url { get; private set; }
        public string Cookie { get; private set; }
    }
}
