/*
 * Base contract for IPP services, extending IDeviceService with settable handler factories, a
 * print resource path and remote-printer settings.
 */
using IXVEVO.IppProvider.Abstractions;
using System;
using System.Collections.Generic;


namespace IXVEVO.DeviceServices.Abstractions
{
    public interface IIppService : IDeviceService
    {
        Func<DeviceDataContract, IIppProtocol> IppHandlerFactory { get; set; }
        Func<string, IIppProtocol> IppHandlerRemoteFactory { get; set; }
        string IppPrintResourcePath { get; set; }
        bool IsRemotePrinter { get; set; }
        /// <summary>
        /// Holds a single header name and value pair.
        /// </summary>
        KeyValuePair<string, string> RemoteHttpAuthorizationHeader { get; set; }
    }
}
