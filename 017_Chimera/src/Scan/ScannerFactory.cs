using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using DeviceType = Chimera.Discovery.DataModel.DiscoveredDevice.DeviceType;

namespace Chimera.Scan
{
    /// <summary>
    /// Creates the scanner for a discovered device, choosing among the protocols the device
    /// advertises.
    /// </summary>
    public static class ScannerFactory
    {
        /// <summary>
        /// When set, eSCL runs over HTTPS on devices that advertise the secure service.
        /// </summary>
        public static bool SecureScan { get; set; } = true;

        /// <summary>
        /// The protocols to try for a device, best first: eSCL (secure first when SecureScan and the
        /// device offers it), LEDM, LaserJet SOAP, then WS-Scan.
        /// </summary>
        public static List<DeviceType> GetProtocols(DiscoveredDevice device)
        {
            var protocols = new List<DeviceType>();
            var types = device.DeviceTypes;
            if (SecureScan && types.Contains(DeviceType.eSCLSecure))
            {
                protocols.Add(DeviceType.eSCLSecure);
            }

            if (types.Contains(DeviceType.eSCL) || (!SecureScan && types.Contains(DeviceType.eSCLSecure)))
            {
                protocols.Add(DeviceType.eSCL);
            }

            foreach (var type in new[] { DeviceType.RESTScan, DeviceType.LJSoapScan, DeviceType.WSScan })
            {
                if (types.Contains(type))
                {
                    protocols.Add(type);
                }
            }

            return protocols;
        }

        /// <summary>
        /// Creates and initialises the scanner for one protocol. The scanner is null unless the
        /// status is OK.
        /// </summary>
        public static async Task<Tuple<IScanner, ScanStatus>> CreateScanner(DiscoveredDevice device, DeviceType protocol, CancellationTokenSource cts = null)
        {
            using (new Logging("ScannerFactory", "CreateScanner"))
            {
                Logging.Write("Creating {0} scanner for {1}", protocol, device.Address);
                switch (protocol)
                {
                    case DeviceType.eSCLSecure:
                        return await EsclScanner.FromIPAddress(device.Address, true, true, cts);
                    case DeviceType.eSCL:
                        return await EsclScanner.FromIPAddress(device.Address, true, false, cts);
                    case DeviceType.RESTScan:
                        return await RESTScanner.FromIPAddress(device.Address, cts);
                    case DeviceType.LJSoapScan:
                        return await FromSoapScanner(new LJSoapScanDevice(device.Address), cts);
                    case DeviceType.WSScan:
                        return await FromSoapScanner(new WSScanDevice(device.ServiceEndpoint), cts);
                    default:
                        return new Tuple<IScanner, ScanStatus>(null, ScanStatus.InvalidParameter);
                }
            }
        }

        private static async Task<Tuple<IScanner, ScanStatus>> FromSoapScanner(SoapScanDevice scanner, CancellationTokenSource cts)
        {
            bool valid = await scanner.IsValid(cts);
            if (cts != null && cts.IsCancellationRequested)
            {
                return new Tuple<IScanner, ScanStatus>(null, ScanStatus.Canceled);
            }

            return valid ? new Tuple<IScanner, ScanStatus>(scanner, ScanStatus.OK) : new Tuple<IScanner, ScanStatus>(null, ScanStatus.ScanUnreachable);
        }
    }
}
