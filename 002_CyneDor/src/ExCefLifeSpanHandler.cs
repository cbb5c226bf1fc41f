using CefSharp;

namespace CyneDor
{
    // SKELETON (owner: main window work)
    class ExCefLifeSpanHandler : ILifeSpanHandler
    {
    }
}
