/*
 * Converts between the app's shortcut and destination models and the HillaryApi types, and maps
 * Hillary status values onto the app's dispatch and destination states. LoadChimeraDestinations
 * fetches destinations through HillaryModel.Instance and turns each one into an app destination
 * with ChimeraDestination. HillaryShortcut goes the other way: it turns each of a shortcut's
 * destinations into a Hillary one with HillaryDestination before building the Hillary shortcut.
 * The state maps and the locale list are static and read-only. They are shared by every caller,
 * and none of the methods needs to be called before another.
 */
using Chimera.Destinations.HillaryApi;
using Chimera.ViewModels.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Chimera.Destinations.DataModel;


using System.Threading.Tasks;

namespace Chimera.Destinations
{
    public class HillaryHelper
    {
        /// <summary>
        /// MapLocaleToHillary matches against these names exactly. List.Contains uses ordinal,
        /// case-sensitive string equality, so "fr-FR" or "en-us" is not found.
        /// </summary>
        static readonly List<String> supportedLocales = new List<string>
        {
            "en-US",
            "fr-CA",
            "it-IT",
            "de-DE",
            "es-ES",
            "nl-NL",
            "pt-BR",
            "pt-PT",
            "zh-CN",
            "zh-TW"
            
        };

        public static string ClientFolderName
        {
            get
            {
                return "GalvoLio";
            }
        }

        // Map all supported destination icons
        public readonly static Dictionary<string, DestinationIcon> HillaryIconMap = new Dictionary<string, DestinationIcon>
        {
            { "email",  DestinationIcon.Email },
            { "dropbox",  DestinationIcon.Dropbox },
            { "box",  DestinationIcon.Box },
            { "onedrive",  DestinationIcon.OneDrive },
            { "googledrive",  DestinationIcon.GoogleDrive }
        };


        // Map the possible Hillary dispatch states to our states:
        public readonly static Dictionary<HillaryDispatchStatus, JobDispatchState> MapHillaryDispatchStateToJobDispatchState = new Dictionary<HillaryDispatchStatus, JobDispatchState>
        {
            { HillaryDispatchStatus.Created, JobDispatchState.Created },
            { HillaryDispatchStatus.Processing, JobDispatchState.Uploading },
            { HillaryDispatchStatus.DispatchCancelled, JobDispatchState.Cancelled },
            { HillaryDispatchStatus.DispatchComplete, JobDispatchState.Delivering },
            { HillaryDispatchStatus.NeedCredentials, JobDispatchState.HillaryAuth },
            { HillaryDispatchStatus.PausedNoNetwork, JobDispatchState.NetworkUnavailable },
            { HillaryDispatchStatus.UnrecoverableError, JobDispatchState.Failure },
            { HillaryDispatchStatus.DispatchError, JobDispatchState.Error },
        };

        // Map the possible Hillary Send Job States to our states:
        public readonly static Dictionary<string, JobDispatchState> MapHillarySendJobStateToJobDispatchState = new Dictionary<string, JobDispatchState>
        {
            { "add_pages", JobDispatchState.Uploading },
            { "submitted", JobDispatchState.Delivering },
            { "processing", JobDispatchState.Delivering },
            { "complete", JobDispatchState.Complete },
            { "retry", JobDispatchState.Delivering },
            { "check_destinations", JobDispatchState.AttentionNeeded },
            { "cancelled", JobDispatchState.Cancelled }
        };


        // Map the possible Hillary Send Job Destination States to our destination states:
        public readonly static Dictionary<string, DestinationState> MapHillaryDestinationStateToDestinationState = new Dictionary<string, DestinationState>
        {
            { "none", DestinationState.Idle },
            { "waiting", DestinationState.Idle },
            { "sending", DestinationState.Delivering },
            { "recoverable_error", DestinationState.Delivering },
            { "complete", DestinationState.Complete },
            { "error", DestinationState.Retry },
            { "failed", DestinationState.Failure },
            { "need_authz", DestinationState.DestAuth }, 
            { "cancelled", DestinationState.Cancelled }
        };



        /// <summary>
        /// This changes the caller's shortcut, because its Name and Filename are trimmed in place
        /// before the copy is built. The destinations are converted one by one, in DestinationList
        /// order.
        /// </summary>
        public static HillaryApi.Shortcut HillaryShortcut(ViewModels.DataModel.Shortcut cSC, string destPath)
        {
            List<HillaryApi.Destination> DestList = new List<HillaryApi.Destination>();
            foreach(DataModel.Destination dest in cSC.DestinationList)
            {
                DestList.Add(HillaryDestination(dest));
            }
            // Whitespace is trimmed first, then trailing dots. For example, "  Report..  " becomes
            // "Report.." and then "Report".
            cSC.Name = cSC.Name.Trim(); cSC.Name = cSC.Name.TrimEnd('.');
            cSC.Filename = cSC.Filename.Trim(); cSC.Filename = cSC.Filename.TrimEnd('.');
            return (new HillaryApi.Shortcut(cSC.Filename, destPath, null, DestList, cSC.Name,null, null, null, 1));
        }


        /// <summary>
        /// On any result other than Success this returns null, not an empty list, so callers must
        /// check for null. A successful response with no data gives an empty list.
        /// </summary>
        public static async Task<List<DataModel.Destination>> LoadChimeraDestinations()
        {
            List<DataModel.Destination> destList = new List<DataModel.Destination>();
            var response = await HillaryModel.Instance.GetDestinations();
            // The Data of a failed response is never read.
            if (response.Result != HillaryResult.Success) { return null; }
            else
            {
                foreach (HillaryApi.Destination dest in response.Data)
                {
                    destList.Add(ChimeraDestination(dest));
                }
                return destList;
            }
        }


        public static HillaryApi.Destination HillaryDestination(DataModel.Destination cDest)
        {
            List<string> LocalEmailList = new List<string>();

            string RawEmail = cDest.EmailTo.Replace(" ", "");
            char[] delims = { ';', ',' };
            string[] myEmails = RawEmail.Split(delims);

            for (int i = 0; i < myEmails.Length; i++)
            {
                string addr = myEmails[i];
                // Duplicates are found with a case-insensitive comparison under the current
                // culture's rules, not ordinal equality.
                bool match = LocalEmailList.Any(addy => CultureInfo.CurrentCulture.CompareInfo.Compare(addr, addy, CompareOptions.IgnoreCase) == 0);
                // Empty entries come from doubled or trailing delimiters, such as the last entry
                // of "a;b;".
                if (addr.Length > 0 && !match)
                {
                    LocalEmailList.Add(addr);
                }
            }


            return (new HillaryApi.Destination(cDest.Name, cDest.EmailFrom, "IcoResUri", "uri", "uri", "Status", "Status Message", "SubStatus", cDest.EmailSubject,
                cDest.EmailMessage, LocalEmailList, cDest.Type, null));


        }

        /// <summary>
        /// Builds an app destination that is flagged as coming from Hillary. When the type has no
        /// entry in HillaryIconMap, the icon stays None.
        /// </summary>
        public static DataModel.Destination ChimeraDestination(HillaryApi.Destination hDest)
        {
            DataModel.Destination dest = new DataModel.Destination();

            dest.Icon = DestinationIcon.None;
            if (HillaryHelper.HillaryIconMap.ContainsKey(hDest.Type))
            {
                dest.Icon = HillaryHelper.HillaryIconMap[hDest.Type];
            }

            dest.Name = hDest.DisplayName;

            dest.Type = hDest.Type;

            // A missing sender or subject becomes "" instead of null. Name and Type are copied as
            // they are.
            dest.EmailFrom = hDest.From ?? "";
            // Each address is followed by ';', so ["a", "b"] is appended as "a;b;".
            // HillaryDestination drops the empty entry that the trailing ';' leaves, so a round
            // trip keeps the same list.
            if(hDest.To != null)
            {
                foreach (string addr in hDest.To)
                {
                    dest.EmailTo = dest.EmailTo + addr + ";";
                }
            }
            dest.EmailSubject = hDest.Subject ?? "";
            dest.IsHillary = true;

            return dest;

        }

        /// <summary>
        /// Hands the check over to HillaryModel unchanged.
        /// </summary>
        public static bool IsValidEmailAddress(string emailaddress)
        {
            return HillaryModel.IsValidEmailAddress(emailaddress);
        }


        public static bool AreHillaryAccountsEqual(string account1, string account2)
        {
            return (String.Compare(account1, account2, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Reads the current culture on every access, so the result follows any culture change. A
        /// culture that is not listed falls back to "en-US".
        /// </summary>
        public static string MapLocaleToHillary
        {
            get
            {
                string userLocale = CultureInfo.CurrentCulture.Name;
                if (supportedLocales.Contains(userLocale))
                {
                    return userLocale;
                }
                else
                {
                    return "en-US";
                }
            }
        }

    }

    /// <summary>
    /// Holds login fields and a list of send jobs as public mutable fields, with no behaviour of
    /// its own.
    /// </summary>
    public class MockHillaryServer
    {
        public Boolean Current = false;
        public string Email = "";
        public string Password = "";
        public List<SendJob> SendJobs = new List<SendJob>();

    }

}
