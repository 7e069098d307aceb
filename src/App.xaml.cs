using Xamarin.Forms;

namespace AnaOyun
{
    public partial class Application : Xamarin.Forms.Application
    {
        /// <summary>
        /// Sets the main page at construction, so the game page exists before any lifecycle event
        /// runs.
        /// </summary>
        public Application()
        {
            this.InitializeComponent();

            this.MainPage = new MainPage();

        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
