/*
 * Wraps one file system path as a file object whose Name follows the last path segment, and keeps
 * at most one open stream in _stream. OpenAsync closes any earlier stream before opening a new
 * one, and WriteBuffer, CurrentStreamPosition and CloseAsync act on that stream, so callers open,
 * then write, then close. Copying, moving and the text helpers build on OpenAsync and CloseAsync,
 * and most operations swallow exceptions, reporting failure as null or by doing nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo
{
public class HPFile : Abstractions.IHPFile
{
    private string _path;
    private System.IO.Stream _stream;
    /// <summary>
    /// Set by CopyAsync only after the whole source has been copied; MoveAsync reads it to decide
    /// whether the source may be deleted.
    /// </summary>
    private bool _copied;

    #region Construction, Destruction
    /// <summary>
    /// The constructor is private, so this is the way in. A null path throws ArgumentNullException,
    /// and the zero delay completes at once, so no I/O happens here.
    /// </summary>
    public static async Task<HPFile> FromPathAsync(string path)
    {
        if (path == null)
            throw new ArgumentNullException("path");

        await Task.Delay(0);

        return new HPFile(path);
    }

    private HPFile(string path)
    {
        this.Path = path;
    }
    #endregion

    #region IHPFile
    public string Name { get; private set; }
    public string Path
    {
        get { return _path; }
        // Name is kept in step with the path; for example, a path ending in Docs/report.xml gives
        // the Name report.xml.
        private set
        {
            this._path = value;
            this.Name = System.IO.Path.GetFileName(_path);
        }
    }

    /// <summary>
    /// OpenOrCreate creates a missing file. Read maps to read-only access and any other value to
    /// read and write, and any exception yields null instead of a stream.
    /// </summary>
    public async Task<System.IO.Stream> OpenAsync(Plugin.QuaviRo.Abstractions.FileAccess fileAccess, CancellationToken cancellationToken = default)
    {
        try
        {
            await CloseAsync();

            _stream = await Task.Run(() => System.IO.File.Open(Path, System.IO.FileMode.OpenOrCreate, (fileAccess == Abstractions.FileAccess.Read) ? System.IO.FileAccess.Read : System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite), cancellationToken);
            return _stream;
        }
        catch (Exception)
        {
            return null;
        }
    }

    public async Task CloseAsync()
    {
        try
        {
            if (_stream != null)
            {
                await _stream.FlushAsync();

                _stream.Dispose();
                _stream = null;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// A zero length means the whole buffer from its start; with no open stream nothing is written.
    /// </summary>
    public void WriteBuffer(byte[] buffer, int start, int length)
    {
        try
        {
            if (length == 0)
            {
                start = 0;
                length = buffer.Length;
            }

            if (_stream != null)
                _stream.Write(buffer, start, length);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Flushes before reading Position so that buffered bytes are counted; returns 0 when no stream
    /// is open.
    /// </summary>
    public async Task<ulong> CurrentStreamPosition()
    {
        if (_stream == null)
            return 0;

        await _stream.FlushAsync();

        return (ulong)_stream.Position;
    }

    public async Task DeleteAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            //this will remove read-only or related file attributes, then delete the file from the file system
            await Task.Run(() =>
            {
                System.IO.File.SetAttributes(Path, System.IO.FileAttributes.Normal);
                System.IO.File.Delete(Path);
            }, cancellationToken);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The new name is joined to the current directory; for example, renaming /data/a.txt to b.txt
    /// targets /data/b.txt. A null or empty name, or an unchanged path, leaves the file as it is,
    /// and after the move Path and Name point to the new location.
    /// </summary>
    public async Task RenameAsync(string newName, Abstractions.NameCollisionOption collisionOption = Abstractions.NameCollisionOption.ReplaceExisting, CancellationToken cancellationToken = default)
    {
        if (String.IsNullOrEmpty(newName))
            return;

        string oldPath = Path;
        string newPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), newName);

        if (oldPath != newPath)
        {
            //this deletes the destination
            if (System.IO.File.Exists(newPath))
                System.IO.File.Delete(newPath);

            await Task.Run(() => System.IO.Directory.Move(Path, newPath));

            this.Path = newPath;
        }
    }

    public async Task MoveAsync(Abstractions.IHPFile newFile, CancellationToken cancellationToken = default)
    {
        if (newFile == null)
            return;

        try
        {
            await CopyAsync(newFile, cancellationToken);
            if (!_copied)
                return;
            await DeleteAsync(cancellationToken);

            //update our path
            this.Path = newFile.Path;
        }
        catch (Exception)
        {
        }
    }

    public async Task CopyAsync(Abstractions.IHPFile newFile, CancellationToken cancellationToken = default)
    {
        if (newFile == null)
            return;

        _copied = false;
        using (System.IO.Stream outstream = await newFile.OpenAsync(Abstractions.FileAccess.ReadAndWrite, cancellationToken))
        using (System.IO.Stream srcstream = await this.OpenAsync(Abstractions.FileAccess.Read, cancellationToken))
        {

            if (outstream != null && srcstream != null)
            {
                await srcstream.CopyToAsync(outstream);
                _copied = true;

                await this.CloseAsync();
                await newFile.CloseAsync();
            }
        }
    }

    public DateTime GetLastWriteTime()
    {
        return System.IO.File.GetLastWriteTime(Path);
    }

    public async Task<string> ReadAllTextAsync()
    {
        try
        {
            using (System.IO.Stream stream = await OpenAsync(Abstractions.FileAccess.Read))
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                return await reader.ReadToEndAsync();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public async Task WriteAllTextAsync(string contents)
    {
        try
        {
            using (System.IO.Stream stream = await OpenAsync(Abstractions.FileAccess.ReadAndWrite))
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
            {
                // Truncating first means a shorter text fully replaces a longer one; for example,
                // three new characters written over ten old ones leave a file of three.
                stream.SetLength(0);
                await writer.WriteAsync(contents);
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion
}
}
