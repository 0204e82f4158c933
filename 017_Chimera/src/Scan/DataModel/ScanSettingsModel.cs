/*
 * Fills a ScanSettings with defaults: 200 resolution, color, document content, low compression,
 * simplex, feeder if loaded, new process settings. DisplayAttribute attaches a name string to a
 * member.
 */
using System;
using System.Globalization;
using Chimera.ImageProcessing.DataModel;

namespace Chimera.Scan.DataModel
{
// ReSharper disable once ClassNeverInstantiated.Global
    public class ScanSettingsModel
    {
        #region Public Methods

        public static void InitScanSettings(ref ScanSettings SS)
        {
            SS.Resolution = 200;
            SS.ScanColorMode = ColorMode.Color;
            // Only an exact "en-US" culture gets Letter; every other culture, including "en-CA",
            // gets A4.
            if(CultureInfo.CurrentCulture.Name.Equals("en-US"))
                SS.PageSize = ScanPageSize.Letter;
            else
                SS.PageSize = ScanPageSize.A4;
             SS.PaperSource = InputPaperSource.AdfIfLoaded;
            SS.ScanAdfFace = ScanAdfFace.Simplex;
            SS.Content = PageContent.Document;
            SS.Compression = ScanCompression.Low;
            SS.ProcessSettings = new ImageProcessSettings();
        }

        #endregion Public Methods
    }
    public class DisplayAttribute : System.Attribute
    {
        public string Name { get; private set; }

        public DisplayAttribute(string name)
        {
            Name = name;
        }
    }

}
