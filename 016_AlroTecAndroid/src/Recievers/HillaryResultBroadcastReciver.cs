using System;

using Android.App;
using Android.Content;
using Android.OS;
using Chimera.ViewModels;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Recievers
{
    /// <summary>
    /// Reads the action and the "resultfrom" extra but takes no further action.
    /// </summary>
    public class HillaryResultBroadcastReciver : BroadcastReceiver

    {
        private Fragment _outerClass;

        public HillaryResultBroadcastReciver(Fragment outerClass)
        {
            this._outerClass = outerClass;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            String action = intent.Action;
            String resulfrom = intent.GetStringExtra("resultfrom");
        }
    }
}
