/*
 * Builds a .jpg scan file name from the local time, down to milliseconds.
 */
using System;

namespace Chimera.Common
{
    class UniqueFileName
    {
        public static string Filename()
        {
            var time = DateTime.Now;
            return string.Format(@"scan{0:yyyyMMddHHmmssfff}.jpg", time);
        }
    }
}
