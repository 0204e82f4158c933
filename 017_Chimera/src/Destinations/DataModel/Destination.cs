/*
 * Models one scan destination for binding: its identity, email settings, folder and status, plus
 * derived text for the UI. The copy constructor and IsEqual let callers snapshot a destination and
 * later detect edits. Only Status raises change notifications, for itself and StatusString; the
 * other setters are silent. StatusString, Summary and Configured are computed on each read from
 * the current fields.
 */
using Chimera.Common;
using Chimera.Destinations;
using Chimera.ViewModels;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Chimera.Destinations.Tenzing;


namespace Chimera.Destinations.DataModel
{
    public class Destination : BindableBase
    {
        private DestinationState _status;

        [DataMember]
        public string EmailFrom { get; set; } = "";
        public string EmailTo { get; set; } = "";
        public string EmailSubject { get; set; } = "";
        public string EmailMessage { get; set; } = "";
        public string DestinationFolder { get; set; } = "";

        public Destination() { }
        
        /// <summary>
        /// Copies every settable property; ConfigurationLink has no setter and is not copied.
        /// </summary>
        public Destination(Destination D)
        {
            Name = D.Name;
            Type = D.Type;
            Enabled = D.Enabled;
            IsHillary = D.IsHillary;
            Description = D.Description;
            EmailFrom = D.EmailFrom;
            EmailTo = D.EmailTo;
            EmailSubject = D.EmailSubject;
            EmailMessage = D.EmailMessage;
            DestinationFolder = D.DestinationFolder;
            Icon = D.Icon;
            IsSystemShare = D.IsSystemShare;   
            Status = D.Status;
            Substatus = D.Substatus;
            IsTenzing = D.IsTenzing;
        }

        /// <summary>
        /// Compares ten fields; Enabled, IsHillary, IsTenzing, DestinationFolder and Icon are
        /// ignored, so a change to only those reads as equal.
        /// </summary>
        public bool IsEqual(Destination D)
        {
            return
            Equals(Name, D.Name) &&
            Equals(Type, D.Type) &&
            Equals(Description, D.Description) &&
            Equals(EmailSubject, D.EmailSubject) &&
            Equals(EmailTo, D.EmailTo) &&
            Equals(EmailMessage, D.EmailMessage) &&
            Equals(EmailFrom, D.EmailFrom) &&
            Equals(IsSystemShare, D.IsSystemShare) &&
            Equals(Status, D.Status) &&
            Equals(Substatus, D.Substatus)
            ;
        }

        [DataMember]
        public string Name { get; set; }    
        [DataMember]
        public string Type { get; set; }
        [DataMember]
        public bool Enabled { get; set; }
        [DataMember]
        public bool IsHillary { get; set; }
        [DataMember]
        public string Description { get; set; }
        public bool IsSystemShare { get; set; }
        public bool IsTenzing { get; set; }

        public DestinationState Status
        {
            get
            {
                return _status;
            }
            set
            {
                // There is no equality check, so every assignment raises both events even when the
                // value is unchanged; StatusString is notified because it is built from Status.
                _status = value;
                OPC(nameof(Status));
                OPC(nameof(StatusString));
            }
        }
        public string StatusString
        {
            get
            {
                // The lookup ID is "Destination_" plus the status name; the default provider
                // returns the part after the underscore, so for a name without underscores an
                // unmapped status shows as its own name. The raw status is appended in parentheses
                // while development features are shown.
                string DebugString = (DeveloperSettings.Instance.ShowFeaturesUnderDevelopment ? "(" + Status + ")" : "");
                return StringProvider.Instance.GetLocalizedString("Destination_" + Status) + DebugString;
            }
        } 
        //Substatus is anything useful to explain the Status.
        public string Substatus { get; set; }

        public bool CanConfigure
        {
            get
            {
                // Only the destination named "Email" offers configuration, and only it can report
                // itself unconfigured.
                return Name == "Email";
            }
        }

        public bool Configured
        {
            get
            {
                if (Name == "Email")
                {
                    // An Email destination needs both addresses; every other destination counts as
                    // configured.
                    if (EmailTo == "" || EmailFrom == "")
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        [DataMember]
        public string Summary { 
            get { 
                string SummaryStr = "";
                // Non-Email destinations get an empty summary.
                if (Name == "Email")
                {
                    SummaryStr += "From: ";
                    // An empty address shows as "Ask when Sending"; with From set and To empty the
                    // second line reads "To: Ask when Sending".
                    if (EmailFrom == "")
                        SummaryStr += "Ask when Sending";
                    else
                        SummaryStr += EmailFrom;
                    SummaryStr += Environment.NewLine +  "To: ";
                    if (EmailTo == "")
                        SummaryStr += "Ask when Sending";
                    else
                        SummaryStr += EmailTo;
                }
                return SummaryStr;
            }
        }
        [DataMember]
        public string ConfigurationLink { get; }
        [DataMember]
        public DestinationIcon Icon { get; set; }


        /// <summary>
        /// Sets a PDF file named by the localized "Scan" text, which the default provider returns
        /// unchanged, and turns off asking for a file name when sending; ref lets the changes reach
        /// the caller's variable even if DispatchSettings is a value type.
        /// </summary>
        public static void InitDispatchSettings(ref DispatchSettings DS)
        {
            DS.Filename = StringProvider.Instance.GetLocalizedString("Scan");
            DS.FileType = FileTypes.pdf;
            DS.AskFileWhenSending = false;
        }

        /// <summary>
        /// Status passes explicit names via nameof, so the CallerMemberName default is not used
        /// there.
        /// </summary>
        private void OPC([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
