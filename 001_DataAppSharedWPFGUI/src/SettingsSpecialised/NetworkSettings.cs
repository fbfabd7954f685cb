using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.WEB.ProxyManager.Model;

namespace DataApp.Shared.WPFGUI.SettingsSpecialised
{
    public static class NetworkSettings
    {
        /// <summary>
        /// When the proxy is disabled the stored address and port are ignored and ProxyConfig.Empty
        /// is returned; otherwise an absent port becomes 8080.
        /// </summary>
        public static ProxyConfig LoadProxyConfig(Setting ssSettings)
        {
            if (ssSettings.GetValue<bool>("Proxy/Enabled", false))
            {
                return new ProxyConfig(
                        ssSettings.GetValue<string>("Proxy/Address", string.Empty),
                        ssSettings.GetValue<int>("Proxy/Port", 8080),
                        ssSettings.GetValue<bool>("Proxy/BypassLocal", true)
                    );
            }
            return ProxyConfig.Empty;
        }
    }
}
