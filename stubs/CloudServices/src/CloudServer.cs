// Stand-in for the cloud services (HTTP side): one loopback server answers every cloud host the app names, told apart by path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServices
{
    /// <summary>
    /// The cloud on http://127.0.0.1:port: the sign-in service (/directory/v1, /uaa, /welvavel/oauth/v1), the token
    /// service (/oauth/v1/token), the SmartTask job API (/tenzing/v1, /ccs/send/v1 on the test service), the send
    /// and account API (/hpccs/send/v1, /hpccs/authn/v1, /hpccs/crs/v1) and the repositories' consent pages
    /// (/repository/v1). Accounts, tokens and jobs live in memory; every request is logged in one line.
    /// </summary>
    public partial class CloudServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();

        public CloudServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; private set; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        /// <summary>Where the one-line request log goes (none when null).</summary>
        public Action<string> Log { get; set; }

        /// <summary>How long a submitted job processes before it finishes, unless polled often enough first.</summary>
        public TimeSpan ProcessingTime { get; set; } = TimeSpan.FromSeconds(4);

        /// <summary>Status polls of a processing job after which it finishes.</summary>
        public int PollsToFinish { get; set; } = 3;

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve(HttpListenerContext context)
        {
            var x = new Exchange(context);
            try
            {
                lock (_lock)
                {
                    Route(x);
                }
            }
            catch (Exception e)
            {
                x.Json(500, new JObject { ["error"] = "server_error", ["message"] = e.Message });
            }
            Log?.Invoke($"{x.Method} {context.Request.Url.PathAndQuery} -> {x.StatusCode}{(x.Note == null ? "" : " (" + x.Note + ")")}");
            x.Send();
        }

        private void Route(Exchange x)
        {
            string path = x.Path;
            if (path.StartsWith("/directory/v1/oauth/authorize") || path.StartsWith("/welvavel/oauth/v1/authorize"))
                Authorize(x);
            else if (path.StartsWith("/directory/v1/oauth/logout"))
                Logout(x);
            else if (path.StartsWith("/directory/v1/scim/v2/Me"))
                UserInfo(x);
            else if (path.StartsWith("/uaa/change-password"))
                ChangePasswordPage(x);
            else if (path == "/oauth/v1/token")
                Token(x, true);
            else if (path.StartsWith("/hpccs/send/v1/sendjobs/oauth/"))
                SendServiceToken(x, path.Substring("/hpccs/send/v1/sendjobs/oauth/".Length));
            else if (path.StartsWith("/repository/v1/signin"))
                RepositorySignIn(x);
            else if (path.StartsWith("/tenzing/v1/"))
                SmartTask(x, path.Substring("/tenzing/v1/".Length));
            else if (path.StartsWith("/ccs/send/v1/"))
                SmartTask(x, path.Substring("/ccs/send/v1/".Length));
            else if (path.StartsWith("/hpccs/authn/v1/"))
                Authn(x, path.Substring("/hpccs/authn/v1/".Length));
            else if (path == "/hpccs/crs/v1/forgotPassword")
                ForgotPassword(x);
            else if (path.StartsWith("/hpccs/send/v1/"))
                Send(x, path.Substring("/hpccs/send/v1/".Length));
            else
                x.Json(404, new JObject { ["error"] = "not_found" });
        }

        private static readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();

        private static string NewId(int bytes = 18)
        {
            var b = new byte[bytes];
            _random.GetBytes(b);
            return Base64Url(b);
        }

        private static string Base64Url(byte[] b)
        {
            return Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string Html(string s) => WebUtility.HtmlEncode(s ?? "");

        /// <summary>
        /// Adds name=value pairs to a URL as a browser carries them back: only characters that would end or
        /// break the value are escaped, so base64 values such as a state come back as they were sent.
        /// </summary>
        private static string AddToUrl(string url, params string[] pairs)
        {
            var sb = new StringBuilder(url);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                if (pairs[i + 1] == null)
                    continue;
                sb.Append(sb.ToString().Contains('?') ? '&' : '?').Append(pairs[i]).Append('=');
                foreach (char c in pairs[i + 1])
                    sb.Append(c == '&' || c == '#' || c == '%' || c == ' ' || c > 126 ? Uri.EscapeDataString(c.ToString()) : c.ToString());
            }
            return sb.ToString();
        }

        /// <summary>One request and its reply.</summary>
        private class Exchange
        {
            private readonly HttpListenerContext _context;
            private byte[] _reply = new byte[0];
            private string _contentType;

            public Exchange(HttpListenerContext context)
            {
                _context = context;
                Method = context.Request.HttpMethod;
                Path = context.Request.Url.AbsolutePath;
                Query = HttpUtility.ParseQueryString(context.Request.Url.Query);
                using (var ms = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(ms);
                    Body = ms.ToArray();
                }
            }

            public string Method { get; }
            public string Path { get; }
            public NameValueCollection Query { get; }
            public byte[] Body { get; }
            public int StatusCode { get; private set; } = 200;
            public string Note { get; set; }
            public Dictionary<string, string> ReplyHeaders { get; } = new Dictionary<string, string>();

            /// <summary>The address of this server as the client reached it.</summary>
            public string Origin => _context.Request.Url.GetLeftPart(UriPartial.Authority);

            public string Header(string name) => _context.Request.Headers[name];

            public string Cookie(string name) => _context.Request.Cookies[name]?.Value;

            public string BodyText => Encoding.UTF8.GetString(Body);

            public JObject JsonBody()
            {
                try
                {
                    return JsonConvert.DeserializeObject<JObject>(BodyText) ?? new JObject();
                }
                catch (JsonException)
                {
                    return null;
                }
            }

            public NameValueCollection Form => HttpUtility.ParseQueryString(BodyText);

            /// <summary>The Bearer token of the Authorization header.</summary>
            public string Bearer
            {
                get
                {
                    var auth = Header("Authorization");
                    return auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim() : null;
                }
            }

            /// <summary>The user and password of a Basic Authorization header, or null.</summary>
            public string[] Basic
            {
                get
                {
                    var auth = Header("Authorization");
                    if (auth == null || !auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                        return null;
                    try
                    {
                        var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim())).Split(':', 2);
                        return pair.Length == 2 ? pair : null;
                    }
                    catch (FormatException)
                    {
                        return null;
                    }
                }
            }

            /// <summary>The named part of a multipart/form-data body: its file name and bytes, or null.</summary>
            public Tuple<string, byte[]> Part(string name)
            {
                var type = Header("Content-Type") ?? "";
                int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                if (b < 0)
                    return null;
                string boundary = "--" + type.Substring(b + 9).Trim('"', ' ');
                string text = Encoding.Latin1.GetString(Body);
                foreach (var part in text.Split(boundary))
                {
                    int headerEnd = part.IndexOf("\r\n\r\n");
                    if (headerEnd < 0)
                        continue;
                    string headers = part.Substring(0, headerEnd);
                    var disposition = headers.Split("\r\n").FirstOrDefault(h => h.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase));
                    if (disposition == null || !(disposition.Contains("name=\"" + name + "\"") || disposition.Contains("name=" + name + ";") || disposition.EndsWith("name=" + name)))
                        continue;
                    string content = part.Substring(headerEnd + 4);
                    if (content.EndsWith("\r\n"))
                        content = content.Substring(0, content.Length - 2);
                    string fileName = null;
                    int f = disposition.IndexOf("filename=", StringComparison.OrdinalIgnoreCase);
                    if (f >= 0)
                        fileName = disposition.Substring(f + 9).Split(';')[0].Trim('"', ' ');
                    return Tuple.Create(fileName, Encoding.Latin1.GetBytes(content));
                }
                return null;
            }

            public void Status(int status)
            {
                StatusCode = status;
            }

            public void Json(int status, JToken body)
            {
                StatusCode = status;
                _contentType = "application/json";
                _reply = Encoding.UTF8.GetBytes(body.ToString(Formatting.None));
            }

            public void Text(int status, string body)
            {
                StatusCode = status;
                _contentType = "text/plain; charset=utf-8";
                _reply = Encoding.UTF8.GetBytes(body);
            }

            public void Page(int status, string title, string body)
            {
                StatusCode = status;
                _contentType = "text/html; charset=utf-8";
                _reply = Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><head><title>{Html(title)}</title></head><body><h1>{Html(title)}</h1>{body}</body></html>");
            }

            public void Redirect(string location)
            {
                StatusCode = 302;
                ReplyHeaders["Location"] = location;
                Note = location;
            }

            public void SetCookie(string name, string value)
            {
                ReplyHeaders["Set-Cookie"] = name + "=" + value + "; Path=/; HttpOnly" + (value == "" ? "; Max-Age=0" : "");
            }

            public void Send()
            {
                try
                {
                    var response = _context.Response;
                    response.StatusCode = StatusCode;
                    foreach (var h in ReplyHeaders)
                        response.AddHeader(h.Key, h.Value);
                    if (_contentType != null)
                        response.ContentType = _contentType;
                    response.ContentLength64 = _reply.Length;
                    response.OutputStream.Write(_reply, 0, _reply.Length);
                    response.Close();
                }
                catch (Exception)
                {
                    // the client went away
                }
            }
        }
    }
}
