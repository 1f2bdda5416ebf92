// Stands in for Xamarin.Essentials.Connectivity: internet is on unless the host cuts it.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        /// <summary>Set by the host to cut (None) or restore (Internet) the network.</summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }
}
