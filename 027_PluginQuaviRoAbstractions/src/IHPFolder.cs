/*
 * Contract for one folder: it creates, lists and looks up child files and folders, checks whether
 * a name is taken, deletes itself and stores objects under a name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo.Abstractions
{
    /// <summary>
    /// A folder on disk. SaveObject, SaveList and Restore keep objects as an XML list in a file of
    /// this folder.
    /// </summary>
    public interface IHPFolder
    {
        string Name { get; }
        string Path { get; }

        /// <summary>
        /// The option decides what happens when desiredName already exists; for example,
        /// FailIfExists refuses and OpenIfExists returns the existing file.
        /// </summary>
        Task<IHPFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IHPFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IHPFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IHPFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IHPFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IHPFolder>> GetFoldersAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Tells a file from a folder of the given name, or reports NotFound when neither exists.
        /// </summary>
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// SaveObject and SaveList report success as a bool rather than throwing.
        /// </summary>
        Task<bool> SaveObject<T>(string name, T objectData);
        Task<bool> SaveList<T>(string name, List<T> objectDataList);
        /// <summary>
        /// Returns a List&lt;T&gt; whether the name was written by SaveObject or by SaveList.
        /// </summary>
        Task<List<T>> Restore<T>(string name);
    }
}
