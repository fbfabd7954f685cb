/*
 * Builds the proxy configuration from application settings: when UseProxy is off, which is the
 * default, it returns ProxyConfig.Empty. Otherwise it builds one from the stored address, port and
 * bypass-local flag, defaulting to an empty address, port 8080 and bypassing local addresses.
 */
using DataApp.Shared.WPFGUI.Constant;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.WEB.ProxyManager.Model;

namespace DataApp.Shared.WPFGUI.SettingsSpecialised
{
    public static class NetworkSettings
    {
        public static ProxyConfig LoadProxyConfig(Setting ssSettings)
        {
            if (ssSettings.GetValue<bool>(OptionPathApplication.UseProxy, false))
            {
                return new ProxyConfig(
                        ssSettings.GetValue<string>(OptionPathApplication.ProxyAddress, string.Empty),
                        ssSettings.GetValue<int>(OptionPathApplication.ProxyPort, 8080),
                        ssSettings.GetValue<bool>(OptionPathApplication.ProxyBypassLocal, true)
                    );
            }
            return ProxyConfig.Empty;
        }
    }
}
