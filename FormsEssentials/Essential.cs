using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FormsEssentials
{
    /// <summary>
    /// Start-up of the library: the header heights that pages take from the application resources,
    /// and the app's one database.
    /// </summary>
    public static class Essential
    {
        /// <summary>The Android widget opens this file too, so the name must not change.</summary>
        public const string DatabaseName = "SQLiteEx.db3";

        static SQLiteConnection mConnection;

        /// <summary>Opened on first use, in the app's data folder, and shared by every DataManager.</summary>
        internal static SQLiteConnection Connection
        {
            get
            {
                if (mConnection == null)
                {
                    mConnection = new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, DatabaseName));
                }
                return mConnection;
            }
        }

        /// <summary>
        /// Pages lay out their own header from these resources, since they hide the navigation bar.
        /// With underStatusBar the page starts under the status bar, so its header grows by that
        /// height; iOS always draws there.
        /// </summary>
        public static void Init(Application application, bool underStatusBar)
        {
            bool iOS = Device.RuntimePlatform == Device.iOS;
            double statusBarHeight = iOS ? 20 : underStatusBar ? 24 : 0;
            double navigationBarHeight = iOS ? 44 : 56;
            double iPhoneXHeight = 0;

            application.Resources["StatusBarHeight"] = statusBarHeight;
            application.Resources["NavigationBarHeight"] = navigationBarHeight;
            application.Resources["iPhoneXHeight"] = iPhoneXHeight;
            application.Resources["NavigationAreaHeight"] = statusBarHeight + navigationBarHeight + iPhoneXHeight;
        }

        /// <summary>Creates the missing tables (and columns) for the given row types.</summary>
        public static void InitDatabaseTables(IEnumerable<Type> types)
        {
            foreach (var type in types)
            {
                Connection.CreateTable(type);
            }
        }
    }
}
