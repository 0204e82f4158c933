// Client of the account service ("authn"). Paths are relative to the base path
// (e.g. https://ccs.service.example/hpccs/authn/v1); JSON bodies use camelCase names:
//   POST   {base}/createUser                                    body CreateUser
//   GET    {base}/login/unamepwd          Authorization: Basic  -> X-Auth-Token header
//   POST   {base}/refresh                                       body RefreshToken
//   POST   {base}/rememberme?pin=         X-Auth-Token
//   POST   {base}/users/changeUserPassword X-Auth-Token         body ChangePassword
//   DELETE {base}/users/deleteUser        X-Auth-Token
//   GET    {base}/users/readUserAttribute?attributeType=  X-Auth-Token
//   POST   {base}/../../crs/v1/forgotPassword (…/hpccs/crs/v1/forgotPassword)  body ForgotPassword
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Chimera.Destinations.HillaryApi
{
    /// <summary>
    /// Each endpoint has a pair of methods. The WithHttpInfo form builds the call and returns
    /// status, headers and raw body. The plain form awaits it and keeps only the body as a string.
    /// With the default exception factory, a status of 400 or more or a send that never got a reply
    /// throws ApiException out of both, so neither returns on error.
    /// </summary>
    public class AuthapiApi : ApiAccessor, IAuthapiApi
    {
        /// <summary>
        /// The timeout becomes the HttpClient limit for every call. A single call can get its own
        /// cancel time through OnetimeTimeoutOverride, which the next call uses up.
        /// </summary>
        public AuthapiApi(string basePath, TimeSpan defaultTimeout) : base(basePath, defaultTimeout)
        {
        }

        public async Task<string> HpccsAuthnV1CreateUserPostUsingPOSTAsync(CreateUser userInformation)
        {
            return (await HpccsAuthnV1CreateUserPostUsingPOSTAsyncWithHttpInfo(userInformation)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1CreateUserPostUsingPOSTAsyncWithHttpInfo(CreateUser userInformation)
        {
            return CallApiAsync("HpccsAuthnV1CreateUserPostUsingPOST", HttpMethod.Post, "/createUser", null, null, JsonContent(userInformation));
        }

        /// <summary>
        /// Only the body comes back here. The token a login answers with arrives in the
        /// X-Auth-Token header, so a caller that needs it must use the WithHttpInfo form.
        /// </summary>
        public async Task<string> HpccsAuthnV1LoginUnamepwdGetUsingGETAsync(string authorization)
        {
            return (await HpccsAuthnV1LoginUnamepwdGetUsingGETAsyncWithHttpInfo(authorization)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1LoginUnamepwdGetUsingGETAsyncWithHttpInfo(string authorization)
        {
            // authorization is the whole header value, scheme included, for example "Basic " plus
            // the base64 of name:password. When it is null the header is left out and the request
            // goes without it.
            return CallApiAsync("HpccsAuthnV1LoginUnamepwdGetUsingGET", HttpMethod.Get, "/login/unamepwd", null,
                new Dictionary<string, string> { { "Authorization", authorization } }, null);
        }

        public async Task<string> HpccsAuthnV1RefreshGetUsingPOSTAsync(RefreshToken previousLoginSessionPinAndId_)
        {
            return (await HpccsAuthnV1RefreshGetUsingPOSTAsyncWithHttpInfo(previousLoginSessionPinAndId_)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1RefreshGetUsingPOSTAsyncWithHttpInfo(RefreshToken previousLoginSessionPinAndId_)
        {
            // With Json.NET's default settings, a null Pin or Id is written into the body as null,
            // not dropped.
            return CallApiAsync("HpccsAuthnV1RefreshGetUsingPOST", HttpMethod.Post, "/refresh", null, null, JsonContent(previousLoginSessionPinAndId_));
        }

        public async Task<string> HpccsAuthnV1RemembermeGetUsingPOSTAsync(string xAuthToken, long? pin = null)
        {
            return (await HpccsAuthnV1RemembermeGetUsingPOSTAsyncWithHttpInfo(xAuthToken, pin)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1RemembermeGetUsingPOSTAsyncWithHttpInfo(string xAuthToken, long? pin = null)
        {
            // A null pin leaves the query out, so the request goes to /rememberme alone. A pin of
            // 1234 gives /rememberme?pin=1234.
            return CallApiAsync("HpccsAuthnV1RemembermeGetUsingPOST", HttpMethod.Post, "/rememberme",
                new Dictionary<string, object> { { "pin", pin } }, Token(xAuthToken), null);
        }

        public async Task<string> HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsync(string xAuthToken, ChangePassword userPasswordInformation_)
        {
            return (await HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsyncWithHttpInfo(xAuthToken, userPasswordInformation_)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1UsersChangeUserPasswordPostUsingPOSTAsyncWithHttpInfo(string xAuthToken, ChangePassword userPasswordInformation_)
        {
            return CallApiAsync("HpccsAuthnV1UsersChangeUserPasswordPostUsingPOST", HttpMethod.Post, "/users/changeUserPassword", null,
                Token(xAuthToken), JsonContent(userPasswordInformation_));
        }

        public async Task<string> HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsync(string xAuthToken)
        {
            return (await HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsyncWithHttpInfo(xAuthToken)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1UsersDeleteUserDeleteUsingDELETEAsyncWithHttpInfo(string xAuthToken)
        {
            // The call sends no body; only the token says which account is removed.
            return CallApiAsync("HpccsAuthnV1UsersDeleteUserDeleteUsingDELETE", HttpMethod.Delete, "/users/deleteUser", null, Token(xAuthToken), null);
        }

        public async Task<string> HpccsAuthnV1UsersReadUserAttributeGetUsingGETAsync(string xAuthToken, string attributeType)
        {
            return (await HpccsAuthnV1UsersReadUserAttributeGetUsingGETAsyncWithHttpInfo(xAuthToken, attributeType)).Data;
        }

        public Task<ApiResponse<string>> HpccsAuthnV1UsersReadUserAttributeGetUsingGETAsyncWithHttpInfo(string xAuthToken, string attributeType)
        {
            // attributeType is escaped into the query, so spaces or ampersands in it stay one
            // value. A null attributeType sends no query at all.
            return CallApiAsync("HpccsAuthnV1UsersReadUserAttributeGetUsingGET", HttpMethod.Get, "/users/readUserAttribute",
                new Dictionary<string, object> { { "attributeType", attributeType } }, Token(xAuthToken), null);
        }

        public async Task<string> HpccsCrsV1ForgotPasswordPostUsingPOSTAsync(ForgotPassword emailJSONBody_)
        {
            return (await HpccsCrsV1ForgotPasswordPostUsingPOSTAsyncWithHttpInfo(emailJSONBody_)).Data;
        }

        /// <summary>
        /// The password service sits beside the account service: …/hpccs/crs/v1 next to …/hpccs/authn/v1.
        /// </summary>
        public Task<ApiResponse<string>> HpccsCrsV1ForgotPasswordPostUsingPOSTAsyncWithHttpInfo(ForgotPassword emailJSONBody_)
        {
            // The path is joined onto the base path, and the dot segments are resolved when the
            // string becomes a Uri. Two segments drop off the end of the base path whatever they
            // are, so the base path must end two levels below the service root. No token is sent.
            return CallApiAsync("HpccsCrsV1ForgotPasswordPostUsingPOST", HttpMethod.Post, "/../../crs/v1/forgotPassword", null, null, JsonContent(emailJSONBody_));
        }

        /// <summary>
        /// A null token is skipped by the shared call, so no X-Auth-Token header goes out rather
        /// than an empty one.
        /// </summary>
        private static Dictionary<string, string> Token(string xAuthToken)
        {
            return new Dictionary<string, string> { { "X-Auth-Token", xAuthToken } };
        }
    }
}
