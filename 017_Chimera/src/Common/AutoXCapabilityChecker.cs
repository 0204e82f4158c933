using Android.OS;
using IXVEVO.LogHelper;
using Java.IO;
using Java.Lang;
using Java.Util.Regex;

namespace Common
{
    /// <summary>
    /// Decides whether the heavy image step may run, based on image height and total device RAM.
    /// </summary>
    public static class AutoXCapabilityChecker
    {
        /// <summary>
        /// Limits: above 10300 rows never; above 4200 rows only when RAM reads above 1 GB. If RAM
        /// cannot be read it counts as 0 GB, which falls under the 1 GB rule.
        /// </summary>
        public static bool CanPerformAutoX(int fileHeight)
        {
            double ramSizeInGB = 0;
            ramSizeInGB = GetDeviceRam();

            /// if the height of the image is greater than 10300 dont perform autoX
            /// if the ram size is 1GB or less and height of the image is greater than 4200 dont perform autoX
            /// in all the other cases of image height autoX can be performed
            if (fileHeight > 10300 || (ramSizeInGB <= 1 && fileHeight > 4200))
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns total RAM in GB from the first line of /proc/meminfo, whose value is in kB;
        /// 2097152 kB / 1048576 = 2.0 GB. Returns 0 on any failure.
        /// </summary>
        static double GetDeviceRam()
        {
            string value = null;
            double gbSize = 0.0;
            try
            {
                RandomAccessFile randomAccessFile = new RandomAccessFile("/proc/meminfo", "r");
                value = randomAccessFile.ReadLine(); // Reading total size
                // Takes the first run of digits on the line as the kB total.
                Matcher matcher = Pattern.Compile("(\\d+)").Matcher(value);
                string digits = "";
                if (matcher.Find())
                {
                    digits = matcher.Group(1);
                }
                randomAccessFile.Close();
                // If no digits were found, parsing the empty string throws and the method returns
                // 0.
                gbSize = Java.Lang.Double.ParseDouble(digits) / 1048576.0;
            }
            catch (Java.Lang.Exception e)
            {
                Logging.WriteException(e);
            }
            return gbSize;
        }
    }
}
