// Stand-in for the Android platform: android.net.ConnectivityManager and NetworkInfo, read from this
// machine's network interfaces. The active network is the first interface that is up and not loopback;
// its extra info is the interface's name (Android gives the Wi-Fi network's name there) and it is connected.
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public virtual NetworkInfo ActiveNetworkInfo
        {
            get
            {
                var active = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return active == null ? null : new NetworkInfo(active.Name, true);
            }
        }
    }

    public class NetworkInfo : Java.Lang.Object, Android.OS.IParcelable
    {
        internal NetworkInfo(string extraInfo)
            : this(extraInfo, extraInfo != null)
        {
        }

        internal NetworkInfo(string extraInfo, bool isConnected)
        {
            ExtraInfo = extraInfo;
            IsConnected = isConnected;
        }

        public virtual string ExtraInfo { get; }

        public virtual bool IsConnected { get; }
    }
}
