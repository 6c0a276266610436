/*
 * A page that shows a web photo gallery in its Browser view when the platform network service
 * reports a connection, and otherwise alerts the user.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageGallary : ContentPage
    {
        public ImageGallary()
        {
            // Must run first so that the Browser control exists before net sets its Source.
            InitializeComponent();

            net();
        }

        public async void net()
        {
            DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
            string value = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
            if (value == "You are Connected")
            {
                Browser.Source = "http://203.0.113.10/Trust_Student_Portal/PhotoGallary.aspx";
            }
            else
            {
                await this.DisplayAlert("Notification", "No Internet", "OK");
                return;
            }
        }

    }
}
