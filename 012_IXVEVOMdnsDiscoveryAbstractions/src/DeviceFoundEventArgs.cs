/*
 * Carries the device reported by a DeviceFound event; it is set in the constructor and cannot be
 * changed afterwards.
 */
using System;

namespace IXVEVO.MdnsDiscovery.Abstractions
{
    public class DeviceFoundEventArgs : EventArgs
    {
        public DeviceFoundEventArgs(IDnsDevice bonjourDevice)
        {
            BonjourDevice = bonjourDevice;
        }

        public IDnsDevice BonjourDevice
        {
            get;
            private set;
        }
    }
}
