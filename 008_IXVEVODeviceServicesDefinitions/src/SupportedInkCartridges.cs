/*
 * Pairs a list of accepted supply names with a string naming the installed one, for each of six
 * cartridge slots: black, yellow, magenta, cyan, photo black and tri. All members are
 * auto-properties with no initial values, so the lists are null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This class contains a list of supported supplies names
    /// that can be installed in a printer. 
    /// </summary>
    public sealed class SupportedInkCartridges
    {
        public List<string> SupportedBlack
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing ties InstalledBlack to SupportedBlack, so an installed name missing from the
        /// list is stored as given; the same holds for every other pair.
        /// </summary>
        public string InstalledBlack
        {
            get;
            set;
        }

        public List<string> SupportedYellow
        {
            get;
            set;
        }

        public string InstalledYellow
        {
            get;
            set;
        }

        public List<string> SupportedMagenta
        {
            get;
            set;
        }

        public string InstalledMagenta
        {
            get;
            set;
        }

        public List<string> SupportedCyan
        {
            get;
            set;
        }

        public string InstalledCyan
        {
            get;
            set;
        }

        public List<string> SupportedPhotoBlack
        {
            get;
            set;
        }

        public string InstalledPhotoBlack
        {
            get;
            set;
        }

        public List<string> SupportedTri
        {
            get;
            set;
        }

        public string InstalledTri
        {
            get;
            set;
        }
    }
}
