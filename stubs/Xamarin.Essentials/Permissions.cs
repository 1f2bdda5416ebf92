// Stands in for Xamarin.Essentials.Permissions: the device grants every permission unless the host denies it.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        static readonly HashSet<string> denied = new HashSet<string>();

        /// <summary>
        /// Called by the host: the device refuses (or grants again) a permission by name ("Camera",
        /// "Location", "Storage"). The Plugin.Permissions stand-in reads the same names.
        /// </summary>
        public static void SetDenied(string name, bool isDenied)
        {
            lock (denied)
            {
                if (isDenied)
                    denied.Add(name);
                else
                    denied.Remove(name);
            }
        }

        public static bool IsDenied(string name)
        {
            lock (denied)
                return denied.Contains(name);
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            /// <summary>The name the host denies it by.</summary>
            protected abstract string Name { get; }

            public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(IsDenied(Name) ? PermissionStatus.Denied : PermissionStatus.Granted);

            public Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class Camera : BasePermission
        {
            protected override string Name => "Camera";
        }

        public class LocationWhenInUse : BasePermission
        {
            protected override string Name => "Location";
        }

        public class LocationAlways : BasePermission
        {
            protected override string Name => "Location";
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }
}
