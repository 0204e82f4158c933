/*
 * Static helper that converts the app's shortcut and destination objects into Tenzing API objects,
 * and holds the lookup tables that turn Tenzing job, dispatch, destination and repository states
 * into the app's own states. It also picks the locale sent to the server and reduces exceptions
 * and HTTP status codes to a TenzingResult. It inherits TenzingConstants so that the destination
 * keys, display names and state strings can be used unqualified in the tables. The class holds no
 * mutable state: every member is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Destinations.Tenzing;
using Chimera.Destinations.TenzingApi;
using System.Runtime.Serialization.Json;
using Chimera.Destinations.DataModel;
using Plugin.Connectivity;
using Chimera.ViewModels;
using Chimera.ViewModels.DataModel;
using IXVEVO.Capture.SmartTasks;
using IXVEVO.LogHelper;
using System.Net.Http;
using System.Globalization;
using Newtonsoft.Json;
using System.Security.Cryptography;
using DestinationState = Chimera.Destinations.DataModel.DestinationState;

namespace Chimera.Destinations.Tenzing
{
    public class TenzingHelper : TenzingConstants
    {
        /// <summary>
        /// MapLocaleToTenzing matches against this list by exact, case-sensitive string equality,
        /// so a culture such as "fr-FR" is not listed and falls back to "en-US".
        /// </summary>
        private static readonly List<string> supportedLocales = new List<string>() { "en-US", "fr-CA", "it-IT", "de-DE", "es-ES", "nl-NL", "pt-BR", "pt-PT", "zh-CN", "zh-TW" };

        /// <summary>
        /// These two tables share the same five destination keys, and LoadChimeraDestinations
        /// enumerates the keys of the second one. A key found in neither table, such as
        /// DestinationEvernote, leaves a destination with no icon and no name.
        /// </summary>
        public static readonly Dictionary<string, DestinationIcon> TenzingIconMap = new Dictionary<string, DestinationIcon>() { { DestinationEmail, DestinationIcon.Email }, { DestinationDropBox, DestinationIcon.Dropbox }, { DestinationBox, DestinationIcon.Box }, { DestinationOneDrive, DestinationIcon.OneDrive }, { DestinationGoogleDrive, DestinationIcon.GoogleDrive } };
        public static readonly Dictionary<string, string> TenzingDestinationListMap = new Dictionary<string, string>() { { DestinationEmail, DestinationEmailDisplay }, { DestinationDropBox, DestinationDropBoxDisplay }, { DestinationBox, DestinationBoxDisplay }, { DestinationOneDrive, DestinationOneDriveDisplay }, { DestinationGoogleDrive, DestinationGoogleDriveDisplay } };
        /// <summary>
        /// A finished dispatch maps to Delivering, not Complete. Among these tables,
        /// JobDispatchState.Complete is reached only through JobStateComplete in the send-job table
        /// below.
        /// </summary>
        public static readonly Dictionary<TenzingDispatchStatus, JobDispatchState> MapTenzingDispatchStateToJobDispatchState = new Dictionary<TenzingDispatchStatus, JobDispatchState>()
        {
            {TenzingDispatchStatus.Created, JobDispatchState.Created},
            {TenzingDispatchStatus.Processing, JobDispatchState.Uploading},
            {TenzingDispatchStatus.DispatchCancelled, JobDispatchState.Cancelled},
            {TenzingDispatchStatus.DispatchComplete, JobDispatchState.Delivering},
            {TenzingDispatchStatus.NeedCredentials, JobDispatchState.TenzingAuth},
            {TenzingDispatchStatus.PausedNoNetwork, JobDispatchState.NetworkUnavailable},
            {TenzingDispatchStatus.UnrecoverableError, JobDispatchState.Failure},
            {TenzingDispatchStatus.DispatchError, JobDispatchState.Error}
        };

        /// <summary>
        /// Keyed by the server's job state string; the literal keys here are the same strings
        /// produced by MapTenzingJobStateToJobState. Reading a key that is not listed through the
        /// indexer throws KeyNotFoundException, so callers need ContainsKey or TryGetValue.
        /// </summary>
        public static readonly Dictionary<string, JobDispatchState> MapTenzingSendJobStateToJobDispatchState = new Dictionary<string, JobDispatchState>()
        {
            {JobStateAddPages, JobDispatchState.Uploading},
            {JobStateSubmitted, JobDispatchState.Delivering},
            {"processing", JobDispatchState.Delivering},
            {JobStateComplete, JobDispatchState.Complete},
            {JobStateRetry, JobDispatchState.Delivering},
            {"error", JobDispatchState.Error},
            {JobStateCheckDestinations, JobDispatchState.AttentionNeeded},
            {"cancelled", JobDispatchState.Cancelled}
        };
        /// <summary>
        /// Both None and WaitForInput count as Idle, and a paused destination still counts as
        /// Delivering.
        /// </summary>
        public static readonly Dictionary<string, DestinationState> MapTenzingDestinationStateToDestinationState = new Dictionary<string, DestinationState>()
        {
            {DestinationStateNone, DestinationState.Idle},
            {DestinationStateWaitForInput, DestinationState.Idle},
            {"processing", DestinationState.Delivering},
            {DestinationStatePaused, DestinationState.Delivering},
            {DestinationStateCompleted, DestinationState.Complete},
            {"error", DestinationState.Failure},
            {DestinationStateNeedAuthz, DestinationState.DestAuth},
            {"cancelled", DestinationState.Cancelled}
        };

        /// <summary>
        /// Display names for six repository types; the table below gives the internal destination
        /// keys for the same six types in the same order.
        /// </summary>
        public static readonly Dictionary<RepositoryConfigType, string> MapTenzingRepositoryConfigTypeToDestinationName = new Dictionary<RepositoryConfigType, string>()
        {
            {RepositoryConfigType.box, DestinationBoxDisplay},
            {RepositoryConfigType.dropbox, DestinationDropBoxDisplay},
            {RepositoryConfigType.googleDrive, DestinationGoogleDriveDisplay},
            {RepositoryConfigType.oneDrive, DestinationOneDriveDisplay},
            {RepositoryConfigType.evernote, DestinationEvernoteDisplay},
            {RepositoryConfigType.quickBooks, DestinationQuickBooksDisplay}
        };

        public static readonly Dictionary<RepositoryConfigType, string> MapTenzingRepositoryConfigTypeToDestination = new Dictionary<RepositoryConfigType, string>()
        {
            {RepositoryConfigType.box, DestinationBox},
            {RepositoryConfigType.dropbox, DestinationDropBox},
            {RepositoryConfigType.googleDrive, DestinationGoogleDrive},
            {RepositoryConfigType.oneDrive, DestinationOneDrive},
            {RepositoryConfigType.evernote, DestinationEvernote},
            {RepositoryConfigType.quickBooks, DestinationQuickBooks}
        };

        /// <summary>
        /// Each string value is a key of MapTenzingSendJobStateToJobDispatchState, so a StateCode
        /// can be chained through both tables. For example, StateCode.Retry gives JobStateRetry,
        /// which gives JobDispatchState.Delivering.
        /// </summary>
        public static readonly Dictionary<StateCode, string> MapTenzingJobStateToJobState = new Dictionary<StateCode, string>()
        {
            { StateCode.Cancelled, "cancelled" },
            { StateCode.Complete, JobStateComplete },
            { StateCode.Error, "error" },
            { StateCode.Retry, JobStateRetry },
            { StateCode.Processing, "processing" },
            { StateCode.AddPages, JobStateAddPages },
        };

        /// <summary>
        /// Covers only the four cloud-drive keys. Email has no entry, and evernote and quickBooks
        /// map out in the tables above but not back in here.
        /// </summary>
        public static readonly Dictionary<string, RepositoryConfigType> MapRepositoryDestinationToRepositoryConfigType = new Dictionary<string, RepositoryConfigType>()
        {
            { DestinationDropBox, RepositoryConfigType.dropbox },
            { DestinationBox, RepositoryConfigType.box },
            { DestinationOneDrive, RepositoryConfigType.oneDrive},
            { DestinationGoogleDrive, RepositoryConfigType.googleDrive }
        };

        /// <summary>
        /// Authorization request types for the same four cloud-drive keys as the table above.
        /// </summary>
        public static readonly Dictionary<string, AuthorizationRequestDestinationType> MapRepositoryDestinationToAuthorizationRequestDestinationType = new Dictionary<string, AuthorizationRequestDestinationType>()
        {
            { DestinationDropBox, AuthorizationRequestDestinationType.Dropbox },
            { DestinationBox, AuthorizationRequestDestinationType.Box},
            { DestinationOneDrive, AuthorizationRequestDestinationType.OneDrive},
            { DestinationGoogleDrive, AuthorizationRequestDestinationType.GoogleDrive }
        };

        public static string ClientFolderName
        {
            get
            {
                return "HPCapture";
            }
        }

        /// <summary>
        /// Converts every destination first, then trims the shortcut's Name and Filename in place,
        /// so the caller's object is changed as well. Name and Filename must not be null.
        /// </summary>
        public static Destinations.TenzingApi.Shortcut TenzingShortcut(ViewModels.DataModel.Shortcut cSC, string destPath)
        {
            var tenList = new List<Destinations.TenzingApi.Destination>();
            foreach (var dest in cSC.DestinationList)
            {
                tenList.Add(TenzingDestination(dest));
            }
            // Whitespace is trimmed before trailing dots. For example, " Receipts. " becomes
            // "Receipts." and then "Receipts". A name made only of dots becomes empty.
            cSC.Name = cSC.Name.Trim();
            cSC.Name = cSC.Name.TrimEnd(new char[] { '.' });
            cSC.Filename = cSC.Filename.Trim();
            cSC.Filename = cSC.Filename.TrimEnd(new char[] { '.' });

            // Filename goes first, the destination path second and the display Name fifth; the
            // remaining arguments are fixed values.
            return new Destinations.TenzingApi.Shortcut(cSC.Filename, destPath, null, tenList, cSC.Name, null, null, null, 1);
        }

        /// <summary>
        /// Builds one Tenzing destination per key of TenzingDestinationListMap, in the order the
        /// dictionary enumerates them.
        /// </summary>
        public static List<DataModel.Destination> LoadChimeraDestinations()
        {
            List<DataModel.Destination> destList = new List<DataModel.Destination>();
            foreach (string dest in TenzingDestinationListMap.Keys)
            {
                destList.Add(ChimeraDestination(dest));
            }
            return destList;
        }

        /// <summary>
        /// Builds the recipient list by removing all spaces from EmailTo, splitting on ';' or ',',
        /// and skipping empty pieces and pieces that are case-insensitive duplicates. For example,
        /// "a; A,,b" becomes "a;A,,b", which splits into a, A, "", "", b, giving the list a, b. The
        /// first spelling of a duplicate is the one kept.
        /// </summary>
        public static Destinations.TenzingApi.Destination TenzingDestination(DataModel.Destination cDest)
        {
            List<string> addyList = new List<string>();
            string cleanedTo = cDest.EmailTo.Replace(" ", "");
            string[] addys = cleanedTo.Split(new char[] { ';', ',' });
            foreach (string addy in addys)
            {
                // Duplicates are compared with the current culture's case-insensitive comparison,
                // against every address already kept.
                bool contains = addyList.Any(item => { return (CultureInfo.CurrentCulture.CompareInfo.Compare(addy, item, CompareOptions.IgnoreCase) == 0); });
                if (addy.Length > 0 && !contains){
                    addyList.Add(addy);
                }
            }

            // Literal strings fill the icon, URI and status arguments. Only the name, sender,
            // subject, message, recipient list and Type come from cDest.
            return new Destinations.TenzingApi.Destination(cDest.Name, cDest.EmailFrom, "IcoResUri", "uri","uri","Status","Status Message","SubStatus",cDest.EmailSubject,cDest.EmailMessage, addyList, cDest.Type, null);
        }

        /// <summary>
        /// Starts with no icon and adds an icon and display name only for keys found in the maps.
        /// Type and IsTenzing are set for any key, known or not.
        /// </summary>
        public static DataModel.Destination ChimeraDestination(string destination)
        {
            DataModel.Destination dest = new DataModel.Destination()
            {
                Icon = DestinationIcon.None
            };
            if (TenzingIconMap.ContainsKey(destination)) { dest.Icon = TenzingIconMap[destination];}
            if (TenzingDestinationListMap.ContainsKey(destination)) { dest.Name = TenzingDestinationListMap[destination];}
            dest.Type = destination;
            dest.IsTenzing = true;
            return dest;
        }

        public static bool IsValidEmailAddress(string emailaddress)
        {
            return TenzingModel.IsValidEmailAddress(emailaddress);
        }

        /// <summary>
        /// Uses an ordinal, case-insensitive comparison. Two nulls compare equal, while null
        /// against any string does not.
        /// </summary>
        public static bool AreTenzingAccountsEqual(string account1, string account2)
        {
            return (String.Compare(account1, account2, StringComparison.OrdinalIgnoreCase)) == 0;
        }

        /// <summary>
        /// Returns the current culture's name when it is in supportedLocales, or else "en-US".
        /// </summary>
        public static string MapLocaleToTenzing
        {
            get
            {
                string locale = CultureInfo.CurrentCulture.Name;
                if (supportedLocales.Contains(locale))
                {
                    return locale;
                }
                else
                {
                    return "en-US"; // English is default LCID when nothing else matches
                }
            }
        }

        /// <summary>
        /// Only a SwaggerException's status code is examined; any other exception counts as
        /// ServerError. An empty message is passed, so a 409 reached this way always becomes
        /// Conflict and never Success.
        /// </summary>
        public static TenzingResult MapExceptionToTenzing(Exception ex)
        {
            if (ex is SwaggerException)
            {
                var e = ex as SwaggerException;
                return MapHttpStatusToTenzing(e.StatusCode, "");
            }

            return TenzingResult.ServerError;
        }

        /// <summary>
        /// Any 2xx code is Success before the switch is reached. For example, 204 gives Success, 0
        /// gives NoInternet and 418 gives ServerError through the default case.
        /// </summary>
        public static TenzingResult MapHttpStatusToTenzing(int code, string message="")
        {
            
            if (code >= 200 && code < 300)
            {
                return TenzingResult.Success;
            }
            switch (code)
            {
                case 0:
                    return TenzingResult.NoInternet;

                // 502 is grouped with 400 as BadRequest, while the other 5xx codes become
                // ServerError.
                case 400:
                case 502:
                    return TenzingResult.BadRequest;

                case 401:
                case 403:
                    return TenzingResult.Unauthorized;

                case 404:
                    return TenzingResult.NotFound;

                case 402:               
                    return TenzingResult.ServerError;

                case 409:
                    // The comparison is case-sensitive. A 409 counts as success only when the
                    // message says the job is already submitted, being processed, or complete; any
                    // other 409 is Conflict.
                    if (message.Contains("Attempted to submit a job that is currently submitted or being processed") || message.Contains("Attempted to submit a job that is already complete"))
                    {
                        Logging.Write("409 conflict, and job has already been submitted or is complete.  Map to success.");
                        return TenzingResult.Success;
                    }
                    return TenzingResult.Conflict;

                // These labels share the default branch, so 500, 501 and 503 give ServerError just
                // as an unlisted code does.
                case 500:
                case 501:
                case 503:
                                
                default:
                    return TenzingResult.ServerError;
            }
                
        }
    }
}
