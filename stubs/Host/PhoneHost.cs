// A stand-in for the phone (Android + the Forms renderer): starts the app, shows each page as a phone would
// (Appearing, dialogs, popups), prints the screen as text and plays a person's taps, typing and picks on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SolvoVia.Host
{
    public sealed class PhoneHost : IDisposable
    {
        public MainLoop Loop { get; private set; }
        public PhoneServices Services { get; private set; }
        public Application App { get; private set; }
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);
        public TimeSpan Cap { get; set; } = TimeSpan.FromSeconds(20);
        public string LastError { get; private set; }   // the "??" line of the last command, or null
        readonly Func<Application> create;
        readonly List<object> dialogs = new List<object>();   // open alerts, action sheets, prompts; last on top
        readonly List<string> notes = new List<string>();     // crashes etc., shown once on the next screen
        readonly ConditionalWeakTable<Element, Dictionary<object, Element>> itemViews = new ConditionalWeakTable<Element, Dictionary<object, Element>>();
        List<Page> shown = new List<Page>();
        readonly HashSet<Page> ever = new HashSet<Page>();   // every page shown, whose timers end with the phone
        readonly List<string> opened = new List<string>();   // what the app opened or shared (browser, file, share sheet)
        int openedShown;                                      // entries before this were shown after an earlier command
        /// <summary>Everything the app asked the phone to open or share, as "kind target" (browser URL, file PATH ...).</summary>
        public IReadOnlyList<string> Opened { get { lock (opened) return opened.ToArray(); } }

        public PhoneHost(string dataDir = null, string wbsUrl = null, Func<Application> createApp = null)
        {
            if (dataDir != null) Environment.SetEnvironmentVariable("SOLVOVIA_DATA", Directory.CreateDirectory(dataDir).FullName);
            if (wbsUrl != null) Environment.SetEnvironmentVariable("SOLVOVIA_WBS_URL", wbsUrl);
            create = createApp ?? (() => new SolvoVia.App());
        }

        /// <summary>Sets Forms up as Forms.Init does, loads the app, waits until it is idle and returns the screen.</summary>
        public string Start()
        {
            HttpWatch.Begin();
            Loop = new MainLoop { AfterEach = UpdateShown, Crashed = e => Note("crash: " + e) };
            Device.PlatformServices = Services = new PhoneServices(Loop, u => Record("browser", u));
            Xamarin.Essentials.HostLog.Opened += Record;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            DependencyService.Register<IDeserializer, PhoneProperties>();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Open(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Open(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => Open(a));
            Loop.Call(() => { App = create(); Application.Current = App; UpdateShown(); App.SendStart(); return 0; });
            WaitIdle();
            return Screen();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Xamarin.Essentials.HostLog.Opened -= Record;
            Loop?.Stop();
            Plugin.Fingerprint.CrossFingerprint.SensorAvailable = false;   // the next phone has no enrolled sensor until told
            // The app's process ends with the phone: its pages' timers (session logout ...) stop too.
            foreach (var p in ever)
                foreach (var f in p.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(p) is System.Timers.Timer t) t.Dispose();
        }

        void Record(string kind, string target) { lock (opened) opened.Add(kind + " " + target); }
        /// <summary>
        /// Alerts, sheets and prompts draw nothing here, unlike Android, which shows a native
        /// dialog; the page's awaited task stays unresolved until an answer or back command sets
        /// its result.
        /// </summary>
        void Open(object dialog) { lock (dialogs) dialogs.Add(dialog); Loop.LastWork = Environment.TickCount64; }
        void Note(string s) { lock (notes) notes.Add(s.Split('\n')[0] + (s.Contains('\n') ? " " + s.Split('\n')[1].Trim() : "")); Console.Error.WriteLine(s); }

        /// <summary>The page on screen: the top modal page, else the main page, down through navigation pages.</summary>
        public Page CurrentPage => Loop.Call(() => { UpdateShown(); return shown.LastOrDefault(); }, true);

        // What the renderer does as pages come and go: enables the shown ones and sends Disappearing/Appearing.
        void UpdateShown()
        {
            for (int round = 0; App != null && round < 10; round++)
            {
                var now = new List<Page>();
                for (Page p = App.NavigationProxy.ModalStack.LastOrDefault() ?? App.MainPage; p != null && !now.Contains(p);
                     p = p is FlyoutPage f ? f.Detail : (p as IPageContainer<Page>)?.CurrentPage) now.Add(p);
                if (now.SequenceEqual(shown)) return;
                var gone = shown.Except(now).ToList();
                shown = now;
                foreach (var p in gone) p.SendDisappearing();
                foreach (var p in now) { p.IsPlatformEnabled = true; ever.Add(p); }
                foreach (var p in now) p.SendAppearing();
            }
        }

        // ---- commands ----

        /// <summary>Runs one command line and returns the screen after the app is idle again.</summary>
        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            string cmd = Word(ref line), error = null;
            try
            {
                switch (cmd)
                {
                    case "show": break;
                    case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line, CultureInfo.InvariantCulture))); break;
                    case "waitfor":
                        var parts = line.Split(' ');
                        double secs = 30;
                        if (parts.Length > 1 && double.TryParse(parts[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out secs)) line = string.Join(" ", parts[..^1]);
                        else secs = 30;
                        if (!WaitFor(line, TimeSpan.FromSeconds(secs))) error = $"?? not seen in {secs} s: {line}";
                        break;
                    default:
                        lock (opened) openedShown = opened.Count;  // an action: what was opened before is off the screen
                        error = Loop.Call(() => Act(cmd, line));
                        break;
                }
            }
            catch (Exception e) { error = $"?? the app threw {e.GetType().Name}: {e.Message}"; Console.Error.WriteLine(e); }
            if (!WaitIdle()) Note($"still busy after {Cap.TotalSeconds} s");
            LastError = error;
            return (error == null ? "" : error + "\n") + Screen();
        }

        static string Word(ref string s)
        {
            int i = s.IndexOf(' ');
            string w = i < 0 ? s : s.Substring(0, i);
            s = i < 0 ? "" : s.Substring(i + 1).Trim();
            return w;
        }

        string Act(string cmd, string rest)
        {
            switch (cmd)
            {
                case "back": return Back();
                case "link": App.SendOnAppLinkRequestReceived(new Uri(rest)); return null;
                case "answer": return Answer(rest);
                // Android's SMS receiver hands each incoming message to the app on its main thread.
                case "sms": SolvoVia.Events.GlobalEvents.RaiseSMSReceived(Word(ref rest), rest); return null;
                case "fingerprint":
                    if (rest != "on" && rest != "off") return "?? fingerprint on|off";
                    Plugin.Fingerprint.CrossFingerprint.SensorAvailable = rest == "on"; return null;
                case "tap": case "type": case "pick": break;
                default: return $"?? unknown command {cmd} (tap, type, pick, back, link, answer, sms, fingerprint, wait, waitfor, show, quit)";
            }
            lock (dialogs) if (dialogs.Count > 0) return "?? a dialog is open: answer it first";
            string name = cmd == "tap" ? rest : Word(ref rest);
            int hash = name.LastIndexOf('#'), index = -1;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash); else { hash = -1; index = -1; }
            var e = Find(name);
            if (e == null) return $"?? no view named or reading {name} on the screen";
            if (e is VisualElement v && !v.IsEnabled) return $"?? {name} is disabled";
            if (cmd == "type") return TypeInto(e, rest);
            if (cmd == "tap" && index < 0) return Tap(e) ? null : $"?? nothing happens on tapping {name}";
            var items = Items(e);
            if (items == null) return $"?? {name} has no items";
            if (cmd == "pick")
            {
                index = items.FindIndex(t => t.text == rest || t.text == Q(rest));
                if (index < 0 && !int.TryParse(rest, out index)) index = items.FindIndex(t => t.text.Contains(rest));
            }
            if (index < 0 || index >= items.Count) return $"?? {name} has no item {rest}{(hash >= 0 ? "#" + index : "")}";
            PickItem(e, index, items[index].item);
            return null;
        }

        string Back()
        {
            object d;
            lock (dialogs) d = dialogs.LastOrDefault();
            // Back on an open dialog answers it with its cancel button, so an alert gives false
            // and a prompt null, as dismissing the dialog on Android does.
            if (d != null) return Answer(d is AlertArguments a ? a.Cancel : d is ActionSheetArguments s ? s.Cancel : (d as PromptArguments).Cancel);
            var modal = App.NavigationProxy.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) App.NavigationProxy.PopModalAsync(); }
            else if (App.MainPage?.SendBackButtonPressed() != true) Note("back on the first page: Android closes the app");
            return null;
        }

        string Answer(string text)
        {
            object d;
            lock (dialogs) d = dialogs.LastOrDefault();
            switch (d)
            {
                case null: return "?? no dialog is open";
                case AlertArguments a:
                    if (text != a.Accept && text != a.Cancel && text != "") return $"?? the alert has no button {text}";
                    a.SetResult(text == a.Accept && text != ""); break;
                case ActionSheetArguments s:
                    if (!s.Buttons.Append(s.Cancel).Append(s.Destruction).Contains(text)) return $"?? the sheet has no button {text}";
                    s.SetResult(text); break;
                case PromptArguments p: p.SetResult(text == p.Cancel ? null : text); break;
            }
            lock (dialogs) dialogs.Remove(d);
            return null;
        }

        bool Tap(Element e)
        {
            for (var x = e; x is View; x = x.Parent)
            {
                switch (x)
                {
                    case Button b: b.SendClicked(); return true;
                    case ImageButton ib: ib.SendClicked(); return true;
                    case CheckBox c: c.IsChecked = !c.IsChecked; return true;
                    case Switch s: s.IsToggled = !s.IsToggled; return true;
                }
                var send = x.GetType().GetMethod("SendClicked", System.Type.EmptyTypes);
                if (send != null) { Call(() => send.Invoke(x, null)); return true; }
                var tap = ((View)x).GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null) { tap.SendTapped((View)x); return true; }
                if (x != e && x is VisualElement v && !v.IsEnabled) return false;
            }
            return false;
        }

        static void Call(Action a)
        {
            try { a(); } catch (TargetInvocationException t) { ExceptionDispatchInfo.Capture(t.InnerException).Throw(); }
        }

        // A person focuses the field, clears it, types the text one character at a time and leaves it.
        string TypeInto(Element e, string text)
        {
            var p = e.GetType().GetProperty("Text") is { CanWrite: true } tp && tp.PropertyType == typeof(string) ? tp : e.GetType().GetProperty("Value") ?? e.GetType().GetProperty("Date");
            if (!(e is VisualElement ve) || p == null || !p.CanWrite) return $"?? cannot type into {e.GetType().Name}";
            ve.SetValue(VisualElement.IsFocusedPropertyKey, true);
            if (e is InputView iv)
            {
                iv.Text = "";
                foreach (char ch in text)
                    if (iv.MaxLength < 0 || (iv.Text ?? "").Length < iv.MaxLength) iv.Text = (iv.Text ?? "") + ch;
            }
            else
            {
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                Call(() => p.SetValue(e, t == typeof(object) ? double.Parse(text, CultureInfo.InvariantCulture) : Convert.ChangeType(text, t, CultureInfo.InvariantCulture)));
            }
            (e as Entry)?.SendCompleted();
            (e as Editor)?.SendCompleted();
            ve.SetValue(VisualElement.IsFocusedPropertyKey, false);
            return null;
        }

        // Selects the item (raising the control's selection and tap events) as a finger on that row would.
        void PickItem(Element e, int index, object item)
        {
            if (e is Picker pk) { pk.SelectedIndex = index; return; }
            if (e is ListView lv)
            {
                var cell = ((ITemplatedItemsView<Cell>)lv).TemplatedItems[index];
                lv.NotifyRowTapped(index, cell);
                // A row that cannot be selected is worked through its one button (the favourites' "⋮").
                if (lv.SelectionMode == ListViewSelectionMode.None && cell is ViewCell vc && Tree(vc.View).Where(x => x.GetType().GetMethod("SendClicked", System.Type.EmptyTypes) != null).ToList() is { Count: 1 } one) Tap(one[0]);
                return;
            }
            if (Prop(e, "SelectionMode")?.ToString() != "None")
            {
                foreach (var name in new[] { "SelectedIndex", "Position" })
                    if (e.GetType().GetProperty(name) is { CanWrite: true } pi && pi.PropertyType == typeof(int)) { Call(() => pi.SetValue(e, index)); break; }
                if (e.GetType().GetProperty("SelectedItem") is { CanWrite: true } si) Call(() => si.SetValue(e, item));
            }
            if (ItemView(e, item) is Element view)
                foreach (var x in Tree(view).OfType<View>())
                    if (x.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap) { tap.SendTapped(x); break; }
        }

        static IEnumerable<Element> Tree(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Tree));

        // ---- waiting ----

        /// <summary>Runs until, for Quiet (300 ms), no main-thread work ran or is queued, no HTTP request is in
        /// flight, the process used under half a core (no background thread at work) and no busy indicator runs
        /// on the screen; gives up after Cap (20 s) and returns false.</summary>
        public bool WaitIdle()
        {
            long end = Environment.TickCount64 + (long)Cap.TotalMilliseconds, quietSince = Environment.TickCount64;
            var cpu = Cpu();
            while (true)
            {
                Thread.Sleep(50);
                long now = Environment.TickCount64;
                var c = Cpu();
                bool busy = Loop.Pending || HttpWatch.InFlight > 0 || (c - cpu).TotalMilliseconds > 25 || Loop.Call(BusyOnScreen, true);
                cpu = c;
                if (busy) quietSince = now;
                else if (now - quietSince >= Quiet.TotalMilliseconds && now - Loop.LastWork >= Quiet.TotalMilliseconds) return true;
                if (now >= end) return false;
            }
        }

        static TimeSpan Cpu() { using var p = System.Diagnostics.Process.GetCurrentProcess(); return p.TotalProcessorTime; }

        /// <summary>Runs until the text shows on the screen (true), or the time is up (false).</summary>
        public bool WaitFor(string text, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (!Screen().Contains(text))
            {
                if (DateTime.UtcNow > end) return false;
                Thread.Sleep(100);
            }
            return true;
        }

        bool BusyOnScreen() => (CurrentPage?.IsBusy ?? false) || Scan().Any(n =>
            n.E is ActivityIndicator a ? a.IsRunning : !(n.E is Page) && Prop(n.E, "IsBusy") is true);

        // ---- the screen ----

        sealed class Node { public Element E; public string Name; public bool Popup; }

        /// <summary>The visible view with this x:Name (on the page or an open popup), else the one whose text reads
        /// so (a button's caption), else an unnamed one of that type, or null.</summary>
        public Element Find(string name) => Loop.Call(() =>
        {
            var all = Scan();
            var nodes = all.SkipWhile(n => !n.Popup).Concat(all.TakeWhile(n => !n.Popup)).ToList();  // an open popup is on top
            return (nodes.FirstOrDefault(n => n.Name == name) ?? nodes.FirstOrDefault(n => !n.Popup && Describe(n.E) == Q(name))
                ?? nodes.FirstOrDefault(n => n.Name == null && n.E.GetType().Name == name))?.E;  // an unnamed view ("- SfTabView") by its type
        }, true);

        // Every visible element of the page, then of each open popup, in tree order, with its x:Name.
        List<Node> Scan()
        {
            var nodes = new List<Node>();
            var names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
            var page = CurrentPage;
            if (page == null) return nodes;
            Learn(page, names);
            foreach (var c in ((IElementController)page).LogicalChildren) Walk(c, names, nodes);
            for (int i = 0; i < nodes.Count; i++)
                if (!nodes[i].Popup && nodes[i].E.GetType().Name == "SfPopupLayout" && Prop(nodes[i].E, "IsOpen") is true && PopupContent(nodes[i].E) is Element content)
                {
                    nodes.Add(new Node { E = nodes[i].E, Name = nodes[i].Name, Popup = true });
                    Walk(content, names, nodes);
                }
            return nodes;
        }

        void Walk(Element e, Dictionary<object, string> names, List<Node> nodes)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            Learn(e, names);
            names.TryGetValue(e, out var name);
            nodes.Add(new Node { E = e, Name = name });
            if (e is ListView || e is ItemsView || e is Picker) return;
            foreach (var c in ((IElementController)e).LogicalChildren) Walk(c, names, nodes);
        }

        // x:Name of views: the app's classes keep them in fields; templates and XAML keep them in name scopes.
        void Learn(Element e, Dictionary<object, string> names)
        {
            for (var t = e.GetType(); t != null && t.Assembly == App.GetType().Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.Contains('<') && f.GetValue(e) is Element x) names.TryAdd(x, f.Name);
            if (NameScope.GetNameScope(e) is NameScope scope &&
                typeof(NameScope).GetField("_values", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(scope) is Dictionary<object, string> values)
                foreach (var kv in values) names.TryAdd(kv.Key, kv.Value);
        }

        static Element PopupContent(Element popup)
        {
            var native = popup.GetType().GetRuntimeProperties().FirstOrDefault(p => p.Name == "NativeObject")?.GetValue(popup);
            return native?.GetType().GetField("formsPopupViewContentTemplate", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(native) as Element;
        }

        static object Prop(object o, string name) =>
            o?.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)?.GetValue(o);

        /// <summary>The screen as text: the page, its visible views (name, type, text), open popups, then dialogs,
        /// what the app opened or shared, and crashes.</summary>
        public string Screen() => Loop.Call(Render, true);

        string Render()
        {
            var sb = new StringBuilder();
            var page = CurrentPage;
            sb.AppendLine($"== {page?.GetType().Name ?? "(no page)"}{(string.IsNullOrEmpty(page?.Title) ? "" : " \"" + page.Title + "\"")}");
            var printed = new Dictionary<Element, int>();
            foreach (var n in Scan())
            {
                if (n.Popup) { sb.AppendLine($"== popup {n.Name ?? "-"}" + (Prop(Prop(n.E, "PopupView"), "HeaderTitle") is string h && h != "" ? " " + Q(h) : "")); continue; }
                int depth = 0;
                for (var p = n.E.Parent; p != null && depth == 0; p = p.Parent) if (printed.TryGetValue(p, out var d)) depth = d + 1;
                var items = Items(n.E);
                var text = Describe(n.E);
                if (n.Name == null && text == null && items == null) continue;
                printed[n.E] = depth;
                string pad = new string(' ', 2 * depth);
                sb.Append(pad).Append(n.Name ?? "-").Append(' ').Append(n.E.GetType().Name);
                if (text != null) sb.Append(' ').Append(text);
                if (n.E is VisualElement v && !v.IsEnabled) sb.Append(" [disabled]");
                if (items != null)
                {
                    int sel = Selected(n.E, items);
                    sb.Append($" ({items.Count} items{(sel >= 0 ? ", selected #" + sel : "")})");
                    for (int i = 0; i < items.Count; i++) sb.AppendLine().Append(pad).Append($"  #{i} {items[i].text}");
                }
                sb.AppendLine();
            }
            lock (dialogs)
                foreach (var d in dialogs)
                    sb.AppendLine(d switch
                    {
                        AlertArguments a => $"== alert {Q(a.Title)}: {Q(a.Message)} {Buttons(a.Accept, a.Cancel)}",
                        ActionSheetArguments s => $"== sheet {Q(s.Title)}: {Buttons(s.Buttons.Append(s.Destruction).Append(s.Cancel).ToArray())}",
                        PromptArguments p => $"== prompt {Q(p.Title)}: {Q(p.Message)} {Buttons(p.Accept, p.Cancel)}",
                        _ => ""
                    });
            lock (opened) foreach (var u in opened.Skip(openedShown)) sb.AppendLine("== opened " + u);
            if (Xamarin.Essentials.Clipboard.GetTextAsync().Result is string clip) sb.AppendLine("== clipboard " + Q(clip));
            lock (notes) { foreach (var s in notes) sb.AppendLine("!! " + s); notes.Clear(); }
            return sb.ToString();
        }

        static string Q(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        static string Buttons(params string[] b) => string.Concat(b.Where(x => x != null).Select(x => "[" + x + "] ")).TrimEnd();

        // The text a person reads on a view; null for views that show none (layouts, images).
        static string Describe(Element e)
        {
            switch (e)
            {
                case Label l: return Q(l.FormattedText?.ToString() ?? l.Text);
                case InputView i:
                    var text = i is Entry { IsPassword: true } ? new string('•', (i.Text ?? "").Length) : i.Text;
                    return Q(text) + (string.IsNullOrEmpty(i.Text) && !string.IsNullOrEmpty(i.Placeholder) ? " (" + i.Placeholder + ")" : "");
                case Button b: return Q(b.Text);
                case Switch s: return s.IsToggled ? "on" : "off";
                case CheckBox c: return c.IsChecked ? "[x]" : "[ ]";
                case DatePicker d: return d.Date.ToString("yyyy-MM-dd");
                case Picker p: return p.SelectedIndex >= 0 ? Q(p.Items[p.SelectedIndex]) : "(" + p.Title + ")";
                case ActivityIndicator a: return a.IsRunning ? "(busy)" : null;
                case TextCell t: return Q(t.Text) + (t.Detail != null ? " " + Q(t.Detail) : "");
                case Page _: return null;
            }
            if (Prop(e, "IsBusy") is bool busy) return busy ? "(busy)" : null;
            var parts = new[] { "Text", "Value", "IsChecked" }.Select(n => Prop(e, n)).Where(v => v != null && !(v is Element))
                .Select(v => v is string s ? Q(s) : Convert.ToString(v, CultureInfo.InvariantCulture)).ToList();
            return parts.Count == 0 ? null : string.Join(" ", parts);
        }

        // The items of a list-like control and how each one reads, or null for other views.
        List<(object item, string text)> Items(Element e)
        {
            if (e is Picker pk) return pk.Items.Select((t, i) => (pk.ItemsSource?[i] ?? (object)t, Q(t))).ToList();
            if (e is ListView lv) return ((ITemplatedItemsView<Cell>)lv).TemplatedItems.Select(c => (c.BindingContext, Flat(c))).ToList();
            if (!((Prop(e, "ItemsSource") ?? Prop(e, "DataSource") ?? Prop(e, "Items")) is IEnumerable src) || src is string) return null;
            var member = Prop(e, "DisplayMemberPath") as string;
            return src.Cast<object>().Select(it => (it, ItemView(e, it) is Element v ? Flat(v)
                : Q((member != null ? Prop(it, member) : Prop(it, "Title") ?? Prop(it, "Text") ?? it)?.ToString()))).ToList();
        }

        // The view made for an item from the control's ItemTemplate, kept so the screen and a tap use the same one.
        Element ItemView(Element e, object item)
        {
            var template = Prop(e, "ItemTemplate") as DataTemplate;
            if (template == null || item == null) return null;
            // No renderer builds item views here, so each item gets its own view from the
            // template, parented to the control and cached per control in a weak table; Render
            // reads and PickItem taps this same copy rather than a view a real renderer would
            // make.
            var views = itemViews.GetOrCreateValue(e);
            if (!views.TryGetValue(item, out var v))
            {
                if (template is DataTemplateSelector sel) template = sel.SelectTemplate(item, e);
                v = template.CreateContent() as Element;
                if (v is ViewCell vc) v = vc.View;
                if (v == null) return null;
                v.BindingContext = item;
                v.Parent = e;
                views[item] = v;
            }
            return v;
        }

        // An item's texts on one line.
        static string Flat(Element e) =>
            string.Join(" | ", (e is ViewCell vc ? Tree(vc.View) : Tree(e)).Where(x => !(x is VisualElement v && !Visible(v))).Select(Describe).Where(t => t != null));

        static bool Visible(VisualElement v)
        {
            for (Element x = v; x is VisualElement ve; x = x.Parent) if (!ve.IsVisible) return false;
            return true;
        }

        static int Selected(Element e, List<(object item, string text)> items)
        {
            foreach (var n in new[] { "SelectedIndex", "Position" }) if (Prop(e, n) is int i) return i;
            var s = Prop(e, "SelectedItem");
            return s == null ? -1 : items.FindIndex(t => Equals(t.item, s));
        }
    }
}
