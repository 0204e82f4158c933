/*
 * Builds the HttpClient used by the HTTP facade on top of the nested Android client handler, and
 * can report from build properties whether the app runs on an emulator.
 */
using System;
using System.Net;
using System.Net.Http;
using IXVEVO.LogHelper;

namespace Chimera.APIHelper
{
	public partial class TrustingHttpClientHandler
	{
		public static HttpClient BuildHttpClient(bool bFilterOutCertErrors, bool bUseProxy, TimeSpan timeout)
		{
			var handler = new Chimera.APIHelper.TrustingHttpClientHandler.AllTrustingAndroidClientHandler() { UseProxy = bUseProxy };

			handler.IgnoreAllCertErrors = bFilterOutCertErrors;
			handler.AutomaticDecompression = DecompressionMethods.GZip;
			// One timeout value governs connecting, reading and the whole request, so a 30 s
			// setting bounds each of them to 30 s.
			handler.ConnectTimeout = timeout;
			handler.ReadTimeout = timeout;
			// Redirects are not followed, so 3xx responses reach the caller unchanged.
			handler.AllowAutoRedirect = false;

			return new HttpClient(handler) { Timeout = timeout };
		}

		private static bool IsEmulator()
		{
			string fingerprint = Android.OS.Build.Fingerprint;
			string model = Android.OS.Build.Model;
			string manufacturer = Android.OS.Build.Manufacturer;
			string brand = Android.OS.Build.Brand;
			string device = Android.OS.Build.Device;
			string product = Android.OS.Build.Product;

			Logging.Write("Build Fingerprint " + fingerprint + ", model " + model + ", mfg " + manufacturer + ", brand " + brand + ", device " + device + ", product " + product);

			// Any one match is enough: a fingerprint starting with "generic", any of the listed
			// model, manufacturer or product markers, or brand and device both starting with
			// "generic".
			bool isEmulator = fingerprint.StartsWith("generic")
				|| model.Contains("google_sdk")
				|| model.Contains("Emulator")
				|| model.Contains("Android SDK build for x86")
				|| manufacturer.Contains("Genymotion")
				|| (brand.StartsWith("generic") && device.StartsWith("generic"))
				|| product == "google_sdk";

			Logging.Write("Emulator {0}", isEmulator);
			return isEmulator;
		}
	}
}
