/*
 * Turns a TenzingServices value into a service object, creating a new one on every call after
 * first configuring the WELVAVEL constants.
 */
using System.Net.Http;
using Chimera.Destinations.TenzingApi;
using Plugin.Connectivity.Abstractions;
using Newtonsoft.Json;
using Chimera.Destinations.DataModel;

namespace Chimera.Destinations.Tenzing
{
	public static class TenzingServiceFactory
	{
		/// <summary>
		/// Configures WELVAVEL constants before every service creation; any unlisted service value,
		/// including a mock setting, gets TenzingMockService.
		/// </summary>
		public static ITenzingService CreateService(TenzingServices service)
		{
			WELVAVELConstants.ConfigureWELVAVELConstants();
			switch (service)
			{
				// The position of this default label does not change matching: only the values
				// listed below get a real TenzingService.
				default:
					return new TenzingMockService();
				case TenzingServices.FortCollinsTestService:
					// This is the only service created with a second constructor argument.
					return new TenzingService("https://203.0.113.10/ccs/send/v1", "6416");
				case TenzingServices.AWSdev:
					return new TenzingService("https://dev.tenzing.example/tenzing/v1");
				case TenzingServices.AWSstage:
					return new TenzingService("https://stage.tenzing.example/tenzing/v1");
				case TenzingServices.AWSProduction:
					return new TenzingService("https://tenzing.example/tenzing/v1");
			}
		}
	}
}
