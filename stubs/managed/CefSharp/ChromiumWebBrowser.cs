using System.Windows.Forms;

// SKELETON (owner: main window work)
namespace CefSharp
{
    public interface ILifeSpanHandler { }
    public interface IRequestContext { }
}
namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser(string address, CefSharp.IRequestContext requestContext) { }
        public CefSharp.ILifeSpanHandler LifeSpanHandler { get; set; }
    }
}
