/*
 * When the page appears, it shows a loading popup, downloads a JSON array of messages over HTTP
 * and refills an observable collection that the list displays. Selecting a list entry opens an
 * alert with that message's description. The popup is removed on both the success and the failure
 * path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;




namespace Velbeno
{
    public partial class Message : ContentPage
    {
        public ObservableCollection<Message1> msg11 { get; set; }
        public Message()
        {
            InitializeComponent();
            // Created once per page, then emptied and refilled on each appearance, so the list
            // keeps a single collection instance.
            msg11 = new ObservableCollection<Message1>();
        }
        async void Message_OnAppearing(object sender, EventArgs e)
        {

            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);

            try
            {
                Uri message = new Uri("http://203.0.113.10/velbeno_testing1/GetMessage");
                using (var client = new HttpClient())
                {
                    var messageJson = await client.GetStringAsync(message);
                    // Cleared first so that appearing again replaces the entries rather than
                    // appending duplicates.
                    msg11.Clear();
                    foreach (var obj in JsonConvert.DeserializeObject<Message1[]>(messageJson))
                    {
                        msg11.Add(obj);
                    }
                    MessageList.ItemsSource = msg11;
                }
                // Removed only after the list is filled, so the popup covers the whole download.
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                
            }
            catch (Exception ex)
            {
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                this.DisplayAlert("Notification", "Something Went wrong", "OK");
            }
        }

        void MessageList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null) return;
            
            try
            {
                // Items come from msg11, so the selection is cast back to Message1.
                var item = (Message1)e.SelectedItem;
                
                DisplayAlert("MESSAGE", item.description, "OK");
            }
            catch (Exception ex)
            {
            }
        }
    }
    /// <summary>
    /// Json.NET fills these properties by matching JSON keys to property names.
    /// </summary>
    public class Message1
    {
        public string short_text { get; set; }
        public string description { get; set; }
        public string jamat { get; set; }
        public object attached_file { get; set; }
        public int adm_msg_id { get; set; }
        public string CreatedDate { get; set; }
        public List<Message1> msg11 { get; set; }
    }
}
