// Stand-in for the vendor framework WelmeLio.Core (not available): one-time set-up of the
// process's internet access.
using System.Net;

namespace WelmeLio.Core.WEBEngine.Helper
{
    public static class ConfigurationHelper
    {
        private static bool _initialised;

        /// <summary>Allows TLS 1.2 and later for web requests and raises the connection limit; runs once.</summary>
        public static void InitInternet()
        {
            if (_initialised)
                return;
            _initialised = true;
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            if (ServicePointManager.DefaultConnectionLimit < 8)
                ServicePointManager.DefaultConnectionLimit = 8;
        }
    }
}
