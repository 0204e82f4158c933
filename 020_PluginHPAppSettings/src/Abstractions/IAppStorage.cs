using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.QuaviRo.Abstractions;

namespace Plugin.HPAppSettings.Abstractions
{
    public enum AppStorageType
    {
        /// <summary>
        /// These numbers may be stored, so keep Local at 0 and Roaming at 1.
        /// </summary>
        Local = 0,
        Roaming = 1,
        Document = 2,
        UserSettings = 3,
        Persisted = 4,
        /// <summary>
        /// The same kind as Persisted, so what is saved under one name is read back under the other.
        /// </summary>
        InternalStorage = Persisted,
        LocalSettings = 5
    }

    /// <summary>
    /// Interface for the internal asynchronous storage API exposed to the app layer.
    /// </summary>
    public interface IAppStorage_Pcl
    {
        Task<Boolean> SaveObject<T>(String name, AppStorageType storageType, T objectData);
       
        Task<Boolean> SaveList<T>(String name, AppStorageType storageType, List<T> objectDataList);

        /// <summary>
        /// Restores a list even if the data was saved with SaveObject, so use the same name and
        /// storage type as the save.
        /// </summary>
        Task<List<T>> Restore<T>(String name, AppStorageType storageType);

        Task<Boolean> Delete(String name, AppStorageType storageType);

        /// <summary>
        /// The collision option decides what happens when a copied item's name already exists at
        /// the destination.
        /// </summary>
        Task CopyFolderContentsToAppStorage(IHPFolder sourceFolder, String destinationFolderName, AppStorageType storageType, NameCollisionOption collisionOption, bool copyFoldersAndFiles);
    }
}
