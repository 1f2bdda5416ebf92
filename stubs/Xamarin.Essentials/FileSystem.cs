// Stands in for Xamarin.Essentials.FileSystem: the app's data folder is TORRERIA_DATA, default ~/.torvano.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>Read on each use, so a test or the host may set TORRERIA_DATA before first use.</summary>
        public static string AppDataDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TORRERIA_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".torvano");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
