#region Imports...
using System;
using System.Net;
using System.Web;
#endregion

namespace PrileZo.com
{
    /// <summary>
    /// The tools that request a URL a visitor enters request no address of the server's own machine or
    /// network (loopback, private, link-local); the address and port the visitor reached this site on are allowed.
    /// </summary>
    public static class LocalAddress
    {
        // throws when url leads to such an address
        public static void Refuse(Uri url, HttpRequest request)
        {
            foreach (IPAddress found in Dns.GetHostAddresses(url.DnsSafeHost)) {
                IPAddress address = found.IsIPv4MappedToIPv6 ? found.MapToIPv4() : found;
                if (address.ToString() == request.ServerVariables["LOCAL_ADDR"] && url.Port.ToString() == request.ServerVariables["SERVER_PORT"]) continue;

                byte[] b = address.GetAddressBytes();
                if (IPAddress.IsLoopback(address) || address.IsIPv6LinkLocal || address.IsIPv6SiteLocal || address.Equals(IPAddress.IPv6Any)
                    || (b.Length == 16 && (b[0] & 0xfe) == 0xfc)
                    || (b.Length == 4 && (b[0] == 0 || b[0] == 10 || (b[0] == 172 && (b[1] & 0xf0) == 16) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254))))
                    throw new Exception("Unable to request '" + url.Host + "', an address of the server's own network.");
            }
        }
    }
}
