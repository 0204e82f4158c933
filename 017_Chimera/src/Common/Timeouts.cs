/*
 * Holds four shared timeout values, set once by the static constructor and read-only outside the
 * class: 10000, 30000, 45000 and 300000, rising from short to extra long.
 */
namespace Chimera.Common
{
    internal static class Timeouts
    {
        public static int ShortTimeout { get; private set; }
        public static int StandardTimeout { get; private set; }
        public static int LongTimeout { get; private set; }
        public static int ExtraLongTimeout { get; private set; }

        static Timeouts()
        {
            ShortTimeout = 10000;
            StandardTimeout = 30000;
            LongTimeout = 45000; 
            ExtraLongTimeout = 300000;
        }
    }
}
