/*
 * Lets a student upload a document of a chosen type to a web API, lists that student's uploaded
 * documents, and saves a tapped document to local storage. The student and user ids come from the
 * TrustProfile row with key 1 in the local SQLite database, which is read again for each request.
 * Every network action first asks the platform INetworkConnection service to re-check and goes
 * ahead only when it reports a connection. ScStds is the collection DocumentList shows; page
 * appearance, pull-to-refresh and a successful upload each clear and refill it from the GetDoc
 * endpoint. During an upload or download the picker, the browse button and the list are disabled,
 * and the catch blocks re-enable them.
 */
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Plugin.FilePicker;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDoc : ContentPage
    {
        /// <summary>
        /// Platform-specific connection obtained through DependencyService, used only to read the
        /// stored TrustProfile.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;

        /// <summary>
        /// Kept as one instance for the page's lifetime so the refresh methods can clear and refill
        /// it in place; being observable, the list updates as items are added.
        /// </summary>
        public ObservableCollection<GetDownload> ScStds { get; set; }

        public AddDoc()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            ScStds = new ObservableCollection<GetDownload>();
        }

        /// <summary>
        /// Upload flow: validate the document type, check the network, pick a file, build a
        /// fileDetail, POST it as JSON, then report the outcome and reload the list when the server
        /// accepts it.
        /// </summary>
        private async void BrowseButton_OnClicked(object sender, EventArgs e)
        {
            // SelectedIndex is -1 until the user chooses a document type, so nothing is picked or
            // sent without one.
            if (DocPicker.SelectedIndex == -1)
            {
                await DisplayAlert("Notification", "Error Please select The Document Type", "OK");
            }
            else
            {
                // CheckNetworkConnection is called first so IsConnected reflects the current state
                // rather than a stale value.
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var networkStatus = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (networkStatus == "You are Connected")
                {
                    try
                    {

                        string replyText = null;
                        // Supplies userid for the upload name and Stud_Id for the payload;
                        // sqlite-net's Get throws when no row has key 1, and that lands in the
                        // catch below.
                        var data = _sqLiteConnection.Get<TrustProfile>(1);
                        // If the picker returns null, reading DataArray throws, and the catch
                        // finds the controls still enabled and shows "Please Select The File".
                        var file = await CrossFilePicker.Current.PickFile();


                        var fileBytes = file.DataArray;


                        var pickedFileName = file.FileName;
                        // Takes the text after the last dot without the dot, e.g.
                        // "report.final.pdf" gives "pdf"; with no dot, LastIndexOf returns -1, so
                        // the whole name is used.
                        var fileExtension = pickedFileName.Substring(pickedFileName.LastIndexOf('.') + 1);
                        // Puts the user id before the extension, e.g. "report.pdf" with userid 7
                        // becomes "report_7.pdf"; GetExtension keeps the leading dot.
                        var uploadFileName = System.IO.Path.GetFileNameWithoutExtension(pickedFileName) + "_" + data.userid +
                                     System.IO.Path.GetExtension(pickedFileName);

                        // The document type is the picker's visible text, and Stud_Id is converted
                        // to int, which throws for non-numeric text and ends in the catch.
                        fileDetail upload = new fileDetail
                        {
                            Image = fileBytes,
                            DocumentType = DocPicker.Items[DocPicker.SelectedIndex],
                            Stud_Id = Convert.ToInt32(data.Stud_Id),
                            ImageName = uploadFileName,
                            ContentType = fileExtension
                        };

                        if (replyText == null)
                        {
                            // Disabling BrowseButton here is also the signal the catch block reads
                            // to tell a failed upload from a failed pick.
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

                        var requestJson = "";
                        requestJson = JsonConvert.SerializeObject(upload);

                        var url = new System.Uri("http://203.0.113.10/docs_testing1/api/File/");
                        var client = new HttpClient();
                        // The body is the serialized fileDetail, with the file bytes as JSON, sent
                        // as UTF-8 with a "text/json" content type.
                        HttpResponseMessage add = await client.PostAsync(url,
                            new StringContent(requestJson, Encoding.UTF8, "text/json"));

                        // The body is read whatever the HTTP status is, so an error response
                        // reaches the comparison below and gets the error alert.
                        var responseText = await add.Content.ReadAsStringAsync();
                        replyText = responseText;

                        if (replyText == null)
                        {
                            DocumentList.IsRefreshing = true;
                            DocumentList.IsEnabled = false;
                            DocPicker.IsEnabled = false;
                            BrowseButton.IsEnabled = false;
                            return;
                        }

                        // Controls are re-enabled before the alerts so the page is usable again
                        // whether or not the upload succeeded.
                        DocumentList.IsRefreshing = false;
                        DocumentList.IsEnabled = true;
                        DocPicker.IsEnabled = true;
                        BrowseButton.IsEnabled = true;

                        // The server replies with a JSON-encoded string, so success is the word
                        // Success including its surrounding quote characters.
                        if (replyText == "\"Success\"")
                        {
                            await DisplayAlert("Notification", "Your Document is Uploaded", "OK");
                            // Reloads ScStds so the newly uploaded document shows in the list.
                            await RefreshItems(true);
                        }
                        else
                        {
                            await DisplayAlert("Notification", "Error while Uploading Please Try Again", "OK");
                        }
                    }
                    catch (Exception exception)
                    {
                        // The controls are disabled only once a file was picked and is being sent.
                        var uploading = !BrowseButton.IsEnabled;
                        // Restores every control whatever step failed, so the page never stays
                        // locked after an exception.
                        DocumentList.IsRefreshing = false;
                        DocumentList.IsEnabled = true;
                        DocPicker.IsEnabled = true;
                        BrowseButton.IsEnabled = true;
                        await DisplayAlert("Notification", uploading ? "Error while Uploading Please Try Again" : "Please Select The File", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("Notification", "No Internet", "OK");
                }
            }
        }

        /// <summary>
        /// Runs when the page appears: it shows a loading popup, fetches the student's documents
        /// and fills ScStds, and makes sure the popup is removed on success, on no connection and
        /// on an exception.
        /// </summary>
        private async void AddDoc_OnAppearing(object sender, EventArgs e)
        {
            //your progress bar start
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);


            // Set only in the catch; the finally removes the popup just in that case, because the
            // other two paths have already removed it.
            int isException = 0;

            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var networkStatus = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";

                if (networkStatus == "You are Connected")
                {
                    var data = _sqLiteConnection.Get<TrustProfile>(1);
                    // The document list is fetched by the student's Stud_Id appended to the GetDoc
                    // path.
                    var uri = new Uri("http://203.0.113.10/docs_testing1/GetDoc/" + data.Stud_Id);
                    using (var client = new HttpClient())
                    {
                        var per = await client.GetStringAsync(uri);

                        // The response is a JSON array of GetDownload records; ScStds is cleared
                        // before refilling so earlier entries are not duplicated.
                        var results = JsonConvert.DeserializeObject<GetDownload[]>(per);
                        ScStds.Clear();
                        foreach (var listedDocument in results)
                        {
                            ScStds.Add(listedDocument);
                        }

                        DocumentList.ItemsSource = ScStds;

                        await Navigation.RemovePopupPageAsync(loadingPage);
                        
                    }
                }
                else
                {
                    await DisplayAlert("Notification", "No Internet", "OK");
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
            }
            catch (Exception exception)
            {
                // The exception is not shown to the user; the only effect is that the finally
                // block removes the popup.
                isException = 1;
            }
            finally
            {
                if (isException == 1)
                {
                    await Navigation.RemovePopupPageAsync(loadingPage);
                }
            }
        }

        /// <summary>
        /// Downloads the tapped document by its Stud_Image_ID and hands the bytes to the platform
        /// ISaveAndLoad service, then shows the message that service reports.
        /// </summary>
        private async void DocumentList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires with a null item when the selection is cleared, and there is
            // nothing to download then.
            if (e?.SelectedItem == null)
                return;
            DocumentList.IsRefreshing = true;
            DocumentList.IsEnabled = false;

            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var networkStatus = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (networkStatus == "You are Connected")
                {
                    GetDownload tappedDocument = (GetDownload) e.SelectedItem;
               
                    DocPicker.IsEnabled = false;
                    BrowseButton.IsEnabled = false;
                    using (var client = new HttpClient())
                    {
                        // The endpoint returns the raw file content, read as a byte array.
                        var per = await client.GetByteArrayAsync("http://203.0.113.10/docs_testing1/GetDocDownload/" + tappedDocument.Stud_Image_ID);
                        byte[] downloadedBytes = per;

                        // The file is saved under the last path segment of ImageName, so a
                        // server-side path does not become local folders.
                        DependencyService.Get<ISaveAndLoad>()
                            .SaveText(LocalFileName(tappedDocument.ImageName), downloadedBytes);


                        // The alert text comes from the save service, so success or failure
                        // wording is decided by the platform implementation.
                        string saveMessage = DependencyService.Get<ISaveAndLoad>().LastSaveMessage();
                        await DisplayAlert("Notification", saveMessage, "OK");
                    }

                    DocPicker.IsEnabled = true;
                    BrowseButton.IsEnabled = true;
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                }
                else
                {
                    // Only the list was disabled before the connection check, so only the list
                    // needs restoring here.
                    DocumentList.IsRefreshing = false;
                    DocumentList.IsEnabled = true;
                    await DisplayAlert("Notification", "No Internet", "OK");
                }
            }
            catch (Exception exception)
            {
                DocPicker.IsEnabled = true;
                BrowseButton.IsEnabled = true;
                DocumentList.IsRefreshing = false;
                DocumentList.IsEnabled = true;
                await DisplayAlert("Notification", "Error While Downloading", "OK");
            }
        }

        /// <summary>
        /// Returns the part after the last '/' or '\\', e.g. "docs\\a/b.pdf" gives "b.pdf"; with no
        /// separator the index is -1 + 1 = 0 and the whole name is returned, and null stays null.
        /// </summary>
        private static string LocalFileName(string name)
        {
            if (name == null)
                return null;
            var start = name.LastIndexOfAny(new[] { '/', '\\' }) + 1;
            return name.Substring(start);
        }

        /// <summary>
        /// Pull-to-refresh handler: the finally always calls EndRefresh, even on the early return,
        /// so the list's spinner stops; an error is shown only after that.
        /// </summary>
        public async void OnRefresh(object sender, EventArgs e)
        {
            var list = (ListView)sender;
            Exception error = null;
            try
            {
                await RefreshItems(false);
                return;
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
                await DisplayAlert("Refresh Error",
                    "Couldn't refresh data (" + error.Message + ")", "OK");
        }


        /// <summary>
        /// Shared reload used by pull-to-refresh and after an upload; it repeats the GetDoc fetch
        /// from AddDoc_OnAppearing without the popup, and its empty catch means callers continue
        /// even when the fetch fails.
        /// </summary>
        async Task RefreshItems(bool showActivityIndicator)
        {
            try
            {
                DependencyService.Get<INetworkConnection>().CheckNetworkConnection();
                var networkStatus = DependencyService.Get<INetworkConnection>().IsConnected ? "You are Connected" : "You are Not Connected";
                if (networkStatus == "You are Connected")
                {



                    var data = _sqLiteConnection.Get<TrustProfile>(1);
                    var uri = new Uri("http://203.0.113.10/docs_testing1/GetDoc/" + data.Stud_Id);
                    using (var client = new HttpClient())
                    {
                        var per = await client.GetStringAsync(uri);
                        var results = JsonConvert.DeserializeObject<GetDownload[]>(per);


                        ScStds.Clear();
                        foreach (var listedDocument in results)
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
            catch (Exception exception)
            {
            }
        }

        /// <summary>
        /// Disposable helper for a using block: the constructor shows and starts an
        /// ActivityIndicator when asked to, and Dispose hides and stops it only when it was shown.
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
                    // Starts a 2000 ms delay task when the indicator is shown; otherwise a
                    // completed task stands in its place.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    indicatorDelay = Task.FromResult(0);
                }
            }

            /// <summary>
            /// Visibility and the running animation are switched together so the indicator is never
            /// visible while stopped.
            /// </summary>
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
    }
}
