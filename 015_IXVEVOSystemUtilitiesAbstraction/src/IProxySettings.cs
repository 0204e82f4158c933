/*
 * Proxy server host, port, domain and credentials, all settable, as returned by the connection
 * helper's proxy lookup.
 */
namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface IProxySettings
    {
        string Host { get; set; }
        int Port { get; set; }
        string Domain { get; set; }
        string Username { get; set; }
        string Password { get; set; }
    }
}
