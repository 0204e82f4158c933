/*
 * LEDM queries for product info, host name and MAC address, each delivered through an Action
 * callback, plus a SetTimeStamp call taking no arguments.
 */
using IXVEVO.DeviceServices.Definitions;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ILedmProductInfoConfig : ILedmService
    {
        Task<bool> GetProductInfo(System.Action<ProductInfoContainer> setProductInfo);

        Task<bool> GetHostName(System.Action<string> getHostName);

        Task<bool> GetMacAddress(System.Action<string> getMacAddress);

        Task<bool> SetTimeStamp();
    }
}
