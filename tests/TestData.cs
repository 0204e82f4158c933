using System.IO;
using System.Net;
using System.Net.Sockets;

namespace AlroTec.Tests
{
    static class TestData
    {
        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "alrotec-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            return path;
        }

        public static int FreeTcpPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
