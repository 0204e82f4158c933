/*
 * Mutable property bag for digital fax settings: archive destination mode, SMTP delivery fields
 * and network folder (UNC) fields. It has no constructor or logic, so strings start null and enums
 * start at their zero value.
 */
using System.Linq;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This class holds all of the values presumably editable
    /// from a UI for Digital Fax
    /// </summary>
    public class DigitalFaxSettings
    {
        public ArchiveDesinationType ArchiveDestinationMode { get; set; }
        public string FromEmailAddress { get; set; }
        public string ToEmailAddress { get; set; }
        public string ServerAddress { get; set; }
        /// <summary>
        /// PortNumber is kept as a string, so nothing here parses it or checks its range.
        /// </summary>
        public string PortNumber { get; set; }
        public TLSSettingType TLSSetting { get; set; }
        public bool UseSMTPAuthenticationRequired { get; set; }
        public string SMTPUserName { get; set; }
        public string SMTPPassword { get; set; }
        public MaxEmailSizeType MaxEmailSize { get; set; }
        /// <summary>
        /// CustomMaxEmailSize is a separate int beside the MaxEmailSize choice; this class neither
        /// links nor checks the two.
        /// </summary>
        public int CustomMaxEmailSize { get; set; }
        public CredentialTypeEnum SMTPCredentialType { get; set; }
        public int RetryInterval { get; set; }
        public bool HasSelectedOutputTypeFeature { get; set; }
        public bool HasTsidInfoFeature { get; set; }
        public string UNCPath { get; set; }
        public CredentialTypeEnum FolderCredentialType { get; set; }
        public string WindowsUserName { get; set; }
        public DocumentType DocumentType { get; set; }
   }
}
