/*
 * Stores lists of objects as XML files in app storage folders chosen by AppStorageType, through
 * the QuaviRo file abstractions. Every save goes through SaveAsync<T>(List<T>): a single object is
 * wrapped in a one-element list, the file is created with ReplaceExisting, and XmlSerializer
 * writes the list while _lock keeps writers on this instance one at a time. Restore checks that
 * the file exists before RestoreAsync opens and deserializes it, so a missing file gives an empty
 * list. CopyFolderContentsToAppStorage copies a folder tree into a named storage subfolder by
 * reading and rewriting each file as text.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.HPAppSettings.Abstractions;
using Plugin.QuaviRo.Abstractions;
using Plugin.QuaviRo;

namespace Plugin.HPAppSettings
{
    public class AppStorage_Pcl : IAppStorage_Pcl
    {
        private readonly string _appName;

        /// <summary>
        /// Serializes SaveAsync calls on this instance so two writers never replace a file at the
        /// same time; reads do not take it.
        /// </summary>
        readonly AsyncLock _lock = new AsyncLock();

        #region Public Methods

        public AppStorage_Pcl(string appName = "")
        {
            _appName = appName;
        }

        /// <summary>
        /// Saves one object as a one-element List&lt;T&gt; file, so Restore&lt;T&gt; later returns
        /// it as a list of one.
        /// </summary>
        public async Task<bool> SaveObject<T>(string name, AppStorageType storageType, T objectData)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Null or empty objectName. You must specify a valid Object Name.");
            }

            // The null check runs only for class types; a value type such as int 0 equals
            // default(T) but is still saved.
            if (typeof(T).GetTypeInfo().IsClass)
            {
                if (EqualityComparer<T>.Default.Equals(objectData, default(T)))
                {
                    throw new ArgumentNullException("objectData");
                }
            }

            var savedItem = await SaveAsync<T>(name, storageType, objectData).ConfigureAwait(false);
            return savedItem;
        }

        /// <summary>
        /// Rejects a null list but accepts an empty one, which is written as an empty list.
        /// </summary>
        public async Task<bool> SaveList<T>(string name, AppStorageType storageType, List<T> objectDataList)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Null or empty objectName.  You must specify a valid Object Name.");
            }
            if (objectDataList == null)
            {
                throw new ArgumentNullException("objectDataList");
            }

            var savedItem = await SaveAsync<T>(name, storageType, objectDataList).ConfigureAwait(false);
            return savedItem;
        }

        /// <summary>
        /// Returns null for an empty name, a new empty list when the file does not exist, and
        /// otherwise whatever RestoreAsync reads.
        /// </summary>
        public async Task<List<T>> Restore<T>(string name, AppStorageType storageType)
        {
            List<T> returnList = null;

            if (!string.IsNullOrEmpty(name))
            {
                if (await DoesStorageFileExistAsync(name, storageType).ConfigureAwait(false))
                {
                    returnList = await RestoreAsync<T>(name, storageType).ConfigureAwait(false);
                }
                else
                {
                    returnList = new List<T>();
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns true when there is no file. An existing file is not removed outright:
        /// DeleteStorageFile with makeCopy true renames it to "Copy_" plus the name, replacing any
        /// earlier copy, so the original name no longer exists afterwards.
        /// </summary>
        public async Task<bool> Delete(string name, AppStorageType storageType)
        {
            var isDeleted = true;
            if (await DoesStorageFileExistAsync(name, storageType).ConfigureAwait(false))
            {
                isDeleted = await DeleteStorageFile(name, storageType, true).ConfigureAwait(false);
            }

            return isDeleted;
        }

        public async Task CopyFolderContentsToAppStorage(IHPFolder sourceFolder, string destinationFolderName, AppStorageType storageType, NameCollisionOption collisionOption, bool copyFoldersAndFiles)
        {
            if (sourceFolder != null)
            {
                var destinationFolder = await GetStorageFolder(storageType).ConfigureAwait(false);
                if (destinationFolder != null)
                {
                    // The destination subfolder is opened if it already exists, so repeated copies
                    // merge into it.
                    var storageFolder = await destinationFolder.CreateFolderAsync(destinationFolderName, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
                    if (storageFolder != null)
                    {
                        await CopyFolderContents(sourceFolder, storageFolder, collisionOption, copyFoldersAndFiles).ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// True only when a file exists. A storage type with no folder gives false, and Restore
        /// then returns an empty list.
        /// </summary>
        private async Task<bool> DoesStorageFileExistAsync(string fileName, AppStorageType storageType)
        {
            var storageFolder = await GetStorageFolder(storageType).ConfigureAwait(false);
            if (storageFolder == null)
            {
                return false;
            }
            else
            {
                var exists = await storageFolder.CheckExistsAsync(fileName).ConfigureAwait(false);
                return exists == ExistenceCheckResult.FileExists;
            }
        }

        /// <summary>
        /// Helper method to get appropriate storage folder based on the storage type
        /// </summary>
        private async Task<IHPFolder> GetStorageFolder(AppStorageType storageType)
        {
            IHPFolder folderResult = null;
            // A new HPFileSystem is made on each call; a storage type not listed in the switch
            // leaves the result null, and every caller treats that as no folder.
            var fileSystem = new HPFileSystem();

            // Roaming has its own folder; every other kind is kept in local storage.
            switch (storageType)
            {
                case AppStorageType.Local:
                case AppStorageType.Document:
                case AppStorageType.UserSettings:
                case AppStorageType.Persisted:
                case AppStorageType.LocalSettings:
                    folderResult = await fileSystem.GetLocalStorageFolderAsync().ConfigureAwait(false);
                    break;
                case AppStorageType.Roaming:
                    folderResult = fileSystem.RoamingStorage;
                    break;
            }
            return folderResult;
        }

        /// <summary>
        /// Wraps one object in a list so single objects and lists share one file format.
        /// </summary>
        private async Task<bool> SaveAsync<T>(string fileName, AppStorageType storageType, T dataObject)
        {
            var objects = new List<T>();
            objects.Add(dataObject);
            var returnValue = await SaveAsync<T>(fileName, storageType, objects).ConfigureAwait(false);
            return returnValue;
        }

        private async Task<bool> SaveAsync<T>(string fileName, AppStorageType storageType, List<T> dataObjectList)
        {
            var returnValue = false;

            // Holds _lock for the whole create, serialize and close sequence. A file-creation
            // error is logged and gives false, while OpenAsync sits outside the try, so its
            // exceptions reach the caller.
            using (await _lock.LockAsync().ConfigureAwait(false))
            {
                IHPFile storageFile = null;

                try
                {
                    storageFile = await CreateStorageFile(fileName, storageType, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    string msg = "SaveAsync() - Exception = " + ex.Message;
                    System.Diagnostics.Debug.WriteLine(msg);
                }

                if (storageFile != null)
                {
                    using (var sessionOutputStream = await storageFile.OpenAsync(Plugin.QuaviRo.Abstractions.FileAccess.ReadAndWrite).ConfigureAwait(false))
                    {
                        try
                        {
                            var serializer = new XmlSerializer(typeof(List<T>));
                            serializer.Serialize(sessionOutputStream, dataObjectList);
                            await sessionOutputStream.FlushAsync().ConfigureAwait(false);
                            // returnValue is set before CloseAsync, so the catch resets it to
                            // false when closing fails.
                            returnValue = true;
                            await storageFile.CloseAsync().ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            string msg = "SaveAsync() - Exception = " + ex.Message;
                            System.Diagnostics.Debug.WriteLine(msg);
                            returnValue = false;
                        }
                    }
                }
            }
            return returnValue;
        }

        private async Task<List<T>> RestoreAsync<T>(string fileName, AppStorageType storageType)
        {
            List<T> restoredObjectList = null;

            IHPFile storageFile = null;
            try
            {
                // Restore has already checked that the file exists, and OpenIfExists opens it
                // without replacing its contents.
                storageFile = await CreateStorageFile(fileName, storageType, CreationCollisionOption.OpenIfExists).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                string msg = "RestoreAsync() - Exception = " + ex.Message;
                System.Diagnostics.Debug.WriteLine(msg);
            }

            if (storageFile != null)
            {
                var sessionInputStream = await storageFile.OpenAsync(Plugin.QuaviRo.Abstractions.FileAccess.Read).ConfigureAwait(false);
                {
                    try
                    {
                        var serializer = new XmlSerializer(typeof(List<T>));
                        // DTD processing is prohibited and no XmlResolver is set, so the reader
                        // rejects DTDs and resolves no external entities. A result that is not a
                        // List<T> becomes an empty list, and so does any parse error in the catch.
                        restoredObjectList = serializer.Deserialize(XmlReader.Create(sessionInputStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })) as List<T>;
                        if (restoredObjectList == null)
                        {
                            restoredObjectList = new List<T>();
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = "RestoreAsync() - Exception = " + ex.Message;
                        System.Diagnostics.Debug.WriteLine(msg);
                        if (restoredObjectList == null)
                        {
                            restoredObjectList = new List<T>();
                        }
                    }
                    finally
                    {
                        // The stream is disposed in finally, so it is closed whether or not
                        // deserializing succeeds.
                        if (sessionInputStream != null)
                        {
                            sessionInputStream.Dispose();
                        }
                    }
                }
            }
            return restoredObjectList;
        }
        private async Task<IHPFile> CreateStorageFile(string fileName, AppStorageType storageType, CreationCollisionOption collisionOption)
        {
            var storageFolder = await GetStorageFolder(storageType).ConfigureAwait(false);
            if (storageFolder == null)
            {
                return null;
            }

            var storageFile = await storageFolder.CreateFileAsync(fileName, collisionOption).ConfigureAwait(false);
            return storageFile;
        }
        /// <summary>
        /// With makeCopy true the file is renamed to "Copy_" plus its name, replacing an existing
        /// copy, instead of being deleted. Returns false only when no folder matches the storage
        /// type.
        /// </summary>
        private async Task<bool> DeleteStorageFile(string fileName, AppStorageType storageType, bool makeCopy = false)
        {
            var storageFolder = await GetStorageFolder(storageType).ConfigureAwait(false);
            if (storageFolder == null)
            {
                return false;
            }

            var file = await storageFolder.GetFileAsync(fileName).ConfigureAwait(false);
            if (makeCopy)
            {
                await file.RenameAsync("Copy_" + fileName, NameCollisionOption.ReplaceExisting);
            }
            else
            {
                await file.DeleteAsync().ConfigureAwait(false);
            }
            return true;
        }

        /// <summary>
        /// Copies files as text and, when copyFoldersAndFiles is true, recreates each subfolder and
        /// recurses with true so the whole tree is copied. Same-named files and subfolders in the
        /// destination are replaced, and files whose content reads as null are skipped.
        /// </summary>
        private async Task CopyFolderContents(IHPFolder sourceFolder, IHPFolder destinationFolder, NameCollisionOption collisionOption, bool copyFoldersAndFiles)
        {
            if ((sourceFolder != null) && (destinationFolder != null))
            {
                var filesInSourceFolder = await sourceFolder.GetFilesAsync().ConfigureAwait(false);
                if ((filesInSourceFolder != null) && (filesInSourceFolder.Count > 0))
                {
                    foreach (var storageFile in filesInSourceFolder)
                    {
                        var content = await storageFile.ReadAllTextAsync().ConfigureAwait(false);
                        if (content != null)
                        {
                            var destinationFile = await destinationFolder.CreateFileAsync(storageFile.Name, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                            await destinationFile.WriteAllTextAsync(content).ConfigureAwait(false);
                        }
                    }
                }

                if (copyFoldersAndFiles)
                {
                    var foldersInSourceFolder = await sourceFolder.GetFoldersAsync().ConfigureAwait(false);
                    if ((foldersInSourceFolder != null) && (foldersInSourceFolder.Count > 0))
                    {
                        foreach (var storageFolder in foldersInSourceFolder)
                        {
                            var destinationFolderWithinDestinatoinFolder = await destinationFolder.CreateFolderAsync(
                                storageFolder.Name, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                            if (destinationFolderWithinDestinatoinFolder != null)
                            {
                                await CopyFolderContents(storageFolder, destinationFolderWithinDestinatoinFolder, collisionOption, true).ConfigureAwait(false);
                            }
                        }
                    }
                }
            }
        }
        #endregion Private Methods
    }
}
