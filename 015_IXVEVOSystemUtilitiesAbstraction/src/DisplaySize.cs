/*
 * Holds a display's pixel width and height; ToString renders 1920 by 1080 as "1920 x 1080".
 */
namespace IXVEVO.SystemUtilities.Abstractions
{
    public class DisplaySize
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public override string ToString()
        {
            return Width + " x " + Height;
        }
    }
}
