// Stand-in addition (no Essentials counterpart): what the app opened outside itself, for the host to print.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every stand-in that hands something to another app or the device (browser, share sheet,
    /// dialler, e-mail, maps, file viewer, store, sound) records one line here: "kind: what".
    /// </summary>
    public static class OutsideApp
    {
        static readonly List<string> lines = new List<string>();

        /// <summary>Raised with each line as it is recorded.</summary>
        public static event Action<string> Opened;

        /// <summary>All lines recorded so far, oldest first.</summary>
        public static IReadOnlyList<string> Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        public static void Record(string kind, string what)
        {
            string line = kind + ": " + what;
            lock (lines)
                lines.Add(line);
            Opened?.Invoke(line);
        }
    }
}
