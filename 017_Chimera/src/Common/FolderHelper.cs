/*
 * Locates storage folders for scans: the public Pictures directory on Android external storage, a
 * sample folder beneath it, and an app-local destination folder named by ScanDestFolder.
 * GetNewDestFile opens the destination folder, asks UniqueFileName for a timestamped name and
 * creates the file there. Folders are opened if present and created otherwise.
 */
using PCLStorage;
using System.Threading.Tasks;
using Android.OS;
using System.IO;
using FileAccess = PCLStorage.FileAccess;

namespace Chimera.Common
{
    public static class FolderHelper
    {
		public static string GetPicturesFolder
		{
			get
			{
				return global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).AbsolutePath;
			}
		}

		public static string GetSampleFolderPath()
		{
			var picturesFolder = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures);
			return picturesFolder.AbsolutePath;
		}

		public static  async Task<IFolder> GetDestinationFolder()
		{

            try {
			    // ScanDestFolder is read at call time, so changing it redirects later scans; by
			    // default the folder sits under the app's local storage.
			    var destinationFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync(ScanDestFolder, CreationCollisionOption.OpenIfExists);
			    return destinationFolder;
            } catch ( System.Exception) {
                throw;
            }
            
        }

	//This creates the Personal Folder for sample document uploads.
		public static  async Task<IFolder> GetSampleFolder()
		{
			var IpicturesFolder = GetSampleFolderPath();
			var PicturesFolder =   await FileSystem.Current.GetFolderFromPathAsync(IpicturesFolder);
					
			// The sample folder lives inside the shared Pictures directory, not in app-local
			// storage.
			var sampledocFolder = await PicturesFolder.CreateFolderAsync(".hpscanSample", CreationCollisionOption.OpenIfExists);

			return sampledocFolder;
		}


        public static  async Task<IFile> GetNewDestFile()
        {
            var df = await GetDestinationFolder();
            string filename = UniqueFileName.Filename();
            // GenerateUniqueName makes PCLStorage add a suffix if two scans get the same
            // millisecond name.
            var file = await df.CreateFileAsync(filename, CreationCollisionOption.GenerateUniqueName);
            return file;
        }


        public static string ScanDestFolder { get; set; } = ".hpscan";
    }
}
