/*
 * Enumerations and a delegate shared by the Hillary service: service environments, destination
 * kinds, call results, dispatch statuses and account change operations. HillaryAccountChange
 * receives an account email together with an AcctChangeOp value.
 */
using System.Security.Cryptography.X509Certificates;

namespace Chimera.Destinations
{
    public enum HillaryServices
    {
        HillaryMock,
        FortCollinsTestService,
        AWSdev,
        AWSstage,
        AWSProduction,
    }

    public enum HillaryDestinationType
    {
        /// <summary>
        /// Because the member names are lowercase, ToString yields the same text, for example
        /// googledrive gives "googledrive".
        /// </summary>
        email,
        dropbox,
        box,
        googledrive,
        onedrive,
    }
    /// <summary>
    /// Success is value 0, so an unassigned HillaryResult field or default(HillaryResult) reads as
    /// Success.
    /// </summary>
    public enum HillaryResult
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
        CouldNotSendForgotPassword,
        CouldNotUseService,
        CreateAccountServerError,
        FailedAuthentication,
        FailureAuthenticationError,
        FailureBadPassword,
        FailureGeneralError,
        FailureInternalServerError,
        FailureInvalidHygienePhrase,
        FailureNetworkError,
        FailureTeamCreationFailed,
        FailureTokenExpired,
        HillaryCreateAccountErrorMessage,
        HillaryCreateAccountSuccess,
        HillaryNetworkError,
        NextTo,
        NoNetworkConnection,
        NonHP,
        NotConnectedToInternet,
    }

    /// <summary>
    /// Declared in the same order as TenzingDispatchStatus, so equal names share values, for
    /// example DispatchComplete is 6 in both.
    /// </summary>
    public enum HillaryDispatchStatus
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

    public enum AcctChangeOp
    {
        Switch,
        Delete
    }

    public delegate void HillaryAccountChange(string AccountEmail, AcctChangeOp op);
}
