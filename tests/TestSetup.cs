using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

// The app, the Android stand-in and the API stand-in are one device: tests take turns on it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torreria.Tests
{
    /// <summary>
    /// Points the app at this machine before any of its code runs: ApiConst reads TORRERIA_SERVER
    /// once, and the app's data folder is a fresh temporary one.
    /// </summary>
    static class TestSetup
    {
        /// <summary>The API stand-in's address for this run, on a free port of this machine.</summary>
        public static readonly string Server = "http://127.0.0.1:" + FreePort() + "/";

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("TORRERIA_SERVER", Server);
            var data = Path.Combine(Path.GetTempPath(), "torvano-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("TORRERIA_DATA", data);
        }
    }
}
