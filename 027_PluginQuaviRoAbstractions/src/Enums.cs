namespace Plugin.QuaviRo.Abstractions
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>
    /// What CreateFileAsync and CreateFolderAsync do when the name is already taken.
    /// </summary>
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    /// <summary>
    /// What RenameAsync does when the new name is already taken.
    /// </summary>
    public enum NameCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    /// <summary>
    /// Where a file picker starts.
    /// </summary>
    public enum FilePickerLocation
    {
        Documents,
        Pictures
    }
}
