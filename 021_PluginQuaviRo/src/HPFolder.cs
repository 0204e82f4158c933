/*
 * Adapts a PCLStorage folder to the plugin's folder interface, converting collision options and
 * existence results between the two enums and returning files as HPFile objects by path. Most
 * members throw NullReferenceException when no PCLStorage folder was given, while CheckExistsAsync
 * instead treats the name as a file system path. SaveObject and SaveList serialize data as XML
 * into a file in this folder, always as a List<T>, and Restore reads such a file back, so a single
 * saved object comes back as a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo
{
public class HPFolder : Abstractions.IHPFolder
{
    /// <summary>
    /// Can be null; members that reach it check for null first, then either throw or, in
    /// CheckExistsAsync, fall back to direct file system checks.
    /// </summary>
    private readonly PCLStorage.IFolder _folder;

    #region Construction
    /// <summary>
    /// The folder is stored as given, including null.
    /// </summary>
    public HPFolder(PCLStorage.IFolder folder)
    {
        _folder = folder;
    }
    #endregion

    #region IHPFolder
    /// <summary>
    /// Name and Path come straight from PCLStorage and throw NullReferenceException when no folder
    /// is wrapped.
    /// </summary>
    public string Name { get { if (_folder != null) return _folder.Name; throw new NullReferenceException(); } }
    public string Path { get { if (_folder != null) return _folder.Path; throw new NullReferenceException(); } }

    /// <summary>
    /// The PCLStorage file is reopened by its path as an HPFile, so later I/O on it goes through
    /// System.IO rather than PCLStorage. A null result from PCLStorage also ends in
    /// NullReferenceException.
    /// </summary>
    public async Task<Abstractions.IHPFile> CreateFileAsync(string desiredName, Abstractions.CreationCollisionOption option, CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            PCLStorage.IFile file = await _folder.CreateFileAsync(desiredName, GetPclStorageCreationCollisionOption(option), cancellationToken);
            if (file != null)
                return await HPFile.FromPathAsync(file.Path);
        }
        throw new NullReferenceException();
    }

    public async Task<Abstractions.IHPFolder> CreateFolderAsync(string desiredName, Abstractions.CreationCollisionOption option, CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            PCLStorage.IFolder folder = await _folder.CreateFolderAsync(desiredName, GetPclStorageCreationCollisionOption(option), cancellationToken);
            if (folder != null)
                return new HPFolder(folder);
        }
        throw new NullReferenceException();
    }

    public async Task<Abstractions.IHPFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            PCLStorage.IFile file = await _folder.GetFileAsync(name, cancellationToken);

            if (file != null)
                return await HPFile.FromPathAsync(file.Path);
        }
        throw new NullReferenceException();
    }

    /// <summary>
    /// Each PCLStorage file is wrapped one at a time, in listing order; an empty folder gives an
    /// empty list.
    /// </summary>
    public async Task<IList<Abstractions.IHPFile>> GetFilesAsync(CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            List<Abstractions.IHPFile> hpFileList = new List<Abstractions.IHPFile>();
            IList<PCLStorage.IFile> pclFileList = await _folder.GetFilesAsync(cancellationToken);
            foreach (PCLStorage.IFile f in pclFileList)
                hpFileList.Add(await HPFile.FromPathAsync(f.Path));

            return hpFileList;
        }
        throw new NullReferenceException();
    }

    public async Task<Abstractions.IHPFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            // Whatever PCLStorage returns is wrapped, so a null folder there produces an HPFolder
            // whose members throw NullReferenceException.
            return new HPFolder(await _folder.GetFolderAsync(name, cancellationToken));
        }
        throw new NullReferenceException();

    }

    public async Task<IList<Abstractions.IHPFolder>> GetFoldersAsync(CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            List<Abstractions.IHPFolder> hpFolderList = new List<Abstractions.IHPFolder>();
            IList<PCLStorage.IFolder> pclFolderList = await _folder.GetFoldersAsync(cancellationToken);
            foreach (PCLStorage.IFolder f in pclFolderList)
            {
                hpFolderList.Add(new HPFolder(f));
            }

            return hpFolderList;
        }
        throw new NullReferenceException();
    }

    /// <summary>
    /// With no wrapped folder, name is checked as a path on a pool thread, files before
    /// directories.
    /// </summary>
    public async Task<Abstractions.ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            PCLStorage.ExistenceCheckResult temp = await _folder.CheckExistsAsync(name, cancellationToken);
            return GetQuaviRoExistenceCheckResult(temp);
        }
        else
        {
            return await Task.Run(() =>
            {
                if (System.IO.File.Exists(name))
                    return Abstractions.ExistenceCheckResult.FileExists;
                else if (System.IO.Directory.Exists(name))
                    return Abstractions.ExistenceCheckResult.FolderExists;
                else
                    return Abstractions.ExistenceCheckResult.NotFound;
            });
        }
    }

    public async Task DeleteAsync(CancellationToken cancellationToken = default)
    {
        if (_folder != null)
        {
            await _folder.DeleteAsync(cancellationToken);
            return;
        }
        throw new NullReferenceException();
    }

    /// <summary>
    /// For reference types, a null object throws ArgumentNullException. Value types skip the check,
    /// since their default, such as 0 for int, is a valid value to save.
    /// </summary>
    public async Task<bool> SaveObject<T>(string name, T objectData)
    {
        if (string.IsNullOrEmpty(name))
            throw new ArgumentException("Null or empty objectName. You must specify a valid Object Name.");

        if (typeof(T).GetTypeInfo().IsClass)
        {
            if (EqualityComparer<T>.Default.Equals(objectData, default(T)))
                throw new ArgumentNullException("objectData");
        }

        // Resolves to the single-object SaveAsync, which wraps the object in a one-element list.
        return await SaveAsync<T>(name, objectData).ConfigureAwait(false);
    }

    public async Task<bool> SaveList<T>(string name, List<T> objectDataList)
    {
        if (string.IsNullOrEmpty(name))
            throw new ArgumentException("Null or empty objectName.  You must specify a valid Object Name.");

        if (objectDataList == null)
            throw new ArgumentNullException("objectDataList");

        // The list itself is passed, so it is written as it is, with no extra wrapping.
        return await SaveAsync<T>(name, objectDataList).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns null for a null or empty name and an empty list when no file of that name exists.
    /// Otherwise it returns the deserialized list, which stays null if reading fails.
    /// </summary>
    public async Task<List<T>> Restore<T>(string name)
    {
        List<T> restoredObjectList = null;

        if (!string.IsNullOrEmpty(name))
        {
            // Only a file counts; a folder with this name also leads to an empty list.
            if (await CheckExistsAsync(name).ConfigureAwait(false) == Abstractions.ExistenceCheckResult.FileExists)
                restoredObjectList = await RestoreAsync<T>(name).ConfigureAwait(false);
            else
                restoredObjectList = new List<T>();
        }

        return restoredObjectList;
    }
    #endregion

    #region Helpers
    private async Task<bool> SaveAsync<T>(string fileName, T dataObject)
    {
        List<T> objectList = new List<T>();
        objectList.Add(dataObject);

        return await SaveAsync<T>(fileName, objectList).ConfigureAwait(false);
    }

    /// <summary>
    /// ReplaceExisting gives an empty file, so earlier contents do not survive. True is returned
    /// only when serialization and flush both succeed; any exception is swallowed and reported as
    /// false.
    /// </summary>
    private async Task<bool> SaveAsync<T>(string fileName, List<T> dataObjectList)
    {
        bool returnValue = false;

        Abstractions.IHPFile saveFile = await CreateFileAsync(fileName, Abstractions.CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
        if (saveFile != null)
        {
            // A null stream from OpenAsync means the open failed, and the method returns false
            // without writing.
            using (System.IO.Stream sessionOutputStream = await saveFile.OpenAsync(Abstractions.FileAccess.ReadAndWrite).ConfigureAwait(false))
            {
                if (sessionOutputStream != null)
                {
                    try
                    {
                        // The serializer is built for List<T>, the same type RestoreAsync uses to
                        // read the file back.
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<T>));
                        serializer.Serialize(sessionOutputStream, dataObjectList);
                        await sessionOutputStream.FlushAsync().ConfigureAwait(false);
                        returnValue = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        return returnValue;
    }

    private async Task<List<T>> RestoreAsync<T>(string fileName)
    {
        List<T> restoredObjectList = null;

        // OpenIfExists reads an existing file as it is; Restore calls this only after confirming
        // the file exists.
        Abstractions.IHPFile restoreFile = await CreateFileAsync(fileName, Abstractions.CreationCollisionOption.OpenIfExists).ConfigureAwait(false);

        if (restoreFile != null)
        {
            using (System.IO.Stream sessionInputStream = await restoreFile.OpenAsync(Abstractions.FileAccess.Read).ConfigureAwait(false))
            {
                if (sessionInputStream != null)
                {
                    try
                    {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<T>));
                        // A non-list result becomes null through the cast and then an empty list,
                        // while an exception leaves null.
                        restoredObjectList = serializer.Deserialize(sessionInputStream) as List<T>;

                        if (restoredObjectList == null)
                            restoredObjectList = new List<T>();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        return restoredObjectList;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Maps each PCLStorage result to the value of the same name; any other value counts as
    /// NotFound.
    /// </summary>
    private Abstractions.ExistenceCheckResult GetQuaviRoExistenceCheckResult(PCLStorage.ExistenceCheckResult result)
    {
        switch (result)
        {
            case PCLStorage.ExistenceCheckResult.FileExists:
                return Abstractions.ExistenceCheckResult.FileExists;
            case PCLStorage.ExistenceCheckResult.FolderExists:
                return Abstractions.ExistenceCheckResult.FolderExists;
            case PCLStorage.ExistenceCheckResult.NotFound:
                return Abstractions.ExistenceCheckResult.NotFound;
            default:
                return Abstractions.ExistenceCheckResult.NotFound;
        }
    }

    /// <summary>
    /// Maps each option to the PCLStorage option of the same name; an unknown value falls back to
    /// OpenIfExists.
    /// </summary>
    private PCLStorage.CreationCollisionOption GetPclStorageCreationCollisionOption(Abstractions.CreationCollisionOption option)
    {
        switch (option)
        {
            case Abstractions.CreationCollisionOption.FailIfExists:
                return PCLStorage.CreationCollisionOption.FailIfExists;
            case Abstractions.CreationCollisionOption.GenerateUniqueName:
                return PCLStorage.CreationCollisionOption.GenerateUniqueName;
            case Abstractions.CreationCollisionOption.OpenIfExists:
                return PCLStorage.CreationCollisionOption.OpenIfExists;
            case Abstractions.CreationCollisionOption.ReplaceExisting:
                return PCLStorage.CreationCollisionOption.ReplaceExisting;
            default:
                return PCLStorage.CreationCollisionOption.OpenIfExists;
        }
    }
    #endregion
}
}
