// Stands in for Xamarin.Essentials.Permissions.
namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
    }
}
