// Stand-in for the Android platform: Xamarin.Android.Net.AndroidClientHandler, the HTTP message handler
// on the platform's connection class, here on .NET's own handler. ConnectTimeout bounds the wait for the
// connection and ReadTimeout the wait for the response after it, together, per request.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(120);

        public TimeSpan ReadTimeout { get; set; } = TimeSpan.FromSeconds(100);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (ConnectTimeout > TimeSpan.Zero && ReadTimeout > TimeSpan.Zero)
                    timeout.CancelAfter(ConnectTimeout + ReadTimeout);
                try
                {
                    return await base.SendAsync(request, timeout.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new TimeoutException("The connection or the read timed out");
                }
            }
        }
    }
}
