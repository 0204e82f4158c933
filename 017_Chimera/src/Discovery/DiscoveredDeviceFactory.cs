/*
 * Turns an mDNS discovery result into a DiscoveredDevice for the device list, or into null when
 * the result is unusable. CreateDevice rejects null, record-less or non-HP results. It then fills
 * the device from the DNS fields, using the private helpers to normalise the model name and to
 * read scan capability flags from the properties dictionary. Next it walks each PTR record to
 * collect the scan protocols it offers. When ShowScanProtocols is on, protocol and capability tags
 * are appended to the name, and a device with no recognised protocol, or any exception, yields
 * null.
 */
using Chimera.Discovery.DataModel;
using IXVEVO.LogHelper;
using IXVEVO.MdnsDiscovery;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Chimera.Discovery
{
    public class DiscoveredDeviceFactory
    {
        /// <summary>
        /// Mirrors the DiscoveredDevice setting; when true, CreateDevice appends protocol and
        /// capability tags to the device name.
        /// </summary>
        public static bool ShowScanProtocols => DiscoveredDevice.ShowScanProtocols;
        public static DiscoveredDevice CreateDevice(DnsDevice dnsDevice)
        {
            try
            {
                // The null test must come first so the record count and HP check are never read
                // from a null device; every failing case returns null.
                if (dnsDevice == null || dnsDevice.DnsPtrRecords.Count == 0 || !dnsDevice.IsHpDevice)
                {
                    Logging.Write("DiscoveredDeviceFactory:CreateDevice {0} failed", dnsDevice?.Hostname);
                    if (dnsDevice == null)
                    {
                        Logging.Write("dnsDevice is null");
                    }
                    else
                    {
                        // Both messages are written back to back when the record list is empty and
                        // the device is also not HP.
                        Logging.Write((dnsDevice.DnsPtrRecords.Count == 0 ? "DnsPtrRecords is empty" : "") + (!dnsDevice.IsHpDevice ? "isn't an HP device" : ""));
                    }
                    return null;
                }
                var device = new DiscoveredDevice()
                {
                    Name = dnsDevice.Identifier,
                    Address = dnsDevice.IpAddress,
                    DeviceImageUriString = string.Empty,
                    DeviceModelName = BuildModelNameForMapper(dnsDevice.ModelName),
                    ID = dnsDevice.Uuid,
                    HasFlatbed = SupportsFlatbed(dnsDevice.Properties),
                    HasADF = SupportsFeeder(dnsDevice.Properties),
                    HasDuplex = SupportsDuplex(dnsDevice.Properties)
                };

                foreach (var ptrrecord in dnsDevice.DnsPtrRecords.Values)
                {
                    // The match needs a dot right after "_uscan", so a "_uscans." service adds
                    // only the secure type and is not also counted as plain eSCL.
                    if (ptrrecord.ServiceType.Contains("_uscan."))
                    {
                        device.DeviceTypes.Add(DiscoveredDevice.DeviceType.eSCL);
                        if (ShowScanProtocols)
                        {
                            device.Name += " eSCL";
                        }
                    }
                    if (ptrrecord.ServiceType.Contains("_uscans."))
                    {
                        device.DeviceTypes.Add(DiscoveredDevice.DeviceType.eSCLSecure);
                        if (ShowScanProtocols)
                        {
                            device.Name += "(S)";
                        }
                    }
                    if (ptrrecord.ServiceType.Contains("_scanner"))
                    {
                        // A "_scanner" service on either of these ports, or from a model whose
                        // normalised name contains "LaserJet", is treated as SOAP; any other is
                        // treated as REST.
                        if (ptrrecord.SrvRecord.Port == 8289 || ptrrecord.SrvRecord.Port == 8989 || device.DeviceModelName.Contains("LaserJet"))
                        {
                            device.DeviceTypes.Add(DiscoveredDevice.DeviceType.LJSoapScan);
                            if (ShowScanProtocols)
                            {
                                device.Name += " SOAP";
                            }
                        }
                        else
                        {
                            device.DeviceTypes.Add(DiscoveredDevice.DeviceType.RESTScan);
                            if (ShowScanProtocols)
                            {
                                device.Name += " REST";
                            }
                        }
                    }
                    // Runs for every record but only has an effect the first time, since both
                    // flags then stay true.
                    if (!device.HasFlatbed && !device.HasADF)
                    {
                        Logging.Write("Device " + device.Name + " bonjour record has no Flatbed/ADF information, defaulting to both");
                        device.HasFlatbed = true;
                        device.HasADF = true;
                    }

                }
                // Builds a capability tag, e.g. flatbed, ADF and duplex give " FAD"; duplex is
                // shown only alongside an ADF, so flatbed plus duplex alone gives " F".
                if (ShowScanProtocols)
                {
                    device.Name += " ";
                    if (device.HasFlatbed)
                    {
                        device.Name += "F";
                    }
                    if (device.HasADF)
                    {
                        device.Name += "A";
                        if (device.HasDuplex)
                        {
                            device.Name += "D";
                        }
                    }
                }
                // Records of other service types add no protocol, so a device seen only through
                // them is left out of the list.
                if (device.DeviceTypes.Count == 0)
                {
                    Logging.Write("no supported protocols, don't show in list.");
                    return null;
                }
                return device;
            }
            catch (Exception ex)
            {
                // Only this one record is dropped; the caller receives null just as for a rejected
                // device.
                Logging.Write("Exception parsing dnsDevice record {0}.  Will ignore this record.", dnsDevice?.ModelName);
                Logging.WriteException(ex);
            }
            return null;
        }

        private static bool SupportsFlatbed(Dictionary<string, string> props)
        {
            // The flag counts only when its value is exactly "T", while the "is" entry is searched
            // as a substring, so any value containing "platen" qualifies.
            return (props.ContainsKey("flatbed") && props["flatbed"] == "T") || (props.ContainsKey("is") && props["is"].Contains("platen"));
        }

        private static bool SupportsFeeder(Dictionary<string, string> props)
        {
            // Same rule as SupportsFlatbed, with "feeder" and "adf" in place of "flatbed" and
            // "platen".
            return (props.ContainsKey("feeder") && props["feeder"] == "T") || (props.ContainsKey("is") && props["is"].Contains("adf"));
        }

        private static bool SupportsDuplex(Dictionary<string, string> props)
        {
            // Accepts either key spelling, "duplex" or "Duplex", but only when the value is
            // exactly "T".
            return (props.ContainsKey("duplex") && props["duplex"] == "T") || (props.ContainsKey("Duplex") && props["Duplex"] == "T");
        }

        private static string BuildModelNameForMapper(string modelName)
        {
            string returnString;
            // Prefixes "HP " unless the name already starts, ignoring case, with "HP " or
            // "HEWLETT"; e.g. "ENVY 5000" becomes "HP ENVY 5000".
            if (!modelName.ToUpperInvariant().StartsWith("HP ") && !modelName.ToUpperInvariant().StartsWith("HEWLETT"))
            {
                returnString = "HP " + modelName;
            }
            else
            {
                returnString = modelName;
            }

            // Bonjour sometimes has something like "[00E0E0]" at the end of the string - this is not part of the 
            // model name, and will actually break the lookup in the HP device model list that is used for tracking 
            // device capabilities. Truncate that portion off of the string before sending to the mapper.
            var pos = returnString.IndexOf("[", StringComparison.Ordinal);
            if (pos >= 0)
            {
                // Cuts one character before the bracket, dropping the separator too: in "HP ENVY
                // 5000 [00E0E0]" the bracket is at index 13, so the result is "HP ENVY 5000".
                returnString = returnString.Substring(0, pos - 1);
            }

            return returnString;
        }
    }
}
