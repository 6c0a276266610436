using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Velbeno
{
    /// <summary>
    /// Covers the page with a running activity indicator while it waits for the server.
    /// </summary>
    public class LoadingPopupPage : PopupPage
    {
        public LoadingPopupPage()
        {
            Content = new ActivityIndicator
            {
                IsRunning = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
