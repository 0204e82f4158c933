/*
 * Holds a four-bytes-per-pixel image in one byte array with no row padding, so row length and
 * total size follow from width and height alone. Each new instance takes a number from a shared
 * static counter, while Copy takes over the source's number instead.
 */
using IXVEVO.LogHelper;
using System;

namespace Chimera.ImageProcessing
{
    /// <summary>
    /// Image buffer with size, resolution and stride information.
    /// </summary>
    public class WorkingImage
    {
        public int Width;
        public int Height;
        public int Stride { get { return Width * 4; } } // four bytes per pixel
        public int Size { get { return Height * Stride; } }
        public int Resolution;
        public int id;
        static int ids = 0;

        public byte[] Data;

        public WorkingImage()
        {
            Width = 1;
            Height = 1;
            Resolution = 200;
            Data = new byte[4];
            id = ids++;
        }

        public WorkingImage(WorkingImage src)
        {
            Width = src.Width;
            Height = src.Height;
            Resolution = src.Resolution;
            Data = new byte[Size];
            src.Data.CopyTo(Data, 0);
            id = ids++;
        }

        /// <summary>
        /// Replaces the buffer with a zero-filled one, so earlier pixels are lost even when the
        /// size is unchanged.
        /// </summary>
        public void SetSize(int W, int h)
        {
            Width = W;
            Height = h;

            Data = new byte[Size];
        }

        public void Copy(WorkingImage src)
        {
            int oldSize = Size;
            Width = src.Width;
            Height = src.Height;
            Resolution = src.Resolution;
            // Keeps the buffer when the byte count matches, even if the shape differs: 10x20 and
            // 20x10 both need 800 bytes.
            if (Size != oldSize)
            {
                Data = new byte[Size];
            }
            try
            {
                src.Data.CopyTo(Data, 0);
            }
            catch (Exception ex)
            {
                // A failed copy is logged and not rethrown, and the dimensions and id still come
                // from the source.
                Logging.WriteException(ex);
            }
            id = src.id;
        }

        public void Clear()
        {
            int size = Size;
            for (int i = 0; i < size; ++i)
            {
                // Every byte, alpha included, becomes 0xff.
                Data[i] = 0xff;
            }
        }
    }
}
