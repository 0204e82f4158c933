/*
 * Declares a disposable byte-level transport with asynchronous writes, cancellable reads, input
 * flushing, packet size limits, an address and a settable logger.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXVEVO.HttpProvider
{
    public interface IHttpTransport : IDisposable
    {
        Task WriteBytesAsync(byte[] bytes);

        Task<byte> ReadByteAsync(CancellationToken ct);
        /// <summary>
        /// Both sizes are unsigned, so callers cannot pass negative values.
        /// </summary>
        Task<IList<byte>> ReadBytesAsync(uint numBytes, uint maxPacketSize, CancellationToken ct);

        Task FlushInputBuffer();
        string Address { get; }
        uint MaxInputPacketSize { get; }
        uint MaxOutputPacketSize { get; }

        IXVEVO.LogHelper.Abstractions.ILogHelper Logger { get; set; }

    }
}
