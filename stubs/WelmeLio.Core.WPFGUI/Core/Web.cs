// Stand-in for the vendor framework WelmeLio.Core.WEB (not available): proxy settings.
namespace WelmeLio.Core.WEB.ProxyManager.Model
{
    public class ProxyConfig
    {
        public static readonly ProxyConfig Empty = new ProxyConfig(string.Empty, 0, true);

        public ProxyConfig(string address, int port, bool bypassLocal)
        {
            Address = address;
            Port = port;
            BypassLocal = bypassLocal;
        }

        public string Address { get; }

        public int Port { get; }

        public bool BypassLocal { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Address);
    }
}
