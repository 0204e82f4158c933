/*
 * Single callback asking the listener to refresh its content.
 */
namespace AlroTec.Android.interfaces
{
    public interface FragmentRefreshListener
    {
        void OnRefrsh();
    }
}
