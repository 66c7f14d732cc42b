using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CommodityReader.Tests
{
    /// <summary>
    /// The market-data stand-in, started once for the test run on a free loopback port; the
    /// API client is pointed at it before its first use.
    /// </summary>
    internal static class StandIn
    {
        public const string Key = "demo-key";
        public static readonly OnDemandServer.Server Server;

        static StandIn()
        {
            string address = $"http://127.0.0.1:{FreePort()}/";
            Environment.SetEnvironmentVariable("ONDEMAND_BASE_ADDRESS", address);
            Server = new OnDemandServer.Server(address, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instruments.json"));
        }

        public static void Start() { }

        /// <summary>A loopback port where nothing listens now.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The nearest unexpired futures contract of a root, as the data file has it.</summary>
        public static string Front(string root, int nth = 1) => Server.Data.Contracts
            .Where(c => c.root.root == root && c.type == "Futures" && c.expiration >= DateTime.Today)
            .OrderBy(c => c.expiration).Skip(nth - 1).First().symbol;
    }
}
