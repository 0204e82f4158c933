/*
 * Takes no parameters and has no callback, so the returned bool is its only output.
 */
using System.Threading.Tasks;

namespace IXVEVO.LedmProvider.Abstractions
{
    public interface INetAppsCapHelper : ILedmHelper
    {
        Task<bool> IsProxySupported();
    }
}
