/*
 * Names the two actions, connect and discover, that a connection failure report can refer to.
 */
namespace AlroTec.Android.Activities
{
    public enum ActionString
    {
        Connect,
        Discover
    }
}
