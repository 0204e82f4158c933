/*
 * Declares a device service that maps a device to a CDM handler and creates CDM helpers.
 */
using System;
using IXVEVO.CdmProvider.Abstractions;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ICdmService : IDeviceService
    {
        Func<DeviceDataContract, ICdmHandler> CdmHandlerFactory { get; set; }
        T CreateHelper<T>() where T : ICdmHelper;
    }
}
