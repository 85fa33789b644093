// Stand-in for Plugin.Permissions (+ .Abstractions): the host plays a phone whose user grants every permission,
// so every check and request answers Granted and no rationale is needed.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Only three permissions exist in this stub; the real enum also has camera, contacts,
    /// microphone and others.
    /// </summary>
    public enum Permission { Location, Sms, Storage }
    public enum PermissionStatus { Unknown, Denied, Granted }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission { }
    public class SmsPermission : BasePermission { }
    public class StoragePermission : BasePermission { }
    public class SharePermission : BasePermission { }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantingPermissions();
    }

    sealed class GrantingPermissions : IPermissions
    {
        static readonly Task<PermissionStatus> Granted = Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Granted;
        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() => Granted;
        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() => Granted;
        /// <summary>
        /// Nothing is shown to the person, unlike the real plugin, which opens the system dialog;
        /// Distinct keeps one entry per permission.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
            Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);
    }
}
