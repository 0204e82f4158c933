/*
 * Android activity that receives the document picker's result. It turns each returned content URI
 * into a file system path through two content resolver queries, wraps each path as a file through
 * a shared HPFileSystem, and passes the list to OnSelected subscribers such as HPFilePicker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.QuaviRo
{
public class HPPickerActivity : Android.App.Activity
{
    private static readonly HPFileSystem _fileSystem = new HPFileSystem();

    public event EventHandler<List<Abstractions.IHPFile>> OnSelected;

    /// <summary>
    /// Any exception while processing gives an empty list, so a waiting subscriber is still
    /// released; the request code is not checked.
    /// </summary>
    protected override async void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        List<Abstractions.IHPFile> ret;
        try
        {
            ret = await ProcessResults(this.ContentResolver, resultCode, data);
        }
        catch (Exception)
        {
            ret = new List<Abstractions.IHPFile>();
        }
        if (OnSelected != null)
            OnSelected.Invoke(this, ret);
    }

    //helpers:
    public static async Task<List<Abstractions.IHPFile>> ProcessResults(Android.Content.ContentResolver contentResolver, Android.App.Result resultCode, Android.Content.Intent data)
    {
        List<Abstractions.IHPFile> ret = new List<Abstractions.IHPFile>();

        // Only an Ok result yields files, so a cancelled picker gives an empty list. A single
        // choice arrives in Data and several arrive in ClipData, read in order.
        if ((int)resultCode == (int)Android.App.Result.Ok)
        {
            //Single selection
            if (data.Data != null)
            {
                string path = GetPathFromUri(contentResolver, data.Data);

                ret.Add(await _fileSystem.GetFileFromPathAsync(path));
            }
            //Multiple file selection
            else if (data.ClipData != null && data.ClipData.ItemCount > 0)
            {
                for (int i = 0; i < data.ClipData.ItemCount; i++)
                {
                    string path = GetPathFromUri(contentResolver, data.ClipData.GetItemAt(i).Uri);

                    ret.Add(await _fileSystem.GetFileFromPathAsync(path));
                }
            }
        }

        return ret;
    }

    //https://stackoverflow.com/questions/20067508/get-real-path-from-uri-android-kitkat-new-storage-access-framework
    static string GetPathFromUri(Android.Content.ContentResolver contentResolver, Android.Net.Uri uri)
    {
        Android.Database.ICursor cursor = contentResolver.Query(uri, null, null, null, null);
        cursor.MoveToFirst();
        string document_id = cursor.GetString(0);

        // The document id is split on colons and its last part kept; for example, image:42 becomes
        // 42, which is then looked up as _id in the external MediaStore files table.
        string[] id_parts = document_id.Split(':');
        document_id = id_parts[id_parts.Length - 1];

        cursor.Close();

        cursor = contentResolver.Query(
            Android.Provider.MediaStore.Files.GetContentUri("external"), null,
            "_id = ? ", new string[] { document_id }, null);

        cursor.MoveToFirst();

        // The _data column of the first matching row holds the file system path that is returned.
        string path = cursor.GetString(cursor.GetColumnIndex("_data"));

        cursor.Close();

        return path;
    }
}
}
