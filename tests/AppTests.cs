/*
 * Drives the app through the Phone host and checks the transcript it writes. Run sets the shared
 * static connectivity and Facebook account, starts the app into a new writer, then sends each
 * given URL as a navigation, so each fact reads the transcript of one start.
 */
using System.IO;
using Plugin.FacebookClient;
using Xamarin.Essentials;
using Xunit;
using AnaOyun.Host;

namespace AnaOyun.Tests
{
    public class AppTests
    {
        private const string Login = "https://www.game-portal.example/facebook.sdk.js";

        private static string Run(NetworkAccess access, string account, params string[] urls)
        {
            Connectivity.NetworkAccess = access;
            CrossFacebookClient.Current.Account = account;
            // A fixed \n keeps the expected text independent of Environment.NewLine.
            var output = new StringWriter { NewLine = "\n" };
            var web = Phone.Start(output);
            foreach (string url in urls)
                Phone.Navigate(web, url, output);
            return output.ToString();
        }

        [Fact]
        public void ConnectedStartLoadsTheGameBehindTheSpinner()
        {
            Assert.Equal("spinner: shown\nloaded: https://www.game-portal.example/oyun.php?device=Android\nspinner: hidden\n",
                Run(NetworkAccess.Internet, null));
        }

        [Fact]
        public void NoInternetShowsTheAlertAndLoadsNothing()
        {
            Assert.Equal("spinner: hidden\nalert: Bağlantı Sağlanamadı: Lütfen İnternet Bağlantınızı Kontrol Edin. [Tamam]\n",
                Run(NetworkAccess.None, null));
        }

        [Fact]
        public void FacebookSdkNavigationIsCancelledAndTheProfileHandedToThePage()
        {
            string output = Run(NetworkAccess.Internet, @"email=ali@example.com;id=7;first_name=A'l\i", Login);

            // The name A'l\i comes back as A\'l\\\\i: the stub's JSON doubles the backslash, then
            // the script text escapes the quote and both backslashes.
            Assert.EndsWith("script: facebook_login('{\"id\":\"7\",\"email\":\"ali@example.com\",\"first_name\":\"A\\'l\\\\\\\\i\"}')\ncancelled: " + Login + "\n", output);
        }

        [Fact]
        public void FailedOrCancelledLoginsAlertOrStaySilent()
        {
            // Without an email field the email permission counts as declined, which gives
            // Unauthorized.
            Assert.Contains("alert: Unauthorized: Permission declined: email [Tamam]\ncancelled:", Run(NetworkAccess.Internet, "id=7", Login));
            Assert.Contains("alert: Hata: Not a field=value pair: email [Tamam]\ncancelled:", Run(NetworkAccess.Internet, "id=7;email", Login));
            // No account means Canceled, which raises no alert.
            Assert.DoesNotContain("alert:", Run(NetworkAccess.Internet, null, Login));
        }
    }
}
