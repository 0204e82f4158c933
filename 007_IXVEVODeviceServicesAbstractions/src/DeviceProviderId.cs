/*
 * Supplies a fixed identifier for each built-in kind of device provider, so code can refer to a
 * provider without holding an instance of it.
 */
using System;

namespace IXVEVO.DeviceServices.Abstractions
{
    /// <summary>
    /// Standard IDs for device provider 
    /// </summary>
    public static class DeviceProviderId
    {
        /// <summary>
        /// Bonjour
        /// </summary>
        public static Guid Bonjour
        {
            // Each getter parses its literal into a new Guid on every read; Guid is a value type
            // compared by value, so repeated reads are equal and can be compared with ==.
            get { return new Guid("{AD8BBE0C-5360-4701-9384-568E3B4BEB6C}"); }
        }

        /// <summary>
        /// Wsd
        /// </summary>
        public static Guid Wsd
        {
            get { return new Guid("{88A29E50-E4B5-4DAC-B4DB-CC95C03F4D32}"); }
        }

        /// <summary>
        /// Associated
        /// </summary>
        public static Guid Associated
        {
            // The braced literal format is one Guid accepts; a malformed literal would throw
            // FormatException when the property is read, not when the type loads.
            get { return new Guid("{6E41C9EA-B055-41D0-BF6F-C9C68B123DDB}"); }
        }

        /// <summary>
        /// Manual
        /// </summary>
        public static Guid Manual
        {
            get { return new Guid("{FF5DE2C7-0372-49A0-BF7D-2364324366AF}"); }
        }

        /// <summary>
        /// Usb
        /// </summary>
        public static Guid Usb
        {
            get { return new Guid("{50FACDD6-2990-49A4-9A5B-880B01206FBC}"); }
        }

        /// <summary>
        /// WifiDirect
        /// </summary>
        public static Guid WifiDirect
        {
            get { return new Guid("{DA590C11-8B05-4F1B-AB32-84E591B516E1}"); }
        }

        /// <summary>
        /// BluetoothLe
        /// </summary>
        public static Guid BluetoothLe
        {
            get { return new Guid("{59B80B09-C965-4F2C-A92D-FD153EE15A6F}"); }
        }
    }
}
