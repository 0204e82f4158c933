/*
 * Opens the Android document picker through the activity in ActivityContext, then waits on a reset
 * event until that activity raises OnSelected with the chosen files. Saving and folder picking
 * throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo
{
public class HPFilePicker : Abstractions.IHPFilePicker
{
    public HPPickerActivity ActivityContext { get; set; }

    private string _prompt;
    private readonly ManualResetEventSlim _ev = new ManualResetEventSlim();

    public HPFilePicker(string prompt = "")
    {
        this._prompt = prompt;
    }

    #region IHPFilePicker
    public async Task<List<Abstractions.IHPFile>> PickOpen(bool bAllowMultiple, List<string> extFilters, Abstractions.FilePickerLocation startLocation)
    {
        // Without an activity nothing is shown and the result is null.
        if (ActivityContext != null)
        {
            using (var intent = new Android.Content.Intent("android.intent.action.OPEN_DOCUMENT"))
            {
                intent.AddCategory("android.intent.category.OPENABLE");
                intent.PutExtra("android.intent.extra.ALLOW_MULTIPLE", bAllowMultiple);
                // The Pictures location restricts the picker to images; every other location
                // allows any content type.
                intent.SetType(startLocation == Abstractions.FilePickerLocation.Pictures ? "image/*" : "*/*");

                // The activity's Title becomes the chooser's heading.
                ActivityContext.StartActivityForResult(Android.Content.Intent.CreateChooser(intent, ActivityContext.Title), 0);

                // A pool thread blocks on _ev until the handler stores the list and sets the
                // event. It then unsubscribes, so later results do not reach this call.
                return await Task.Run(() =>
                {
                    List<Abstractions.IHPFile> ret = null;

                    _ev.Reset();

                    //Event handler
                    EventHandler<List<Abstractions.IHPFile>> eventHandler = new EventHandler<List<Abstractions.IHPFile>>((o, list) =>
                    {
                        ret = list;
                        _ev.Set();
                    });
                    ActivityContext.OnSelected += eventHandler;
                    _ev.Wait();
                    ActivityContext.OnSelected -= eventHandler;

                    return ret;
                });
            }
        }
        else
            return null;
    }

    public Task<Abstractions.IHPFile> PickSave(string filename, List<string> extFilters, Abstractions.FilePickerLocation startLocation)
    {
        throw new NotImplementedException();
    }

    public Task<Abstractions.IHPFolder> PickFolder(Abstractions.FilePickerLocation startLocation)
    {
        throw new NotImplementedException();
    }
    #endregion
}
}
