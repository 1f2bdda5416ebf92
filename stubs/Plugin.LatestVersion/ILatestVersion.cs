// Stands in for Plugin.LatestVersion.Abstractions.ILatestVersion.
using System.Threading.Tasks;

namespace Plugin.LatestVersion.Abstractions
{
    /// <summary>
    /// Lacks the plug-in's IsUsingLatestVersion.
    /// </summary>
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }

        Task<string> GetLatestVersionNumber();

        Task OpenAppInStore();
    }
}
