/*
 * Encodes PTR queries and decodes mDNS responses into flat resource records. CreatePtrQuery writes
 * a 12-byte header and one question per service type through WriteName. ReadRecords reads the
 * header counts, skips the questions and parses each record's fixed fields and its type-specific
 * data, using ReadName for names that may be compressed. Records come back unlinked; callers join
 * PTR, SRV, TXT and address records by name.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace IXVEVO.MdnsDiscovery
{
    /// <summary>
    /// One resource record of an mDNS answer (RFC 1035 wire format, RFC 6762/6763 usage).
    /// </summary>
    internal class DnsResourceRecord
    {
        /// <summary>
        /// Standard DNS type codes; records of any other type are read with only Name and Type set.
        /// </summary>
        public const int TypeA = 1;
        public const int TypePtr = 12;
        public const int TypeTxt = 16;
        public const int TypeAaaa = 28;
        public const int TypeSrv = 33;

        public string Name;
        public int Type;

        /// <summary>PTR target or SRV target host.</summary>
        public string Target;
        /// <summary>
        /// Set for SRV only.
        /// </summary>
        public int Port;
        /// <summary>
        /// Set for A and AAAA only.
        /// </summary>
        public IPAddress Address;
        /// <summary>
        /// Set for TXT only, one entry per length-prefixed string.
        /// </summary>
        public List<string> Texts;
    }

    /// <summary>
    /// Builds mDNS queries and reads the records of answers.
    /// </summary>
    internal static class DnsMessage
    {
        /// <summary>
        /// A query with one PTR question per service type, each asking for a unicast reply
        /// (the QU bit).
        /// </summary>
        public static byte[] CreatePtrQuery(IEnumerable<string> serviceTypes)
        {
            var bytes = new List<byte>();
            var questions = new List<byte>();
            // Written into QDCOUNT as two big-endian bytes; two types give bytes 0, 2.
            int count = 0;
            foreach (var serviceType in serviceTypes)
            {
                WriteName(questions, serviceType);
                // QTYPE 0x000C (PTR), then QCLASS 0x8001: class IN with the top bit set as the
                // unicast-response request.
                questions.AddRange(new byte[] { 0, DnsResourceRecord.TypePtr, 0x80, 1 });
                count++;
            }

            // ID 0, standard query, no flags.
            bytes.AddRange(new byte[] { 0, 0, 0, 0, (byte)(count >> 8), (byte)count, 0, 0, 0, 0, 0, 0 });
            bytes.AddRange(questions);
            return bytes.ToArray();
        }

        private static void WriteName(List<byte> bytes, string name)
        {
            // "_uscan._tcp.local" becomes 6 "_uscan", 4 "_tcp", 5 "local", then the zero root
            // byte.
            foreach (var label in name.TrimEnd('.').Split('.'))
            {
                var labelBytes = Encoding.UTF8.GetBytes(label);
                bytes.Add((byte)labelBytes.Length);
                bytes.AddRange(labelBytes);
            }

            bytes.Add(0);
        }

        /// <summary>
        /// Reads the answer, authority and additional records of a response. Questions are skipped;
        /// a query (QR bit clear) gives no records. Malformed data throws.
        /// </summary>
        public static List<DnsResourceRecord> ReadRecords(byte[] data)
        {
            var records = new List<DnsResourceRecord>();
            // Shorter than a header, or the QR bit clear (a query, such as this process's own
            // multicast query), gives an empty list.
            if (data == null || data.Length < 12 || (data[2] & 0x80) == 0)
            {
                return records;
            }

            int questions = (data[4] << 8) | data[5];
            // Answer, authority and additional counts are summed and read alike.
            int recordCount = ((data[6] << 8) | data[7]) + ((data[8] << 8) | data[9]) + ((data[10] << 8) | data[11]);
            int offset = 12;
            for (int i = 0; i < questions; i++)
            {
                ReadName(data, ref offset);
                // Skips QTYPE and QCLASS after each question name.
                offset += 4;
            }

            for (int i = 0; i < recordCount; i++)
            {
                var record = new DnsResourceRecord { Name = ReadName(data, ref offset) };
                record.Type = (data[offset] << 8) | data[offset + 1];
                // Fixed fields are type 2, class 2, TTL 4 and data length 2 bytes, so the length
                // sits at offset 8 and the data starts 10 bytes on.
                int length = (data[offset + 8] << 8) | data[offset + 9];
                offset += 10;
                int end = offset + length;
                if (end > data.Length)
                {
                    throw new FormatException("DNS record runs past the end of the message");
                }

                int pos = offset;
                switch (record.Type)
                {
                    case DnsResourceRecord.TypePtr:
                        record.Target = ReadName(data, ref pos);
                        break;
                    case DnsResourceRecord.TypeSrv:
                        // SRV data is priority 2, weight 2, port 2 bytes, then the target name.
                        record.Port = (data[offset + 4] << 8) | data[offset + 5];
                        pos = offset + 6;
                        record.Target = ReadName(data, ref pos);
                        break;
                    case DnsResourceRecord.TypeTxt:
                        record.Texts = new List<string>();
                        while (pos < end)
                        {
                            int len = data[pos++];
                            // Math.Min clamps a string length that runs past the record's end.
                            record.Texts.Add(Encoding.UTF8.GetString(data, pos, Math.Min(len, end - pos)));
                            pos += len;
                        }
                        break;
                    case DnsResourceRecord.TypeA:
                    case DnsResourceRecord.TypeAaaa:
                        var address = new byte[length];
                        Array.Copy(data, offset, address, 0, length);
                        // The data length picks the family: 4 bytes give IPv4, 16 give IPv6.
                        record.Address = new IPAddress(address);
                        break;
                }

                // Moves by the declared length whatever the parse consumed, so unknown types are
                // skipped.
                offset = end;
                records.Add(record);
            }

            return records;
        }

        /// <summary>
        /// Reads a possibly compressed name (RFC 1035 4.1.4) and moves offset past it.
        /// </summary>
        private static string ReadName(byte[] data, ref int offset)
        {
            var labels = new List<string>();
            int pos = offset;
            bool jumped = false;
            int jumps = 0;
            while (true)
            {
                int len = data[pos];
                if (len == 0)
                {
                    pos++;
                    break;
                }

                // Top two bits set mark a two-byte pointer; the other 14 bits are an absolute
                // offset in the message.
                if ((len & 0xC0) == 0xC0)
                {
                    if (!jumped)
                    {
                        // Only the first pointer fixes where the caller resumes, two bytes past
                        // it; labels read after the jump don't advance offset.
                        offset = pos + 2;
                    }

                    // Caps jumps at 64, so pointers that form a cycle throw instead of looping.
                    if (++jumps > 64)
                    {
                        throw new FormatException("DNS name compression loop");
                    }

                    pos = ((len & 0x3F) << 8) | data[pos + 1];
                    jumped = true;
                    continue;
                }

                labels.Add(Encoding.UTF8.GetString(data, pos + 1, len));
                pos += len + 1;
            }

            // Uncompressed names end just after their zero byte.
            if (!jumped)
            {
                offset = pos;
            }

            return string.Join(".", labels);
        }
    }
}
