/*
 * Resets an ImageProcessSettings to fixed starting values: color mode, the CB color map, no crop,
 * no rotation, low compression, and every automatic correction switched off.
 */
using Chimera.Scan.DataModel;


namespace Chimera.ImageProcessing.DataModel 
{
	public class ImageProcessSettingsModel
	{
		/// <summary>
		/// Because the settings are passed by ref, the assignments reach the caller's variable even
		/// when ImageProcessSettings is a value type.
		/// </summary>
		public static void InitImageProcessSettings(ref ImageProcessSettings IPS)
		{
			IPS.ColorMode = ColorMode.Color;
			IPS.AutoColorMap = AutoColorMaps.CB;
			IPS.CropMethod = CropMethods.None;
			IPS.AutoOrient = false;
			IPS.AutoExpose = false;
			IPS.Straighten = false;
			IPS.BlankPageDetection = false;
			IPS.PageLift = false;
			IPS.Highlight = 255;
			IPS.Shadow = 0;
			IPS.Brightness = 0;
			IPS.Contrast = 0;
			IPS.Gamma = 1.80;
			IPS.Rotation = 0;
			IPS.Angle = 0.0;
			IPS.Compression = ScanCompression.Low;
		}
	}
}
