using IXVEVO.LogHelper;
using PCLStorage;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Chimera.ImageProcessing
{
    /// <summary>
    /// Image file tools, such as patching jpeg headers
    /// </summary>
    public sealed class ImageTools
    {
        /// <summary>
        /// Plain pixel size read from the SOF0 frame header; both fields stay 0 until
        /// GetJpegWidthHeight fills them.
        /// </summary>
        public class Dimensions
        {
            public int Width = 0;
            public int Height = 0;
        }

        public enum JpegCompressAmount
        {
            Low,
            Medium,
            High
        }

        public enum ImageConvertStatus
        {
            Success,
            Failed,
            OutOfMemory
        }

        /// <summary>
        /// Device can send a jpeg header missing the height so
        /// patch the header with the final height
        /// Platform specific implementation
        /// </summary>
        /// <param name="file"></param>
        /// <param name="actualHeight"></param>
        /// <returns></returns>
        public static async Task<int> PatchJpegHeader(IFile file, int actualHeight = 0)
        {
            // DNL marker with its fixed segment length of 4; the two bytes after it carry the real
            // line count.
            byte[] DNL  = { 0xFF, 0xDC, 0x00, 0x04 };
            // SOF0 marker followed by the high byte of its segment length, which is 0 for any
            // frame header under 256 bytes.
            byte[] SOF0 = { 0xFF, 0xC0, 0x00 };

            // 11 -> 1 channel ; 17 -> 3 channel
            byte[] SOF0tips = { 11, 17 };
            // Returned as 0 when the stream cannot be opened, or when no DNL is found and no
            // height was passed in.
            int heightInJpegHeader = 0;
            // Both the tail search for DNL and the head search for SOF0 look only this far into
            // the file.
            const int MinimumBufferSize = 500;

            // get the image height from scanner jpeg header if we need to, else use passed in         
            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                if (stream == null) return heightInJpegHeader;

                // find DNL at end of file - in the last 500 bytes
                byte[] buf = new byte[MinimumBufferSize];
                // Assumes the file holds at least 500 bytes, since a shorter file would make this
                // seek offset negative.
                stream.Seek(stream.Length - MinimumBufferSize, SeekOrigin.Begin);
                await stream.ReadAsync(buf, 0, MinimumBufferSize);
                // A match at index 0 is rejected by the check below, so the DNL must start at byte
                // 1 or later of the tail buffer.
                int dnlStart = FindFirstOccurrence(buf, DNL, null);
                // The second test keeps both height bytes inside the buffer, for example dnlStart
                // 400 reads bytes 404 and 405.
                if (dnlStart > 0 && dnlStart + DNL.Length + 1 < MinimumBufferSize)
                {
                    // actual height is here
                    heightInJpegHeader = (buf[dnlStart + DNL.Length] * 256) + (buf[dnlStart + DNL.Length + 1]);
                    // Big-endian 16-bit value, so bytes 0x0C 0x80 give 12 * 256 + 128 = 3200.
                    Logging.Write("PatchJpegHeader: DNL found, height in jpeg is {0}", heightInJpegHeader);
                }
                else
                {
                    Logging.Write("PatchJpegHeader: DNL not found, using height of {0}", heightInJpegHeader);
                    // With no DNL and no caller height there is nothing to write, and the file is
                    // left untouched.
                    if (actualHeight == 0) return heightInJpegHeader;
                    heightInJpegHeader = actualHeight;
                }

                // Now update the SOF0 height
                stream.Seek(0, SeekOrigin.Begin);
                // The same buffer is reused here, so the header search never sees bytes left over
                // from the tail read.
                await stream.ReadAsync(buf, 0, MinimumBufferSize);
                // The tips accept only SOF0 segment lengths of 11 or 17, which keeps other FF C0
                // 00 runs from matching.
                int sof0Start = FindFirstOccurrence(buf, SOF0, SOF0tips);
                if (sof0Start > 0)
                {
                    // store jpeg height into SOF0 height
                    stream.Seek(sof0Start + SOF0.Length + 2, SeekOrigin.Begin);
                    // The writer is not disposed, because disposing it would close the stream that
                    // the using block still owns.
                    BinaryWriter writer = new BinaryWriter(stream);
                    // The height is written big-endian in place, overwriting exactly the two
                    // height bytes and nothing else.
                    writer.Write((byte)((heightInJpegHeader >> 8) & 0xFF));
                    writer.Write((byte)(heightInJpegHeader & 0xFF));
                    // The patched bytes are flushed before the using block closes the stream.
                    stream.Flush();
                }
            }
            return heightInJpegHeader;
        }



        /// <summary>
        /// Get the jpeg image width and height from device
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static async Task<Dimensions> GetJpegWidthHeight(IFile file)
        {
            byte[] SOF0 = { 0xFF, 0xC0, 0x00 };

            // 11 -> 1 channel ; 17 -> 3 channel
            byte[] SOF0tips = { 11, 17 };

            const int MinimumBufferSize = 500;
            // Stays null if the stream is missing or no SOF0 frame header is found in the first
            // 500 bytes.
            Dimensions dim = null;

            // get the image height from scanner jpeg header 
            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                if (stream == null) return null;

                byte[] buf = new byte[MinimumBufferSize];
                stream.Seek(0, SeekOrigin.Begin);
                await stream.ReadAsync(buf, 0, MinimumBufferSize);

                int sof0Start = FindFirstOccurrence(buf, SOF0, SOF0tips);
                if (sof0Start > 0)
                {
                    // Lands on the same height offset as PatchJpegHeader; in SOF0 the height comes
                    // before the width.
                    stream.Seek(sof0Start + SOF0.Length + 2, SeekOrigin.Begin);
                    // The reader is not disposed, so the stream stays open and is closed only by
                    // the using block.
                    BinaryReader reader = new BinaryReader(stream);
                    byte MSB = reader.ReadByte();
                    byte LSB = reader.ReadByte();
                    // The height may be 0 here if the scanner header was never patched and the
                    // real height is held in a DNL.
                    int height = MSB * 256 + LSB;

                    MSB = reader.ReadByte();
                    LSB = reader.ReadByte();
                    int width = MSB * 256 + LSB;

                    dim = new Dimensions() { Height = height, Width = width };
                    // The stream was only read here, so this flush does not change the file.
                    stream.Flush();
                }
            }
            return dim;
        }

        /// <summary>
        /// Finds the first occurrence of the given byte array within another.
        /// </summary>
        /// <param name="haystack">The collection of data being exmined</param>
        /// <param name="needle">The byte sequence we're looking for within haystack.</param>
        /// <param name="tips">Optional values one of which must follow the needle, or null.</param>
        /// <returns>A value of -1 if the needle doesn't exist within haystack, 
        /// otherwise returns the first index in haystack where the sequence occurs.</returns>
        /// <example>The following example encodes abc123xyz into a byte buffer.
        /// And the byte sequence 'bc1' is searched for ( which will return 1 )
        /// 
        /// byte [] buf = Encoding.ASCII.GetBytes( "abc123xyz" );
        /// byte [] txt = Encoding.ASCII.GetBytes( "bc1" );
        /// int pos = ImageTools.FindFirstOccurrence( buf, txt, null );
        /// 
        /// </example>
        public static int FindFirstOccurrence(byte[] haystack, byte[] needle, byte[] tips)
        {
            // A plain left-to-right scan, so the cost grows with the haystack length times the
            // needle length.
            int firstOccurrence = -1;
            // Loop through the entire array looking at the first 
            // character
            for (int haystackPos = 0; haystackPos < haystack.Length; haystackPos++)
            {
                // If we found a potential first character
                if (needle[0] == haystack[haystackPos])
                {
                    bool found = true;
                    int needlePos = 0;
                    // After a full match this index sits on the byte just past the needle, which
                    // is where the tips are checked.
                    int currentHaystackPos;

                    // Loop through the rest of the needle, comparing to 
                    // the sequence from the haystack.

                    // Stop looping when we reach the end of either the 
                    // needle or the sequence we're compating to in the 
                    // haystack.
                    for (currentHaystackPos = haystackPos;
                        needlePos < needle.Length;
                        currentHaystackPos++)
                    {
                        // if we've run past the end of the haystack 
                        // then the needle wasn't found.
                        if (currentHaystackPos >= haystack.Length)
                        {
                            found = false;
                            break;
                        }

                        // If there is a character mismatch then this
                        // isn't the right spot, break out and continue 
                        // to the top of the for loop to keep looking.
                        if (needle[needlePos] != haystack[currentHaystackPos])
                        {
                            found = false;
                            break;
                        }
                        needlePos++;
                    }

                    // If we found a match for the needle then we found 
                    // the string we're looking for! Return the index of the 
                    // first item we found
                    if (found)
                    {
                        if (tips != null)
                        {
                            // If the needle ends at the last byte of the haystack, this index
                            // equals the array length and the read throws.
                            if (tips.Any(tip => { return tip == haystack[currentHaystackPos]; }))
                            {
                                // A match whose following byte is not one of the tips is skipped
                                // and the search goes on from the next start byte.
                                firstOccurrence = haystackPos;
                                break;
                            }
                        }
                        else
                        {
                            firstOccurrence = haystackPos;
                            break;
                        }
                    }
                }
            }

            // Otherwise - no matches.
            return firstOccurrence;
        }

        /// <summary>
        /// Get a unique filename before saving to local store
        /// </summary>
        /// <returns></returns>
        public static string GetRandomImageFilename()
        {
            // Local wall-clock time to the millisecond, so two calls in the same millisecond give
            // the same name.
            DateTime d = DateTime.Now;
            return string.Format("scan{0:yyyyMMddHHmmssfff}.jpg", d);
        }
    }
}
