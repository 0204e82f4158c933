using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Holds one scan-to-folder destination. Index together with ResourceURI identifies the entry
    /// on the device.
    /// </summary>
    public sealed class ScanToNetworkFolderProfile
    {
        /// <summary>
        /// A strings containing the URI of entry.
        /// </summary>
        public string ResourceURI { get; set; }

        /// <summary>
        /// A string containing a friendly name for this entry.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// A string containing the network folder path properly
        /// formatted for UNC access.
        /// </summary>
        public string UNCPath { get; set; }

        /// <summary>
        /// A string containing the network share's type.
        /// </summary>
        public string ShareType { get; set; }

        /// <summary>
        /// A string containing the user name to use to access the
        /// network folder.
        /// </summary>
        public string NetworkShareUserName { get; set; }

        /// <summary>
        /// A string containing the password to use to access the network
        /// folder.
        /// </summary>
        public string NetworkSharePasswork { get; set; }

        /// <summary>
        /// This field may hold the password used to secure access to this
        /// module.  If not present the user name/password from
        /// NetworkShareUserName and NetworkSharePassword should be used
        /// and this field should be cleared.
        //  (Note: While the LEDM spec labels this as NetworkSharePin it is
        //  actually a password. Here we are using it to secure access to the
        //  scan profile as it is strictly a local thing.)
        /// </summary>
        public string ProfilePassword { get; set; }

        /// <summary>
        /// This field may hold the confirm password used to secure access to this
        /// module.  If not present the user name/password from
        /// NetworkShareUserName and NetworkSharePassword should be used
        /// and this field should be cleared.
        //  (Note: While the LEDM spec labels this as NetworkSharePin it is
        //  actually a password. Here we are using it to secure access to the
        //  scan profile as it is strictly a local thing.)
        /// </summary>
        public string ProfileConfirmPassword { get; set; }

        /// <summary>
        /// Position of this entry within the device's folder list, bounded by
        /// FolderServiceCapabilities.NumberOfFoldersSupported.
        /// </summary>
        public uint Index { get; set; }

        public CredentialTypeEnum CredentialType { get; set; }

        // Scan Configuration from the device
        public DocumentType ScanDocumentType { get; set; }
        public ColorPreference ScanColorPreference { get; set; }
        public PlexMode ScanPlexMode { get; set; }
        public PaperSizeType ScanPaperSize { get; set; }
        public QualitySetting ScanQualitySetting { get; set; }
        /// <summary>
        /// Should lie within ContrastMin..ContrastMax from FolderServiceCapabilities, but nothing
        /// here enforces that.
        /// </summary>
        public int ScanContrast { get; set; }
        public string ScanFilePrefix { get; set; }

        /// <summary>
        /// True if this is a network based destination, false if a local.
        /// </summary>
        public bool IsNetworkEntry { get; set; }

        /// <summary>
        /// If a shortcut should be created when scanned too defined
        /// </summary>
        public bool CreateShortcut { get; set; }

        /// <summary>
        /// If EWS should be launched after scan completes to destination defined
        /// </summary>
        public bool LaunchEWS { get; set; }

        //To save the Local Path for the Print User Interface
        public string LocalPath { get; set; }
    }

     /// <summary>
    /// Class to store device capabilites of scan to network folder 
    /// </summary>
    public sealed class FolderServiceCapabilities
    {
        // General Attributes
        public bool SupportsScanDocumentType { get; set; }
        /// <summary>
        /// Each Supports flag governs whether the matching Scan* value on a profile applies to this
        /// device.
        /// </summary>
        public bool SupportsScanColorPreference { get; set; }
        public bool SupportsScanPlexMode { get; set; }
        public bool SupportsScanPaperSize { get; set; }
        public bool SupportsScanQualitySettings { get; set; }
        public bool SupportsScanContrast { get; set; }
        public bool SupportsScanFileNamePrefix { get; set; }

        // Case Specific to the vtype 
        public bool SupportsPDF { get; set; }
        public bool SupportsCompressedAttachments { get; set; }
        /// <summary>
        /// The MaxSize and Min/Max limits are length bounds that the UI checks against; this class
        /// never validates them itself.
        /// </summary>
        public int NumberOfFoldersSupported { get; set; } 
        public int FolderNameMaxSize { get; set; }
        public int FolderUNCPathMaxSize { get; set; }
        public int FolderUserNameMaxSize { get; set; }
        public int FolderPasswordMaxSize { get; set; }
        /// <summary>
        /// Limits on the profile password length, because that value fills the field the device
        /// calls a PIN.
        /// </summary>
        public int PinSizeMin { get; set; }
        public int PinSizeMax { get; set; }
        public int ContrastMin { get; set; }
        public int ContrastMax { get; set; }
        public int FileNamePrefixMaxLength { get; set; }

        public List<PaperSizeType> PaperSizesList { get; set; }
        public List<ColorPreference> ColorPerferencesList { get; set; }
        public List<PlexMode> PlexModeList { get; set; }
        public List<QualitySetting> QualitySettingsList { get; set; }
        public List<DocumentType> DocumentTypesList { get; set; }


    }
}
