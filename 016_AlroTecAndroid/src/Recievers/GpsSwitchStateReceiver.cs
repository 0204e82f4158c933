/*
 * Tells a listener when location providers change: on ProvidersChangedAction, which the system
 * sends when a provider such as GPS is switched on or off, it calls OnStateChanged with no details
 * and ignores other actions.
 */
using Android.Content;
using AlroTec.Android.interfaces;
using System;
using Android.Provider;
using Android.Locations;

namespace AlroTec.Android.Recievers
{
    class GpsSwitchStateReceiver : BroadcastReceiver
    {
        private GpsStateListener gpsStateListener;

        public GpsSwitchStateReceiver(GpsStateListener gpsStateListener)
        {
            this.gpsStateListener = gpsStateListener;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            String action = intent.Action;
            if (LocationManager.ProvidersChangedAction.Equals(action))
            {
                gpsStateListener.OnStateChanged();
            }
        }
    }
}
