// Device stand-in: one running phone. It sets up the Xamarin.Forms platform on its own UI loop,
// points the app's settings at a file and at the service, starts FENREVIA.OfertasApp.App, and
// carries out a person's commands on the screen the renderer draws. Program (the console) and the
// app's tests both drive it.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using FENREVIA.OfertasApp;
using Plugin.Settings;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AppSettings = FENREVIA.OfertasAPP.Negocio.Helpers.Settings;

namespace OfertasAppConsole
{
    public sealed class ConsoleDevice : IDisposable
    {
        public const string Help =
            "commands: type N TEXT | pick N K | toggle N | tap N | back | ok | cancel | show | help | quit";

        readonly UiLoop loop = new UiLoop();
        readonly ConsoleDialogs dialogs = new ConsoleDialogs();
        readonly List<AlertArguments> alerts = new List<AlertArguments>();
        readonly object subscriber = new object();
        Application app;
        string lastShown;

        /// <summary>Called with the screen each time it changes and the device is idle.</summary>
        public event Action<string> ScreenChanged;

        /// <summary>
        /// Starts the app. settingsFile holds the device's settings (saved login, remember me);
        /// serviceBaseAddress, when given, is saved there as the service the app calls.
        /// </summary>
        public static ConsoleDevice Start(string settingsFile, string serviceBaseAddress, Action<string> screenChanged = null)
        {
            if (settingsFile != null) CrossSettings.FilePath = settingsFile;
            if (serviceBaseAddress != null) AppSettings.ServiceBaseAddress = serviceBaseAddress;
            var device = new ConsoleDevice();
            if (screenChanged != null) device.ScreenChanged += screenChanged;
            device.loop.Crashed += e => device.Report("app error: " + e);
            device.loop.Idle += device.OnIdle;
            device.loop.Invoke(() =>
            {
                Device.PlatformServices = new ConsolePlatformServices(device.loop);
                Device.Info = new ConsoleDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                UserDialogs.Instance = device.dialogs;
                MessagingCenter.Subscribe<Page, AlertArguments>(device.subscriber, Page.AlertSignalName, (page, a) => device.alerts.Add(a));
                device.app = new App();
            });
            return device;
        }

        /// <summary>The screen as the renderer draws it now.</summary>
        public string Screen => loop.Invoke(() => Draw().Text);

        ScreenDrawing Draw() => ScreenDrawing.Draw(app, alerts.FirstOrDefault(), dialogs.Loading);

        void OnIdle()
        {
            string text = Draw().Text;
            if (text == lastShown) return;
            lastShown = text;
            ScreenChanged?.Invoke(text);
        }

        void Report(string message) => ScreenChanged?.Invoke(message);

        /// <summary>Runs f on the device's main thread (as the app's own code runs) and returns its result.</summary>
        public T OnDevice<T>(Func<T> f) => loop.Invoke(f);

        /// <summary>Shows the screen again even when it has not changed.</summary>
        public void Show() => loop.Post(_ => { lastShown = null; OnIdle(); }, null);

        /// <summary>Carries out one command on the UI thread; returns an error to show, or null.</summary>
        public string Do(string command)
        {
            return loop.Invoke(() =>
            {
                try { return Run(command.Trim()); }
                catch (Exception e) { return "error: " + e.Message; }
            });
        }

        /// <summary>Waits until the screen contains text (the device idle in between); throws with the screen on timeout.</summary>
        public string WaitFor(string text, int timeoutMs = 15000)
        {
            var watch = Stopwatch.StartNew();
            string screen;
            while (!(screen = Screen).Contains(text))
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("\"" + text + "\" not shown; the screen is:\n" + screen);
                Thread.Sleep(50);
            }
            return screen;
        }

        string Run(string command)
        {
            var words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "show";
            if (verb == "show") { lastShown = null; return null; }
            if (verb == "help") return Help;
            if (alerts.Count > 0)
            {
                if (verb != "ok" && verb != "cancel") return "an alert is open: ok (or cancel) first";
                var alert = alerts[0];
                alerts.RemoveAt(0);
                alert.SetResult(verb == "ok" && alert.Accept != null);
                return null;
            }
            if (verb == "ok" || verb == "cancel") return "no alert is open";
            if (verb == "back")
            {
                var nav = app.MainPage as NavigationPage;
                if (nav == null || nav.Navigation.NavigationStack.Count < 2) return "nothing to go back to";
                nav.SendBackButtonPressed();
                return null;
            }

            var drawing = Draw();
            if (words.Length < 2 || !int.TryParse(words[1], out int n) || n < 1 || n > drawing.Targets.Count)
                return "unknown command or number: " + command + "\n" + Help;
            var target = drawing.Targets[n - 1];
            string rest = words.Length > 2 ? words[2] : "";
            switch (verb)
            {
                case "type":
                    if (target.Control is Entry entry) entry.Text = rest;
                    else if (target.Control is SfAutoComplete ac) ac.Text = rest;
                    else return "[" + n + "] is not an entry";
                    return null;
                case "pick":
                    if (!int.TryParse(rest, out int k)) return "pick N K: K is the item's number";
                    if (target.Control is Picker picker)
                    {
                        if (k < 1 || k > picker.Items.Count) return "picker [" + n + "] has no item " + k;
                        picker.SelectedIndex = k - 1;
                    }
                    else if (target.Control is SfAutoComplete ac)
                    {
                        var suggestions = ac.Suggestions();
                        if (k < 1 || k > suggestions.Count) return "autocomplete [" + n + "] has no suggestion " + k;
                        ac.Text = suggestions[k - 1];
                    }
                    else return "[" + n + "] is not a picker";
                    return null;
                case "toggle":
                    if (!(target.Control is Switch sw)) return "[" + n + "] is not a switch";
                    sw.IsToggled = !sw.IsToggled;
                    return null;
                case "tap":
                    if (target.Control is VisualElement ve && !ve.IsEnabled) return "[" + n + "] is disabled";
                    switch (target.Control)
                    {
                        case Button b: ((IButtonController)b).SendClicked(); break;
                        case ToolbarItem t: ((IMenuItemController)t).Activate(); break;
                        case Image img: foreach (var tap in img.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(img); break;
                        case ListView lv: lv.NotifyRowTapped(target.Index, null); break;
                        default: return "[" + n + "] cannot be tapped";
                    }
                    return null;
            }
            return "unknown command: " + command + "\n" + Help;
        }

        public void Dispose()
        {
            loop.Invoke(() => MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName));
            loop.Stop();
        }
    }
}
