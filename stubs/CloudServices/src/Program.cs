// Stand-in for the cloud services the app signs in to and sends through (SmartTask jobs, send/authn, sign-in, SDM tokens), on 127.0.0.1.
using System;
using System.Collections.Generic;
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
            var accounts = new List<string[]>();
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[++i]);
                else if (args[i] == "--account")
                    accounts.Add(args[++i].Split(':', 2));
            }
            var server = new CloudServer(port);
            foreach (var account in accounts)
                server.AddAccount(account[0], account.Length > 1 ? account[1] : "");
            server.Log = Console.WriteLine;
            server.Start();
            Console.WriteLine($"CloudServices ready on {server.BaseUrl} (ALROTEC_CLOUD_BASE={server.BaseUrl} ALROTEC_TEST_SERVICE={server.BaseUrl})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
