/*
 * Shows a list of news items fetched over HTTP and pops up the full text of whichever item is
 * tapped. Each time the page appears, it pushes a loading popup, downloads a JSON array and
 * deserializes it into Ns objects. Those objects replace the contents of the shared Newsss
 * collection, the list is bound to it, and the popup is removed. The tap handler reads description
 * from the selected Ns.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class News : ContentPage
    {
        public ObservableCollection<Ns>Newsss{get;set;}

        public News()
        {
            
            InitializeComponent();

            // The collection is created once per page instance. Later loads refill it.
            Newsss = new ObservableCollection<Ns>();
           
        }
        private void NewsList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            try
            {
                // A null SelectedItem, as when the selection is cleared, makes the description
                // read throw; the catch below then ends the handler without an alert.
                Ns selectedNews = (Ns)e.SelectedItem;
                DisplayAlert("NEWS", selectedNews.description,"OK");
               
            }
            catch (Exception)
            {
                
            }
          
        }


        /// <summary>
        /// This runs every time the page appears, not just once. Each run refills the same
        /// collection with the fetched items.
        /// </summary>
        private async void ContentPage_Appearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            // Awaiting the push puts the popup on screen before the request starts; the success
            // path and the catch both remove this same instance.
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                var uri = new Uri(string.Format("http://203.0.113.10/velbeno_testing1/GetNews"));
                using (var client = new HttpClient())
                {
                    var data = await client.GetStringAsync(uri);
                    // Clearing comes after the download, so a failed request keeps the items from
                    // the last load; a response that fails to deserialize leaves the list empty.
                    Newsss.Clear();
                    foreach (var newsItem in JsonConvert.DeserializeObject<Ns[]>(data))
                    {
                        Newsss.Add(newsItem);
                    }
                    NewsList.ItemsSource = Newsss;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                DisplayAlert("Notification", "Something Went wrong", "OK");
            }
           
        }
    }

    /// <summary>
    /// Shape of one JSON news item; Json.NET fills these properties by matching the JSON keys to
    /// the property names.
    /// </summary>
    public class Ns
    {
        public string short_text { get; set; }
        public string description { get; set; }
        public string jamat { get; set; }
        public object attached_file { get; set; }
        public int adm_msg_id { get; set; }
        public string CreatedDate { get; set; }
        public List<Ns> Newsss { get; set; }
    }
}
