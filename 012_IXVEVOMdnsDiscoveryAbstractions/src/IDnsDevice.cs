/*
 * Describes a discovered mDNS device as read-only members: the HasEnoughData, IsPrinter and
 * IsHpDevice flags, names and addresses, two string dictionaries of properties, and a
 * PropertiesChanged event.
 */
using System;
using System.Collections.Generic;

namespace IXVEVO.MdnsDiscovery.Abstractions
{
    /// <summary>
    /// Undefined lets IppSupported mean that no answer is known yet, distinct from Supported or
    /// Unsupported.
    /// </summary>
    public enum SupportState
    {
        Undefined,
        Supported,
        Unsupported
    }

    /// <summary>
    /// The mDNS device interface.
    /// </summary>
    public interface IDnsDevice
    {
        #region Interface Members

        bool HasEnoughData { get; }
        bool IsPrinter { get; }
        bool IsHpDevice { get; }

        string Identifier { get; }
        string ModelName { get; }
        string Hostname { get; }
        string IpAddress { get;}

        IEnumerable<string> IpAddresses { get; }

        string Uuid { get; }
        string IppPrintResourcePath { get; }
        SupportState IppSupported { get; }
        Dictionary<string, string> Properties { get; }
        Dictionary<string, string> IppProperties { get; }
        IEnumerable<string> ServiceTypes { get;}

        event EventHandler PropertiesChanged;
    
        string ToString();

        #endregion
    }
}
