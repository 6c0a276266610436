/*
 * Lets the user upload a document of a chosen type and download documents already on the server.
 * The userid from the profile row stored under key 1 sets both the upload body and the list
 * request. Appearing, pull-to-refresh and a successful upload each refetch the list into ScStds,
 * which DocumentList displays. Tapping a row fetches that file and passes its bytes to a platform
 * save service. While an upload or download runs, the list, picker and browse button are disabled.
 */
using System;
using System.Dynamic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SQLite;
using XamarinForms.SQLite;
using XamarinForms.SQLite.SQLite;
using System.IO;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System.Linq;

namespace Velbeno.MERIT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDoc : ContentPage
    {
        /// <summary>
        /// Database connection, taken once from the platform service and used by the handlers to
        /// read the profile row.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;

        /// <summary>
        /// Bound to DocumentList, it is cleared and refilled in place rather than replaced, so the
        /// list keeps observing the same instance.
        /// </summary>
        public ObservableCollection<GetDownloadMed_Merit> ScStds { get; set; }

        public AddDoc()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
            ScStds = new ObservableCollection<GetDownloadMed_Merit>();
        }

        /// <summary>
        /// Picks a file, posts it with the chosen document type as JSON, reports the server's reply
        /// and reloads the list on success.
        /// </summary>
        private async void BrowseButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            try
            {
                string replyText = null;
                // Profile stored under primary key 1; its userid is sent as FileID.
                var data = _sqLiteConnection.Get<MeritProfileSql>(1);

                var file = await CrossFilePicker.Current.PickFile();

                byte[] fileBytes = file.DataArray;
                string pickedFileName = file.FileName;

                // DocPicker.SelectedIndex is -1 when no type is chosen, and indexing Items with -1
                // throws, so control reaches the catch block before any popup is shown.
                fileDetail upload = new fileDetail
                {
                    databyte = fileBytes,
                    docname = DocPicker.Items[DocPicker.SelectedIndex],
                    FileID = data.userid,
                    FileName = pickedFileName

                };

                if (replyText == null)
                {
                    // Disables the list, picker and button so no second upload or download can be
                    // started during this one.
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

                await Navigation.PushPopupAsync(loadingPage);

                string requestJson = "";

                // Json.NET writes a byte array as a Base64 string, so the whole file travels
                // inside the JSON text.
                requestJson = JsonConvert.SerializeObject(upload);

                Uri uploadUri = new Uri("http://203.0.113.10/Merit_Api/api/File/");

                HttpContent contentPost = new StringContent(requestJson, Encoding.UTF8, "text/json");
                HttpClient uploadClient = new HttpClient();

                // The reply body is read whatever the status code, and success is judged only from
                // its text below.
                HttpResponseMessage uploadResponse = await uploadClient.PostAsync(uploadUri, contentPost);

                string s = await uploadResponse.Content.ReadAsStringAsync();
                replyText = s;

                await Navigation.RemovePopupPageAsync(loadingPage);

                if (replyText == null)
                {
                    DocumentList.IsRefreshing = true;
                    DocumentList.IsEnabled = false;
                    DocPicker.IsEnabled = false;
                    BrowseButton.IsEnabled = false;
                    return;
                }
                else
                {
                    // Restores the controls once a reply has arrived, before judging it.
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;
                }

                // The API answers with a JSON string, so the raw body includes its quote marks;
                // only an exact match with the quoted word Success counts as an upload, and
                // anything else shows the error alert.
                if (replyText == "\"Success\"")
                {
                    await DisplayAlert("Notification", "Your Document is Uploaded", "OK");
                    // Reloads the list so the new document appears.
                    await RefreshItems(true);
                }
                else
                {
                    await DisplayAlert("Notification", "Error while Uploading Please Try Again", "OK");
                }

            }
            catch (Exception ex)
            {
                // A popup still on the stack means the failure came after it was pushed, while
                // serializing, sending or reading the reply, so the controls are restored and an
                // upload error is shown; a failure before the push is reported as no file chosen.
                if (PopupNavigation.Instance.PopupStack.Contains(loadingPage))
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;
                    await DisplayAlert("Notification", "Error while Uploading Please Try Again", "OK");
                }
                else
                {
                    await DisplayAlert("Notification", "Please Select The File", "OK");
                }
            }
        }

        /// <summary>
        /// Fetches the user's document list each time the page appears, behind a loading popup that
        /// is removed whether the fetch succeeds, the device is offline or an exception occurs;
        /// exceptions show no message.
        /// </summary>
        private async void AddDoc_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            try
            {
                // CheckNetworkConnection runs before IsConnected is read, and the request is made
                // only when IsConnected is true.
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();

                var connection = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";

                if (connection == "You are Connected")
                {

                    var data = _sqLiteConnection.Get<MeritProfileSql>(1);

                    // The user id is appended to the path, so userid 42 gives a path ending in
                    // GetDoc/42.
                    Uri documentsUri = new Uri("http://203.0.113.10/Merit_Api/GetDoc/" + data.userid);

                    using (var client = new HttpClient())
                    {
                        var content = await client.GetStringAsync(documentsUri);
                        // Clear runs before the foreach evaluates DeserializeObject, so a
                        // malformed reply leaves the list empty.
                        ScStds.Clear();
                        foreach (var listedDocument in JsonConvert.DeserializeObject<GetDownloadMed_Merit[]>(content))
                        {
                            ScStds.Add(listedDocument);
                        }
                        DocumentList.ItemsSource = ScStds;
                    }
                    await Navigation.RemovePopupPageAsync(loadingPage);

                }
                else
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                    await DisplayAlert("Notification", "No Internet", "OK");

                }
            }
            catch (Exception ex)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
            }

        }

        /// <summary>
        /// Downloads the tapped document and saves it through the platform save service, disabling
        /// the list meanwhile.
        /// </summary>
        private async void DocumentList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The event also fires with no selected item, and that case is ignored.
            if (e.SelectedItem == null) return;
            DocumentList.IsRefreshing = true;
            DocumentList.IsEnabled = false;
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();

                var connection = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";

                if (connection == "You are Connected")
                {
                    GetDownloadMed_Merit t;
                    t = (GetDownloadMed_Merit)e.SelectedItem;

                    // Keeps only the text after the last slash, so Uploads/cert.pdf gives
                    // cert.pdf; with no slash LastIndexOf returns -1 and the whole name is kept.
                    string name = t.FileName.Substring(t.FileName.LastIndexOf('/') + 1);

                    DocPicker.IsEnabled = false;
                    BrowseButton.IsEnabled = false;

                    using (var client = new HttpClient())
                    {
                        // Files are fetched by bare name from the uploads folder, so two listed
                        // paths ending in the same name fetch the same file.
                        var bytes = await client.GetByteArrayAsync("http://203.0.113.10/MeritList/Uploads/" + name);

                        // The bytes are saved under the same name, and the service's message for
                        // that save is shown.
                        DependencyService.Get<ISaveAndLoad>().SaveText(name, bytes);
                        await DisplayAlert("Notification", DependencyService.Get<ISaveAndLoad>().LastSaveMessage(), "OK");
                    }

                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;

                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;

                }
                else
                {
                    // Offline, only the list needs restoring because the picker and button have
                    // not been disabled yet.
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    await DisplayAlert("Notification", "No Internet", "OK");
                }
            }
            catch (Exception ex)
            {
                // Restores every control, since the failure may come after the picker and button
                // were disabled.
                DocPicker.IsEnabled = true;
                BrowseButton.IsEnabled = true;
                DocumentList.IsRefreshing = false;
                DocumentList.IsEnabled = true;
                await DisplayAlert("Notification", "Error while Downloading Please Try Again", "OK");
            }
        }

        /// <summary>
        /// Pull-to-refresh handler: reloads without the activity indicator, and the finally block
        /// ends the list's refreshing state whether or not the reload throws, before any error is
        /// shown.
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
                list.EndRefresh();
            }

            if (error != null)
            {
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }
        /// <summary>
        /// Shows an ActivityIndicator for the lifetime of the scope and hides it on Dispose, but
        /// only when created with showIndicator true; otherwise both steps do nothing.
        /// </summary>
        class ActivityIndicatorScope : IDisposable
        {
            bool showIndicator;
            ActivityIndicator indicator;
            Task indicatorDelay;

            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // A 2000 ms delay task starts alongside showing the indicator; otherwise the
                    // field holds an already completed task.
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
                if (showIndicator)
                {
                    SetIndicatorActivity(false);
                }
            }
        }

        /// <summary>
        /// Reloads the stored user's document list without a popup; every exception is caught here,
        /// so callers see no failure, and offline it only shows an alert.
        /// </summary>
        async Task RefreshItems(bool showActivityIndicator)
        {
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();

                var connection = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";

                if (connection == "You are Connected")
                {
                    var data = _sqLiteConnection.Get<MeritProfileSql>(1);

                    Uri documentsUri = new Uri("http://203.0.113.10/Merit_Api/GetDoc/" + data.userid);

                    using (var client = new HttpClient())
                    {
                        var content = await client.GetStringAsync(documentsUri);
                        // Unlike the appearing handler, the reply is parsed before Clear, so a
                        // malformed reply leaves the current list untouched.
                        var listedDocuments = JsonConvert.DeserializeObject<GetDownloadMed_Merit[]>(content);

                        ScStds.Clear();
                        foreach (var listedDocument in listedDocuments)
                        {
                            ScStds.Add(listedDocument);
                        }

                        DocumentList.ItemsSource = ScStds;
                    }

                }
                else
                {
                    await DisplayAlert("Notification", "No Internet", "OK");
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
