// Stand-in for the cloud services the app signs in to and sends through (SmartTask jobs, send/authn, sign-in, SDM tokens), on 127.0.0.1.
using System;
using System.Threading;

namespace CloudServices
{
    /// <summary>
    /// CloudServices [--port N] [--account email:password ...]: serves until stopped; the port defaults to
    /// CLOUD_SERVICES_PORT, else a free one.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.TryParse(Environment.GetEnvironmentVariable("CLOUD_SERVICES_PORT"), out var p) ? p : 0;
            var server = new CloudServer(port);
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                {
                    server = new CloudServer(int.Parse(args[++i]));
                }
            }
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--account")
                {
                    var parts = args[++i].Split(':', 2);
                    server.AddAccount(parts[0], parts.Length > 1 ? parts[1] : "");
                }
            }
            server.Log = Console.WriteLine;
            server.Start();
            Console.WriteLine($"CloudServices ready on {server.BaseUrl} (ALROTEC_CLOUD_BASE={server.BaseUrl} ALROTEC_TEST_SERVICE={server.BaseUrl})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
