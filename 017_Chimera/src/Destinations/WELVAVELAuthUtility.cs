/*
 * Signs a user in to a destination service and keeps the resulting tokens. A redirect URI from the
 * sign-in flow is turned into tokens, a signed-in identity token is exchanged for SDM access and
 * refresh tokens, those tokens can be refreshed, and the time they expire is recorded. Token,
 * e-mail and state values live in static fields that every caller shares, while a lazily created
 * singleton holds the destination, its authorization URL and the parsed user names.
 * HandleRedirectUri is the entry point: an id_token with a matching state goes to
 * GetAndStoreWELVAVELAndSDMTokens, and a code with the stored SDM state goes to
 * GetAndStoreSDMTokens. Each successful token fetch updates the expiry and marks the Tenzing and
 * Hillary models logged in.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using IXVEVO.LogHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Auth;
using System.Linq;
using System.Collections.Generic;
using Chimera.Destinations.DataModel;
using Chimera.Common;
using Chimera.ViewModels;
using System.Security.Cryptography;
using Chimera.Destinations.Tenzing;
using System.Globalization;
using Chimera.APIHelper;
using System.IO;

namespace Chimera.Destinations
{
    /// <summary>
    /// Reached through Instance for the destination and its authorization URL. Token state is
    /// static, so a separate object, like the one built in GetAndStoreWELVAVELAndSDMTokens, sees
    /// and changes the same tokens.
    /// </summary>
    public class WELVAVELAuthUtility
    {
        public interface IEncryptDecrypt
        {
            string DecryptID(string Input);
            byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV);
            string Decrypt(string cipherText, string Password);
        }

        private static WELVAVELAuthUtility _instance = null;

        private Destination destination;
        private string authUrl;
        /// <summary>
        /// The static token fields start as empty strings rather than null, so the IsNullOrEmpty
        /// guards and string concatenations below work before any sign-in.
        /// </summary>
        private static string _welvavelAccessToken = "";
        private static string _welvavelRefreshToken = "";
        private static string _welvavelEmail = "";
        private static string _sdmAuthState = "";
        private static string _sdmAccessToken = "";
        /// <summary>
        /// Holds a Unix time in seconds, stored as text and written by GetExpiryDateFromExpiresIn.
        /// </summary>
        private static string _expiryDate = "";
        private static string _sdmRefreshToken = "";
        /// <summary>
        /// Set by ParseWelvavelIdToken when a token with no email claim has nbf or exp outside the
        /// three-minute window around now. It is cleared when an email claim is found.
        /// </summary>
        private bool _isTimeCheckError = false;
        private static IStoredCredentials _storedCredentials = null;

        public static WELVAVELAuthUtility Instance
        {
            get
            {
                // Runs on every access to Instance, not only the first one, so the constants are
                // configured again before each use.
                DataModel.WELVAVELConstants.ConfigureWELVAVELConstants();
                if (_instance == null)
                {
                    _instance = new WELVAVELAuthUtility();
                }
                return _instance;
            }
        }
        public string AuthUrl
        {
            get
            {
                return authUrl;
            }
        }
 
        public Destination DestinationType
        {
            get
            {
                return destination;
            }
            set
            {
                destination = value;
            }
        }
        public static string WELVAVELRefreshToken
        {
            get
            {
                return _welvavelRefreshToken;
            }
        }
        public static string SDMAccessToken
        {
            get
            {
                return _sdmAccessToken;
            }
        }
        public static string SDMRefreshToken
        {
            get
            {
                return _sdmRefreshToken;
            }
            set
            {
                _sdmRefreshToken = value;
            }
        }
        public static string EmailAddress { get; protected set; }
        public String FamilyName { get; protected set; }
        /// <summary>
        /// Filled from the expires_in of a token response and then turned into ExpiryDate.
        /// </summary>
        public static Int64 ExpiresInSeconds { get; protected set; }
        public static string ExpiryDate
        {
            get
            {
                return _expiryDate;
            }
            set
            {
                _expiryDate = value;
            }
        }
        public static string WELVAVELEmail
        {
            get
            {
                return _welvavelEmail;
            }
            set
            {
                _welvavelEmail = value;
            }
        }
        public static string WELVAVELAccessToken
        {
            get
            {
                return _welvavelAccessToken;
            }
            set
            {
                _welvavelAccessToken = value;
            }
        }
        public static string SDMAuthState
        {
            get
            {
                return _sdmAuthState;
            }
        }

        public String GivenName { get; protected set; }

        public bool TimeCheckError
        {
            get
            {
                return _isTimeCheckError;
            }
            set
            {
                _isTimeCheckError = value;
            }
        }

        public bool LoginCancelled { get; set; } = false;

        /// <summary>
        /// One client is shared by the user-info, SDM code and WELVAVEL refresh calls. The
        /// token-exchange and SDM refresh posts use a client from GetRestClient instead.
        /// </summary>
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Decodes only the middle (payload) segment of the JWT in WELVAVELAccessToken. It returns
        /// true only when the payload has an email claim, and on that path it also takes
        /// family_name and given_name. Any other outcome returns false.
        /// </summary>
        private bool ParseWelvavelIdToken()
        {
            if (string.IsNullOrEmpty(WELVAVELAccessToken))
            {
                return false;
            }
            string[] accessTokenParts = WELVAVELAccessToken.Split('.');
            if (accessTokenParts.Length < 3)
            {
                return false;
            }
            try
            {
                String payload = accessTokenParts[1];
                // Maps the base64url alphabet back to standard base64 so that
                // Convert.FromBase64String can read it.
                payload = payload.Replace('-', '+').Replace('_', '/');

                // Pads to a multiple of four. A length of 10 gives mod4 = 2, so "==" is appended
                // to reach 12. A length of 11 gets a single "=". A remainder of 1 gets "===",
                // which the decoder rejects, and that ends in the catch and a false result.
                int mod4 = payload.Length % 4;
                if (mod4 > 0)
                {
                    payload += "====".Substring(0, 4 - mod4);
                }

                byte[] decoded = Convert.FromBase64String(payload);
                Dictionary<string, object> userDetails = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(decoded));
                // The time check allows three minutes of clock skew on either side of the current
                // UTC time.
                long upperBoundUtcNow = new DateTimeOffset(DateTime.UtcNow.AddMinutes(3)).ToUnixTimeSeconds();
                long lowerBoundUtcNow = new DateTimeOffset(DateTime.UtcNow.AddMinutes(-3)).ToUnixTimeSeconds();
                long nbfUtcTime = 0;
                long expUtcTime = 0;
                // A missing nbf or exp stays 0.
                if(userDetails.Keys.Contains("nbf"))
                {
                    nbfUtcTime = Convert.ToInt64(userDetails["nbf"]);
                }
                if (userDetails.Keys.Contains("exp"))
                {
                    expUtcTime = Convert.ToInt64(userDetails["exp"]);
                }
                // When an email claim is present the token is accepted whatever its nbf and exp
                // say. The time window is only checked when there is no email.
                if (userDetails.Keys.Contains("email"))
                {
                    WELVAVELEmail = userDetails["email"].ToString();
                    if (userDetails.Keys.Contains("family_name"))
                    {
                        FamilyName = userDetails["family_name"].ToString();
                    }
                    if(userDetails.Keys.Contains("given_name"))
                    {
                        GivenName = userDetails["given_name"].ToString();
                    }

                    _isTimeCheckError = false;
                    LoginCancelled = false;
                    return true;
                } 
                else
                {
                    // Flags a token whose nbf is more than three minutes ahead, or whose exp is
                    // three minutes or more in the past. A missing exp stays 0, which is always at
                    // or below lowerBound, so it always sets the flag.
                    if (nbfUtcTime > upperBoundUtcNow || lowerBoundUtcNow >= expUtcTime)
                    {
                        _isTimeCheckError = true;
                    }
                }

            }
            catch (Exception e)
            {
                // A decode or JSON failure is only written to the console. The method then returns
                // false and leaves _isTimeCheckError as it was.
                Console.WriteLine(e);
            }
            return false;            
        }
        public bool DestinationAuthorized { get; set; }
        /// <summary>
        /// Does nothing when DestinationType is null.
        /// </summary>
        public void SetAuthInfo(ViewModelMaster _masterVM, bool authorized)
        {
            if (DestinationType != null)
            {
                _masterVM.ShortcutVM.SetDestinationAuthorized(DestinationType, authorized);
            }
        }
        /// <summary>
        /// Clears the authorized flag on the singleton first. authUrl changes only when the call
        /// succeeds with data; otherwise it keeps its earlier value.
        /// </summary>
        public async Task<TenzingResult> GetDestinationAuthinfo(ViewModelMaster _masterVM)
        {
            Instance.DestinationAuthorized = false;
            TenzingResponse<string> response = await _masterVM.ShortcutVM.GetDestinationAuthorizationURL(DestinationType, null);
            if (response.Result == TenzingResult.Success && response?.Data != null)
            {
                authUrl = response.Data;
            }

            return response.Result;
        }
        /// <summary>
        /// A connectivity failure or a token without an email gives ServerError. A non-success HTTP
        /// status gives BadRequest.
        /// </summary>
        public static async Task<TenzingResult> GetAndStoreWELVAVELAndSDMTokens(string WELVAVEL_id_token)
        {
            // Stored before parsing because ParseWelvavelIdToken reads the token from
            // WELVAVELAccessToken, not from a parameter.
            _welvavelAccessToken = WELVAVEL_id_token;

            WELVAVELAuthUtility welvavelUtils = new WELVAVELAuthUtility();
            try
            {
                Logging.Write("WELVAVELAuthuUtility.GetAndStoreWELVAVELAndSDMTokens - code received");
                TenzingResult welvavelResult = TenzingModel.Instance.CheckConnectivity();

                // The && short-circuits, so the token is parsed only after connectivity succeeds.
                if (welvavelResult == TenzingResult.Success && welvavelUtils.ParseWelvavelIdToken())
                {
                    var restClient = GetRestClient();
                    // Builds a token-exchange grant that trades the id token for service tokens.
                    // Ignoring nulls keeps the unset fields of WebAuthAccessTokenRequest out of
                    // the JSON body.
                    var stringContent = new StringContent(JsonConvert.SerializeObject(
                                                    new WebAuthAccessTokenRequest
                                                    {
                                                        grant_type = "urn:ietf:params:oauth:grant-type:token-exchange",
                                                        subject_token = WELVAVEL_id_token,
                                                        subject_token_type = "urn:ietf:params:oauth:token-type:id_token"
                                                    },
                                                    new JsonSerializerSettings()
                                                    {
                                                        NullValueHandling = NullValueHandling.Ignore
                                                    }),
                                                Encoding.UTF8, "application/json");

                    IHttpContent content = APIHelperInstance.Instance.CreateHttpContent(stringContent);
                    IHttpResponseMessage response = await restClient.PostAsync(new Uri(WELVAVELConstants.WELVAVELSendServiceAccessTokenUrl), content);

                    if (!response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("AUTHZ:" + response);
                        return TenzingResult.BadRequest;
                    }
                    else
                    {
                        try
                        {
                            var responseString = await response.Content.ReadAsStringAsync();

                            var responseObj = JsonConvert.DeserializeObject<WebAuthAccessTokenResponse>(responseString);
                            _sdmAccessToken = responseObj.access_token;
                            _sdmRefreshToken = responseObj.refresh_token;
                            Int64 expires_in = responseObj.expires_in;
                            // An expires_in of zero or less, for example when the field is
                            // missing, leaves ExpiresInSeconds and ExpiryDate unchanged.
                            if (expires_in > 0)
                            {
                                ExpiresInSeconds = expires_in;
                                GetExpiryDateFromExpiresIn();
                            }

                            welvavelResult = TenzingResult.Success;
                            TenzingModel.Instance.LoggedIn = true;
                            HillaryModel.Instance.LoggedIn = true;
                            await AppSettingsViewModel.Instance.TenzingLogin();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                    restClient.Dispose();
                    return welvavelResult;
                }
                else
                {
                    return TenzingResult.ServerError;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                Logging.WriteException(e);
                return TenzingResult.ServerError;
            }
        }

        /// <summary>
        /// Adds expires_in to the current Unix time. If the clock reads 1000 seconds past the epoch
        /// and expires_in is 3600, ExpiryDate becomes "4600". Converting DateTime.Now through
        /// DateTimeOffset yields UTC epoch seconds regardless of the local zone.
        /// </summary>
        public static void GetExpiryDateFromExpiresIn()
        {
            Int64 expires_in = ExpiresInSeconds;
            Int64 tokensetTimeStamp = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();
            Int64 ExpiryTimeStamp = tokensetTimeStamp + expires_in;
            ExpiryDate = ExpiryTimeStamp.ToString();
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it. Its only effect is on
        /// _welvavelEmail and the log.
        /// </summary>
        internal static async void GetAndSetWELVAVELUserInfo()
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, new Uri(DataModel.WELVAVELConstants.WELVAVELUserInfoUrl));
            request.Headers.Add("Authorization", "Bearer " + _welvavelAccessToken);

            HttpResponseMessage response = await client.SendAsync(request);

            if (response.IsSuccessStatusCode)
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                var emailString = json.GetValue("emails")?.ToString();
                var parsed = JArray.Parse(emailString ?? "[]");

                // Takes each entry's value in turn and stops at the first one marked primary. With
                // two entries and neither primary, the second value is kept.
                for (int i = 0; i < parsed.Count; i++)
                {
                    _welvavelEmail = parsed[i]["value"].ToString();
                    if ((bool)parsed[i]["primary"])
                    {
                        break;
                    }
                }                
                // An empty emails list leaves _welvavelEmail as it was. The fallback address is
                // used only when the field is still empty.
                if (_welvavelEmail.Equals(""))
                {
                    _welvavelEmail = "User@scanapp.example";
                }

                Logging.Write("WELVAVELAuthuUtility.GetAndSetWELVAVELUserInfo - AccountEmail {0}", WELVAVELEmail);
            }
        }
        /// <summary>
        /// Only makes a new 10-character state, waits one second and logs it, without fetching
        /// tokens. HandleRedirectUri later compares a returned code's state against this value.
        /// </summary>
        internal static async void GetSDMTokens()
        {
            _sdmAuthState = RandomString(10);
            await Task.Delay(1000);
            Logging.Write("WELVAVELAuthuUtility.GetSDMTokens - State {0}", _sdmAuthState);
        }

        /// <summary>
        /// The connectivity result is overwritten either way: Success on a 2xx response and
        /// Unauthorized otherwise. TenzingLogin runs in both cases.
        /// </summary>
        internal static async Task<TenzingResult> GetAndStoreSDMTokens(string authorizationCode)
        {
            Logging.Write("WELVAVELAuthuUtility.GetAndStoreSDMTokens - Code received");
            TenzingResult welvavelResult = TenzingModel.Instance.CheckConnectivity();

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, new Uri(DataModel.WELVAVELConstants.SDMSendServiceAccessTokenUrl + "?authCode=" + authorizationCode));
            HttpResponseMessage response = await client.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                welvavelResult = TenzingResult.Success;
                JObject json = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                _sdmAccessToken = json.GetValue("access_token")?.ToString();
                _sdmRefreshToken = json.GetValue("refresh_token")?.ToString();
                ExpiresInSeconds = json.Value<Int64>("expires_in");
                GetExpiryDateFromExpiresIn();
                TenzingModel.Instance.LoggedIn = true;
                HillaryModel.Instance.LoggedIn = true;
            }
            else
            {
                welvavelResult = TenzingResult.Unauthorized;
            }

            await AppSettingsViewModel.Instance.TenzingLogin();

            return welvavelResult;
        }

        /// <summary>
        /// Keeps only the text before the first space, so "abc def" becomes "abc". An empty result
        /// returns false without sending a request. On success the new refresh token is saved under
        /// the stored user name and the Tenzing credentials are updated.
        /// </summary>
        internal static async Task<bool> RefreshSDMTokens(string sdmRefreshToken)
        {
            // A new stored-credentials object is made on each call and is used only when the
            // refresh succeeds.
            _storedCredentials = APIHelperInstance.Instance.CreateStoredCredentials();
            if (sdmRefreshToken.Contains(" "))
            {
                int spaceIndex = sdmRefreshToken.IndexOf(" ");
                _sdmRefreshToken = sdmRefreshToken.Substring(0, spaceIndex);
            }
            else
            {
                _sdmRefreshToken = sdmRefreshToken;
            }
            if (string.IsNullOrEmpty(_sdmRefreshToken))
            {
                return false;
            }
            var stringContent = new StringContent(JsonConvert.SerializeObject(
                                                            new WebAuthAccessTokenRequest
                                                            {
                                                                grant_type = "refresh_token",
                                                                refresh_token = _sdmRefreshToken
                                                            },
                                                            new JsonSerializerSettings()
                                                            {
                                                                NullValueHandling = NullValueHandling.Ignore
                                                            }), Encoding.UTF8, "application/json");
            IHttpContent content = APIHelperInstance.Instance.CreateHttpContent(stringContent);
            var restClient = GetRestClient();
            IHttpResponseMessage response = await restClient.PostAsync(new Uri(DataModel.WELVAVELConstants.WELVAVELSendServiceAccessTokenUrl), content); 
            
            if (response.IsSuccessStatusCode)
            {
                var responseString = await response.Content.ReadAsStringAsync();
                var responseObj  = JsonConvert.DeserializeObject<WebAuthAccessTokenResponse>(responseString);
                _sdmAccessToken = responseObj.access_token;
                _sdmRefreshToken = responseObj.refresh_token;
                ExpiresInSeconds = responseObj.expires_in;
                GetExpiryDateFromExpiresIn();
                // Persisting the rotated refresh token lets a later RefreshSDMTokens call start
                // from the newest token.
                _storedCredentials.SaveCredentials(_storedCredentials.UserName, _sdmRefreshToken);
                TenzingModel.Instance.UpdateCredentials();
            }

            Logging.Write("WELVAVELAuthuUtility.RefreshSDMTokens - Status {0}", response.IsSuccessStatusCode);
            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Sends the SDM refresh token, not a WELVAVEL one, as the query value. The method returns
        /// quietly when no SDM refresh token is held.
        /// </summary>
        internal static async void RefreshWELVAVELTokens()
        {
            if (string.IsNullOrEmpty(_sdmRefreshToken))
            {
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, new Uri(DataModel.WELVAVELConstants.WELVAVELSendServiceRefreshTokenUrl + "?refreshToken=" + _sdmRefreshToken));

            HttpResponseMessage response = await client.SendAsync(request);
            
            if (response.IsSuccessStatusCode)
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync());
                _welvavelAccessToken = json.GetValue("access_token")?.ToString();
                _welvavelRefreshToken = json.GetValue("refresh_token")?.ToString();
            }

            Logging.Write("After getting WELVAVELAuthuUtility.RefreshWELVAVELTokens");
        }

        /// <summary>
        /// When connectivity fails, that result is returned unchanged and the URI is not read. An
        /// exception is logged, and whatever welvavelResult held at that point is returned.
        /// </summary>
        public static async Task<TenzingResult> HandleRedirectUri(string URI)
        {
            TenzingResult welvavelResult = TenzingModel.Instance.CheckConnectivity(); 
            try
            {
                var uri = new Uri(URI);
                string authCode = "";

                Logging.Write("Handling the URI - WELVAVELAuthuUtility.HandleRedirectUri");

                if (welvavelResult == TenzingResult.Success)
                {
                    string idToken = "";
                    // authCode is borrowed here to hold the error value. A login_required error
                    // gives Unauthorized, but an id_token branch below can replace that result.
                    if (uri.ParseQueryString().TryGetValue("error", out authCode) && string.Compare("login_required", authCode) == 0)
                    {
                        welvavelResult = TenzingResult.Unauthorized;
                    }
                    // Requires both a parsed id token and the literal text "id_token" in the raw
                    // URI.
                    if (uri.ParseIdToken() != null && uri.OriginalString.Contains("id_token"))
                    {
                        idToken = uri.ParseIdToken();
                        String tokenState;
                        if (uri.ParseQueryString().TryGetValue("state", out tokenState))
                        {
                            // Accepts the state as stored or with %3D decoded to "=", so a state
                            // of "abc%3D" also matches "abc=".
                            String modState = DataModel.WELVAVELConstants.WELVAVELState.Replace("%3D", "=");
                            if (tokenState.Equals(DataModel.WELVAVELConstants.WELVAVELState) || tokenState.Equals(modState))
                            {
                                welvavelResult = await GetAndStoreWELVAVELAndSDMTokens(idToken);
                            }
                            else
                            {
                                welvavelResult = TenzingResult.Unauthorized;
                            }
                        }
                        else
                        {
                            welvavelResult = TenzingResult.Unauthorized;
                        }
                    }
                    else if (uri.ParseQueryString().TryGetValue("code", out authCode))
                    {
                        // The SDM authorize answers with its code and the state sent; a sign-in service code opens that round trip.
                        String codeState;
                        // The mismatch branch does not await GetSDMTokens, so welvavelResult keeps
                        // its earlier value while the new state is made.
                        if (uri.ParseQueryString().TryGetValue("state", out codeState) && codeState.Equals(SDMAuthState))
                            welvavelResult = await GetAndStoreSDMTokens(authCode);
                        else
                            GetSDMTokens();
                    }
                    else
                    {
                        // An error, or a redirect with neither token nor code, is no sign-in.
                        welvavelResult = TenzingResult.Unauthorized;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
            return welvavelResult;
        }

        /// <summary>
        /// One shared cryptographic generator serves every RandomString call.
        /// </summary>
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// Each random byte picks a character by the remainder after dividing by the 62-character
        /// alphabet. A byte of 70 gives 70 % 62 = 8, which is 'I'.
        /// </summary>
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwzyz0123456789";
            byte[] randomBytes = new byte[length];
            random.GetBytes(randomBytes);
            return new string(randomBytes
                                        .Select(b => chars[b % chars.Length])
                                            .ToArray());
        }

        /// <summary>
        /// Sends HTTP Basic credentials made from "clientId:clientSecret" in base64 and asks for
        /// JSON. The dev endpoint is chosen when TenzingService is AWSdev, the proxy is on, the
        /// timeout is 60 seconds, and Expect: 100-continue is turned off. The caller owns the
        /// returned client.
        /// </summary>
        public static IHttpClient GetRestClient()
        {
            Dictionary<string, string> Headers = new Dictionary<string, string>
            {
                { "Authorization", "Basic " + System.Convert.ToBase64String(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", DataModel.WELVAVELConstants.WebAuthClientId, DataModel.WELVAVELConstants.WebAuthClientSecret))) },
                { "Accept", "application/json" }
            };

            bool UseDev = (DeveloperSettings.Instance.TenzingService == TenzingServices.AWSdev);
            IHttpClient restClient = APIHelperInstance.Instance.CreateHttpClient(UseDev, bUseProxy: true, timeout: TimeSpan.FromSeconds(60));
            restClient.DefaultRequestHeaders = Headers;
            restClient.ExpectContinueHeader = false;
            return restClient;
        }
    }
    /// <summary>
    /// Body for the token endpoint. The exchange sets the three subject fields and refresh sets
    /// grant_type and refresh_token. The rest stay null and are dropped by the serializer settings
    /// both callers pass.
    /// </summary>
    public class WebAuthAccessTokenRequest
    {
        public String grant_type { get; set; } = null;
        public String subject_token { get; set; } = null;
        public String subject_token_type { get; set; } = null;
        public String scope { get; set; } = null;
        public String audience { get; set; } = null;
        public String actor_token { get; set; } = null;
        public String actor_token_type { get; set; } = null;
        public String refresh_token { get; set; } = null;
    }

    /// <summary>
    /// A missing expires_in stays 0, which GetAndStoreWELVAVELAndSDMTokens treats as no expiry to
    /// record.
    /// </summary>
    public class WebAuthAccessTokenResponse
    {
        public String access_token { get; set; } = null;
        public String refresh_token { get; set; } = null;
        public Int64 expires_in { get; set; } = 0;
        public String token_type { get; set; } = null;
        public String scope { get; set; } = null;
    }
}
