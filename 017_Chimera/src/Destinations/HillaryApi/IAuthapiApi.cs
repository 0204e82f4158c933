/*
 * Declares the asynchronous authentication and account calls of this API client. Each of the eight
 * operations comes as a pair: the plain method yields only the string body, while its WithHttpInfo
 * twin yields an ApiResponse<string> for callers that also need response details. Through
 * IApiAccessor, every implementation also exposes configuration, the one-time timeout override and
 * CancelAnyPendingOperations.
 */
using System.Threading.Tasks;

namespace Chimera.Destinations.HillaryApi
{
    public interface IAuthapiApi : IApiAccessor
    {
        Task<string> HpccsAuthnV1CreateUserPostUsingPOSTAsync(CreateUser userInformation);

        Task<ApiResponse<string>> HpccsAuthnV1CreateUserPostUsingPOSTAsyncWithHttpInfo(CreateUser userInformation);

        /// <summary>
        /// Unlike the token-based calls, login takes a single authorization string rather than an
        /// xAuthToken.
        /// </summary>
        Task<string> HpccsAuthnV1LoginUnamepwdGetUsingGETAsync(string authorization);

        Task<ApiResponse<string>> HpccsAuthnV1LoginUnamepwdGetUsingGETAsyncWithHttpInfo(string authorization);

        Task<string> HpccsAuthnV1RefreshGetUsingPOSTAsync(RefreshToken previousLoginSessionPinAndId_);

        Task<ApiResponse<string>> HpccsAuthnV1RefreshGetUsingPOSTAsyncWithHttpInfo(RefreshToken previousLoginSessionPinAndId_);

        /// <summary>
        /// pin is optional and defaults to null, so callers may omit it.
        /// </summary>
        Task<string> HpccsAuthnV1RemembermeGetUsingPOSTAsync(string xAuthToken, long? pin = null);

        Task<ApiResponse<string>> HpccsAuthnV1RemembermeGetUsingPOSTAsyncWithHttpInfo(string xAuthToken, long? pin = null);

        Task<string> HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsync(string xAuthToken, ChangePassword userPasswordInformation_);

        Task<ApiResponse<string>> HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsyncWithHttpInfo(string xAuthToken, ChangePassword userPasswordInformation_);

        Task<string> HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsync(string xAuthToken);

        Task<ApiResponse<string>> HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsyncWithHttpInfo(string xAuthToken);

        Task<string> HpccsAuthnV1UsersReadUserAttributeGetUsingGETAsync(string xAuthToken, string attributeType);

        Task<ApiResponse<string>> HpccsAuthnV1UsersReadUserAttributeGetUsingGETAsyncWithHttpInfo(string xAuthToken, string attributeType);

        Task<string> HpccsCrsV1ForgotPasswordPostUsingPOSTAsync(ForgotPassword emailJSONBody_);

        Task<ApiResponse<string>> HpccsCrsV1ForgotPasswordPostUsingPOSTAsyncWithHttpInfo(ForgotPassword emailJSONBody_);
    }
}
