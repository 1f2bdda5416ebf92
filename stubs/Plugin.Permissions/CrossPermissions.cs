// Stands in for Plugin.Permissions.CrossPermissions: answered by the device stand-in (Xamarin.Essentials.Permissions.SetDenied).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Answer(permission));

        /// <summary>
        /// Unlike the plug-in, which prompts the user, this gives each permission's current answer
        /// without asking.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.Distinct().ToDictionary(p => p, Answer));

        static PermissionStatus Answer(Permission permission) =>
            Xamarin.Essentials.Permissions.IsDenied(permission.ToString()) ? PermissionStatus.Denied : PermissionStatus.Granted;
    }
}
