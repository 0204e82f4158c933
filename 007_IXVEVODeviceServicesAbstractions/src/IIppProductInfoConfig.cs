/*
 * IPP queries for device information, covering supplies, tray levels, capabilities, status, make
 * and model, identifiers and ready media, each returning Task<bool> and handing its data to an
 * Action callback.
 */
using IXVEVO.DeviceServices.Definitions;
using IXVEVO.IppProvider.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IIppProductInfoConfig : IIppService
    {
        /// <summary>
        /// Every member here takes isRemote defaulting to false, alongside the separate local and
        /// remote handler factories that IIppService declares.
        /// </summary>
        Task<bool> GetSupplies(System.Action<List<SupplyData>> setSupplies, bool isRemote = false);

        Task<bool> GetTrayLevelInfo(System.Action<List<InputTrayInfoContainer>> setTrayInfoContainer, bool isRemote = false);

        Task<bool> GetPrinterCapabilities(System.Action<PrinterCapabilites> setCapabilities, bool isRemote = false);

        Task<bool> GetDeviceStatus(System.Action<IStatus> setStatus, bool isRemote = false);

        Task<bool> GetMakeAndModel(System.Action<string> setMakeAndModel, bool isRemote = false);

        Task<bool> GetDeviceId(System.Action<string> setDeviceId, bool isRemote = false);

        Task<bool> GetUuid(System.Action<string> setUuid, bool isRemote = false);

        Task<bool> GetPrinterReadyCapabilities(System.Action<List<IMediaCollection>> setMediaColReadyAttributes, bool isRemote = false);
    }
}
