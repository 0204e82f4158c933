/*
 * Service-level contract for account management, destination authorization and the send-job
 * lifecycle. Operations that only report status return a HillaryResult; those that also produce
 * data wrap it in a HillaryResponse<T>. Only UpdateCredentials and CancelAnyPendingOperations are
 * synchronous.
 */
using Chimera.Destinations.HillaryApi;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.IO;

namespace Chimera.Destinations
{
    public interface IHillaryService
    {
        /// <summary>
        /// InitAsync receives the CancellationTokenSource itself rather than a token.
        /// </summary>
        Task<HillaryResult> InitAsync(CancellationTokenSource cts);

        Task<HillaryResponse<List<Destination>>> GetAvailableDestinations();

        Task<HillaryResult> Login(string email, string password);

        Task<HillaryResult> CreateAccount(string email, string confirmEmail);

        Task<HillaryResult> DeleteAccount();

        Task<HillaryResult> Reset();

        Task<HillaryResult> ChangePassword(string oldPassword, string newPassword);

        Task<HillaryResult> RecoverPassword(string email);

        Task<HillaryResponse<List<SendJob>>> GetSendJobs();

        Task<HillaryResponse<string>> CreateSendJob(Shortcut shortcut);

        Task<HillaryResult> DeleteSendJob(string jobId);

        Task<HillaryResponse<SendJob>> GetSendJob(string jobId);

        Task<HillaryResult> AddFileToSendJob(string jobId, Stream file, string filename);

        Task<HillaryResult> SubmitSendJob(string jobId);

        Task<HillaryResult> CancelSendJob(string jobId);

        Task<HillaryResult> UploadShortcut(Shortcut shortcut);

        Task<HillaryResult> DeleteShortcuts();

        /// <summary>
        /// Unlike the Tenzing counterpart, this takes a redirectURI along with the destination
        /// type.
        /// </summary>
        Task<HillaryResponse<string>> RequestAuthorizationURL(string destType, string redirectURI);

        Task<HillaryResult> IsDestinationAuthorized(string destType);

        void UpdateCredentials(string email, string password);

        void CancelAnyPendingOperations();
    }

}
