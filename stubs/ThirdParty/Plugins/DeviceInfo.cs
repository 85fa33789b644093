// Stand-in for Plugin.DeviceInfo (+ .Abstractions): the device is the machine the host runs on; the values are
// read from it (machine id, host name, OS version, DMI vendor/product) and the platform/idiom the host reports.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;
using Xamarin.Forms;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, Android, iOS, Windows, macOS, Tizen }
    public enum Idiom { Unknown, Phone, Tablet, Desktop, TV, Watch, Car }

    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        string DeviceName { get; }
        string Manufacturer { get; }
        string Version { get; }
        Platform Platform { get; }
        Idiom Idiom { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new MachineDeviceInfo();
    }

    sealed class MachineDeviceInfo : IDeviceInfo
    {
        /// <summary>The machine id (/etc/machine-id), else a hash of the host name: stable across runs.</summary>
        public string Id
        {
            get
            {
                var id = ReadFirstLine("/etc/machine-id") ?? ReadFirstLine("/var/lib/dbus/machine-id");
                if (!string.IsNullOrEmpty(id))
                    return id;
                using (var sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").Substring(0, 32).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Model and Manufacturer describe the host machine, falling back to the OS architecture
        /// and description when no DMI file can be read, whereas the real plugin reports the
        /// phone's own build model and manufacturer.
        /// </summary>
        public string Model => ReadFirstLine("/sys/class/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture.ToString();
        public string DeviceName => Environment.MachineName;
        public string Manufacturer => ReadFirstLine("/sys/class/dmi/id/sys_vendor") ?? RuntimeInformation.OSDescription;
        public string Version => Environment.OSVersion.Version.ToString();
        public Platform Platform => Enum.TryParse(Device.RuntimePlatform, true, out Platform p) ? p : Platform.Unknown;
        public Idiom Idiom => Enum.TryParse(Device.Idiom.ToString(), out Idiom i) ? i : Idiom.Unknown;

        static string ReadFirstLine(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return null;
                using (var reader = new StreamReader(path))
                {
                    var line = reader.ReadLine()?.Trim();
                    return string.IsNullOrEmpty(line) ? null : line;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
