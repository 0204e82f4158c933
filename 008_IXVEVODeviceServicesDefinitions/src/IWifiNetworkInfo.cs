/*
 * Describes one Wi-Fi network as a set of read-write properties: identifiers, channel, signal
 * strength given both as a WifiSignalStrength value and as raw dBm, compatibility, encryption, and
 * capability flags. The using directive supplies Guid for BluetoothId.
 */
using System;

namespace IXVEVO.DeviceServices.Definitions
{    public interface IWifiNetworkInfo
    {
         string SSID { get; set; }

         string BSSID { get; set; }

         WifiCommunicationMode  CommunicationMode { get; set; }

         ulong Chanel { get; set; }

         /// <summary>
         /// The interface keeps this and DbmSignalStrength separate and does not link them, so an
         /// implementation sets each one on its own.
         /// </summary>
         WifiSignalStrength SignalStrength { get; set; }

         /// <summary>
         /// This is the dBm signal strength in dBms and it is negative.
         /// </summary>
         int DbmSignalStrength { get; set; }

         WifiCompatibility Compatibility { get; set; }

         WifiEncryptionType EncryptionType { get; set; }

         AwcVersion AwcType { get; set; }

         bool IsMoobeSupported { get; set; }

         bool Is5GhzSupported { get; set; }

         bool IsBTLESupported { get; set; }

         bool IsCurrentWifiNetwork { get; set; }

         bool IsDualBandNetwork { get; set; }

         Guid BluetoothId { get; set; }
    }
}
