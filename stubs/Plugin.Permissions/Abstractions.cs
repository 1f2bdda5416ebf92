// Stands in for Plugin.Permissions.Abstractions' Permission and PermissionStatus.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
