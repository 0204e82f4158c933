/*
 * Plain settings record for a WiFi Direct link: port, on/off and connection flags, name, and a
 * security flag with its passphrase.
 */
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    public sealed class WifiDirectSettings
    {
        public ConnectivityPortType ConnectivityPort { get; set; }
        public bool IsOnOff { get; set; }
        public bool IsConnected { get; set; }
        public string Name { get; set; }
        public bool IsSecure { get; set; }
        public string PassPhrase { get; set; }
    }
}
