/*
 * Entry point to storage: it gives the local and roaming folders, resolves paths to IHPFile and
 * IHPFolder objects and creates file pickers. Local storage can be reached as a property, through
 * an async call or as a plain path.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo.Abstractions
{
    public interface IHPFileSystem
    {
        IHPFolder LocalStorage { get; }
        IHPFolder RoamingStorage { get; }

        Task<IHPFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
        Task<IHPFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default);
        Task<IHPFolder> GetLocalStorageFolderAsync();
        string GetLocalStorageFolderPath();
        IHPFilePicker CreateFilePicker(string prompt = "");
        string GetInstalledFolderPath();
    }
}
