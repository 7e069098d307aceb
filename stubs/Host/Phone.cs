// Stand-in for the phone: no Xamarin.Forms platform (Android, iOS, GTK, WPF) runs here, so this
// does the platform's part and no more, and writes what the phone would show: the spinner, the
// alerts and the WebView's navigations. It fetches nothing: the game server isn't reachable.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AnaOyun.Host
{
    public class Phone : IPlatformServices, ISystemResourcesProvider
    {
        public static void Main()
        {
            var web = Start(Console.Out);
            string url;
            while ((url = Console.ReadLine()) != null)
                Navigate(web, url, Console.Out);
        }

        public static WebView Start(TextWriter output)
        {
            Device.PlatformServices = new Phone();
            DependencyService.Register<ISystemResourcesProvider, Phone>();
            MessagingCenter.Subscribe<Page, AlertArguments>(output, Page.AlertSignalName, (sender, alert) =>
            {
                output.WriteLine($"alert: {alert.Title}: {alert.Message} [{alert.Cancel}]");
                // Every alert is answered at once as if its cancel button were pressed; on a phone
                // the task stays open until the user taps.
                alert.SetResult(false);
            });

            var page = new AnaOyun.Application().MainPage;
            var grid = (Grid)((ContentPage)page).Content;
            var web = grid.Children.OfType<WebView>().Single();
            var spinner = grid.Children.OfType<ActivityIndicator>().Single();
            void ShowSpinner() => output.WriteLine(spinner.IsVisible ? "spinner: shown" : "spinner: hidden");
            ShowSpinner();
            spinner.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(spinner.IsVisible))
                    ShowSpinner();
            };

            page.IsPlatformEnabled = true;
            if (web.Source is UrlWebViewSource source)
                Navigate(web, source.Url, output);
            web.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(web.Source))
                    Navigate(web, ((UrlWebViewSource)web.Source).Url, output);
            };
            return web;
        }

        /// <summary>
        /// A navigation of the page: the app may cancel it; a javascript: URL runs in the page.
        /// </summary>
        public static void Navigate(WebView web, string url, TextWriter output)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)web).SendNavigating(navigating);
            if (navigating.Cancel)
                output.WriteLine("cancelled: " + url);
            else if (url.StartsWith("javascript:"))
                output.WriteLine("script: " + url.Substring("javascript:".Length));
            else
            {
                output.WriteLine("loaded: " + url);
                ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, navigating.Source, url, WebNavigationResult.Success));
            }
        }

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>
        /// Runs the action at once on the calling thread, where the platforms queue it to the UI
        /// thread and return first.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Fixed to Android whatever system runs this.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        /// <summary>
        /// Throws, like the members above, where the platforms schedule the callback on the UI
        /// thread.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}
