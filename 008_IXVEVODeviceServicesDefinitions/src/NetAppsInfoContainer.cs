/*
 * Holds network app settings: a Bonjour name, a Wi-Fi Direct print switch and proxy details. The
 * constructor leaves every string null, the proxy off, Port at 0 and the switch Undefined, so
 * callers must null-check the strings before use.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class NetAppsInfoContainer
    {
        public string BonjourName { get; set; }
        public EnableDisableEnum WifiDirectPrintEnabled { get; set; }
        public bool ProxySupportOn { get; set; }
        public string ProxyServer { get; set; }
        public ushort Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        
        public NetAppsInfoContainer()
        {
            BonjourName = null;
            WifiDirectPrintEnabled = EnableDisableEnum.Undefined;
            ProxySupportOn = false;
            ProxyServer = null;
            Port = 0;
            UserName = null;
            Password = null;
        }
    }
}
