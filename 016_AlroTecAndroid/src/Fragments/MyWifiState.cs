/*
 * Three Wi-Fi states, declared from least to most available: Wi-Fi off, Wi-Fi on with P2P off, and
 * both on. The inline comments label each value.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AlroTec.Android.Activities;
using AlroTec.Android.Adapters;
using AlroTec.Android.Utils;
using Android.Net.Wifi.P2p;
using Android.Util;
using static Android.Views.View;
using Android.Widget;
using IXVEVO.LogHelper;
using Android.Support.V7.App;
using Java.Util;
using static AlroTec.Android.Utils.Constants;
using AlroTec.Android.CustomViews;
using Android.Preferences;
using Android.Support.V4.Content;

namespace AlroTec.Android.Fragments
{
    public enum MyWifiState
    {
        WifiDisabled,       // P2P Disabled
        WifiEnabledP2PDisabled, // Wifi Only
        WifiP2PEnabled     // Wifi and P2P
    }
}
