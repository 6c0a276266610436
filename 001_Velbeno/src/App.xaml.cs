using SQLite;
using Xamarin.Forms;
using XamarinForms.SQLite;

namespace Velbeno
{
    public partial class App : Application
    {
       
        public App()
        {
            // Loads the App.xaml resources before the main page is created, so that page can use
            // them.
            InitializeComponent();

            MainPage = new MainPage();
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
