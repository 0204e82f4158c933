using System;
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Holds device and product specific information about email accounts
    /// Capabilities such as the number of accounts and field lengths
    /// </summary>
    public sealed class EmailAccountsCapabilities
    {
        /// <summary>
        /// Number of scan to email accounts supported
        /// </summary>
        public int EmailAccountsNumberOfEntries { get; set; }

        /// <summary>
        /// Maximum length of the email display name
        /// </summary>
        public int EmailDisplayNameMaxLen { get; set; }

        /// <summary>
        /// Maximum length of the email address
        /// </summary>
        public int EmailAddressMaxLen { get; set; }

        /// <summary>
        /// Maximum length of the PIN to secure
        /// </summary>
        public int PINMaxLen { get; set; }

        /// <summary>
        /// Minimum length of the PIN to secure
        /// </summary>
        public int PINMinLen { get; set; }

        /// <summary>
        /// Maximum length of the smtp server address
        /// </summary>
        public int SMTPServerAddressMaxLen { get; set; }

        /// <summary>
        /// Maximum length of the smtp server user name
        /// </summary>
        public int SMTPServerUserNameMaxLen { get; set; }

        /// <summary>
        /// Maximum length of the smtp server password
        /// </summary>
        public int SMTPServerPasswordMaxLen { get; set; }

        /// <summary>
        /// Minimum size of the custom max email size in KB
        /// </summary>
        public int MaxEmailCustomSizeMin { get; set; }

        /// <summary>
        /// Maximum size of the custom max email size in KB
        /// </summary>
        public int MaxEmailCustomSizeMax { get; set; }

        /// <summary>
        /// TLS Settings needed parameter to setup TLS
        /// </summary>
        public TLSSettingType TLSSetting { get; set; }

        /// <summary>
        /// SupportsSSL supported parameter to check TLS feature support
        /// </summary>
        public bool SupportsSSL { get; set; }
    }

    /// <summary>
    /// Holds device specific capabilities and a profile of server 
    /// settings for a specific send email account
    /// </summary>
    public sealed class SendEmailAccount
    {
        // Container Values
        /// <summary>
        /// A strings containing the URI of entry.
        /// </summary>
        public string ResourceURI { get; set; }

        /// <summary>
        /// A string containing a friendly name for this entry.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// A string containing the 'source' email address normally taken from
        /// the login. 
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Specifies how copies of the sent e-mail are handled for this account.
        /// </summary>
        public EmailCopyType EmailCopy { get; set; }

        // SMTP Server Settings
        
        /// <summary>
        /// A string containing the server address.
        /// </summary>
        public string ServerAddress { get; set; }

        /// <summary>
        /// A string containing a port number that this account should use
        /// for email delivery.
        /// </summary>
        public string PortNumber { get; set; }

        public TLSSettingType TLSSetting { get; set; }

        /// <summary>
        /// When false, SMTPUserName and SMTPPassword are not needed.
        /// </summary>
        public bool UseSMTPAuthenticationRequired { get; set; }

        /// <summary>
        /// A string containing the user name to type to access the network
        /// server. 
        /// </summary>
        public string SMTPUserName { get; set; }

        /// <summary>
        /// A string containing the password to use to access the network
        /// server.
        /// </summary>
        public string SMTPPassword { get; set; }

        // Send Settings
        public MaxEmailSizeType MaxEmailSize { get; set; }
        /// <summary>
        /// Size in KB. It should fall within MaxEmailCustomSizeMin..Max and only applies when
        /// MaxEmailSize selects a custom size.
        /// </summary>
        public int CustomMaxEmailSize { get; set; }

        /// <summary>
        /// Slot index of this account, bounded by EmailAccountsNumberOfEntries.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// This reflects the secure control panel settings for lockdown
        /// </summary>
        public CredentialTypeEnum CredentialType { get; set; }

        /// <summary>
        /// A reflection of the control panel setting for secure control panel
        /// settings for lockdown
        /// </summary>
        public string ProfilePIN { get; set; }

        /// <summary>
        /// A reflection of the control panel setting for secure control panel
        /// settings for lockdown
        /// </summary>
        public string ProfileConfirmPIN { get; set; }
    }
}
