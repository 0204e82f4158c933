/*
 * Adapts System.Net.Http request and response messages to the IHttpRequestMessage and
 * IHttpResponseMessage interfaces, and supplies Android implementations for reading the active
 * network, keeping one set of credentials in the Xamarin.Auth AccountStore, and wrapping a
 * UdpClient. Each facade keeps the .NET message and forwards its properties to it, and most
 * members throw InvalidOperationException when there is no backing message. A response facade can
 * also be built from an exception. It then reports status code 0 and rethrows that exception from
 * EnsureSuccessStatusCode. IAPIHelper is an abstract factory for the platform services a concrete
 * helper must create, and DeviceFoundEventArgs passes a discovered device to event handlers.
 */
using System.Threading.Tasks;

using Newtonsoft.Json;

using Plugin.Connectivity.Abstractions;

using IXVEVO.MdnsDiscovery;
using System.Net.Sockets;
using System.Net;
using Chimera.Discovery;

using IXVEVO.MdnsDiscovery.Abstractions;
using Chimera.Discovery.DataModel;

using Plugin.HPAppSettings;
using Plugin.HPAppSettings.Abstractions;
using System;
using System.Net.Http.Headers;
using System.IO;
using System.Net.Http;
using Chimera.Destinations.HillaryApi;
using System.Collections.Generic;
using Chimera.Destinations;
using Xamarin.Auth;
using System.Linq;
using Android.App;
using Android.Net;
using Uri = System.Uri;
using Chimera.APIHelper;

namespace Chimera
{
    namespace APIHelper
    {
		/// <summary>
		/// Wraps an HttpRequestMessage so it can be handed around as IHttpRequestMessage, and can
		/// be unwrapped again through GetBackingField.
		/// </summary>
		public class HttpRequestMessageFacade : IHttpRequestMessage
		{
			readonly HttpRequestMessage _netRequestMessage;

			public HttpRequestMessageFacade(HttpRequestMessage request)
			{
				_netRequestMessage = request;
				// The content facade is built once here. Assigning Content later replaces only
				// this wrapper field and does not change request.Content.
				Content = new HttpContentFacade(request.Content);
			}

			IHttpContent _content;
			public IHttpContent Content
			{
				get { return _content; }
				set { _content = value; }
			}

			public void Dispose()
			{
				// Disposing the facade disposes the wrapped request, so the message must not be
				// used after this call.
				_netRequestMessage?.Dispose();
			}

			/// <summary>
			/// Each value here is the header's values joined with commas. Duplicate keys cannot
			/// occur, since the header collection groups them by
			/// name.
			/// </summary>
			public IDictionary<string, string> Headers => _netRequestMessage?.Headers
				.ToDictionary(h => h.Key, h => string.Join(",", h.Value)) ?? throw new InvalidOperationException();

			public HttpMethod Method
			{
				get { return _netRequestMessage?.Method ?? throw new InvalidOperationException(); }
				set { if (_netRequestMessage != null) _netRequestMessage.Method = value; else throw new InvalidOperationException(); }
			}

			public IDictionary<string, object> Properties => _netRequestMessage?.Properties ?? throw new InvalidOperationException();

			public Uri RequestUri
			{
				get { return _netRequestMessage?.RequestUri ?? throw new InvalidOperationException(); }
				set { if (_netRequestMessage != null) _netRequestMessage.RequestUri = value; else throw new InvalidOperationException(); }
			}

		    public string Version
            {
                get { return _netRequestMessage?.Version.ToString() ?? throw new InvalidOperationException(); }
                // The string is parsed by the Version constructor, so "1.1" works and a
                // non-version string throws. With no backing message the setter does nothing.
                set { if (_netRequestMessage != null) _netRequestMessage.Version = new Version(value); }
            }

            /// <summary>
            /// Lets a caller recover the real HttpRequestMessage, as
            /// HttpResponseMessageFacade.RequestMessage's setter does with a cast.
            /// </summary>
            public object GetBackingField()
			{
				return _netRequestMessage ?? throw new InvalidOperationException();
			}

			public override string ToString()
			{
				string retString = $"{Method} {RequestUri} HTTP/{Version}\r\n";
				foreach (var header in Headers)
					retString += $"{header.Key}: {header.Value}\r\n";
				retString += "\r\n";
				return retString;
			}
		}

		/// <summary>
		/// Wraps an HttpResponseMessage as IHttpResponseMessage, or carries a failed call's
		/// exception in place of a real response.
		/// </summary>
		public class HttpResponseMessageFacade : IHttpResponseMessage
		{
			readonly HttpResponseMessage _netResponseMessage;
			readonly HttpRequestMessageFacade _requestMessage;
			readonly IHttpContent _content;
			public Exception LastError { get; private set; }


			public HttpResponseMessageFacade(HttpResponseMessage response)
			{
				_netResponseMessage = response;
				_requestMessage = new HttpRequestMessageFacade(response.RequestMessage);
				_content = new HttpContentFacade(response.Content);
			}

			/// <summary>
			/// In this error form _requestMessage and _content stay null, so Content and
			/// RequestMessage return null.
			/// </summary>
			public HttpResponseMessageFacade(Exception err)
			{
				_netResponseMessage = new HttpResponseMessage();
				// Status 0 marks that no HTTP response arrived. IsSuccessStatusCode is then false,
				// since 0 is outside 200 to 299.
				_netResponseMessage.StatusCode = 0;
				LastError = err;
			}

			public void Dispose()
			{
				_netResponseMessage?.Dispose();
			}

			public IHttpResponseMessage EnsureSuccessStatusCode()
			{
				// A stored error is rethrown before any status check, so the caller sees the
				// original exception, not an HTTP status error.
				if (LastError != null)
					throw LastError;

				if (_netResponseMessage != null)
				{
					_netResponseMessage.EnsureSuccessStatusCode();
					return this;
				}

				throw new InvalidOperationException();
			}

			public IHttpContent Content { get { return _content; } }

			/// <summary>
			/// Multi-valued headers are joined with commas. For example,
			/// values "a", "b", "c" become "a,b,c".
			/// </summary>
			public IDictionary<string, string> Headers => _netResponseMessage?.Headers
					.ToDictionary(h => h.Key, h => string.Join(",", h.Value))
				?? throw new InvalidOperationException();

			/// <summary>
			/// Blocks the calling thread until the whole body has been read, through .Result.
			/// </summary>
			public byte[] RawBytes => _content.ReadAsByteArrayAsync().Result;

			public Uri LocationHeader
			{
				get
				{
					// If reading the typed Location header raises FormatException, the raw header
					// text is parsed by hand instead.
					try
					{
						if (_netResponseMessage != null)
							return _netResponseMessage.Headers.Location;
					}
					catch (FormatException)
					{
						if (!Headers.ContainsKey("Location")) return null;
						var locationHeader = Headers["Location"];
						if (locationHeader.StartsWith("http://") && locationHeader.Substring(7).Contains('/'))
							locationHeader = locationHeader.Substring(locationHeader.IndexOf('/', 7));
						else if (locationHeader.StartsWith("https://") && locationHeader.Substring(8).Contains('/'))
							locationHeader = locationHeader.Substring(locationHeader.IndexOf('/', 8));
						return new Uri(locationHeader, UriKind.Relative);
					}

					// Reached when no backing response exists.
					throw new InvalidOperationException();
				}
			}

			public bool IsSuccessStatusCode { get => _netResponseMessage?.IsSuccessStatusCode ?? throw new InvalidOperationException(); }

			public string ReasonPhrase
			{
				get { return _netResponseMessage?.ReasonPhrase ?? throw new InvalidOperationException(); }
				set { if (_netResponseMessage != null) _netResponseMessage.ReasonPhrase = value; else throw new InvalidOperationException(); }
			}

			/// <summary>
			/// The getter returns the facade captured at construction. The setter writes only to
			/// the backing response, so later reads of RequestMessage still give the earlier
			/// facade.
			/// </summary>
			public IHttpRequestMessage RequestMessage { get { return _requestMessage; } set { if (_netResponseMessage != null) _netResponseMessage.RequestMessage = value.GetBackingField() as HttpRequestMessage; else throw new InvalidOperationException(); } }

			public System.Net.HttpStatusCode StatusCode
			{
				get { return _netResponseMessage?.StatusCode ?? throw new InvalidOperationException(); }
				set { if (_netResponseMessage != null) _netResponseMessage.StatusCode = value; else throw new InvalidOperationException(); }
			}

			public string Version
			{
				get { return _netResponseMessage?.Version.ToString() ?? throw new InvalidOperationException(); }
				set { if (_netResponseMessage != null) _netResponseMessage.Version = new Version(value); else throw new InvalidOperationException(); }
			}

			public object GetBackingField()
			{
				return _netResponseMessage ?? throw new InvalidOperationException();
			}

			/// <summary>
			/// StatusCode is written as the enum name and the reason is upper-cased. NotFound with
			/// reason "Not Found" gives "HTTP/1.1 NotFound NOT FOUND".
			/// </summary>
			public override string ToString()
			{
				// ReasonPhrase can be null on a constructed response; it is then left empty.
				string retString = $"HTTP/{Version} {StatusCode} {_netResponseMessage.ReasonPhrase?.ToUpper()}\r\n";
				foreach (var header in Headers)
					retString += $"{header.Key}: {header.Value}\r\n";
				retString += "\r\n";
				return retString;
			}
		}

		/// <summary>
		/// Returns the active network's ExtraInfo, or "" when there is no connectivity service, no
		/// active network or no extra info.
		/// </summary>
		public class NetworkInfo : INetworkInfo
        {
            public string GetNetworkName()
            {
                return (Android.App.Application.Context.GetSystemService(Android.Content.Context.ConnectivityService) as ConnectivityManager)?.ActiveNetworkInfo?.ExtraInfo ?? "";
            }
        }

        /// <summary>
        /// The service name is static, so setting AppName on one instance changes where every
        /// instance reads, saves and deletes credentials.
        /// </summary>
        public class StoredCredentialsImpl : IStoredCredentials
        {
            private static string _appName = "AlroTec";
            public string AppName
            {
                get
                {
                    return _appName;
                }
                set
                {
                    _appName = value;
                }
            }

            public string UserName
            {
                get
                {
                    if (_appName == null)
                    {
                        throw new InvalidProgramException("AppName must not be null");
                    }

                    // Only the first account stored under the service is used, and any others are
                    // ignored.
                    var account = AccountStore.Create().FindAccountsForService(_appName).FirstOrDefault();
                    if (account != null)
                    {
                        return account.Username ?? "";
                    }
                    return "";
                }
            }

            public string Password
            {
                get
                {
                    if (_appName == null)
                    {
                        throw new InvalidProgramException("AppName must not be null");
                    }

                    var account = AccountStore.Create().FindAccountsForService(_appName).FirstOrDefault();
                    if (account != null)
                    {
                        return account.Properties["Password"] ?? "";
                    }
                    return "";
                }
            }

            public void SaveCredentials(string username, string password)
            {
                if (_appName == null)
                {
                    throw new InvalidProgramException("AppName must not be null");
                }

                // When the username or password is null, empty or whitespace, nothing is saved and
                // no error is raised.
                if (!string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password))
                {
                    var account = new Account { Username = username };
                    account.Properties.Add("Password", password);
                    AccountStore.Create().Save(account, _appName);
                }
            }

            public void DeleteCredentials()
            {

                if (_appName == null)
                {
                    throw new InvalidProgramException("AppName must not be null");
                }

                // Only the first account under the service is deleted. Having none is not an
                // error.
                var account = AccountStore.Create().FindAccountsForService(_appName).FirstOrDefault();

                if (account != null)
                {
                    AccountStore.Create().Delete(account, _appName);
                }

            }
        }

        /// <summary>
        /// Thin wrapper over UdpClient. The disposed flag makes Dispose safe to call twice, but the
        /// other members do not check it.
        /// </summary>
        public class UdpClientImpl : IUdpClient
        {
            UdpClient udpClient;
            bool disposed = false;



            public void Dispose()
            {
                if (disposed == true)
                    return;

                udpClient?.Close();
                disposed = true;

            }

            public UdpClientImpl()
            {
                udpClient = new UdpClient();
            }

            /// <summary>
            /// Exposes the underlying socket so callers can set socket options or replace it before
            /// joining groups or receiving.
            /// </summary>
            public Socket Client { get => udpClient.Client; set => udpClient.Client = value; }

            public void JoinMulticastGroup(IPAddress multicastAddr)
            {
                udpClient.JoinMulticastGroup(multicastAddr);
            }

            public void DropMulticastGroup(IPAddress multicastAddr)
            {
                udpClient.DropMulticastGroup(multicastAddr);
            }

            public Task<UdpReceiveResult> ReceiveAsync()
            {
                return udpClient.ReceiveAsync();
            }

            public Task<int> SendAsync(byte[] datagram, int bytes, string hostname, int port)
            {
                return udpClient.SendAsync(datagram, bytes, hostname, port);
            }
        }

        /// <summary>
        /// Abstract factory: a platform subclass creates the HTTP, discovery, UDP, storage,
        /// settings, credential, camera and API objects, and runs actions on the UI thread.
        /// </summary>
        public abstract class IAPIHelper
		{
			protected IAPIHelper()
			{

			}

			/// <summary>
			/// The flags choose whether certificate errors are ignored and whether a proxy is used.
			/// The timeout applies to requests made by the returned client.
			/// </summary>
			public abstract IHttpClient CreateHttpClient(bool bIgnoreCertErrors, bool bUseProxy, TimeSpan timeout);

			public abstract IHttpContent CreateHttpContent(HttpContent content);

			public abstract IDiscoveryServerFactory DiscoveryServerFactory();

			public abstract IUdpClient CreateUdpClient();

			public abstract IAppStorage_Pcl CreateAppStorage();

			public abstract IAppSettings_Pcl CreateAppSettings(IAppStorage_Pcl appStorage);

			public abstract IBonjourPrintersManager CreateMdnsResolver();

			public abstract void RunOnUIThread(Action a);

			public abstract INetworkInfo CreateNetworkInfo();

			public abstract IBackgroundTaskHelper CreateBackgroundTaskHelper();

			public abstract IConnectivity GetConnectivityInstance();

			public abstract IAuthapiApi CreateAuthApi(string server, TimeSpan defaultTimeout);

			public abstract ISendjobsapiApi CreateSendjobsApi(string server, TimeSpan defaultTimeout);

			public abstract IStoredCredentials CreateStoredCredentials();

			public abstract ICameraProvider CreateCameraProvider();
		}


		/// <summary>
		/// Event data that carries the DiscoveredDevice a discovery pass has just found.
		/// </summary>
		public class DeviceFoundEventArgs : EventArgs
		{
			public DeviceFoundEventArgs(DiscoveredDevice foundDevice)
			{
				FoundDevice = foundDevice;
			}
			public DiscoveredDevice FoundDevice { get; private set; }
		}
	}
}
