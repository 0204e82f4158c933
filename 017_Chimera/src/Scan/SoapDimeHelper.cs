using System;
using System.Collections.Generic;

namespace Chimera.Scan
{
    /// <summary>
    /// Reads DIME messages (Direct Internet Message Encapsulation), the form in which LaserJet SOAP
    /// scanners return RetrieveImage: a first record holding the SOAP envelope, then the image as one
    /// record or as a chain of chunk records.
    /// </summary>
    public static class SoapDimeHelper
    {
        private const int DimeVersion = 1;

        /// <summary>
        /// Returns the attachment data (every record after the first, chunks joined), or an empty
        /// array when the message carries no attachment or is not DIME.
        /// </summary>
        public static byte[] DeserializeSoapDime(byte[] message)
        {
            var attachment = new List<byte>();
            int offset = 0;
            int record = 0;
            while (message != null && offset + 12 <= message.Length)
            {
                // Header: version (5 bits), MB, ME, CF flags; type format (4 bits); then the
                // options, id and type lengths (16 bits each) and the data length (32 bits).
                if ((message[offset] >> 3) != DimeVersion)
                {
                    break;
                }

                bool lastRecord = (message[offset] & 0x02) != 0;
                int optionsLength = (message[offset + 2] << 8) | message[offset + 3];
                int idLength = (message[offset + 4] << 8) | message[offset + 5];
                int typeLength = (message[offset + 6] << 8) | message[offset + 7];
                long dataLength = ((long)message[offset + 8] << 24) | ((long)message[offset + 9] << 16) | ((long)message[offset + 10] << 8) | message[offset + 11];

                int dataStart = offset + 12 + Padded(optionsLength) + Padded(idLength) + Padded(typeLength);
                if (dataStart + dataLength > message.Length)
                {
                    break;
                }

                if (record > 0)
                {
                    attachment.AddRange(new ArraySegment<byte>(message, dataStart, (int)dataLength));
                }

                record++;
                offset = dataStart + Padded((int)dataLength);
                if (lastRecord)
                {
                    break;
                }
            }

            return attachment.ToArray();
        }

        /// <summary>
        /// Fields are padded to a multiple of 4 bytes.
        /// </summary>
        private static int Padded(int length)
        {
            return (length + 3) & ~3;
        }
    }
}
