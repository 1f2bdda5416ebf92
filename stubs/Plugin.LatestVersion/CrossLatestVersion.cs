// Stands in for Plugin.LatestVersion.CrossLatestVersion.
namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        /// <summary>Typed as the stand-in, so the host reaches StoreVersion directly.</summary>
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }
}
