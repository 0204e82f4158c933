/*
 * Contract for async Wi-Fi Direct peer operations (cancel, connect, disconnect, restart
 * discovery), implemented by WifiDirectActivity.
 */
using Android.Net.Wifi.P2p;
using System.Threading.Tasks;

namespace AlroTec.Android.Activities
{
    interface IDeviceActionListener
    {
        Task<bool> CancelDisconnect();

        Task<bool> Connect(WifiP2pConfig config);

        Task<bool> Disconnect();

        Task TearDownAndRestartDiscovery(bool ignoreDiscoveryFailure);
    }
}
