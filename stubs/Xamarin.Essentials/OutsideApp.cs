// Stand-in addition (no Essentials counterpart): what the app opened outside itself, for the host to print.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every stand-in that hands something to another app or the device (launcher, share sheet,
    /// dialler, store, sound) records one line here: "kind: what".
    /// </summary>
    public static class OutsideApp
    {
        /// <summary>Raised with each line as it is recorded.</summary>
        public static event Action<string> Opened;

        public static void Record(string kind, string what)
        {
            Opened?.Invoke(kind + ": " + what);
        }
    }
}
