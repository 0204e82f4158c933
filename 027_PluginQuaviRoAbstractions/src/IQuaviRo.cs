namespace Plugin.QuaviRo.Abstractions
{
    /// <summary>
    /// The plugin's entry point, handed out by CrossQuaviRo.Current.
    /// </summary>
    public interface IQuaviRo
    {
    }
}
