using CefSharp;
using System;

namespace CyneDor
{
    /// <summary>
    /// 新窗口处理: 页面要打开新窗口时不弹出, 交给 ExtChromiumBrowser.OnNewWindow (StartNewWindow 事件)。
    /// </summary>
    class ExCefLifeSpanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, string targetUrl, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            ExtChromiumBrowser browser = chromiumWebBrowser as ExtChromiumBrowser;
            if (browser != null)
            {
                // 回调在浏览器线程, 事件在界面线程
                browser.BeginInvoke(new Action(() => browser.OnNewWindow(new NewWindowEventArgs(null, targetUrl))));
            }
            return true;
        }
    }
}
