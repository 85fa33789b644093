// A stand-in for the phone (Android + the Forms renderer): the main-thread loop, timers, animation ticker,
// device facts and the platform services that Xamarin.Forms asks the phone for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Host
{
    /// <summary>The phone's UI thread: runs posted work and due timers one at a time, and is the
    /// SynchronizationContext there, so awaits on it come back to it.</summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<(long due, int every, Func<bool> tick)> timers = new List<(long, int, Func<bool>)>();
        readonly Thread thread;
        bool stop, running;
        public long LastWork = Environment.TickCount64;  // when app work last ran (ms)
        public Action AfterEach;                           // the host's look at the screen after each piece of work
        public Action<Exception> Crashed;

        public MainLoop() { thread = new Thread(Run) { IsBackground = true, Name = "main" }; thread.Start(); }
        public bool OnLoop => Thread.CurrentThread == thread;
        public bool Pending { get { lock (gate) return running || queue.Count > 0; } }
        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state) => Call(() => { d(state); return 0; });

        public void Enqueue(Action a) { lock (gate) { queue.Enqueue(a); Monitor.PulseAll(gate); } }

        public void StartTimer(TimeSpan every, Func<bool> tick)
        {
            int ms = Math.Max(1, (int)every.TotalMilliseconds);
            lock (gate) { timers.Add((Environment.TickCount64 + ms, ms, tick)); Monitor.PulseAll(gate); }
        }

        /// <summary>Runs f on the loop and waits for it; quiet work (the host looking) does not count as app work.</summary>
        public T Call<T>(Func<T> f, bool quiet = false)
        {
            if (OnLoop) return f();
            T result = default; ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            Action a = () => { try { result = f(); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } finally { done.Set(); } };
            Enqueue(quiet ? new Quiet(a).Run : a);
            done.Wait();
            error?.Throw();
            return result;
        }

        sealed class Quiet { readonly Action a; public Quiet(Action a) => this.a = a; public void Run() => a(); }

        public void Stop() { lock (gate) { stop = true; Monitor.PulseAll(gate); } }

        void Run()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    running = false;
                    while (next == null)
                    {
                        if (stop) return;
                        if (queue.Count > 0) { next = queue.Dequeue(); break; }
                        long now = Environment.TickCount64, wait = Timeout.Infinite;
                        for (int i = 0; i < timers.Count && next == null; i++)
                        {
                            var t = timers[i];
                            if (t.due <= now)
                            {
                                timers.RemoveAt(i);
                                next = () => { if (t.tick()) lock (gate) timers.Add((Environment.TickCount64 + t.every, t.every, t.tick)); };
                            }
                            else wait = wait < 0 ? t.due - now : Math.Min(wait, t.due - now);
                        }
                        if (next == null) Monitor.Wait(gate, (int)wait);
                    }
                    running = true;
                }
                try { next(); }
                catch (Exception e) { Crashed?.Invoke(e); }
                if (!(next.Target is Quiet)) LastWork = Environment.TickCount64;
                try { AfterEach?.Invoke(); } catch (Exception e) { Crashed?.Invoke(e); }
            }
        }
    }

    /// <summary>What Forms.Init sets on a phone: Device.PlatformServices.</summary>
    public sealed class PhoneServices : IPlatformServices
    {
        readonly MainLoop loop;
        readonly Action<string> open;  // Device.OpenUri: the phone's browser
        public bool Quit;
        public PhoneServices(MainLoop loop, Action<string> open) { this.loop = loop; this.open = open; }

        public bool IsInvokeRequired => !loop.OnLoop;
        /// <summary>
        /// Always Light in this stub, whereas Android reports Dark when the phone's dark theme is
        /// on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken token) => new HttpClient().GetStreamAsync(uri, token);
        /// <summary>
        /// Throws in this stub, whereas Android returns isolated storage, so anything that asks for
        /// this store, such as image caching, fails here.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no image cache on this phone");
        public void OpenUriAction(Uri uri) => open(uri.ToString());
        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);
        /// <summary>
        /// Only sets a flag in this stub, whereas Android finishes the activity; the app keeps
        /// running.
        /// </summary>
        public void QuitApplication() => Quit = true;
        // Android's sizes in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Header => 14, NamedSize.Title => 24, NamedSize.Subtitle => 16,
            NamedSize.Caption => 12, _ => 14
        };
        // No renderer measures text; a line of text is about 8 dp a character and 20 dp high.
        public SizeRequest GetNativeSize(VisualElement view, double w, double h)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            return new SizeRequest(new Size(Math.Min(double.IsInfinity(w) ? 360 : w, 8 * text.Length + 16), 20 + 20));
        }
    }

    /// <summary>Drives animations at about 60 frames a second on the main loop.</summary>
    sealed class PhoneTicker : Ticker
    {
        bool on;
        protected override void EnableTimer() { on = true; Device.StartTimer(TimeSpan.FromMilliseconds(16), () => { if (on) SendSignals(); return on; }); }
        protected override void DisableTimer() => on = false;
    }

    sealed class PhoneInfo : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);
        public override Size ScaledScreenSize => new Size(360, 780);
        public override double ScalingFactor => 3;
    }

    /// <summary>The Android head's system styles (none are themed here).</summary>
    public sealed class PhoneResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty in this stub, while Android supplies the Device.Styles entries (TitleStyle,
        /// BodyStyle ...), so dynamic references to them find nothing here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties, kept as JSON in the data folder as the phone keeps them in its files.</summary>
    public sealed class PhoneProperties : IDeserializer
    {
        static string File => Path.Combine(Environment.GetEnvironmentVariable("SOLVOVIA_DATA") ?? ".", "properties.json");
        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> d = new Dictionary<string, object>();
            if (System.IO.File.Exists(File))
                foreach (var p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
                    d[p.Name] = p.Value.ValueKind switch
                    {
                        JsonValueKind.String => p.Value.GetString(), JsonValueKind.True => true, JsonValueKind.False => false,
                        JsonValueKind.Number => p.Value.TryGetInt64(out var l) ? l : (object)p.Value.GetDouble(), _ => null
                    };
            return Task.FromResult(d);
        }
        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(properties));
            return Task.CompletedTask;
        }
    }

    /// <summary>Counts HTTP requests in flight in this process (the app's web-service calls), from .NET's own
    /// HttpClient diagnostics events.</summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public static int InFlight;
        static int started;
        public static void Begin() { if (Interlocked.Exchange(ref started, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new HttpWatch()); }
        public void OnNext(DiagnosticListener l)
        {
            if (l.Name == "HttpHandlerDiagnosticListener")
                l.Subscribe(this, (Predicate<string>)(n => n == "System.Net.Http.Request" || n == "System.Net.Http.Response"));
        }
        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref InFlight);
            else Interlocked.Decrement(ref InFlight);
        }
        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}
