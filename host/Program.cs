// The host's command loop: one command a line over Phone; after each, what happened and the screen.
using System;
using System.Globalization;
using System.Linq;
using Plugin.DeviceOrientation.Abstractions;

namespace Torreria.Host
{
    /// <summary>
    /// Drives the host's Phone from standard input, one command per line, and after each command
    /// prints the events, any extra text from Run and the screen.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Any command that Run does not recognise returns this text, so both "help" and a typo
        /// print it. The clock command also accepts an "s" suffix for seconds, which the text does
        /// not list.
        /// </summary>
        const string Help =
@"tap <text> [#n] | type <placeholder> = <text> | toggle <text or n> | date <yyyy-MM-dd> | time <HH:mm> | swipe | scroll | back | menu
gps <lat> <lng> | heading <deg> | accel <x> <y> <z> | magnet <x> <y> <z> | turn portrait|landscape|portraitflipped|landscapeflipped
clock <n>m|h|d or <yyyy-MM-dd HH:mm> | widget | widget tap | push <title> | <body> | push-open <title> | <body> | token <token> | store <version>
network on|off | deny|allow <Camera|Location> | compass none|on | slide <value>
wait <seconds> | screen | start | close | help | quit";

        /// <summary>
        /// Starts the phone and prints the first screen before reading any input. The loop ends at
        /// end of input or on "quit" or "exit", and Main always returns 0. Blank lines and lines
        /// starting with # are skipped without printing anything.
        /// </summary>
        static int Main()
        {
            var phone = new Phone();
            phone.Start();
            Print(phone, null);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit" || line == "exit") break;
                Console.WriteLine("> " + line);
                string extra = null;
                // A bad command, such as a missing number or an unparsable date, throws. The
                // exception becomes a "?? message" line, and the loop keeps going.
                try { extra = Run(phone, line); }
                catch (Exception ex)
                {
                    extra = "?? " + ex.Message;
                }
                Print(phone, extra);
            }
            return 0;
        }

        static void Print(Phone phone, string extra)
        {
            // Events come first, then the command's own text, then the screen. The screen is
            // printed even when the command failed.
            foreach (var e in phone.TakeEvents()) Console.WriteLine("* " + e);
            if (extra != null) Console.WriteLine(extra);
            Console.WriteLine(phone.Screen());
        }

        /// <summary>
        /// The first word is the command and the trimmed rest is its argument. The return value is
        /// the extra text to print, or null for none.
        /// </summary>
        static string Run(Phone phone, string line)
        {
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            var n = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Numbers are parsed with the invariant culture, so "1.5" works in any locale. A
            // missing token throws IndexOutOfRangeException, which Main reports.
            float F(int i) => float.Parse(n[i], CultureInfo.InvariantCulture);
            switch (cmd)
            {
                case "tap":
                    // "tap OK #2" finds " #" at 2 and calls Tap("OK", 2). "tap #2" has no text
                    // before the #, so hash is -1 and the whole "#2" is tapped as text.
                    int hash = arg.LastIndexOf(" #", StringComparison.Ordinal);
                    if (hash > 0 && int.TryParse(arg.Substring(hash + 2), out var nth)) phone.Tap(arg.Substring(0, hash), nth);
                    else phone.Tap(arg);
                    break;
                case "type":
                    int eq = arg.IndexOf('=');
                    // "type Name = Ann" gives placeholder "Name" and text "Ann". Without an "=",
                    // the placeholder is "" and the whole argument is the text.
                    phone.Type(eq < 0 ? "" : arg.Substring(0, eq).Trim(), eq < 0 ? arg : arg.Substring(eq + 1).Trim());
                    break;
                case "toggle": phone.Toggle(arg); break;
                case "date": phone.PickDate(DateTime.ParseExact(arg, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                case "time": phone.PickTime(TimeSpan.ParseExact(arg, @"hh\:mm", CultureInfo.InvariantCulture)); break;
                case "swipe": phone.Swipe(); break;
                case "scroll": phone.ScrollToEnd(); break;
                case "back": phone.Back(); break;
                case "menu": phone.Menu(); break;
                case "gps": phone.Gps(F(0), F(1)); break;
                case "heading": phone.Heading(F(0)); break;
                case "accel": phone.Accelerometer(F(0), F(1), F(2)); break;
                case "magnet": phone.Magnetometer(F(0), F(1), F(2)); break;
                // The match ignores case, so "landscape" selects the Landscape value.
                case "turn": phone.Turn(Enum.Parse<DeviceOrientations>(arg, true)); break;
                case "clock":
                    if (DateTime.TryParseExact(arg, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var at))
                        phone.Advance(at - Android.OS.SystemClock.Now);
                    else
                    {
                        // The last character is the unit and the rest is the number. "90m" is 90
                        // minutes, "1.5h" is 90 minutes too, and "2d" is two days. Any other
                        // letter counts as minutes, and an empty argument throws.
                        double v = double.Parse(arg.Substring(0, arg.Length - 1), CultureInfo.InvariantCulture);
                        char unit = arg[arg.Length - 1];
                        phone.Advance(unit == 'd' ? TimeSpan.FromDays(v) : unit == 'h' ? TimeSpan.FromHours(v) : unit == 's' ? TimeSpan.FromSeconds(v) : TimeSpan.FromMinutes(v));
                    }
                    return "now " + Android.OS.SystemClock.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                case "widget":
                    // Only the exact argument "tap" taps the widget. Any other argument, or none,
                    // returns the widget's description.
                    if (arg == "tap") { phone.TapWidget(); break; }
                    return "widget: " + phone.Widget();
                // Any argument other than "on" turns the network off.
                case "network": phone.Network(arg == "on"); break;
                case "deny":
                // Both commands share Permission, and its flag is true for deny.
                case "allow": phone.Permission(arg, cmd == "deny"); break;
                // Anything other than "none", including an empty argument, turns the compass on.
                case "compass": phone.HasCompass(arg != "none"); break;
                case "slide": phone.Slide(F(0)); break;
                case "token": phone.Token(arg); break;
                case "push":
                case "push-open":
                    // "push Hi | There" gives title "Hi" and body "There". Any text after a second
                    // "|" is dropped. "push-open" passes true as the last argument.
                    var parts = arg.Split('|');
                    phone.Push(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : "", cmd == "push-open");
                    break;
                case "store": phone.StoreVersion(arg); break;
                case "wait": phone.Wait(F(0)); break;
                case "start": phone.Start(); break;
                case "close": phone.Close(); break;
                // Does nothing, because Main prints the screen after every command anyway.
                case "screen": break;
                default: return Help;
            }
            return null;
        }
    }
}
