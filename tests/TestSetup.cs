using System;
using System.IO;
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
        public const string Server = "http://127.0.0.1:5081/";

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
