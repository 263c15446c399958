// Device stand-in: what a Xamarin.Forms platform (Forms.Init on a phone) gives the shared code,
// for a console: platform services on the UI loop, empty system resources, a screen size, a
// ticker for animations, and the loading dialog of Acr.UserDialogs kept for the renderer.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OfertasAppConsole
{
    class ConsolePlatformServices : IPlatformServices
    {
        readonly UiLoop loop;
        public ConsolePlatformServices(UiLoop loop) { this.loop = loop; }

        public bool IsInvokeRequired => Thread.CurrentThread != loop.Thread;
        public string RuntimePlatform => "Console";
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new LoopTicker(loop);
        public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Hex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The sizes are fixed here; targetElementType and useOldSizes are ignored, where a phone
        /// works them out from its own fonts.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        // Text has no pixels here: one line, as wide as the constraint allows.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 100 : widthConstraint, 20));

        /// <summary>
        /// Every URI gives an empty stream here, where a phone downloads it, so an image loaded
        /// from a URI has no content.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(Stream.Null);
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the console device");
        /// <summary>
        /// Opening a URI does nothing here, where a phone hands it to another app.
        /// </summary>
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() => loop.Stop();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class LoopTicker : Ticker
    {
        readonly UiLoop loop;
        Timer timer;
        public LoopTicker(UiLoop loop) { this.loop = loop; }
        protected override void EnableTimer() => timer = new Timer(_ => loop.Post(__ => SendSignals(16), null), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    class ConsoleDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>Acr.UserDialogs on the console: the loading text, shown by the renderer until hidden.</summary>
    class ConsoleDialogs : IUserDialogs
    {
        public volatile string Loading;
        public void ShowLoading(string title) => Loading = title ?? "";
        public void HideLoading() => Loading = null;
    }
}
