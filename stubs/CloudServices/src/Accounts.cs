// Stand-in for the cloud's accounts: the sign-in service (authorize, user info, logout, change password), the token service, SDM tokens and the account API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServices
{
    public class Account
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string Locale { get; set; }
        /// <summary>Repository types (lower case: dropbox, box, onedrive, googledrive) the user allowed.</summary>
        public HashSet<string> Repositories { get; } = new HashSet<string>();
        public JToken Shortcuts { get; set; }
    }

    public partial class CloudServer
    {
        private enum TokenKind { IdToken, Access, Refresh, Code, Session, Browser }

        private class Grant
        {
            public Account Account;
            public TokenKind Kind;
            public DateTime Expires;
            public string RedirectUri;
            public long? Pin;
            public string RememberId;
        }

        private static readonly TimeSpan AccessLifetime = TimeSpan.FromHours(1);

        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Grant> _tokens = new Dictionary<string, Grant>();

        /// <summary>An account that exists before the app starts (as one made on the sign-in page would).</summary>
        public Account AddAccount(string email, string password, string givenName = null, string familyName = null)
        {
            lock (_lock)
            {
                var account = new Account { Email = email, Password = password, GivenName = givenName ?? email.Split('@')[0], FamilyName = familyName ?? "" };
                _accounts[email] = account;
                return account;
            }
        }

        public Account FindAccount(string email)
        {
            lock (_lock)
            {
                return _accounts.TryGetValue(email, out var a) ? a : null;
            }
        }

        private static bool IsEmail(string s) => s != null && Regex.IsMatch(s, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private string Issue(Account account, TokenKind kind, TimeSpan lifetime)
        {
            string value = NewId();
            if (kind == TokenKind.IdToken)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var header = new JObject { ["alg"] = "none", ["typ"] = "JWT" };
                // The payload has no aud and no nonce, and max_age is ignored, even though the
                // nonce is carried through the sign-in form. An OpenID Connect id token names its
                // client in aud and echoes the nonce of the request.
                var payload = new JObject
                {
                    ["iss"] = "directory", ["sub"] = account.Email.ToLowerInvariant(), ["email"] = account.Email,
                    ["given_name"] = account.GivenName, ["family_name"] = account.FamilyName,
                    ["iat"] = now, ["nbf"] = now, ["exp"] = now + (long)lifetime.TotalSeconds
                };
                // The id token only looks like a JWT: its header says alg none, yet its third part
                // is the random id that keys _tokens rather than a signature or the empty part an
                // unsecured JWT has, and Valid accepts it only by exact lookup there. A token
                // built or edited elsewhere is refused in this stub, whereas a provider that signs
                // its id tokens lets clients verify them on their own.
                value = Base64Url(Encoding.UTF8.GetBytes(header.ToString(Formatting.None))) + "." +
                        Base64Url(Encoding.UTF8.GetBytes(payload.ToString(Formatting.None))) + "." + value;
            }
            _tokens[value] = new Grant { Account = account, Kind = kind, Expires = DateTime.UtcNow + lifetime };
            return value;
        }

        private Grant Valid(string value, params TokenKind[] kinds)
        {
            if (value != null && _tokens.TryGetValue(value, out var t) && kinds.Contains(t.Kind) && t.Expires > DateTime.UtcNow
                && _accounts.TryGetValue(t.Account.Email, out var a) && a == t.Account)
                return t;
            return null;
        }

        private void RevokeAll(Account account)
        {
            foreach (var key in _tokens.Where(t => t.Value.Account == account).Select(t => t.Key).ToList())
                _tokens.Remove(key);
        }

        private JObject TokenReply(Account account)
        {
            return new JObject
            {
                ["access_token"] = Issue(account, TokenKind.Access, AccessLifetime),
                ["refresh_token"] = Issue(account, TokenKind.Refresh, TimeSpan.FromDays(30)),
                ["expires_in"] = (long)AccessLifetime.TotalSeconds,
                ["token_type"] = "Bearer",
                ["scope"] = "documents.write"
            };
        }

        // ---- sign-in service ----

        private static readonly string[] AuthorizeParameters = { "response_type", "client_id", "redirect_uri", "scope", "state", "nonce", "target", "locale", "prompt", "allow_return", "max_age" };

        /// <summary>
        /// GET shows the sign-in form (target=create: new account, target=forgot-password: new password), or with a
        /// browser session goes straight back; POST checks the form. Back means a redirect to redirect_uri with
        /// id_token (response_type=id_token) or code, and the state.
        /// </summary>
        private void Authorize(Exchange x)
        {
            var p = x.Method == "POST" ? x.Form : x.Query;
            string redirectUri = p["redirect_uri"], target = p["target"];
            // Any non-empty client_id and redirect_uri pass in this stub, and the user is sent
            // back to whatever redirect_uri the request names. An OAuth authorization server
            // checks the client and matches redirect_uri against the ones registered for it.
            if (string.IsNullOrEmpty(p["client_id"]) || string.IsNullOrEmpty(redirectUri))
            {
                x.Page(400, "Invalid request", "<p>client_id and redirect_uri are required.</p>");
                return;
            }
            if (p["response_type"] != "id_token" && p["response_type"] != "code")
            {
                x.Redirect(AddToUrl(redirectUri, "error", "unsupported_response_type", "state", p["state"]));
                return;
            }
            var browser = Valid(x.Cookie("session"), TokenKind.Browser);
            if (x.Method != "POST")
            {
                if (browser != null && target == null && p["prompt"] != "login")
                    Back(x, browser.Account, p);
                else if (p["prompt"] == "none")
                    x.Redirect(AddToUrl(redirectUri, "error", "login_required", "state", p["state"]));
                else
                    SignInForm(x, p, 200, null);
                return;
            }

            string email = p["email"]?.Trim(), password = p["password"];
            _accounts.TryGetValue(email ?? "", out var account);
            if (target == "create")
            {
                if (!IsEmail(email) || string.IsNullOrEmpty(password))
                    SignInForm(x, p, 200, "Enter an email address and a password.");
                else if (account != null)
                    SignInForm(x, p, 200, "An account with this email address already exists.");
                else
                    Back(x, AddAccount(email, password, p["given_name"], p["family_name"]), p);
            }
            else if (target == "forgot-password")
            {
                if (account == null)
                    SignInForm(x, p, 200, "No account has this email address.");
                else if (string.IsNullOrEmpty(p["new_password"]))
                    SignInForm(x, p, 200, "Enter a new password.");
                else
                {
                    account.Password = p["new_password"];
                    RevokeAll(account);
                    Back(x, account, p);
                }
            }
            else if (account == null || account.Password != password)
            {
                x.Note = "sign-in refused";
                SignInForm(x, p, 200, "The email address or password is incorrect.");
            }
            else
                Back(x, account, p);
        }

        private void SignInForm(Exchange x, System.Collections.Specialized.NameValueCollection p, int status, string error)
        {
            string target = p["target"];
            var sb = new StringBuilder();
            if (error != null)
                sb.Append($"<p class=\"error\" id=\"error\">{Html(error)}</p>");
            sb.Append($"<form method=\"post\" action=\"{Html(x.Path)}\">");
            foreach (var name in AuthorizeParameters.Where(n => p[n] != null))
                sb.Append($"<input type=\"hidden\" name=\"{name}\" value=\"{Html(p[name])}\"/>");
            sb.Append($"<label>Email <input type=\"email\" name=\"email\" value=\"{Html(p["email"])}\"/></label>");
            if (target == "create")
                sb.Append("<label>First name <input name=\"given_name\"/></label><label>Last name <input name=\"family_name\"/></label>");
            sb.Append(target == "forgot-password"
                ? "<label>New password <input type=\"password\" name=\"new_password\"/></label>"
                : "<label>Password <input type=\"password\" name=\"password\"/></label>");
            sb.Append($"<button type=\"submit\">{(target == "create" ? "Create account" : target == "forgot-password" ? "Reset password" : "Sign in")}</button></form>");
            x.Page(status, target == "create" ? "Create account" : target == "forgot-password" ? "Forgot password" : "Sign in", sb.ToString());
        }

        private void Back(Exchange x, Account account, System.Collections.Specialized.NameValueCollection p)
        {
            var browser = Valid(x.Cookie("session"), TokenKind.Browser);
            if (browser == null || browser.Account != account)
            {
                string session = Issue(account, TokenKind.Browser, TimeSpan.FromHours(8));
                x.SetCookie("session", session);
                browser = _tokens[session];
            }
            browser.RedirectUri = p["redirect_uri"];
            string kind = p["response_type"] == "id_token" ? "id_token" : "code";
            string value = kind == "id_token" ? Issue(account, TokenKind.IdToken, AccessLifetime) : Issue(account, TokenKind.Code, TimeSpan.FromMinutes(10));
            x.Redirect(AddToUrl(p["redirect_uri"], kind, value, "state", p["state"]));
        }

        /// <summary>Ends the browser session and every token of its account, then goes to post_logout_redirect_uri.</summary>
        private void Logout(Exchange x)
        {
            var browser = Valid(x.Cookie("session"), TokenKind.Browser);
            if (browser != null)
            {
                RevokeAll(browser.Account);
                x.Note = "signed out " + browser.Account.Email;
            }
            x.SetCookie("session", "");
            string back = x.Query["post_logout_redirect_uri"];
            if (string.IsNullOrEmpty(back))
                x.Page(200, "Signed out", "<p>You are signed out.</p>");
            else
                x.Redirect(back);
        }

        private void UserInfo(Exchange x)
        {
            var t = Valid(x.Bearer, TokenKind.IdToken, TokenKind.Access);
            if (t == null)
            {
                x.Json(401, new JObject { ["error"] = "invalid_token" });
                return;
            }
            var a = t.Account;
            x.Json(200, new JObject
            {
                ["schemas"] = new JArray("urn:ietf:params:scim:schemas:core:2.0:User"),
                ["id"] = a.Email.ToLowerInvariant(), ["userName"] = a.Email,
                ["name"] = new JObject { ["givenName"] = a.GivenName, ["familyName"] = a.FamilyName },
                ["emails"] = new JArray(new JObject { ["value"] = a.Email, ["primary"] = true, ["type"] = "work" })
            });
        }

        /// <summary>The account page's password change: the form asks the current and the new password, then goes back to the app.</summary>
        private void ChangePasswordPage(Exchange x)
        {
            var browser = Valid(x.Cookie("session"), TokenKind.Browser);
            var f = x.Method == "POST" ? x.Form : null;
            string error = null;
            if (f != null)
            {
                _accounts.TryGetValue(f["email"] ?? browser?.Account.Email ?? "", out var account);
                if (account == null || account.Password != f["password"])
                    error = "The current password is incorrect.";
                else if (string.IsNullOrEmpty(f["new_password"]) || f["new_password"] == f["password"])
                    error = "Choose a new password.";
                else
                {
                    account.Password = f["new_password"];
                    x.Note = "password changed for " + account.Email;
                    if (browser?.RedirectUri != null)
                        x.Redirect(browser.RedirectUri);
                    else
                        x.Page(200, "Password changed", "<p>Your password is changed.</p>");
                    return;
                }
            }
            x.Page(200, "Change password", (error == null ? "" : $"<p class=\"error\" id=\"error\">{Html(error)}</p>") +
                "<form method=\"post\" action=\"/uaa/change-password\">" +
                (browser == null ? "<label>Email <input type=\"email\" name=\"email\"/></label>" : $"<p>{Html(browser.Account.Email)}</p>") +
                "<label>Current password <input type=\"password\" name=\"password\"/></label>" +
                "<label>New password <input type=\"password\" name=\"new_password\"/></label><button type=\"submit\">Change password</button></form>");
        }

        // ---- tokens ----

        /// <summary>
        /// POST /oauth/v1/token (clientAuth: HTTP Basic with the app's client id and secret), JSON or form body:
        /// token-exchange of an id_token, refresh_token or authorization_code.
        /// </summary>
        private void Token(Exchange x, bool clientAuth)
        {
            var client = x.Basic;
            // Only checks that the Basic client id and secret are present and non-empty, so any
            // values pass in this stub. An OAuth token endpoint that authenticates clients with
            // HTTP Basic compares them with the registered client.
            if (clientAuth && (client == null || client[0] == "" || client[1] == ""))
            {
                x.Json(401, new JObject { ["error"] = "invalid_client" });
                return;
            }
            var body = x.JsonBody();
            Func<string, string> field = name => body != null ? (string)body[name] : x.Form[name];
            Grant grant;
            switch (field("grant_type"))
            {
                case "urn:ietf:params:oauth:grant-type:token-exchange":
                    grant = Valid(field("subject_token"), TokenKind.IdToken);
                    break;
                case "refresh_token":
                    grant = Valid(field("refresh_token"), TokenKind.Refresh);
                    break;
                case "authorization_code":
                    // The code is accepted without comparing the request's redirect_uri or client
                    // with those of the authorization request. OAuth's authorization_code grant
                    // requires that match when redirect_uri was sent to authorize.
                    grant = Valid(field("code"), TokenKind.Code);
                    break;
                default:
                    x.Json(400, new JObject { ["error"] = "unsupported_grant_type" });
                    return;
            }
            if (grant == null)
            {
                x.Json(400, new JObject { ["error"] = "invalid_grant" });
                return;
            }
            // A code is used once; a refresh token serves again until it expires (the app's clients log in with it on each call).
            if (grant.Kind == TokenKind.Code)
                _tokens.Remove(field("code"));
            x.Json(200, TokenReply(grant.Account));
        }

        /// <summary>The send service's token calls: sdm/token?authCode=, sdm/refresh?refreshToken=, welvavel/refresh?refreshToken=, welvavel/token.</summary>
        private void SendServiceToken(Exchange x, string which)
        {
            if (which == "welvavel/token")
            {
                Token(x, false);
                return;
            }
            string value = which == "sdm/token" ? x.Query["authCode"] : x.Query["refreshToken"];
            var grant = Valid(value, which == "sdm/token" ? TokenKind.Code : TokenKind.Refresh);
            if (grant == null || (which != "sdm/token" && which != "sdm/refresh" && which != "welvavel/refresh"))
            {
                x.Json(grant == null ? 400 : 404, new JObject { ["error"] = grant == null ? "invalid_grant" : "not_found" });
                return;
            }
            if (grant.Kind == TokenKind.Code)
                _tokens.Remove(value);
            var reply = TokenReply(grant.Account);
            if (which == "welvavel/refresh")
                reply["access_token"] = Issue(grant.Account, TokenKind.IdToken, AccessLifetime);
            x.Json(200, reply);
        }

        /// <summary>The account a call is made for: a Bearer token or X-Auth-Token (a session or an access token).</summary>
        private Account Caller(Exchange x)
        {
            return (Valid(x.Bearer, TokenKind.Access) ?? Valid(x.Header("X-Auth-Token"), TokenKind.Access, TokenKind.Session))?.Account;
        }

        // ---- account API (authn) ----

        private void Authn(Exchange x, string call)
        {
            var body = x.JsonBody() ?? new JObject();
            if (x.Method == "POST" && call == "createUser")
            {
                string email = ((string)body["email"])?.Trim();
                if (!IsEmail(email) || !string.Equals(email, ((string)body["confirmEmail"])?.Trim(), StringComparison.OrdinalIgnoreCase))
                    x.Json(400, new JObject { ["error"] = "The email addresses are not valid or do not match." });
                else if (_accounts.ContainsKey(email))
                    x.Json(422, new JObject { ["error"] = "An account with this email address already exists." });
                else
                {
                    var account = AddAccount(email, NewId(6), (string)body["firstName"], (string)body["lastName"]);
                    account.Locale = (string)body["locale"];
                    x.Note = $"mail to {email}: your password is {account.Password}";
                    x.Text(201, "created");
                }
                return;
            }
            if (x.Method == "GET" && call == "login/unamepwd")
            {
                var user = x.Basic;
                if (user == null || !_accounts.TryGetValue(user[0], out var account) || account.Password != user[1])
                {
                    x.Note = "login refused";
                    x.Json(401, new JObject { ["error"] = "The email address or password is incorrect." });
                    return;
                }
                x.ReplyHeaders["X-Auth-Token"] = Issue(account, TokenKind.Session, TimeSpan.FromHours(8));
                x.Text(200, account.Email);
                return;
            }
            if (x.Method == "POST" && call == "refresh")
            {
                var remembered = _tokens.Values.FirstOrDefault(t => t.RememberId != null && t.RememberId == (string)body["id"] && t.Pin == (long?)body["pin"]);
                if (remembered == null || !_accounts.ContainsKey(remembered.Account.Email))
                {
                    x.Json(401, new JObject { ["error"] = "Unknown login session." });
                    return;
                }
                string token = Issue(remembered.Account, TokenKind.Session, TimeSpan.FromHours(8));
                x.ReplyHeaders["X-Auth-Token"] = token;
                x.Text(200, token);
                return;
            }
            var caller = Caller(x);
            if (caller == null)
            {
                x.Json(401, new JObject { ["error"] = "Sign in first." });
                return;
            }
            if (x.Method == "POST" && call == "rememberme")
            {
                var session = Valid(x.Header("X-Auth-Token"), TokenKind.Session, TokenKind.Access);
                if (session == null)
                {
                    x.Json(400, new JObject { ["error"] = "X-Auth-Token is required." });
                    return;
                }
                session.Pin = long.TryParse(x.Query["pin"], out var pin) ? pin : (long?)null;
                session.RememberId = NewId(9);
                x.Text(200, session.RememberId);
            }
            else if (x.Method == "POST" && call == "users/changeUserPassword")
            {
                if (caller.Password != (string)body["oldPassword"])
                    x.Json(403, new JObject { ["error"] = "The old password is incorrect." });
                else if (string.IsNullOrEmpty((string)body["newPassword"]) || (string)body["newPassword"] == caller.Password)
                    x.Json(409, new JObject { ["error"] = "The new password is not valid." });
                else
                {
                    caller.Password = (string)body["newPassword"];
                    x.Text(200, "changed");
                }
            }
            else if (x.Method == "DELETE" && call == "users/deleteUser")
            {
                _accounts.Remove(caller.Email);
                RevokeAll(caller);
                x.Note = "deleted " + caller.Email;
                x.Text(200, "deleted");
            }
            else if (x.Method == "GET" && call == "users/readUserAttribute")
            {
                switch (x.Query["attributeType"])
                {
                    case "email": x.Text(200, caller.Email); break;
                    case "firstName": x.Text(200, caller.GivenName ?? ""); break;
                    case "lastName": x.Text(200, caller.FamilyName ?? ""); break;
                    case "locale": x.Text(200, caller.Locale ?? ""); break;
                    default: x.Json(400, new JObject { ["error"] = "Unknown attribute." }); break;
                }
            }
            else
                x.Json(404, new JObject { ["error"] = "not_found" });
        }

        /// <summary>POST /hpccs/crs/v1/forgotPassword {email}: a new password is "mailed" (printed in the log).</summary>
        private void ForgotPassword(Exchange x)
        {
            string email = (string)x.JsonBody()?["email"];
            if (email == null || !_accounts.TryGetValue(email.Trim(), out var account))
            {
                x.Json(404, new JObject { ["error"] = "No account has this email address." });
                return;
            }
            account.Password = NewId(6);
            RevokeAll(account);
            x.Note = $"mail to {account.Email}: your new password is {account.Password}";
            x.Text(200, "sent");
        }

        // ---- repositories (Dropbox, Box, OneDrive, Google Drive) ----

        private class Consent
        {
            public Account Account;
            public string Type;
            public string RedirectUri;
        }

        private readonly Dictionary<string, Consent> _consents = new Dictionary<string, Consent>();

        /// <summary>The page where a user lets the app save to a repository; the caller opens it in a browser.</summary>
        private string ConsentUrl(Exchange x, Account account, string type, string redirectUri)
        {
            string id = NewId(12);
            _consents[id] = new Consent { Account = account, Type = type.ToLowerInvariant(), RedirectUri = redirectUri };
            return x.Origin + "/repository/v1/signin?type=" + Uri.EscapeDataString(type.ToLowerInvariant()) + "&request=" + id;
        }

        /// <summary>GET shows Allow/Deny; POST with decision=allow authorises the repository; both go back to the redirect URI.</summary>
        private void RepositorySignIn(Exchange x)
        {
            var p = x.Method == "POST" ? x.Form : x.Query;
            if (p["request"] == null || !_consents.TryGetValue(p["request"], out var consent))
            {
                x.Page(404, "Unknown request", "<p>This sign-in link is not valid any more.</p>");
                return;
            }
            if (x.Method != "POST")
            {
                x.Page(200, "Allow access to " + consent.Type, $"<p>Let the scanning app save files to the {Html(consent.Type)} account of {Html(consent.Account.Email)}.</p>" +
                    $"<form method=\"post\" action=\"/repository/v1/signin\"><input type=\"hidden\" name=\"request\" value=\"{Html(p["request"])}\"/>" +
                    "<button name=\"decision\" value=\"allow\">Allow</button><button name=\"decision\" value=\"deny\">Deny</button></form>");
                return;
            }
            _consents.Remove(p["request"]);
            bool allowed = p["decision"] == "allow";
            if (allowed)
                consent.Account.Repositories.Add(consent.Type);
            x.Redirect(AddToUrl(consent.RedirectUri, allowed ? "authorized" : "error", allowed ? consent.Type : "access_denied"));
        }
    }
}
