/*
 * Contract for a single file: whole-file text reads and writes, delete, rename, move and copy, and
 * a stream cycle that starts with OpenAsync.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.QuaviRo.Abstractions
{
    /// <summary>
    /// A file on disk. OpenAsync keeps the opened stream, and CloseAsync, WriteBuffer and
    /// CurrentStreamPosition work on that stream.
    /// </summary>
    public interface IHPFile
    {
        string Name { get; }
        string Path { get; }

        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task CloseAsync();
        /// <summary>
        /// Synchronous, unlike the other stream calls; start and length choose the part of buffer
        /// to write.
        /// </summary>
        void WriteBuffer(byte[] buffer, int start, int length);
        /// <summary>
        /// Reports the position as an unsigned 64-bit value, so it cannot be negative.
        /// </summary>
        Task<ulong> CurrentStreamPosition();

        Task DeleteAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// The option defaults to ReplaceExisting, so leaving it out replaces an existing file of
        /// that name.
        /// </summary>
        Task RenameAsync(string newName, NameCollisionOption collisionOption = NameCollisionOption.ReplaceExisting, CancellationToken cancellationToken = default);
        /// <summary>
        /// Both MoveAsync and CopyAsync take an IHPFile as the target rather than a path.
        /// </summary>
        Task MoveAsync(IHPFile newFile, CancellationToken cancellationToken = default);
        Task CopyAsync(IHPFile newFile, CancellationToken cancellationToken = default);

        DateTime GetLastWriteTime();
        Task<string> ReadAllTextAsync();
        Task WriteAllTextAsync(string contents);
    }
}
