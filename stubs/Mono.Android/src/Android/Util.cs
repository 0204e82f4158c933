// Stand-in for the Android platform: android.util.Size.
namespace Android.Util
{
    public sealed class Size : Java.Lang.Object
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height;
        /// <summary>
        /// The hash mixes differently from Android's Size.
        /// </summary>
        public override int GetHashCode() => Width * 31 + Height;
        public override string ToString() => Width + "x" + Height;
    }
}
