/*
 * Groups an image's width, height and dpi into one copyable value.
 */
namespace Common
{
    public struct ImageParams
    {
        public uint width;
        public uint height;
        public int dpi;
    }
}
