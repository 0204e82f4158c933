// Stand-in for the PCLStorage package: folders and files on this machine's disk. The app's local and
// roaming storage are the folders LocalStorage and RoamingStorage in the app's data folder
// (Android.Runtime.HostData.DataFolder).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// FileSystem.Current is one DesktopFileSystem whose folders and files are thin wrappers around
    /// a path string; each call goes straight to System.IO, and nothing is cached, so a wrapper can
    /// outlive what it names. Every async method checks the token once and then runs synchronously,
    /// with nothing awaited. Each read of LocalStorage or RoamingStorage creates the folder if it
    /// is missing. File and folder listings come back sorted by full path. When a name is already
    /// taken, the CreationCollisionOption decides, and GenerateUniqueName counts up from 2.
    /// </summary>
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        IFolder RoamingStorage { get; }
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
        Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DesktopFileSystem();
    }

    class DesktopFileSystem : IFileSystem
    {
        public IFolder LocalStorage => AppFolder("LocalStorage");
        public IFolder RoamingStorage => AppFolder("RoamingStorage");

        static IFolder AppFolder(string name)
        {
            var path = System.IO.Path.Combine(Android.Runtime.HostData.DataFolder, name);
            Directory.CreateDirectory(path);
            return new FileSystemFolder(path);
        }

        /// <summary>Null when no file is at the path.</summary>
        public async Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return File.Exists(path) ? new FileSystemFile(path) : null;
        }

        /// <summary>Null when no folder is at the path.</summary>
        public async Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Directory.Exists(path) ? new FileSystemFolder(path) : null;
        }
    }

    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public async Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return fileAccess == FileAccess.Read
                ? File.OpenRead(Path)
                : File.Open(Path, FileMode.Open, System.IO.FileAccess.ReadWrite);
        }

        public async Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!File.Exists(Path))
                throw new FileNotFoundException("File does not exist: " + Path);
            File.Delete(Path);
        }
    }

    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
        public string Path { get; }

        public async Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path))
            {
                if (option == CreationCollisionOption.OpenIfExists)
                    return new FileSystemFile(path);
                if (option == CreationCollisionOption.FailIfExists)
                    throw new IOException("File already exists: " + path);
                if (option == CreationCollisionOption.GenerateUniqueName)
                    path = UniquePath(desiredName, File.Exists);
            }
            // Creating an existing file empties it (ReplaceExisting).
            using (File.Create(path)) { }
            return new FileSystemFile(path);
        }

        public async Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("File does not exist: " + path);
            return new FileSystemFile(path);
        }

        public async Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Directory.GetFiles(Path).OrderBy(p => p).Select(p => (IFile)new FileSystemFile(p)).ToList();
        }

        public async Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string path = System.IO.Path.Combine(Path, desiredName);
            if (Directory.Exists(path))
            {
                if (option == CreationCollisionOption.OpenIfExists)
                    return new FileSystemFolder(path);
                if (option == CreationCollisionOption.FailIfExists)
                    throw new IOException("Folder already exists: " + path);
                if (option == CreationCollisionOption.GenerateUniqueName)
                    path = UniquePath(desiredName, Directory.Exists);
                else
                    Directory.Delete(path, true);
            }
            Directory.CreateDirectory(path);
            return new FileSystemFolder(path);
        }

        public async Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException("Directory does not exist: " + path);
            return new FileSystemFolder(path);
        }

        public async Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Directory.GetDirectories(Path).OrderBy(p => p).Select(p => (IFolder)new FileSystemFolder(p)).ToList();
        }

        public async Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string path = System.IO.Path.Combine(Path, name);
            if (File.Exists(path))
                return ExistenceCheckResult.FileExists;
            return Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound;
        }

        public async Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Directory.Delete(Path, true);
        }

        /// <summary>"name (2).ext", "name (3).ext", ... : the first that is not taken.</summary>
        string UniquePath(string desiredName, System.Func<string, bool> taken)
        {
            string stem = System.IO.Path.GetFileNameWithoutExtension(desiredName), ext = System.IO.Path.GetExtension(desiredName);
            for (int n = 2; ; n++)
            {
                string path = System.IO.Path.Combine(Path, $"{stem} ({n}){ext}");
                if (!taken(path))
                    return path;
            }
        }
    }
}
