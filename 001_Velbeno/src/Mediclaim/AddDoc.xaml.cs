/*
 * Lists the documents a remote HTTP API holds for the user whose local SQLite row has key 1,
 * uploads a picked file to that API, and saves a tapped document to the device. Upload success,
 * page appearing and pull-to-refresh all refill the one ObservableCollection bound to
 * DocumentList: each clears it and re-adds entries from the GetDoc call. Listing and downloading
 * first ask the INetworkConnection service to check connectivity and read its IsConnected flag.
 * While an upload or download runs, the picker, browse button and list are disabled, and every
 * exit path re-enables them. A loading popup covers uploading and the first load and is removed on
 * each exit path of those two handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Velbeno.MERIT;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using XamarinForms.SQLite;
using XamarinForms.SQLite.SQLite;
using Xamarin.Forms;

namespace Velbeno.Mediclaim
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AddDoc : ContentPage
    {
        /// <summary>
        /// Comes from the platform ISQLite service; this page only reads the SqlMediclaim row with
        /// key 1 from it, to get the userid for API calls.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Set as DocumentList.ItemsSource after each load, so clearing and re-adding entries
        /// updates the list in place.
        /// </summary>
        public ObservableCollection<GetDownloadMed_Merit> ScStds { get; set; }
        public AddDoc()
        
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
            ScStds = new ObservableCollection<GetDownloadMed_Merit>();
        }
        private async void BrowseButton_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            try
            {
                // Still null at the first check below, so that check always disables the controls;
                // the catch relies on this.
                string replyText = null;
                // Get throws if there is no row with key 1, which lands in the catch before any
                // control is disabled.
                var data = _sqLiteConnection.Get<SqlMediclaim>(1);
                // If PickFile returns null, reading DataArray throws here, before the controls are
                // disabled, so the catch shows "Please Select The File".
                var file = await CrossFilePicker.Current.PickFile();
                var fileBytes = file.DataArray;
                var pickedFileName = file.FileName;

                MERIT.fileDetail collection = new MERIT.fileDetail();
                collection.databyte = fileBytes;
                // With nothing chosen SelectedIndex is -1, so Items[-1] throws, also before
                // disabling, giving the same "Please Select The File" message.
                collection.docname = DocPicker.Items[DocPicker.SelectedIndex];
                collection.FileID = data.userid;
                collection.FileName = pickedFileName;
                // Disabling the controls here marks that a file and document type were accepted
                // and the upload is about to start.
                if (replyText == null)
                {
                    DocumentList.IsRefreshing = true;
                    DocumentList.IsEnabled = false;
                    DocPicker.IsEnabled = false;
                    BrowseButton.IsEnabled = false;
                }
                else
                {
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;
                }

                string json = "";
                // Newtonsoft writes the byte array as a base64 string inside the JSON, so the
                // whole file travels in the request body.
                json = JsonConvert.SerializeObject(collection);
                var url = new Uri("http://203.0.113.10/Mediclaim_Api/api/File/");
                HttpClient client = new HttpClient();
                // A non-success HTTP status does not throw here; the body is read and judged by
                // the string comparison below.
                var response = await client.PostAsync(url, new StringContent(json, Encoding.UTF8, "text/json"));
                string uploadReply = await response.Content.ReadAsStringAsync();

                replyText = uploadReply;

                // A null reply keeps the controls disabled and closes the popup; any other reply
                // re-enables them before the text is checked.
                if (replyText == null)
                {
                    DocumentList.IsRefreshing = true;
                    DocumentList.IsEnabled = false;
                    DocPicker.IsEnabled = false;
                    BrowseButton.IsEnabled = false;
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    return;
                }
                else
                {
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;
                }

                // Success needs the body to be a JSON string literal, quotes included: a body of
                // "Success" in quotes matches, while bare Success without quotes goes to the error
                // alert.
                if (replyText == "\"Success\"")
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await this.DisplayAlert("Notification", "Your Document is Uploaded", "OK");
                    // Reloads the list so the new document appears.
                    await RefreshItems(true);

                    return;
                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await this.DisplayAlert("Notification", "Error while Uploading Please Try Again", "OK");
                }

            }

            catch (Exception exc)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                // the controls are disabled only once a file is picked, so then the upload itself failed
                var uploadFailed = !BrowseButton.IsEnabled;
                // Controls are restored whichever step threw.
                DocumentList.IsRefreshing = false;
                DocumentList.IsEnabled = true;
                DocPicker.IsEnabled = true;
                BrowseButton.IsEnabled = true;
                await this.DisplayAlert("Notification", uploadFailed ? "Error while Uploading Please Try Again" : "Please Select The File", "OK");
            }
        }
      
        /// <summary>
        /// First load of the list; the popup is removed on the connected, offline and exception
        /// paths alike.
        /// </summary>
        private async void AddDoc_OnAppearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                // The flag is turned into a message and compared as text, so both literals must
                // stay identical or the connected branch is never taken.
                string connectionStatus;
                if (DependencyService.Get<INetworkConnection>().IsConnected)
                {
                    connectionStatus = "You are Connected";
                }
                else
                {
                    connectionStatus = "You are Not Connected";
                }
              
                    if (connectionStatus == "You are Connected")
                    {
                    var data = _sqLiteConnection.Get<SqlMediclaim>(1);
                    // The userid is appended as the last path segment, for example userid 42 gives
                    // .../GetDoc/42.
                    var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GetDoc/" + data.userid);

                    using (var client = new HttpClient())
                    {
                        var content = await client.GetStringAsync(uri);
                        // Cleared before adding so that repeated appearances do not duplicate
                        // entries; if deserializing then throws, the list is left empty.
                        ScStds.Clear();
                        foreach (var entry in JsonConvert.DeserializeObject<GetDownloadMed_Merit[]>(content))
                        {
                            ScStds.Add(entry);
                        }

                        DocumentList.ItemsSource = ScStds;
                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                }
                    else
                    {
                        await Navigation.RemovePopupPageAsync(loadingPage);
                       
                        await this.DisplayAlert("Notification", "No Internet", "OK");
                    }
                }
            
            catch (System.Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
        }

        private async void DocumentList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            DocumentList.IsRefreshing = true;
            DocumentList.IsEnabled = false;
            // Runs after the list was already disabled above, and outside the try, so the finally
            // block does not reach this return.
            if (e == null) return; // has been set to null, do not 'process' tapped event
            try
            {
                
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                string connectionStatus;
                if (DependencyService.Get<INetworkConnection>().IsConnected)
                {
                    connectionStatus = "You are Connected";
                }
                else
                {
                    connectionStatus = "You are Not Connected";
                }
               
                    if (connectionStatus == "You are Connected")
                    {
                        // A null SelectedItem makes the next line throw; the catch drops it and
                        // the finally restores the controls.
                        var tappedDocument = (GetDownloadMed_Merit)e.SelectedItem;
                        // Keeps only the text after the last '/': "Uploads/a.pdf" gives "a.pdf",
                        // and a name without '/' gives LastIndexOf -1, so Substring(0) keeps it
                        // whole.
                        var tappedFileName = tappedDocument.FileName.Substring(tappedDocument.FileName.LastIndexOf('/') + 1);


                        DocPicker.IsEnabled = false;
                        BrowseButton.IsEnabled = false;
                        using (var client = new HttpClient())
                        {
                            // Fetched by bare file name from an uploads path that differs from the
                            // API path used for listing.
                            var content = await client.GetByteArrayAsync("http://203.0.113.10/Trust_Mediclaim/Uploads/" + tappedFileName);
                            byte[] downloadedBytes = content;

                            // The platform ISaveAndLoad service stores the bytes under the same
                            // name, and its LastSaveMessage text is what the user sees.
                            DependencyService.Get<ISaveAndLoad>().SaveText(tappedFileName, downloadedBytes);

                            var saveMessage = DependencyService.Get<ISaveAndLoad>().LastSaveMessage(); 
                            await this.DisplayAlert("Notification", saveMessage, "OK");
                            DocPicker.IsEnabled = true;
                            BrowseButton.IsEnabled = true;
                        DocumentList.IsRefreshing = false;
                        DocumentList.IsEnabled = true;

                    }
                    }
                    else
                    {
                        await this.DisplayAlert("Notification", "No Internet", "OK");
                    }
               
            }
            catch (System.Exception)
            {
             
            }
            finally
            {
                // Runs after success, the offline alert or a swallowed exception, so the page is
                // never left disabled by this handler's try block.
                DocPicker.IsEnabled = true;
                BrowseButton.IsEnabled = true;
                DocumentList.IsRefreshing = false;
                DocumentList.IsEnabled = true;
            }
        }
        /// <summary>
        /// Pull-to-refresh handler; sender is cast to ListView, so it must be wired to a ListView.
        /// </summary>
        public async void OnRefresh(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                await RefreshItems(false);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // In finally so the refresh spinner stops even if RefreshItems throws.
                list.EndRefresh();
            }

            if (error != null)
            {
                // Shown after the spinner has ended, with the exception's message.
                await this.DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }
        /// <summary>
        /// Same load as on appearing but without the popup; exceptions are caught inside and end
        /// the method without an alert.
        /// </summary>
        async Task RefreshItems(bool showActivityIndicator)
        {
            try
            {

                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                string connectionStatus;
                if (DependencyService.Get<INetworkConnection>().IsConnected)
                {
                    connectionStatus = "You are Connected";
                }
                else
                {
                    connectionStatus = "You are Not Connected";
                }
               
                    if (connectionStatus == "You are Connected")
                    {
                        var data = _sqLiteConnection.Get<SqlMediclaim>(1);
                        var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GetDoc/" + data.userid);
                        using (var client = new HttpClient())
                        {
                            var content = await client.GetStringAsync(uri);
                            // Deserialized before Clear, so a failed parse leaves the current list
                            // unchanged.
                            var collection = JsonConvert.DeserializeObject<GetDownloadMed_Merit[]>(content);
                            ScStds.Clear();
                            foreach (var entry in collection)
                            {
                                ScStds.Add(entry);
                            }

                            DocumentList.ItemsSource = ScStds;
                        }
                    }
                    else
                    {
                        await this.DisplayAlert("Notification", "No Internet", "OK");
                    }
                
            }
            catch (System.Exception)
            {

            }
        }

        /// <summary>
        /// Disposable helper for a using block: when showIndicator is true it makes the indicator
        /// visible and running on construction and turns it off again on Dispose.
        /// </summary>
        private class ActivityIndicatorScope : IDisposable
        {
            private bool showIndicator;
            private ActivityIndicator indicator;
            private Task indicatorDelay;

            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // Starts a 2000 ms delay task and stores it; when the indicator is not shown,
                    // an already completed task is stored instead.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                // Only a scope that showed the indicator hides it, so a scope created with false
                // never touches the indicator.
                if (showIndicator)
                {
                    SetIndicatorActivity(false);
                }
            }
        }
    }
}
