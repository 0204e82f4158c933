using System;
using System.IO;
using Android.Graphics;
using IXVEVO.LogHelper;

namespace AlroTec.Android.Utils
{
    class BitmapImageLoader
    {

        /**
        * Returns the decoded Bitmap with right size scaled down to the dimensions of the
        * input dimensions.    *<img src={@docRoot}> /reference/android/graphics/doc-files/dev-image-decode-2.png" alt="Original image">
        *    <img src={@docRoot}>/reference/android/graphics/doc-files/dev-image-decode-3.png" alt="Image scaled down">
        *
        * @param reqHeight to which is image scaled down
        * @param reqWidth to which is image scaled down
        * @param fileName file location
        * @param oldBitmap The Bitmap to be released before loading the new one
        * @param scaleDownToSize whether to scale down to get a minimum child bitmap
        * @return
        */
        public static Bitmap GetScaledDownBitmapForDisplay(string fileName, int reqHeight, int reqWidth, Bitmap oldBitmap, bool scaleDownToSize = true)
        {
            try
            {
                BitmapFactory.Options options = GetBitmapOptionsOfImage(fileName);
                // Null means the file is missing or its header could not be read. The check uses
                // &&, so an image with only one non-positive dimension continues to the decode.
                if (options == null || options.OutWidth <= 0 && options.OutHeight <= 0)
                    return null;

                // If necessary, recycle the old bitmap to allow new bitmap to use this space.
                DisposeBitmap(oldBitmap);

                return GetRescaledBitmap(fileName, options, reqHeight, reqWidth, scaleDownToSize);

            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
            return null;
        }

        /*
        * If the input file is an image, returns options representing the metadata of image file header. Does not load into memory.
        * @param fileName file location
        */
        public static BitmapFactory.Options GetBitmapOptionsOfImage(string fileName)
        {
            if (fileName == null || !File.Exists(fileName))
                return null;

            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true // false by default
                // Read dimension alone withou loading into the memory.
            };
            try
            {
                // Read the header.
                BitmapFactory.DecodeFile(fileName, options);
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                return null;
            }

            return options;
        }

        /**
        * Returns the decoded Bitmap scaled down to the dimensions of the input dimensions.
        *
        * *<img src={@docRoot}>/reference/android/graphics/doc-files/dev-image-decode-2.png" alt="Original image">
        *    <img src={@docRoot}>/reference/android/graphics/doc-files/dev-image-decode-3.png" alt="Image scaled down">
        *
        * First Bitmap size is reduced by factor of 2 provided the factor child image dimension is > reqHeight.
        * Bitmap if smaller than reqSize, will still be returned and trimmed while displaying.
        * Logs warning if Heap allocation fails indicating a low memory.
        * User of BitmapLoader must check if this returned null - indicating a heap allocation failure even after
        * using the maximum possible InSampleSize.
        *
        * @param reqHeight to which is image scaled down
        * @param fileName file location
        * @param options dimensions of file before loading into memory.
        * @param actualHeight of the file
        * @param oldBitmap The Bitmap to check if the new bitmap can use its buffer
        * @return
        */
        public static Bitmap GetScaledDownBitmap(BitmapFactory.Options options, string fileName, int actualHeight, int reqHeight, Bitmap oldBitmap)
        {
            options.InSampleSize = CalculateInSampleSize(actualHeight, reqHeight);
            options.InMutable = true;
            //Checks gor whether oldbitmap meets dimension criteria for reuse without dimension change.
            if (CanUseForInBitmap(oldBitmap, options))
            {
                options.InBitmap = oldBitmap;
            }
            else
            {
                DisposeBitmap(oldBitmap);
            }

            return GetBitmapFromFile(fileName, options);
        }

        /*
        * Calculate  InsampleSize for BitmapFactory Option
        * The closest power of 2 compression ratio is calculated.
        * @param height of original Bitmap image
        * @param reqHeight required height to be returned
        * @return
        */
        public static int CalculateInSampleSize(int height, int reqHeight)
        {
            int inSampleSize = 1;

            if (height > reqHeight && reqHeight > 0)
            {
                while ((height / 2) >= reqHeight)
                {
                    height /= 2;
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        /*
        * Checks if the bitmap meets proper dimension creteria to be used for inbitmap param of BitmapFactory. If yes, returns true
        * A Bitmap created dev Decode factory must have the exact same dimension
        * This checks if before loading into memory, teh dimension is same at least to the memory allocated by bitmap. 
        * @param inputBitmap The Bitmap to check if the new bitmap can use its buffer
        * @param options dimensions of file before loading into memory.
        * @return
        */
        private static bool CanUseForInBitmap(Bitmap bitmap, BitmapFactory.Options options)
        {

            try
            {

                if (bitmap == null || !bitmap.IsMutable)
                {
                    return false;
                }

                // OutWidth and OutHeight are the full file size, so dividing by InSampleSize gives
                // the decoded size. The candidate must be 0 to 25 px larger in each dimension and
                // have enough allocated bytes.
                int scaledWidth = options.OutWidth / options.InSampleSize;
                int scaledHeigth = options.OutHeight / options.InSampleSize;

                // Returns true if candidate can be reused for inBitmap option.
                int byteCount = scaledWidth * scaledHeigth * GetBytesPerPixel(bitmap.GetConfig());
                int heightDiff = bitmap.Height - scaledHeigth;
                int widthDiff = bitmap.Width - scaledWidth;
                return heightDiff >= 0 && heightDiff <= 25 && widthDiff >= 0 & widthDiff <= 25 && byteCount <= bitmap.AllocationByteCount;
            }
            catch (Exception e)
            {
                return false;
            }

        }

        /*
        * Returns Bytes occupied per pixel 
        * ARGB_8888 - 4 bytes
        * RGB_565
        * ARGB_4444 - both 2 bytes
        * @param config - format in which the bitmap is saved.
        * @return
        */
        private static int GetBytesPerPixel(Bitmap.Config config)
        {
            // Any other config is counted as 1 byte per pixel, for example Alpha8.
            if (config == Bitmap.Config.Argb8888)
                return 4;
            else if (config == Bitmap.Config.Rgb565 || config == Bitmap.Config.Argb4444)
                return 2;
            else
                return 1;
        }

        /**
        * Returns the decoded Bitmap scaled down to the exact dimensions of the input dimensions. Avoids cropping.
        * This is handled by first attempting to scale down the Bitmap to cover the given destination dimension
        * provided the bitmap dimension > destination. This is to avoid image cropping on displaying.
        * The scale down is done iteratively, decreasing factor by 1 per iteration, until bitmap memory load succeeds.
        * If no factor succeeds, the initially scaled down bitmap is returned.
        *
        * @param options dimensions of file before loading into memory.
        * @param fileName
        * @param reqHeight to which is image scaled down
        * @param reqWidth to which is image scaled down
        * @param scaleDownToSize Whether to reduce the size of the resulting Bitmap to a minimum accepted dimension of the display canvas.
        * @return
        */
        public static Bitmap GetRescaledBitmap(string fileName, BitmapFactory.Options options, int reqHeight, int reqWidth, bool scaleDownToSize = true)
        {
            // Default, gets scaled down to atleast 
            Bitmap bitmapAfterInitialScaleDown = GetScaledDownBitmap(options, fileName, options.OutHeight, reqHeight, null);

            if (bitmapAfterInitialScaleDown == null)
                return null;

            if (scaleDownToSize)
            {
                float widthRatio = (float)reqWidth / bitmapAfterInitialScaleDown.Width;
                float heightRatio = (float)reqHeight / bitmapAfterInitialScaleDown.Height;

                // Pick the factor which retains as much of the info as possible.
                float viewScaleFactor = System.Math.Min(widthRatio, heightRatio);
                // The loop starts at the fitting ratio and steps down by 1 only when an
                // OutOfMemoryError occurs. For ratios at or below 1, only one attempt is made; for
                // example, a ratio of 0.5 gives half the size.
                for (float factor = viewScaleFactor; factor > 0; factor--)
                {

                    // Creates a scaled bitmap, most probably smaller than the original one after deleting alternate rows and columns.
                    try
                    {
                        //Specifying scale factor
                        Bitmap finalBitmap = Bitmap.CreateScaledBitmap(bitmapAfterInitialScaleDown, (int)(bitmapAfterInitialScaleDown.Width * factor), (int)(bitmapAfterInitialScaleDown.Height * factor), false);
                        // Since the method createBitmap() will not garbage collect the original bitmap, it is manually done.
                        if (finalBitmap != bitmapAfterInitialScaleDown)
                            DisposeBitmap(bitmapAfterInitialScaleDown);
                        bitmapAfterInitialScaleDown = null;
                        return finalBitmap;
                    }
                    catch (Java.Lang.OutOfMemoryError ex)
                    {
                        Logging.WriteException(ex);
                    }
                }
            }
            return bitmapAfterInitialScaleDown;


        }

        /*
        * If memory is sufficient to load the input file after decoding into the specified dimensions return the Bitmap else update options to increase @InSampleSize
        * @param fileName - file location
        * @param options dimensions of image file
        * @return Bitmap or null for fail
        */
        public static Bitmap GetBitmapFromFile(string fileName, BitmapFactory.Options options)
        {
            options.InJustDecodeBounds = false; // Read the actual image for Decode factory
            // After a first decode failure, InSampleSize rises by 1 per attempt instead of
            // doubling, and gives up once it passes 32. Returns null when even that cannot be
            // allocated.
            while (options.InSampleSize <= 32)// max factor recommended permissible.
            {
                // Handling exception of factory not able to malloc at an iteration is the crux of the scale down algorithm
                try
                {
                    // DecodeFile itself may also return null for an undecodable file, and that
                    // null is returned without a retry.
                    return BitmapFactory.DecodeFile(fileName, options);
                }
                catch (Java.Lang.OutOfMemoryError memError)
                {
                    Logging.WriteException(memError);
                    // Further down sample the bitmap only if it is just out of memory
                }
                options.InSampleSize++;
            }
            // Bitmap is not able to load into memory.
            return null;
        }


        /**
        * Clears the memory occupied by a bitmap manually.
        * https://developer.android.com/topic/performance/graphics/manage-memory.html#Recycle
        * The method createBitmap() checks if the new bitmap can reuse the provided bitmap or
        * will create a new memory space to store the new bitmap.
        *
        * @param bitmap to dispose off
        *
        */
        public static void DisposeBitmap(Bitmap bitmap)
        {

            try
            {
                // Recycle frees the native pixel memory, and Dispose releases the managed peer.
                // Setting the parameter to null has no effect outside this method.
                if (bitmap != null && !bitmap.IsRecycled)
                {
                    bitmap.Recycle();
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /**
        * Dumps the input file to the outputPath with specified compression levels
        *
        * @param bitmap    to be dumped
        * @param imagePath to be dumpes the file
        * @param compressionLevel compression level.
        */
        public static void SaveBitmapAsJpeg(Bitmap bitmap, string imagePath, int compressionLevel = 100)
        {
            if (bitmap == null || imagePath == null)
                return;

            Logging.Write("Saving Bitmap as Jpeg Width : " + bitmap.Width + ", Height : " + bitmap.Height);

            // FileMode.Create overwrites an existing file at imagePath.
            using (FileStream stream = new FileStream(imagePath, FileMode.Create))
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, compressionLevel, stream);
            }
        }
    }
}
