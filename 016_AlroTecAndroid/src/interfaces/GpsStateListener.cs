/*
 * Callback raised when GPS or location state changes; WifiDirectActivity implements it.
 */
namespace AlroTec.Android.interfaces
{
    public interface GpsStateListener
    {
        void OnStateChanged();
    }
}
