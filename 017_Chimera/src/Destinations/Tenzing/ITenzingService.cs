/*
 * Contract, result codes and supporting types for the Tenzing send service. Operations that return
 * only status yield a TenzingResult; those with data wrap it in TenzingResponse<T>, and the
 * send-job and shortcut types come from Chimera.Destinations.TenzingApi. TenzingAccountChange
 * reports an account email together with this namespace's AcctChangeOp.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Chimera.Destinations.Tenzing
{
    public enum TenzingResult
    {
        Success,
        IncorrectLogin,
        InvalidEmail,
        ExistingAccount,
        IncorrectOldPassword,
        InvalidNewPassword,
        Unauthorized,
        FailedAccountCreation,
        ServerError,
        NoInternet,
        BadRequest,
        NotFound,
        Conflict,
        /// <summary>
        /// Ok (13) is a separate value from Success (0), so a comparison against one does not match
        /// the other.
        /// </summary>
        Ok,
        LoginFailed,
        AccountRecoverySent,
        Account_Active,
        Cancel,
        ConnectedtonetworkwithoutInternet,
        CouldNotUseService,
        Error,
        ErrorAccountAlreadyConnected,
        ErrorNetworknotAvailable,
        ErrorServer,
        Fail,
        FailedAuthentication,
        Forbidden,
        InvalidRefreshToken,
        LoginCancelled,
        LoginComplete,
        LoginError,
        NetworkConnectionProblem,
        NetworkError,
        NoNetwork,
        NoNetworkConnection,
        NotConnectedToInternet,
        Offline,
        Page_Load_Error,
        SuccessAccountConnected,
        SuccessDestinationAuthorized,
        WrongAccount,
    }

    public enum TenzingDispatchStatus
    {
        Created,
        PausedNoNetwork,
        NeedCredentials,
        Processing,
        UnrecoverableError,
        DispatchCancelled,
        DispatchComplete,
        DispatchError,
    }


    /// <summary>
    /// Values differ from HillaryServices: AWSdev is 0 here but 2 there, so converting between the
    /// two by integer cast selects a different member.
    /// </summary>
    public enum TenzingServices
    {
        AWSdev,
        AWSstage,
        AWSProduction,
        TenzingMock,
        FortCollinsTestService,
    }

    /// <summary>
    /// A separate type from Chimera.Destinations.AcctChangeOp with the same members; inside this
    /// namespace this one wins name lookup.
    /// </summary>
    public enum AcctChangeOp
    {
        Switch,
        Delete
    }

    public delegate void TenzingAccountChange(string AccountEmail, AcctChangeOp op);

    public interface ITenzingService
    {
        Task<TenzingResult> InitAsync(CancellationTokenSource cts);

        Task<TenzingResponse<List<Chimera.Destinations.TenzingApi.SendJob>>> GetSendJobs();

        Task<TenzingResponse<string>> CreateSendJob(Chimera.Destinations.TenzingApi.Shortcut shortcut);

        Task<TenzingResult> DeleteSendJob(string jobId);

        Task<TenzingResponse<Chimera.Destinations.TenzingApi.SendJob>> GetSendJob(string jobId);

        Task<TenzingResult> AddFileToSendJob(string jobId, Stream file, string filename);

        Task<TenzingResult> SubmitSendJob(string jobId);

        Task<TenzingResult> CancelSendJob(string jobId);

        /// <summary>
        /// Takes only the destination type, with no redirect URI parameter.
        /// </summary>
        Task<TenzingResponse<string>> RequestAuthorizationURL(string destType);

        Task<TenzingResult> IsDestinationAuthorized(string destType);

        void UpdateCredentials(string email, string password);
    }

}
