/*
 * Identifies a device reachable either over the network or through a WinUSB instance path, and
 * decides when two descriptions refer to the same device. The typed Equals holds the matching
 * rules, and Equals(object), == and != all lead into it after handling identity and null.
 * GetHashCode stays constant so hashing never contradicts those loose rules.
 */
using System;
using IXVEVO.HttpProvider.Abstractions;

namespace IXVEVO.HttpProvider
{
    public class DeviceInfo : IDeviceInfo, IEquatable<IDeviceInfo>
    {
        public string IpAddress { get; set; }

        public bool IsNetworkConnected { get; set; }

        public string HostName { get; set; }

        public string WinUsbDeviceInstancePath { get; set; }

        #region Implementation of IEquatable<IDeviceInfo>

        public bool Equals(IDeviceInfo device)
        {
            if (device == null)
                return false;

            if (IsNetworkConnected && device.IsNetworkConnected)
            {
                return (!string.IsNullOrEmpty(IpAddress) && IpAddress.Equals(device.IpAddress) &&
                        (string.IsNullOrEmpty(HostName) || string.IsNullOrEmpty(device.HostName) || HostName.Equals(device.HostName)));
            }

            return (!IsNetworkConnected && !device.IsNetworkConnected && (WinUsbDeviceInstancePath != null && WinUsbDeviceInstancePath.Equals(device.WinUsbDeviceInstancePath)));
        }

        #endregion Implementation of IEquatable<IDeviceInfo>

        public override bool Equals(object obj)
        {
            bool bEqual = false;

            if (obj == this)
                bEqual = true;
            else if (obj == null || this == null)
                bEqual = false;
            else
            {
                // Any IDeviceInfo implementation can compare equal, not just DeviceInfo; objects
                // of other types give false.
                var testSourceInfo = obj as IDeviceInfo;
                if (testSourceInfo != null && Equals(testSourceInfo))
                    bEqual = true;
            }
            return bEqual;
        }

        public static bool operator ==(DeviceInfo device1, DeviceInfo device2)
        {
            if (ReferenceEquals(device1, device2))
                return true;

            //If one is null, but not both, return false.
            if (((object)device1 == null) || ((object)device2 == null))
                return false;

            return device1.Equals(device2);
        }

        public static bool operator !=(DeviceInfo device1, DeviceInfo device2)
        {
            if (ReferenceEquals(device1, device2))
                return false;

            //If one is null, but not both, return true.
            if (((object)device1 == null) || ((object)device2 == null))
                return true;

            return !(device1 == device2);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
