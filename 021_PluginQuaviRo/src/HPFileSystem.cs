/*
 * Entry point for file system access. Files are wrapped by path in HPFile, folders come from the
 * PCLStorage file system wrapped in HPFolder, and pickers are created as HPFilePicker with the
 * given prompt.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo
{
public class HPFileSystem : Abstractions.IHPFileSystem
{
    /// <summary>
    /// Reading this property always throws; local storage is reached through
    /// GetLocalStorageFolderAsync or GetLocalStorageFolderPath.
    /// </summary>
    public Abstractions.IHPFolder LocalStorage => throw new NotImplementedException("Call the GetLocalStorageFolderAsync() method instead");
    public Abstractions.IHPFolder RoamingStorage => new HPFolder(PCLStorage.FileSystem.Current.RoamingStorage);

    #region IHPFileSystem
    public async Task<Abstractions.IHPFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default)
    {
        return await HPFile.FromPathAsync(path);
    }
    public async Task<Abstractions.IHPFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default)
    {
        return new HPFolder(await PCLStorage.FileSystem.Current.GetFolderFromPathAsync(path, cancellationToken));
    }
    public async Task<Abstractions.IHPFolder> GetLocalStorageFolderAsync()
    {
        // The zero delay completes at once, so the folder is returned without real asynchronous
        // work.
        await Task.Delay(0);
        return new HPFolder(PCLStorage.FileSystem.Current.LocalStorage);
    }

    public string GetLocalStorageFolderPath()
    {
        return PCLStorage.FileSystem.Current.LocalStorage.Path;
    }

    public Abstractions.IHPFilePicker CreateFilePicker(string prompt = "")
    {
        return new HPFilePicker(prompt);
    }

    public string GetInstalledFolderPath()
    {
        return "";
    }
    #endregion
}
}
