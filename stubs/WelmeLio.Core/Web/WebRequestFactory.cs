// Stand-in for the vendor framework WelmeLio.Core (not available): the application's proxy
// settings and the factory that makes web requests with them.
using System.Net;
using WelmeLio.Core.WEB.Location;
using WelmeLio.Core.WEB.ProxyManager.Model;

namespace WelmeLio.Core.WEB.ProxyManager.Model
{
    /// <summary>A proxy server by address and port; <see cref="Empty"/> means no proxy is set.</summary>
    public class ProxyConfig
    {
        public static ProxyConfig Empty { get; } = new ProxyConfig(string.Empty, 0, true);

        public ProxyConfig(string address, int port, bool bypassLocal)
        {
            Address = address ?? string.Empty;
            Port = port;
            BypassLocal = bypassLocal;
        }

        public string Address { get; }

        public int Port { get; }

        /// <summary>Local addresses are reached directly, not through the proxy.</summary>
        public bool BypassLocal { get; }
    }
}

namespace WelmeLio.Core.WEB.Interface
{
    /// <summary>The host's internet settings, found through the zone's services.</summary>
    public interface IInternetEnvironmentService
    {
        ProxyConfig ProxyConfig { get; }
    }
}

namespace WelmeLio.Core.WEB.Extensions
{
    public static class WebRequestFactory
    {
        /// <summary>
        /// A GET request for <paramref name="url"/> (an http or https address) that accepts
        /// compressed replies, sent with <paramref name="credentials"/> when given and through
        /// <paramref name="proxy"/> when one is set.
        /// </summary>
        public static HttpWebRequest CreateRequest(Url url, ICredentials credentials, ProxyConfig proxy)
        {
            var request = (HttpWebRequest)WebRequest.Create(url.ToString());
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (credentials != null)
                request.Credentials = credentials;
            if (proxy != null && proxy.Address.Length > 0)
                request.Proxy = new WebProxy(proxy.Address, proxy.Port) { BypassProxyOnLocal = proxy.BypassLocal };
            return request;
        }
    }
}
