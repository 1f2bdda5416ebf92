// Stands in for the store lookup: the store answers the installed version unless the host sets StoreVersion.
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public class LatestVersionImplementation : ILatestVersion
    {
        /// <summary>Set by the host to publish a newer version in the store; null means the installed one.</summary>
        public string StoreVersion { get; set; }

        public string InstalledVersionNumber => AppInfo.VersionString;

        public Task<string> GetLatestVersionNumber() => Task.FromResult(StoreVersion ?? InstalledVersionNumber);

        /// <summary>Recorded in OutsideApp as "store: &lt;package&gt;".</summary>
        public Task OpenAppInStore()
        {
            OutsideApp.Record("store", AppInfo.PackageName);
            return Task.CompletedTask;
        }
    }
}
