/*
 * A CefSharp WinForms browser subclass that installs its own life-span handler in both
 * constructors and lets other code subscribe to StartNewWindow, which OnNewWindow raises with the
 * requested URL.
 */
using CefSharp;
using CefSharp.WinForms;
using System;

namespace CyneDor
{
    public class ExtChromiumBrowser : ChromiumWebBrowser
    {
        public EventHandler escEventHandler = null;
        public ExtChromiumBrowser()
            : base(null, null)
        {
            this.LifeSpanHandler = new ExCefLifeSpanHandler();
        }

        public ExtChromiumBrowser(string url)
            : base(url, null)
        {
            this.LifeSpanHandler = new ExCefLifeSpanHandler();
        }

        public event EventHandler<NewWindowEventArgs> StartNewWindow;
        /// <summary>
        /// Raises StartNewWindow on the calling thread. Any exception thrown by a subscriber is
        /// caught here and shown in a warning box, so it never reaches the caller.
        /// </summary>
        public void OnNewWindow(NewWindowEventArgs e)
        {
            try
            {
                if (StartNewWindow != null)
                {
                    StartNewWindow(this, e);
                }
            }
            catch (Exception exception)
            {
                DorderixMessageBox.ShowWarningMessageBox(exception.ToString(), "", DorderixMessageBoxButtons.OK);
            }

        }
    }

    public class NewWindowEventArgs : EventArgs
    {
        public string url { get; set; }
        public NewWindowEventArgs(object obj, string url)
        {
            this.url = url;
        }
    }
}
