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

        /// <summary>The store answers over the network, so the answer comes later, never within the caller's step.</summary>
        public async Task<string> GetLatestVersionNumber()
        {
            await Task.Yield();
            return StoreVersion ?? InstalledVersionNumber;
        }

        /// <summary>Recorded in OutsideApp as "store: &lt;package&gt;".</summary>
        public Task OpenAppInStore()
        {
            OutsideApp.Record("store", AppInfo.PackageName);
            return Task.CompletedTask;
        }
    }
}
