// Stand-in for the outside Cyotek helper of the same name: sets the browser emulation version
// (IE 11 standards mode) of the embedded WebBrowser control for this exe in the registry.
// Mono keeps the registry in files (HOME / MONO_REGISTRY_PATH choose where).
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Cyotek.ApplicationServices.Windows.Forms
{
    static class InternetExplorerBrowserEmulation
    {
        private const string m_strKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const int m_nIE11 = 11000;

        public static bool SetBrowserEmulationVersion()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_strKey))
                {
                    key.SetValue(Path.GetFileName(Application.ExecutablePath), m_nIE11, RegistryValueKind.DWord);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
