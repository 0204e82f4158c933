/*
 * Wraps the Itg routines for orientation, skew and auto-brightness over raw pixel arrays and
 * converts their results into the angle conventions the callers use. Each method is async only in
 * signature and makes its Itg call synchronously.
 */
using Android.Graphics;
using Com.HP.Itglib.Lib;
using IXVEVO.LogHelper;
using System;
using System.Threading.Tasks;

namespace Chimera.APIHelper
{
    public class  ProcessImage : IProcessImage
    {
        public async Task<int> GetOrientaion(int width, int height, int stride, int resolution, byte[] pixeldata)
        {
            await Task.Delay(0);
            int openCVOrientationAngle = Itg.DetectOrientionAngle(pixeldata, width, height, resolution);
            // The returned value is 360 minus the detected angle; the log line reverses that to
            // show the raw detection.
            openCVOrientationAngle = 360 - openCVOrientationAngle;
            Logging.Write("Orientation Angle  = {0}", 360-openCVOrientationAngle);
            pixeldata = null;
            return openCVOrientationAngle;
        }

        public async Task<double> GetDeskewAngle(int width, int height, int stride, int resolution, byte[] pixeldata)
        {
            await Task.Delay(0);

            double openCVDeskewAngle = Itg.DetectSkew(pixeldata, width, height, resolution);
            Logging.Write("deskewAngle  = {0}", openCVDeskewAngle);

            // The raw skew is divided by 1000 and its sign is flipped, so a raw 1500 becomes -1.5.
            openCVDeskewAngle /= 1000;
            openCVDeskewAngle *= -1;
            pixeldata = null;
            return openCVDeskewAngle;
        }



        public async Task<byte[]> AutoTone(int width, int height, int stride, int resolution, byte[] pixeldata)
        {
            await Task.Delay(0);

            byte[] adjustedBitmap = Itg.GetAutoBrightness(pixeldata, width, height, resolution);

            pixeldata = null;
            return adjustedBitmap;
        }
    }
}
