/*
 * Shows a web game page in a WebView and links Facebook login into it. The constructor checks for
 * internet access and loads WebUrl into sitem, showing the activity indicator until the Navigated
 * handler hides it. When the page navigates to a URL containing "facebook.sdk", that navigation is
 * cancelled and a native Facebook login runs. After a successful login, LoadData fetches the
 * user's profile and hands it to the page by setting a javascript: URL that calls facebook_login.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.FacebookClient;
using Plugin.FacebookClient.Abstractions;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;


namespace AnaOyun
{
    public partial class MainPage : ContentPage
    {
        public Command OnLoginCommand { get; set; }
        public Command OnLoadDataCommand { get; set; }
        private FacebookResponse<string> jsondata;

        private readonly string WebUrl = "https://www.game-portal.example/oyun.php?device=Android";

        public MainPage()
        {
            InitializeComponent();

            OnLoginCommand = new Command(async () => await LoginAsync());
            OnLoadDataCommand = new Command(async () => await LoadData());

            // Without internet, sitem gets no source, so only the alert is shown and the indicator
            // stays hidden.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {

                ToggleActivityIndicator(true);
                sitem.Source = WebUrl;
            }
            else
            {
                ToggleActivityIndicator(false);
                DisplayAlert("Bağlantı Sağlanamadı", "Lütfen İnternet Bağlantınızı Kontrol Edin.", "Tamam");
            }
        }
        #region WebView Method

        [Obsolete]
        private void WebViewControl_Navigating(object sender, WebNavigatingEventArgs e)
        {

            // The match is a substring test on the whole URL. Cancelling keeps the WebView on its
            // current page. Logging out first means each request starts a new login.
            if (e.Url.Contains("facebook.sdk"))
            {
                if (CrossFacebookClient.Current.IsLoggedIn)
                    CrossFacebookClient.Current.Logout();

                OnLoginCommand.Execute(null);
                // Execute returns once the async login reaches its first await, so the cancel does
                // not wait for the login to finish.
                e.Cancel = true;
            }
        }

        #endregion

        #region Facebook Methods
        public async Task LoginAsync()
        {
            string[] fbpermissions = { "email" };
            var loginResponse = await CrossFacebookClient.Current.LoginAsync(fbpermissions);

            // Only Completed goes on to load data. A cancelled login is ignored without any
            // message.
            switch (loginResponse.Status)
            {
                case FacebookActionStatus.Completed:
                    OnLoadDataCommand.Execute(null);

                    break;
                case FacebookActionStatus.Unauthorized:
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Unauthorized", loginResponse.Message, "Tamam");
                    break;
                case FacebookActionStatus.Error:
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Hata", loginResponse.Message, "Tamam");
                    break;
                case FacebookActionStatus.Canceled:
                    break;
            }

        }

        private void WebViewControl_Navigated(object sender, WebNavigatedEventArgs e)
        {
            ToggleActivityIndicator(false);
        }

        /// <summary>
        /// loadi is shown and hidden together with the activity indicator.
        /// </summary>
        private void ToggleActivityIndicator(bool state)
        {
            activity.IsRunning = state;
            activity.IsEnabled = state;
            activity.IsVisible = state;
            loadi.IsVisible = state;
        }

        public async Task LoadData()
        {
            jsondata = await CrossFacebookClient.Current.RequestUserDataAsync(new string[] { "id", "email", "first_name", "last_name" }, new string[] { "email" });

            // Backslashes are escaped before single quotes. The other order would double the
            // backslash added for each quote. For example, it's becomes it\'s. A null Data value
            // becomes facebook_login('').
            string d = (jsondata.Data ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            sitem.Source = "javascript:facebook_login('" + d + "')";
        }
        #endregion
    }
}
