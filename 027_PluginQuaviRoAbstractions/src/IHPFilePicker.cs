using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.QuaviRo.Abstractions
{
    /// <summary>
    /// Lets the user choose files or a folder.
    /// </summary>
    public interface IHPFilePicker
    {
        Task<List<IHPFile>> PickOpen(bool bAllowMultiple, List<string> extFilters, FilePickerLocation startLocation);
        Task<IHPFile> PickSave(string filename, List<string> extFilters, FilePickerLocation startLocation);
        Task<IHPFolder> PickFolder(FilePickerLocation startLocation);
    }
}
