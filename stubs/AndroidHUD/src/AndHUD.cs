// Stand-in for the AndHUD progress overlay (AndroidHUD): the app imports it and calls none of its members.
namespace AndroidHUD
{
    public class AndHUD
    {
    }
}
