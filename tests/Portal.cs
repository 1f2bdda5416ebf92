using System;
using PrayerPortal;

namespace Torreria.Tests
{
    /// <summary>
    /// The prayer-portal stand-in, started in this test process on TestSetup.Server the first time a
    /// test needs it and left running. Every test that reaches the API calls Portal.EnsureStarted()
    /// first (thread-safe; later calls return at once).
    /// </summary>
    static class Portal
    {
        static readonly Lazy<object> sApp = new Lazy<object>(() => PortalServer.Start("--urls", TestSetup.Server.TrimEnd('/'), "--Logging:LogLevel:Default=Warning"));

        public static void EnsureStarted() => _ = sApp.Value;
    }
}
