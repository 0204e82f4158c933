/*
 * Decodes an image file through Android's BitmapFactory and exposes its pixels as a raw ARGB_8888
 * byte array in Data. Decoding first picks a power-of-two sample size, then scales the result to
 * fit a desired box. Callers can read only the bounds, downsample into another file, or fill Data
 * for processing. SaveFile writes Data back over the source file as JPEG and then patches the JFIF
 * density. Width, Height, Resolution and the shared _bitmap are set as side effects of loading,
 * and Dispose recycles _bitmap.
 */
using Android.Graphics;
using Java.IO;
using Java.Nio;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Java.Interop;
using IXVEVO.LogHelper; 

namespace Chimera.APIHelper
{


    public class BitmapImage : IBitmapImage,IDisposable
    {
        /// <summary>
        /// Every pixel buffer here assumes ARGB_8888, four bytes per pixel, which matches the
        /// config requested in LoadSourceBitmap.
        /// </summary>
        private const byte bytesPerPixel = 4;
        Bitmap _bitmap;
        private string photoFile;
        string _fileName;
        int _desiredWidth;
        int _desiredHeight;
        public int Height { get ; set ; }
        public int Width { get; set; }

        public int Resolution { get; set; }

        public byte[] Data { get; set; }
        public int OriginalWidth { get; private set; }
        public int OriginalHeight { get; private set; }
        public int ScaleFactor { get; private set; }
        public int Compression { get; set; }


        /// <summary>
        /// A desired width or height of 0 means the original size is kept on that axis; nothing is
        /// read from disk until a load method runs.
        /// </summary>
        public BitmapImage(string fileName, int desiredWidth, int desiredHeight)
        {
            
            this._fileName = fileName;

            this._desiredWidth = desiredWidth;
            this._desiredHeight = desiredHeight;
        }

        
        /// <summary>
        /// InJustDecodeBounds fills OutWidth and OutHeight without allocating pixels, so Width and
        /// Height here are the file's full size, not a downsampled one. The whole file is also read
        /// to pick up its density.
        /// </summary>
        public async Task GetBoundariesOnly()
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            await BitmapFactory.DecodeFileAsync(_fileName, options);
            Resolution = GetResolution(ReadFile(_fileName));
            Width = options.OutWidth;
            Height = options.OutHeight;

        }


        public static bool CanDownsample
        {
            get { return true; }
        }

        public static bool CanDetermineSize
        {
            get { return true; }
        }

        /// <summary>
        /// Compression is used as the JPEG quality; if decoding failed, _bitmap is null and the
        /// destination file is still created but left empty.
        /// </summary>
        public async Task DownsampleImage(string destFile)
        {
            await LoadSourceBitmap();
            using (FileStream stream = new FileStream(destFile, FileMode.Create))
            {
                _bitmap?.Compress(Bitmap.CompressFormat.Jpeg, Compression, stream);
            }
        }

        

        public async Task ToPixelArrayAsync()
        {
            await LoadSourceBitmap();
            if (_bitmap != null)
            {
                // Width and Height were just set to the final bitmap size, so a 1000x750 result
                // needs 3,000,000 bytes.
                int bytesPerImage = Width*Height*bytesPerPixel;
                Data = new byte[bytesPerImage];
                // CopyPixelsToBuffer needs a Java buffer; a direct one has a native address that
                // Marshal.Copy can read into the managed array.
                ByteBuffer destBuffer = ByteBuffer.AllocateDirect(bytesPerImage);
                _bitmap.CopyPixelsToBuffer(destBuffer);
                
                    Marshal.Copy(destBuffer.GetDirectBufferAddress(), Data, 0, bytesPerImage);
                    destBuffer.Dispose();
            }
        }

        /// <summary>
        /// Works in two passes: the first reads only the bounds to choose a sample size, the second
        /// decodes the pixels. For example, 4000x3000 into a 1000x1000 box gets sample size 2 and
        /// decodes to 2000x1500. Both sides exceed the box, min(0.5, 0.667) is 0.5, and the result
        /// is 1000x750.
        /// </summary>
        private async Task LoadSourceBitmap()
        {

            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            await BitmapFactory.DecodeFileAsync(_fileName, options);
            Resolution = GetResolution(ReadFile(_fileName));
            OriginalHeight = options.OutHeight;
            OriginalWidth = options.OutWidth;
            // A zero request falls back to the original dimension, which gives a sample size of 1
            // on that axis.
            if (_desiredWidth == 0)
            {
                _desiredWidth = OriginalWidth;
            }

            if (_desiredHeight == 0)
            {
                _desiredHeight = OriginalHeight;
            }

            options.InJustDecodeBounds = false;
            options.InSampleSize = CalculateInSampleSize(options, _desiredWidth, _desiredHeight);
            ScaleFactor = options.InSampleSize;

            // Mutable ARGB_8888 keeps four bytes per pixel and lets ToImage copy pixels back into
            // this same bitmap.
            options.InPreferredConfig = Bitmap.Config.Argb8888;
            options.InMutable = true;
            _bitmap = await BitmapFactory.DecodeFileAsync(_fileName, options);
            // When decoding fails, Width and Height keep their previous values.
            if (_bitmap == null)
            {
                return;
            }

            // Scaling happens only when both sides exceed the box, and the smaller ratio keeps the
            // aspect ratio. If just one side is too large, the decoded bitmap is kept as it is.
            if(_bitmap.Width>_desiredWidth && _bitmap.Height>_desiredHeight)
            {
                float ws = (float)this._desiredWidth / (float)this._bitmap.Width;
                float hs = (float)this._desiredHeight / (float)this._bitmap.Height;
                float min = (float)Math.Min(ws, hs);

                Bitmap scaledBitmap=Bitmap.CreateScaledBitmap(_bitmap, (int)(_bitmap.Width * min), (int)(_bitmap.Height * min), true);
                // Recycle releases the larger bitmap's native pixels right away, since only the
                // scaled copy is kept.
                _bitmap.Recycle();
                _bitmap = scaledBitmap;
            }
            this.Width = _bitmap.Width;
            this.Height = _bitmap.Height;
        }
      

        /// <summary>
        /// Maps a bitmap config to its bytes per pixel, falling back to 1 for any other config.
        /// </summary>
        static int getBytesPerPixel(Bitmap.Config config)
        {
            if (config == Bitmap.Config.Argb8888) 
            {
                return 4;
            }
            else if (config == Bitmap.Config.Rgb565) 
            {
                return 2;
            }
            else if (config == Bitmap.Config.Argb4444) 
            {
                return 2;
            }
            else if (config == Bitmap.Config.Alpha8) 
            {
                return 1;
            }
            return 1;
        }


        /// <summary>
        /// Reuses the decoded bitmap if there is one, otherwise creates a blank ARGB_8888 bitmap of
        /// Width x Height. Data must hold at least Width*Height*4 bytes.
        /// </summary>
        private Bitmap ToImage()
        {
            if (_bitmap == null)
            {
                Bitmap.Config conf = Bitmap.Config.Argb8888;
                _bitmap = Bitmap.CreateBitmap(Width, Height, conf);
            }
            ByteBuffer bb = ByteBuffer.AllocateDirect(Width * Height * bytesPerPixel);
            Marshal.Copy(Data, 0, bb.GetDirectBufferAddress(), Width * Height * bytesPerPixel);
            _bitmap.CopyPixelsFromBuffer(bb);
            bb.Dispose();
            return _bitmap;
        }

        public void Dispose()
        {
            // Recycle frees the native pixel memory before the managed wrapper is disposed.
            _bitmap?.Recycle();
            _bitmap?.Dispose();
            _bitmap = null;
            Data = null;
        }

        public async Task SaveFile()
        {
            await Task.Delay(1);

            // The JPEG is written first and then read back, so the JFIF density can be patched
            // into the encoded bytes, which Compress does not take as input.
            ToImage();
            using (FileStream stream = new FileStream(_fileName,FileMode.Create))
            {
                _bitmap?.Compress(Bitmap.CompressFormat.Jpeg, Compression, stream);
            }
            byte[] data= ReadFile(_fileName);
            // SetResolution edits the array in place, so its returned reference is not needed.
            SetResolution(data, Resolution);
            using (FileOutputStream outputStream = new FileOutputStream(_fileName))
            {
                await outputStream.WriteAsync(data);
                outputStream.Close();
            }

        }
        /// <summary>
        /// Keeps doubling the sample size while dividing by twice it would still leave either side
        /// above its limit. For 4000x3000 into 1000x1000, 3000/2=1500 exceeds 1000 so the size
        /// becomes 2. Next, 3000/4=750 and 4000/4=1000 exceed nothing, so 2 is returned.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth)
            {

                int halfHeight = height ;
                int halfWidth = width ;

                // Double inSampleSize (a power of 2) while the height or the width
                // would still exceed the requested size after halving.
                while ((halfHeight / (inSampleSize*2)) > reqHeight
                       || (halfWidth / (inSampleSize * 2)) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }


        private byte[] ReadFile(String file)
        {
            return ReadData(new Java.IO.File(file));
        }

        private byte[] ReadData(Java.IO.File file)
        {
            RandomAccessFile f = new RandomAccessFile(file, "r");
            try
            {
                // Get and check length
                long longlength = f.Length();
                // A narrowing cast; a mismatch means the length does not fit in an int, so no byte
                // array could hold the file.
                int length = (int)longlength;
                if (length != longlength)
                    throw new Java.IO.IOException("File size >= 2 GB");
                // Read file and return data
                byte[] data = new byte[length];
                f.ReadFully(data);
                return data;
            }
            finally
            {
                // Closes the file on both the success path and the throw path.
                f.Close();
            }
        }

        /// <summary>
        /// Finds the first FF E0 (JFIF APP0) marker and reads the big-endian X density 12 bytes
        /// past it: 2 marker, 2 length, 5 identifier, 2 version and 1 units byte. Returns 0 when no
        /// marker is found after offset 0.
        /// </summary>
        private int GetResolution(byte[] data)
        {
            const byte FF = 255;
            const byte app0Marker = 224;

            byte[] app0MarkerBytes = new byte[] { FF, app0Marker };
            int resolution = 0;
            int index = FindFirstOccurrence(data, app0MarkerBytes);

            if (index > 0)
            {
                int densityIndex = index + app0MarkerBytes.Length + 10;

                byte high = data[densityIndex ];
                byte low = data[densityIndex+1];

                resolution = high * 256 + low;
            }
            return resolution;
        }

        private static byte[] SetResolution(byte[] data, int resolution)
        {
            const byte FF = 255;
            const byte app0Marker = 224;

            byte[] app0MarkerBytes = new byte[] { FF, app0Marker };
        
            int index = FindFirstOccurrence(data, app0MarkerBytes);

            if (index > 0)
            {
                int densityIndex = index + app0MarkerBytes.Length + 10;

                // The byte before the X density is the JFIF units field, and 1 means dots per
                // inch.
                data[densityIndex-1] = 1;
           
                data[densityIndex] =  (byte)(resolution >> 8);
                data[index + densityIndex -1] = (byte)(resolution & 0xff);

                data[index + densityIndex ] =(byte)(resolution >> 8);
                data[index + densityIndex + 1]  =(byte)(resolution & 0xff);
            }
            return data;
        }

        /// <summary>
        /// Returns the start index of the first match of needle, or -1 if there is none. When tips
        /// is given, a match counts only if the byte after it is one of tips.
        /// </summary>
        private static int FindFirstOccurrence(byte[] haystack, byte[] needle, byte[] tips = null)
        {
            int index = -1;
            for (int i = 0; i < haystack.Length; ++i)
            {
                if (needle[0] == haystack[i])
                {
                    bool found = true;
                    for (int j = 0; j < needle.Length; ++j)
                    {
                        if (j + i >= haystack.Length || needle[j] != haystack[j + i])
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                    {
                        if (tips != null)
                        {
                            if (tips.Any(tip => tip == haystack[i+needle.Length]))
                            {
                                index = i;
                                break;
                            }
                        }
                        else
                        {
                            index = i;
                            break;
                        }
                        // return index of the start of needle
                    }
                }
            }

            return index;
        }


    }
}
