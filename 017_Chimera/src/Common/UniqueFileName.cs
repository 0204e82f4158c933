using System;

namespace Chimera.Common
{
    class UniqueFileName
    {
        public static string Filename()
        {
            var time = DateTime.Now;
            return string.Format(@"scan{0}{1}{2}{3}.jpg", time.Hour, time.Minute, time.Second, time.Millisecond);
        }
    }
}
