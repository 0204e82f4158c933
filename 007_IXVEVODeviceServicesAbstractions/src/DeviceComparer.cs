/*
 * Decides whether two device records describe the same physical device, and derives a hash code
 * for one record. The equality check first requires both records to agree on network versus USB
 * connection. It then tries identifiers in a fixed order and returns at the first that proves a
 * match. Network devices fall back through model plus IP address, UUID, WFD interface id and WSD
 * port name; USB devices use container id, serial number or USB id. The hash combines one
 * connection-specific identifier with DeviceGuid.
 */
namespace IXVEVO.DeviceServices.Abstractions
{
    using System;

    public static class DeviceComparer
    {
        public static Boolean AreEqual(DeviceDataContract thisDevice, DeviceDataContract device)
        {
            //Critical comparison which shouldn't change, should be reliable and enough to compare both types of device(USB and network)
            if (Object.ReferenceEquals(device, thisDevice))
            {
                return true;
            }

            if (device == null || thisDevice == null)
            {
                return false;
            }
            
            // Records with differing connection types never match; control falls through to the
            // final false.
            if (thisDevice.IsNetworkConnected == device.IsNetworkConnected)
            {
                
                // A shared non-empty serial number matches in either connection type, except for
                // the one excluded serial value; the comparison is ordinal and case-sensitive.
                if (!String.IsNullOrEmpty(thisDevice.SerialNumber) && !String.IsNullOrEmpty(device.SerialNumber)
                    && thisDevice.SerialNumber.Equals(device.SerialNumber) && !thisDevice.SerialNumber.Equals("000000000010"))
                {
                    return true;
                }
                
                if (thisDevice.IsNetworkConnected)
                {
                    if (((!String.IsNullOrEmpty(thisDevice.ModelSeriesName) && thisDevice.ModelSeriesName.Equals(device.ModelSeriesName)) ||
                        (!String.IsNullOrEmpty(thisDevice.ModelName) && thisDevice.ModelName.Equals(device.ModelName))||
                        (!String.IsNullOrEmpty(thisDevice.ModelSeriesName) && thisDevice.ModelSeriesName.Equals(device.ModelName))) &&
                        (!String.IsNullOrEmpty(thisDevice.IpAddress) && !String.IsNullOrEmpty(device.IpAddress) && String.Equals(thisDevice.IpAddress, device.IpAddress, StringComparison.OrdinalIgnoreCase) && thisDevice.IsOnline && device.IsOnline))
                    {
                        return true;
                    }

                    if (!String.IsNullOrEmpty(thisDevice.Uuid) && !String.IsNullOrEmpty(device.Uuid))
                    {
                        // Lower-casing and stripping the "urn:uuid:" prefix lets "urn:uuid:ABC"
                        // and "abc" compare equal.
                        var uuid1 = thisDevice.Uuid.ToLower().Replace("urn:uuid:", "");
                        var uuid2 = device.Uuid.ToLower().Replace("urn:uuid:", "");
                        if (uuid1.Equals(uuid2))
                        {
                            return true;
                        }
                    }

                    //Customer may have more than one instance installed, so match "uuid' at a beginning might be not enough. Try WFD interface id and port name
                    if (!String.IsNullOrEmpty(thisDevice.WfdDeviceInterfaceId) && !String.IsNullOrEmpty(device.WfdDeviceInterfaceId)
                        && String.Equals(thisDevice.WfdDeviceInterfaceId, device.WfdDeviceInterfaceId, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }

                    // Only this device's port name must contain "WSD", checked case-sensitively,
                    // while the equality itself ignores case.
                    if (!String.IsNullOrEmpty(thisDevice.PortName) && thisDevice.PortName.Contains("WSD") && !String.IsNullOrEmpty(device.PortName)
                        && String.Equals(thisDevice.PortName, device.PortName, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                else
                {
                    // When both container ids are set the result is final: differing ids return
                    // false without trying serial number or USB id.
                    if (thisDevice.ContainerId != Guid.Empty && device.ContainerId != Guid.Empty)
                    {
                        return thisDevice.ContainerId.Equals(device.ContainerId);
                    }

                    if (!String.IsNullOrEmpty(thisDevice.SerialNumber) && !String.IsNullOrEmpty(device.SerialNumber))
                    {
                        if (thisDevice.SerialNumber.Equals(device.SerialNumber) && !thisDevice.SerialNumber.Equals("000000000010"))
                        {
                            return true;
                        }
                    }
                    else if (!String.IsNullOrEmpty(thisDevice.DeviceUsbId) && !String.IsNullOrEmpty(device.DeviceUsbId))
                    {
                        // Reached only when one of the serial numbers is empty; equal serials
                        // holding the excluded value skip this branch and end as false.
                        return thisDevice.DeviceUsbId.Equals(device.DeviceUsbId);
                    }
                }
                
            }
            
            return false;
        }

        public static Int32 GetHashCode(DeviceDataContract device)
        {
            var hashCode = 0;

            // Picks one identifier by priority: the normalized UUID for network devices, else the
            // IP address, else the container id for USB devices, each suffixed with the
            // lower-cased DeviceGuid; anything else hashes to 0.
            if (device.IsNetworkConnected && !String.IsNullOrEmpty(device.Uuid))
            {
                hashCode = (device.Uuid.ToLower().Replace("urn:uuid:", "") + device.DeviceGuid.ToString().ToLower()).GetHashCode();
            }
            else if (device.IsNetworkConnected && device.IpAddress != null)
            {
                hashCode = (device.IpAddress.ToLower() + device.DeviceGuid.ToString().ToLower()).GetHashCode();
            }
            else if (!device.IsNetworkConnected && device.ContainerId != Guid.Empty)
            {
                hashCode = (device.ContainerId + device.DeviceGuid.ToString().ToLower()).GetHashCode();
            }
            else
            {
                hashCode = 0;
            }

            return hashCode;
        }
    }
}
