// Stand-in for the Android platform: android.graphics.Shader, BitmapShader and PorterDuff.Mode.
using SkiaSharp;

namespace Android.Graphics
{
    public class Shader : Java.Lang.Object
    {
        SKMatrix _localMatrix = SKMatrix.Identity;

        public void SetLocalMatrix(Matrix localM)
        {
            _localMatrix = localM?.Native ?? SKMatrix.Identity;
        }

        internal virtual SKShader ToSKShader(SKMatrix localMatrix)
        {
            return null;
        }

        internal SKShader ToSKShader()
        {
            return ToSKShader(_localMatrix);
        }

        public sealed class TileMode : Java.Lang.Object
        {
            /// <summary>
            /// Only Clamp is offered here; Android's Shader.TileMode also has Repeat and Mirror.
            /// </summary>
            public static TileMode Clamp { get; } = new TileMode(SKShaderTileMode.Clamp);

            internal readonly SKShaderTileMode Native;

            TileMode(SKShaderTileMode native)
            {
                Native = native;
            }
        }
    }

    public class BitmapShader : Shader
    {
        readonly Bitmap _bitmap;
        readonly TileMode _tileX, _tileY;

        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
            _bitmap = bitmap;
            _tileX = tileX;
            _tileY = tileY;
        }

        internal override SKShader ToSKShader(SKMatrix localMatrix)
        {
            return _bitmap.Native == null ? null : SKShader.CreateBitmap(_bitmap.Native, _tileX.Native, _tileY.Native, localMatrix);
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            /// <summary>
            /// Only SrcIn exists here, out of Android's many PorterDuff modes.
            /// </summary>
            public static Mode SrcIn { get; } = new Mode(SKBlendMode.SrcIn);

            internal readonly SKBlendMode Native;

            Mode(SKBlendMode native)
            {
                Native = native;
            }
        }
    }
}
