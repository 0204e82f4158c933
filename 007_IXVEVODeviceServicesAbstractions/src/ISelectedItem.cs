/*
 * A selection holding a device GUID and a list of network strings.
 */
using System;
using System.Collections.Generic;

namespace IXVEVO.DeviceServices.Abstractions
{
    public interface ISelectedItem
    {
        Guid DeviceGuid { get; set; }

        List<String> NetworkList { get; set; }
    }
}
