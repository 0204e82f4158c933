/*
 * Supplies the Android implementations behind the IAPIHelper interface. Every member except
 * RunOnUIThread builds a new object on each call, so callers that need to share one must keep the
 * result themselves. APIHelperInstance holds the single APIHelperImpl that is handed out through
 * its Instance property and is created on first access.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using IXVEVO.LogHelper;
using Java.IO;
using Xamarin.Auth;
using Plugin.HPAppSettings.Abstractions;
using IXVEVO.MdnsDiscovery.Abstractions;

namespace Chimera.APIHelper
{
	public class APIHelperImpl:IAPIHelper
	{
		public override IHttpClient CreateHttpClient(bool ignoreCertErrors, bool useProxy,TimeSpan timeout)
		{
			return new HttpClientFacade(ignoreCertErrors,useProxy,timeout);
		}

		public override IHttpContent CreateHttpContent(System.Net.Http.HttpContent content)
		{
			return new HttpContentFacade(content);
		}
	
		public override Chimera.Discovery.IDiscoveryServerFactory DiscoveryServerFactory()
		{
			return new Chimera.Discovery.DiscoveryServerFactory();
		}

		public override IUdpClient CreateUdpClient()
		{
			return new UdpClientImpl();
		}

		public override IAppStorage_Pcl CreateAppStorage()
		{
			return new Plugin.HPAppSettings.AppStorage_Pcl("");
		}

		public override IAppSettings_Pcl CreateAppSettings(Plugin.HPAppSettings.Abstractions.IAppStorage_Pcl appStorage)
		{
			return new Plugin.HPAppSettings.AppSettings_Pcl(appStorage);
		}

		public override IBonjourPrintersManager CreateMdnsResolver()
		{
			// The resolver receives factories rather than sockets, so it can open new multicast
			// and unicast UDP clients when it needs them; all of them share the one logging
			// singleton.
			return new IXVEVO.MdnsDiscovery.BonjourPrintersManager(
				() => new IXVEVO.SocketProvider.UdpMulticastClient(IXVEVO.LogHelper.Logging.LogHelperSingleton),
				() => new IXVEVO.SocketProvider.UdpUnicastClient(IXVEVO.LogHelper.Logging.LogHelperSingleton),
				IXVEVO.LogHelper.Logging.LogHelperSingleton);
		}

		public override void RunOnUIThread(Action a)
		{
			// Post queues the action on the application's main-thread context and returns at once,
			// so the caller does not wait for it, and an exception thrown by the action surfaces
			// on that thread rather than here.
			Android.App.Application.SynchronizationContext.Post(_ =>
			{
				a();
			}, null);
		}

		public override INetworkInfo CreateNetworkInfo()
		{
			return new NetworkInfo();
		}

		public override IBackgroundTaskHelper CreateBackgroundTaskHelper()
		{
			return new BackgroundTaskHelperImpl();
		}

		public override Plugin.Connectivity.Abstractions.IConnectivity GetConnectivityInstance()
		{
			return new Plugin.Connectivity.ConnectivityImplementation();
		}

		public override Chimera.Destinations.HillaryApi.IAuthapiApi CreateAuthApi(string server, TimeSpan defaultTimeout)
		{
			return new Chimera.Destinations.HillaryApi.AuthapiApi(server, defaultTimeout);
		}

		public override Chimera.Destinations.HillaryApi.ISendjobsapiApi CreateSendjobsApi(string server, TimeSpan defaultTimeout)
		{
			return new Chimera.Destinations.HillaryApi.SendjobsapiApi(server, defaultTimeout);
		}

        public override IStoredCredentials CreateStoredCredentials()
        {
			return new StoredCredentialsImpl();
        }

        public override ICameraProvider CreateCameraProvider()
        {
			return new CameraProvider();
        }
    }

	// Handles the instantiation and storage of the APIHelperImpl
	public sealed class APIHelperInstance
	{
		static IAPIHelper instance = null;

		APIHelperInstance()
		{
		}

		public static IAPIHelper Instance
		{
			get
			{
				// Created on the first read of Instance and returned unchanged on every later
				// read; the private constructor keeps APIHelperInstance itself from being created.
				if (instance == null)
				{
					instance = new APIHelperImpl();
				}

				return instance;
			}
		}
	}
}
