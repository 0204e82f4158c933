/*
 * Holds the endpoints, client ids and OAuth URLs for the WELVAVEL and SDM sign-in flows as mutable
 * static strings, and rebuilds them for whichever TenzingService the developer settings select.
 * The field initializers give the base hosts and client ids their AWSdev values. Every derived URL
 * starts empty, so reading one before the first ConfigureWELVAVELConstants call yields an empty
 * string. Inside each case the base hosts are assigned first and the derived URLs are composed
 * from them by concatenation. Afterwards, all thirteen derived URLs are passed through
 * Hostnames.CloudAddress.
 */
using Chimera.ViewModels;
using Chimera.Destinations.Tenzing;

namespace Chimera.Destinations.DataModel
{
    /// <summary>
    /// Has only static members, so all of its state is shared process-wide and a later
    /// ConfigureWELVAVELConstants call overwrites what an earlier one set.
    /// </summary>
    public class WELVAVELConstants
    {
        /// <summary>
        /// Being const, this value is copied into calling code at compile time, unlike the static
        /// fields below.
        /// </summary>
        public const string AUTHORIZATION_SCHEME_BEARER = "Bearer";

        public static string WELVAVELAppName = "WELVAVEL";
        public static string SDMAppName = "SDM";

        // Webauth Authroization SCOPE constants
        public static string RedirectUrl = "hpjetadvantagecapture://auth/welvavel";
        /// <summary>
        /// The plus sign is used unencoded in the query, where it decodes as a space, so the server
        /// receives the two scopes "user.profile.read" and "openid".
        /// </summary>
        public static string WELVAVELScope = "user.profile.read+openid";
        // A random state for each start of the app; the redirect must bring it back.
        public static string WELVAVELState = WELVAVELAuthUtility.RandomString(32);

        // Webauth Constants set with TenzingService
        public static string SDMScope = "https://sdm.api.example/documents.write";
        /// <summary>
        /// These four base hosts feed every derived URL, but only as they stand when
        /// ConfigureWELVAVELConstants runs. Changing one afterwards does not update URLs already
        /// built from it.
        /// </summary>
        public static string HillaryServiceURL = "https://scan-dev.cloud.example";
        public static string WELVAVELDirectoryURL = "https://directory.stg.id.example";
        public static string SDMAuthURL = "https://stage.api.example";

        public static string WELVAVELManageAccountURL = "https://myaccount.stg.id.example/uaa";
        public static string WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_STAGING";
        public static string SDMClientId = "YOUR_SDM_CLIENT_ID_STAGING";

        /// <summary>
        /// Only the three AWS cases assign these two. Under FortCollinsTestService or TenzingMock
        /// they keep their previous values: empty after startup, or whatever an earlier call set.
        /// </summary>
        public static string WebAuthClientId = "";
        public static string WebAuthClientSecret = "";

        /// <summary>
        /// Every field from here through SDMFulluthorizeUrl stays empty until
        /// ConfigureWELVAVELConstants composes it for the selected TenzingService.
        /// </summary>
        public static string WELVAVELSendServiceAccessTokenUrl = "";
        public static string WELVAVELSendServiceRefreshTokenUrl = "";
        public static string SDMSendServiceAccessTokenUrl = "";
        public static string SDMSendServiceRefreshTokenUrl = "";

        public static string WELVAVELAuthorizeUrl = "";
        public static string WELVAVELUserInfoUrl = "";
        public static string WELVAVELLogoutUrl = "";

        public static string WELVAVELFullAuthorizeUrl = "";
        public static string WELVAVELFullCreateAccount = "";
        public static string WELVAVELFullForgotPassword = "";
        public static string WELVAVELFullChangePassword = "";

        public static string SDMAuthorizeUrl = "";
        public static string SDMFulluthorizeUrl = "";

        /// <summary>
        /// Not touched by ConfigureWELVAVELConstants, so it stays the same for every
        /// TenzingService.
        /// </summary>
        public static string TENZING_ORIGINATOR = "com.hp.personalization.service.smarttask.resource.originatorDetail.type.desktop.platform.windows.version.1";
 
        /// <summary>
        /// Reassigns the base hosts, client ids and every derived URL for the selected
        /// TenzingService. The method can run more than once. Each run keeps WELVAVELState but
        /// draws a fresh nonce for the authorize URL in the AWS cases.
        /// </summary>
        public static void ConfigureWELVAVELConstants()
        {
            // If the setting matches none of the cases, no field is reassigned here, and the
            // CloudAddress pass below still runs on the current values.
            switch (DeveloperSettings.Instance.TenzingService)
            {
                // In this case and the other AWS cases, the base hosts are set before any
                // string.Format call that reads them. Moving those assignments lower would build
                // URLs from the previous service's hosts.
                case TenzingServices.AWSdev:
                    HillaryServiceURL = "https://scan-dev.cloud.example";
                    WELVAVELDirectoryURL = "https://directory.stg.id.example";
                    SDMAuthURL = "https://stage.api.example";

                    WELVAVELManageAccountURL = "https://myaccount.stg.id.example/uaa";
                    //Client Credentails
                    WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_STAGING";
                    SDMClientId = "YOUR_SDM_CLIENT_ID_STAGING";

                    // Client id and secret for the WebAuth flow, set per AWS environment. The
                    // secret differs between dev, production and stage.
                    WebAuthClientId = "YOUR_WEBAUTH_CLIENT_ID";
                    WebAuthClientSecret = "YOUR_WEBAUTH_CLIENT_SECRET_DEV";
                       
                    // In the AWS cases the WELVAVEL access-token URL is a fixed host. The other
                    // three token URLs are built from HillaryServiceURL.
                    WELVAVELSendServiceAccessTokenUrl = "https://pie.authz.api.example/oauth/v1/token";
                    WELVAVELSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/refresh", HillaryServiceURL);
                    SDMSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/token", HillaryServiceURL);
                    SDMSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/refresh", HillaryServiceURL);

                    // WELVAVELAuthorizeUrl must be assigned here before the Full* URLs below,
                    // because they concatenate its current value.
                    WELVAVELAuthorizeUrl = string.Format("{0}/directory/v1/oauth/authorize", WELVAVELDirectoryURL);
                    WELVAVELUserInfoUrl = string.Format("{0}/directory/v1/scim/v2/Me", WELVAVELDirectoryURL);
                    WELVAVELLogoutUrl = string.Format("{0}/directory/v1/oauth/logout?post_logout_redirect_uri=", WELVAVELDirectoryURL) + RedirectUrl;

                    // Builds an OpenID Connect id_token request. It carries the process-wide
                    // WELVAVELState, a nonce freshly drawn on this call, and max_age=28800
                    // seconds, which is eight hours. Of all the cases, only AWSdev adds max_age.
                    WELVAVELFullAuthorizeUrl = WELVAVELAuthorizeUrl + "?response_type=id_token&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + WELVAVELScope + "&state=" + WELVAVELState + "&nonce=" + WELVAVELAuthUtility.RandomString(32) + "&max_age=28800";
                    // The create-account and forgot-password URLs reuse the authorize endpoint
                    // with response_type=code and differ only in the target parameter.
                    WELVAVELFullCreateAccount = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=create";
                    WELVAVELFullForgotPassword = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=forgot-password";
                    // Built from the manage-account host, not the directory host, so it is
                    // unaffected by WELVAVELDirectoryURL.
                    WELVAVELFullChangePassword = WELVAVELManageAccountURL + "/change-password";

                    SDMAuthorizeUrl = string.Format("{0}/welvavel/oauth/v1/authorize", SDMAuthURL);
                    // Ends with an empty state parameter, so anything appended to this string
                    // becomes the state value.
                    SDMFulluthorizeUrl = SDMAuthorizeUrl + "?client_id=" + SDMClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + SDMScope + "&response_type=code&state=";
                    break;
                // Same shape as AWSdev but with production hosts and client ids, and the authorize
                // URL omits max_age.
                case TenzingServices.AWSProduction:
                    HillaryServiceURL = "https://scan.cloud.example";
                    WELVAVELDirectoryURL = "https://directory.id.example";
                    SDMAuthURL = "https://core.api.example";
                        
                    WELVAVELManageAccountURL = "https://myaccount.id.example/uaa";
                    //Client Credentails
                    WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_PRODUCTION";
                    SDMClientId = "YOUR_SDM_CLIENT_ID_PRODUCTION";

                    WebAuthClientId = "YOUR_WEBAUTH_CLIENT_ID";
                    WebAuthClientSecret = "YOUR_WEBAUTH_CLIENT_SECRET_PRODUCTION";

                    WELVAVELSendServiceAccessTokenUrl = "https://authz.api.example/oauth/v1/token";
                    WELVAVELSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/refresh", HillaryServiceURL);
                    SDMSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/token", HillaryServiceURL);
                    SDMSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/refresh", HillaryServiceURL);

                    WELVAVELAuthorizeUrl = string.Format("{0}/directory/v1/oauth/authorize", WELVAVELDirectoryURL);
                    WELVAVELUserInfoUrl = string.Format("{0}/directory/v1/scim/v2/Me", WELVAVELDirectoryURL);
                    WELVAVELLogoutUrl = string.Format("{0}/directory/v1/oauth/logout?post_logout_redirect_uri=", WELVAVELDirectoryURL) + RedirectUrl;

                    // Identical to the AWSdev request except that max_age is absent.
                    WELVAVELFullAuthorizeUrl = WELVAVELAuthorizeUrl + "?response_type=id_token&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + WELVAVELScope + "&state=" + WELVAVELState + "&nonce=" + WELVAVELAuthUtility.RandomString(32);
                    WELVAVELFullCreateAccount = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=create";
                    WELVAVELFullForgotPassword = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=forgot-password";
                    WELVAVELFullChangePassword = WELVAVELManageAccountURL + "/change-password";

                    SDMAuthorizeUrl = string.Format("{0}/welvavel/oauth/v1/authorize", SDMAuthURL);
                    SDMFulluthorizeUrl = SDMAuthorizeUrl + "?client_id=" + SDMClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + SDMScope + "&response_type=code&state=";
                    break;
                    
                // Pairs the staging directory host and staging WELVAVEL client id with the
                // production SDM host, manage-account host and SDM client id, while
                // HillaryServiceURL points to its own stage host.
                case TenzingServices.AWSstage:
                    HillaryServiceURL = "https://scan-stage.cloud.example";
                    WELVAVELDirectoryURL = "https://directory.stg.id.example";
                    SDMAuthURL = "https://core.api.example";

                    WELVAVELManageAccountURL = "https://myaccount.id.example/uaa";
                    //Client Credentails
                    WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_STAGING";
                    SDMClientId = "YOUR_SDM_CLIENT_ID_PRODUCTION";

                    WebAuthClientId = "YOUR_WEBAUTH_CLIENT_ID";
                    WebAuthClientSecret = "YOUR_WEBAUTH_CLIENT_SECRET_STAGE";

                    WELVAVELSendServiceAccessTokenUrl = "https://stage.authz.api.example/oauth/v1/token";
                    WELVAVELSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/refresh", HillaryServiceURL);
                    SDMSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/token", HillaryServiceURL);
                    SDMSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/refresh", HillaryServiceURL);

                    WELVAVELAuthorizeUrl = string.Format("{0}/directory/v1/oauth/authorize", WELVAVELDirectoryURL);
                    WELVAVELUserInfoUrl = string.Format("{0}/directory/v1/scim/v2/Me", WELVAVELDirectoryURL);
                    WELVAVELLogoutUrl = string.Format("{0}/directory/v1/oauth/logout?post_logout_redirect_uri=", WELVAVELDirectoryURL) + RedirectUrl;

                    WELVAVELFullAuthorizeUrl = WELVAVELAuthorizeUrl + "?response_type=id_token&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + WELVAVELScope + "&state=" + WELVAVELState + "&nonce=" + WELVAVELAuthUtility.RandomString(32);
                    WELVAVELFullCreateAccount = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=create";
                    WELVAVELFullForgotPassword = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=forgot-password";
                    WELVAVELFullChangePassword = WELVAVELManageAccountURL + "/change-password";

                    SDMAuthorizeUrl = string.Format("{0}/welvavel/oauth/v1/authorize", SDMAuthURL);
                    SDMFulluthorizeUrl = SDMAuthorizeUrl + "?client_id=" + SDMClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + SDMScope + "&response_type=code&state=";

                    break;
                // Both non-AWS cases point HillaryServiceURL at a bare IP address and leave
                // WebAuthClientId and WebAuthClientSecret unassigned.
                case TenzingServices.FortCollinsTestService:

                    HillaryServiceURL = "https://203.0.113.10";
                    WELVAVELDirectoryURL = "https://directory.stg.id.example";
                    SDMAuthURL = "https://stage.api.example";

                    WELVAVELManageAccountURL = "https://myaccount.stg.id.example/uaa";
                    WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_STAGING";
                    SDMClientId = "YOUR_SDM_CLIENT_ID_STAGING";


                    // Unlike the AWS cases, the WELVAVEL access-token URL here is also built from
                    // HillaryServiceURL, as ".../oauth/welvavel/token".
                    WELVAVELSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/token", HillaryServiceURL);
                    WELVAVELSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/refresh", HillaryServiceURL);
                    SDMSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/token", HillaryServiceURL);
                    SDMSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/refresh", HillaryServiceURL);

                    WELVAVELAuthorizeUrl = string.Format("{0}/directory/v1/oauth/authorize", WELVAVELDirectoryURL);
                    WELVAVELUserInfoUrl = string.Format("{0}/directory/v1/scim/v2/Me", WELVAVELDirectoryURL);
                    WELVAVELLogoutUrl = string.Format("{0}/directory/v1/oauth/logout?post_logout_redirect_uri=", WELVAVELDirectoryURL) + RedirectUrl;

                    // Here the authorize request uses response_type=code with prompt=consent and
                    // allow_return=true. It sends neither state nor nonce, so WELVAVELState is not
                    // part of this URL.
                    WELVAVELFullAuthorizeUrl = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + WELVAVELScope + "&allow_return=true&prompt=consent";
                    WELVAVELFullCreateAccount = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=create";
                    WELVAVELFullForgotPassword = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=forgot-password";
                    WELVAVELFullChangePassword = WELVAVELManageAccountURL + "/change-password";

                    SDMAuthorizeUrl = string.Format("{0}/welvavel/oauth/v1/authorize", SDMAuthURL);
                    SDMFulluthorizeUrl = SDMAuthorizeUrl + "?client_id=" + SDMClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + SDMScope + "&response_type=code&state=";

                    break;
                // Assigns the same values as FortCollinsTestService, field for field.
                case TenzingServices.TenzingMock:
                    HillaryServiceURL = "https://203.0.113.10";
                    WELVAVELDirectoryURL = "https://directory.stg.id.example";
                    SDMAuthURL = "https://stage.api.example";

                    WELVAVELManageAccountURL = "https://myaccount.stg.id.example/uaa"
;
                    WELVAVELClientId = "YOUR_WELVAVEL_CLIENT_ID_STAGING";
                    SDMClientId = "YOUR_SDM_CLIENT_ID_STAGING";

                    WELVAVELSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/token", HillaryServiceURL);
                    WELVAVELSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/welvavel/refresh", HillaryServiceURL);
                    SDMSendServiceAccessTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/token", HillaryServiceURL);
                    SDMSendServiceRefreshTokenUrl = string.Format("{0}/hpccs/send/v1/sendjobs/oauth/sdm/refresh", HillaryServiceURL);

                    WELVAVELAuthorizeUrl = string.Format("{0}/directory/v1/oauth/authorize", WELVAVELDirectoryURL);
                    WELVAVELUserInfoUrl = string.Format("{0}/directory/v1/scim/v2/Me", WELVAVELDirectoryURL);
                    WELVAVELLogoutUrl = string.Format("{0}/directory/v1/oauth/logout?post_logout_redirect_uri=", WELVAVELDirectoryURL) + RedirectUrl;

                    WELVAVELFullAuthorizeUrl = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + WELVAVELScope + "&allow_return=true&prompt=consent";
                    WELVAVELFullCreateAccount = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=create";
                    WELVAVELFullForgotPassword = WELVAVELAuthorizeUrl + "?response_type=code&client_id=" + WELVAVELClientId + "&redirect_uri=" + RedirectUrl + "&allow_return=true&target=forgot-password";
                    WELVAVELFullChangePassword = WELVAVELManageAccountURL + "/change-password";

                    SDMAuthorizeUrl = string.Format("{0}/welvavel/oauth/v1/authorize", SDMAuthURL);
                    SDMFulluthorizeUrl = SDMAuthorizeUrl + "?client_id=" + SDMClientId + "&redirect_uri=" + RedirectUrl + "&scope=" + SDMScope + "&response_type=code&state=";
                    break;
            }        
            
            // Each derived URL is replaced by what Hostnames.CloudAddress returns for it. The base
            // hosts, client ids and RedirectUrl are not passed through it. This runs after the
            // switch whatever case was taken, including when none matched.
            WELVAVELSendServiceAccessTokenUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELSendServiceAccessTokenUrl);
            WELVAVELSendServiceRefreshTokenUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELSendServiceRefreshTokenUrl);
            SDMSendServiceAccessTokenUrl = Chimera.Common.Hostnames.CloudAddress(SDMSendServiceAccessTokenUrl);
            SDMSendServiceRefreshTokenUrl = Chimera.Common.Hostnames.CloudAddress(SDMSendServiceRefreshTokenUrl);
            WELVAVELAuthorizeUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELAuthorizeUrl);
            WELVAVELUserInfoUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELUserInfoUrl);
            WELVAVELLogoutUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELLogoutUrl);
            WELVAVELFullAuthorizeUrl = Chimera.Common.Hostnames.CloudAddress(WELVAVELFullAuthorizeUrl);
            WELVAVELFullCreateAccount = Chimera.Common.Hostnames.CloudAddress(WELVAVELFullCreateAccount);
            WELVAVELFullForgotPassword = Chimera.Common.Hostnames.CloudAddress(WELVAVELFullForgotPassword);
            WELVAVELFullChangePassword = Chimera.Common.Hostnames.CloudAddress(WELVAVELFullChangePassword);
            // Both SDM URLs get the same pass. Anything later appended to SDMFulluthorizeUrl, such
            // as a state value, lands after this conversion.
            SDMAuthorizeUrl = Chimera.Common.Hostnames.CloudAddress(SDMAuthorizeUrl);
            SDMFulluthorizeUrl = Chimera.Common.Hostnames.CloudAddress(SDMFulluthorizeUrl);
        }
    }
}
