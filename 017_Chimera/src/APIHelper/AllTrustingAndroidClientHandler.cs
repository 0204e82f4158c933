using System.Net.Security;

namespace Chimera.APIHelper
{
	public partial class TrustingHttpClientHandler
	{
		/// <summary>
		/// The platform's HTTP handler; with IgnoreAllCertErrors set it accepts any server certificate
		/// (devices and test services present self-signed ones).
		/// </summary>
		public class AllTrustingAndroidClientHandler : Xamarin.Android.Net.AndroidClientHandler
		{
			public AllTrustingAndroidClientHandler()
			{
				ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
					IgnoreAllCertErrors || errors == SslPolicyErrors.None;
			}

			public bool IgnoreAllCertErrors { get; set; }
		}
	}
}
