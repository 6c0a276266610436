/*
 * Lets shared Forms code, through DependencyService, ask whether the device is online; call
 * CheckNetworkConnection first, since IsConnected keeps its last result and starts false.
 */
using Velbeno.Droid;
using Android.Net;
using Android.App;
using Xamarin.Forms;

[assembly:Dependency(typeof(NetworkConnection))]

namespace Velbeno.Droid
{
    public class NetworkConnection : INetworkConnection
    {
        public bool IsConnected { get; set; }
        public void CheckNetworkConnection()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.ConnectivityService);
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            // A null active network means no connection, and a link that is still connecting also
            // counts as connected.
            if ((activeConnection != null) && activeConnection.IsConnectedOrConnecting)
            {
                this.IsConnected = true;
            }
            else
            {
                this.IsConnected = false;
            }
        }
    }
}
