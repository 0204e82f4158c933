namespace Chimera.Common
{
    /// <summary>Gives the text of a string id in the user's language; StringProvider.Instance holds the one in use.</summary>
    public interface ILocalizedStringProvider
    {
        string GetLocalizedString(string StringID);
    }
}
