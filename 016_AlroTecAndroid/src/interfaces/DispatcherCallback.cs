/*
 * Single callback through which a listener receives a DispatchEvent broadcast.
 */
using Chimera.ViewModels;

namespace AlroTec.Android.interfaces
{
    interface DispatcherCallback
    {
        void OnBroadcastReceived(DispatchEvent dispatchEvent);
    }
}
