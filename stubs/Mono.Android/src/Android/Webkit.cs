// Stand-in for the Android platform: android.webkit WebView and its clients, CookieManager, MimeTypeMap.
// A WebView here renders nothing: it fetches its URL (over HTTP, following redirects one at a time, or from
// the app's assets for file:///android_asset/), reports each URL to its WebViewClient and keeps the page text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
        Connect = -6,
        Timeout = -8,
        RedirectLoop = -9,
        FileNotFound = -14,
        BadUrl = -12
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool SupportMultipleWindows { get; private set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        /// <summary>
        /// The default here is this fixed string; on Android it is built from the device's system
        /// and WebView version.
        /// </summary>
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 9) AppleWebKit/537.36 (KHTML, like Gecko) Mobile Safari/537.36";
        public void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
        public virtual void OnCloseWindow(WebView window) { }
    }

    public class WebView : AbsoluteLayout
    {
        const int MaxRedirects = 20;
        WebViewClient _client;
        WebChromeClient _chrome;
        readonly List<string> _history = new List<string>();
        int _load;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string OriginalUrl { get; private set; }
        public string Title { get; private set; }
        public int Progress { get; private set; }
        public bool IsDestroyed { get; private set; }

        /// <summary>The text of the page last loaded.</summary>
        public string Content { get; private set; }

        /// <summary>The load under way, if any.</summary>
        public Task Loading { get; private set; } = Task.CompletedTask;

        public void SetWebViewClient(WebViewClient client) => _client = client;
        public void SetWebChromeClient(WebChromeClient client) => _chrome = client;

        public bool CanGoBack() => _history.Count > 1;

        public void GoBack()
        {
            if (!CanGoBack()) return;
            _history.RemoveAt(_history.Count - 1);
            string previous = _history[_history.Count - 1];
            _history.RemoveAt(_history.Count - 1);
            LoadUrl(previous);
        }

        public void LoadUrl(string url)
        {
            if (IsDestroyed)
                return;
            int load = ++_load;
            OriginalUrl = url;
            Loading = Task.Run(() => LoadAsync(url, load));
        }

        public void Reload()
        {
            if (Url != null)
                LoadUrl(Url);
        }

        public void StopLoading() => _load++;

        /// <summary>
        /// Does nothing, as this stub caches no pages; on Android it clears the WebView's resource
        /// cache.
        /// </summary>
        public void ClearCache(bool includeDiskFiles) { }

        public void ClearHistory() => _history.Clear();

        public void Destroy()
        {
            _load++;
            IsDestroyed = true;
        }

        void OnUi(int load, Action action) => Post(() =>
        {
            if (load == _load && !IsDestroyed)
                action();
        });

        async Task LoadAsync(string url, int load)
        {
            for (int redirects = 0; redirects <= MaxRedirects; redirects++)
            {
                if (load != _load)
                    return;
                if (redirects > 0)
                {
                    var overridden = new TaskCompletionSource<bool>();
                    string candidate = url;
                    Post(() => overridden.TrySetResult(load == _load && (_client?.ShouldOverrideUrlLoading(this, candidate) ?? false)));
                    if (await overridden.Task)
                        return;
                }
                string current = url;
                OnUi(load, () =>
                {
                    Url = current;
                    _history.Add(current);
                    _client?.OnPageStarted(this, current, null);
                    Progress = 10;
                    _chrome?.OnProgressChanged(this, 10);
                });
                string body, next = null, error = null;
                var errorCode = ClientError.Unknown;
                try
                {
                    if (url.StartsWith("file:///android_asset/", StringComparison.Ordinal))
                    {
                        var path = System.IO.Path.Combine(Android.Runtime.HostData.AssetsFolder, Uri.UnescapeDataString(url.Substring("file:///android_asset/".Length)));
                        body = File.ReadAllText(path);
                    }
                    else if (url.StartsWith("file://", StringComparison.Ordinal))
                        body = File.ReadAllText(new Uri(url).LocalPath);
                    else
                    {
                        using var request = new HttpRequestMessage(HttpMethod.Get, url);
                        request.Headers.TryAddWithoutValidation("User-Agent", Settings.UserAgentString);
                        using var response = await CookieManager.Instance.Client.SendAsync(request);
                        if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
                        {
                            next = new Uri(new Uri(url), response.Headers.Location).ToString();
                            body = null;
                        }
                        else
                            body = await response.Content.ReadAsStringAsync();
                    }
                }
                catch (Exception e) when (e is IOException || e is HttpRequestException || e is UnauthorizedAccessException || e is UriFormatException)
                {
                    body = null;
                    error = e.Message;
                    // A failed name lookup is an HttpRequestException and so reports Connect here,
                    // where Android reports HostLookup; this stub never reports Timeout.
                    errorCode = e is FileNotFoundException || e is DirectoryNotFoundException ? ClientError.FileNotFound
                        : e is HttpRequestException ? ClientError.Connect : e is UriFormatException ? ClientError.BadUrl : ClientError.Unknown;
                }
                if (next != null)
                {
                    url = next;
                    continue;
                }
                string page = body;
                OnUi(load, () =>
                {
                    if (error != null)
                        _client?.OnReceivedError(this, errorCode, error, current);
                    Content = page;
                    Title = TitleOf(page) ?? current;
                    _chrome?.OnReceivedTitle(this, Title);
                    Progress = 100;
                    _chrome?.OnProgressChanged(this, 100);
                    _client?.OnPageFinished(this, current);
                });
                return;
            }
            OnUi(load, () => _client?.OnReceivedError(this, ClientError.RedirectLoop, "Too many redirects", url));
        }

        static string TitleOf(string html)
        {
            if (html == null) return null;
            int start = html.IndexOf("<title>", StringComparison.OrdinalIgnoreCase);
            int end = start < 0 ? -1 : html.IndexOf("</title>", start, StringComparison.OrdinalIgnoreCase);
            return end < 0 ? null : WebUtility.HtmlDecode(html.Substring(start + 7, end - start - 7).Trim());
        }
    }

    /// <summary>The cookies every WebView of the app shares.</summary>
    public class CookieManager : Java.Lang.Object
    {
        static CookieManager _instance;
        readonly CookieContainer _cookies = new CookieContainer();

        CookieManager()
        {
            Client = new HttpClient(new HttpClientHandler { CookieContainer = _cookies, AllowAutoRedirect = false, UseCookies = true });
        }

        public static CookieManager Instance => _instance ??= new CookieManager();

        internal HttpClient Client { get; }

        public bool AcceptCookie { get; private set; } = true;
        /// <summary>
        /// Only the flag is kept: the shared HttpClient still stores and sends cookies when it is
        /// false, whereas on Android false stops WebViews accepting cookies.
        /// </summary>
        public void SetAcceptCookie(bool accept) => AcceptCookie = accept;

        /// <summary>
        /// With no cookies for the URL this gives an empty string, where Android's getCookie gives
        /// null.
        /// </summary>
        public string GetCookie(string url) => _cookies.GetCookieHeader(new Uri(url));

        public void SetCookie(string url, string value) => _cookies.SetCookies(new Uri(url), value);

        public bool HasCookies => _cookies.Count > 0;

        public void RemoveAllCookie()
        {
            foreach (Cookie cookie in _cookies.GetAllCookies())
                cookie.Expired = true;
        }

        public void RemoveSessionCookie()
        {
            foreach (Cookie cookie in _cookies.GetAllCookies())
                if (cookie.Expires == DateTime.MinValue)
                    cookie.Expired = true;
        }

        /// <summary>
        /// Does nothing, since cookies here live only in memory; Android writes them to persistent
        /// storage.
        /// </summary>
        public void Flush() { }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        static MimeTypeMap _singleton;

        /// <summary>
        /// Only these sixteen extensions are known; Android's table has many more, so other
        /// extensions give null here.
        /// </summary>
        static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["webp"] = "image/webp", ["tif"] = "image/tiff", ["tiff"] = "image/tiff", ["pdf"] = "application/pdf",
            ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html", ["xml"] = "text/xml",
            ["zip"] = "application/zip", ["doc"] = "application/msword", ["rtf"] = "application/rtf"
        };

        public static MimeTypeMap Singleton => _singleton ??= new MimeTypeMap();

        /// <summary>The type of an extension ("pdf"); anything else (a whole file name) is unknown.</summary>
        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension, out var type) ? type : null;

        public string GetExtensionFromMimeType(string mimeType)
        {
            foreach (var pair in Types)
                if (pair.Value == mimeType)
                    return pair.Key;
            return null;
        }

        public bool HasExtension(string extension) => extension != null && Types.ContainsKey(extension);

        /// <summary>
        /// Android returns an empty string when the file name has characters outside letters,
        /// digits and a few marks (such as a space); this stub returns the text after the last dot
        /// of any name.
        /// </summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            int cut = url.IndexOfAny(new[] { '#', '?' });
            if (cut >= 0) url = url.Substring(0, cut);
            int slash = url.LastIndexOf('/');
            string name = url.Substring(slash + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot + 1);
        }
    }
}
