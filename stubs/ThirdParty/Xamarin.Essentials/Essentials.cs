// Stand-in for Xamarin.Essentials (the package's netstandard build only throws NotImplementedInReferenceAssembly;
// the phone implements these). Here the phone is the console host: files live under a data folder
// (env SOLVOVIA_DATA, default ./data), the main thread is Xamarin.Forms' (Device), and what the app opens or
// shares (browser, launcher, share sheet) is recorded in HostLog for the host to act on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>Not part of Essentials: what the app asked the phone to open or share, in order, for the host.</summary>
    public static class HostLog
    {
        static readonly List<string> entries = new List<string>();

        /// <summary>Raised with (kind, target): ("browser", url), ("file", path), ("share-text", text), ("share-file", path).</summary>
        public static event Action<string, string> Opened;

        /// <summary>Every request so far, as "kind target".</summary>
        public static IReadOnlyList<string> Entries { get { lock (entries) return entries.ToArray(); } }

        internal static Task Record(string kind, string target)
        {
            lock (entries)
                entries.Add(kind + " " + target);
            Opened?.Invoke(kind, target);
            return Task.CompletedTask;
        }
    }

    public static class MainThread
    {
        /// <summary>Runs the action now when called on the main thread, otherwise posts it there.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(action);
            else
                action();
        }
    }

    public static class AppInfo
    {
        // The app is the Xamarin.Forms Application's assembly (the entry assembly before it exists).
        static AssemblyName App => (Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly()).GetName();

        public static string PackageName => App.Name;
        public static string VersionString => App.Version.ToString(3);
        public static string BuildString => App.Version.Revision.ToString(CultureInfo.InvariantCulture);
    }

    public static class FileSystem
    {
        static string Folder(string name)
        {
            var root = Environment.GetEnvironmentVariable("SOLVOVIA_DATA");
            var path = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : root, name));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string AppDataDirectory => Folder("AppData");
        public static string CacheDirectory => Folder("Cache");

        /// <summary>A file shipped with the app: looked up beside the running program.</summary>
        public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>Key/value settings kept in prefs.json in AppDataDirectory, read and written on every call.</summary>
    public static class Preferences
    {
        static readonly object gate = new object();
        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "prefs.json");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>() : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> values) => File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));

        static T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (gate)
            {
                if (!Load().TryGetValue(key, out var text) || text == null)
                    return defaultValue;
                try { return parse(text); }
                catch (FormatException) { return defaultValue; }
                catch (OverflowException) { return defaultValue; }
            }
        }

        static void Put(string key, string text)
        {
            lock (gate)
            {
                var values = Load();
                if (text == null)
                    values.Remove(key);
                else
                    values[key] = text;
                Save(values);
            }
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static string Get(string key, string defaultValue) => Get(key, defaultValue, t => t);
        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Get(key, defaultValue, t => int.Parse(t, Inv));
        public static long Get(string key, long defaultValue) => Get(key, defaultValue, t => long.Parse(t, Inv));
        public static double Get(string key, double defaultValue) => Get(key, defaultValue, t => double.Parse(t, Inv));
        public static DateTime Get(string key, DateTime defaultValue) => Get(key, defaultValue, t => DateTime.FromBinary(long.Parse(t, Inv)));

        public static void Set(string key, string value) => Put(key, value);
        public static void Set(string key, bool value) => Put(key, value.ToString(Inv));
        public static void Set(string key, int value) => Put(key, value.ToString(Inv));
        public static void Set(string key, long value) => Put(key, value.ToString(Inv));
        public static void Set(string key, double value) => Put(key, value.ToString("R", Inv));
        public static void Set(string key, DateTime value) => Put(key, value.ToBinary().ToString(Inv));

        public static bool ContainsKey(string key) { lock (gate) return Load().ContainsKey(key); }
        public static void Remove(string key) => Put(key, null);
    }

    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value) { text = value; return Task.CompletedTask; }
        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => HostLog.Record("browser", uri);
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => HostLog.Record("browser", uri);
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(OpenFileRequest request) => HostLog.Record("file", request.File.FullPath);
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request) => HostLog.Record("share-text", request.Text);
        public static Task RequestAsync(ShareFileRequest request) => HostLog.Record("share-file", request.File.FullPath);
    }
}
