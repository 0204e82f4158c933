/*
 * Reads and writes type-length-value records. Each record is one type byte, one length byte, then
 * that many value bytes. ParseData walks a buffer record by record using each record's NextStart.
 * Create builds a single record, and Serialize concatenates records back into bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IXVEVO.SystemUtilities.Abstractions
{
    public class TlvHelper
    {
        /// <summary>
        /// A view onto one record inside a shared buffer; it keeps the array reference and reads
        /// type and value from it on demand.
        /// </summary>
        public class Tlv
        {
            private readonly byte[] _data;
            private readonly int _start;

            public byte TlvType => _data[_start];

            public int Length { get; }


            public int NextStart { get; }

            public byte[] AsBytes()
            {
                var seg = new byte[Length];
                // The value begins two bytes after the record start, past the type and length
                // bytes.
                Array.Copy(_data, _start + 2, seg, 0, Length);
                return seg;
            }

            public byte AsByte()
            {
                if (Length > 0)
                {
                    return _data[_start + 2];
                }

                // A zero-length record has no value byte to return.
                throw new InvalidOperationException();
            }

            public string AsUTF8String()
            {
                var data = AsBytes();
                return Encoding.UTF8.GetString(data, 0, data.Length);
            }

            public Tlv(byte[] data, int start)
            {
                // Rejects a start that leaves fewer than two bytes for the header.
                if (data == null || start < 0 || start > data.Length - 2)
                {
                    throw new ArgumentOutOfRangeException("data");
                }

                _data = data;

                _start = start;

                Length = _data[_start + 1];
                // For {1,2,0xA,0xB,5,0} at start 0, Length is 2 and NextStart is 4; the record at
                // 4 has Length 0 and NextStart 6.
                NextStart = _start + 2 + Length;

                // A length byte claiming more bytes than remain makes the record invalid.
                if (NextStart > data.Length)
                {
                    throw new ArgumentOutOfRangeException("data");
                }

                if (NextStart == data.Length)
                {
                    // A record ending exactly at the buffer end gets -1, which ends the ParseData
                    // loop; the record at 4 above yields -1.
                    NextStart = -1;
                }
            }
        }

        public static List<Tlv> ParseData(byte[] data)
        {
            var tlvs = new List<Tlv>();
            if (data == null)
            {
                return tlvs;
            }

            try
            {
                var start = 0;
                // A single trailing byte after the last record is too short for a header and is
                // left unparsed.
                while (start >= 0 && start <= (data.Length - 2))
                {
                    var tlv = new Tlv(data, start);

                    start = tlv.NextStart;

                    tlvs.Add(tlv);
                }
            }
            catch (Exception)
            {
                // Any malformed record discards every record read so far, so callers get either
                // the whole buffer or an empty list.
                tlvs.Clear();
            }

            return tlvs;
        }


        public static Tlv Create(byte tlvType, byte[] data)
        {
            // The length must fit in one byte, so values longer than 255 bytes cannot be encoded.
            if (data.Length > 255)
            {
                throw new InvalidOperationException("data");
            }

            var tlvdata = new byte[data.Length + 2];
            tlvdata[0] = tlvType;
            tlvdata[1] = (byte) data.Length;
            Array.Copy(data, 0, tlvdata, 2, data.Length);

            return new Tlv(tlvdata, 0);
        }

        public static List<byte> Serialize(List<Tlv> tlvs)
        {
            var data = new List<byte>();

            foreach (var tlv in tlvs)
            {
                data.Add(tlv.TlvType);
                // Length never exceeds 255 because it was read from a single byte, so the cast
                // loses nothing.
                data.Add((byte) tlv.Length);
                data.AddRange(tlv.AsBytes());
            }

            return data;
        }
    }
}
