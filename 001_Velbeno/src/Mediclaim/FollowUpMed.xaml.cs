/*
 * Lets the signed-in user add follow-up entries (a name, a monthly amount and a date range) and
 * view their list, keeping a local SQLite copy in the MEDfollowup table. Saving posts the values
 * as URL path segments. A reply of the quoted text "Updated Successfully" stores the row with flag
 * 1, while an exception stores it with flag 0. On appearing, the page resends each flag-0 row and
 * sets it to 1 when the server replies with that same text. Viewing or pulling to refresh
 * downloads the user's list, rebuilds the local table from it while keeping flag-0 rows, and shows
 * the local table if the download throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using XamarinForms.SQLite;
using XamarinForms.SQLite.SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Dynamic;

namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FollowUpMed : TabbedPage
    {
        /// <summary>
        /// Obtained once in the constructor and shared by every handler; the signed-in user is
        /// always read from it as the SqlMediclaim row with key 1.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        public FollowUpMed()
        {
            InitializeComponent();
            _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
            ScStds = new ObservableCollection<GETfollowup>();
            // The table is created only when GetTableInfo reports no columns, so rows saved in
            // earlier sessions survive opening the page.
            var tableInfo = _sqLiteConnection.GetTableInfo("MEDfollowup");
            if (!tableInfo.Any())
            {
                _sqLiteConnection.CreateTable<MEDfollowup>();

            }
        }

        /// <summary>
        /// Filled by SaveButton_OnClicked in MM-dd-yyyy form and placed straight into the request
        /// URL.
        /// </summary>
        public string fromDateText, toDateText;
        /// <summary>
        /// Shows the indicator for the span of a using block and hides it again on Dispose.
        /// </summary>
        class ActivityIndicatorScope : IDisposable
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

            /// <summary>
            /// The indicator is hidden only if this scope showed it, so a refresh run with
            /// showIndicator false leaves it untouched.
            /// </summary>
            public void Dispose()
            {
                if (showIndicator)
                {
                    SetIndicatorActivity(false);
                }
            }
        }



        /// <summary>
        /// Escapes the value so it stays one URL path segment, with null treated as empty; for
        /// example "Eye test" becomes "Eye%20test" and "a/b" becomes "a%2Fb".
        /// </summary>
        private static string PathSegment(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Reused across refreshes: it is cleared and refilled in place, then bound as the list's
        /// ItemsSource.
        /// </summary>
        public ObservableCollection<GETfollowup> ScStds { get; set; }

        public BindableProperty GETfollowup { get; set; }

        private async Task RefreshItems(bool showActivityIndicator)
        {

            // This read sits outside the try below, so an exception here reaches the caller;
            // OnRefresh catches it.
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);

            using (new ActivityIndicatorScope(syncIndicator, showActivityIndicator))
            {


                try
                {
                    var uri = new Uri("http://203.0.113.10/Mediclaim_Api/GETfolloup/" + PathSegment(signedInUser.ID_Increment.ToString()) + "");
                    using (var client = new HttpClient())
                    {
                        var replyText = await client.GetStringAsync(uri);
                        var followUps = JsonConvert.DeserializeObject<GETfollowup[]>(replyText);

                        // Clearing first keeps repeated refreshes from stacking duplicate entries.
                        ScStds.Clear();
                        foreach (var x in followUps)
                        {
                            ScStds.Add(x);
                        }

                        FollowUpList.ItemsSource = ScStds;

                        // Errors while rebuilding the local copy are caught here, so the
                        // downloaded list stays shown.
                        try
                        {
                            // Unsent rows are captured before the drop deletes them, then
                            // reinserted after the server rows. Server rows are stored with flag
                            // 1, so OnAppearing does not resend them.
                            var unsynced = _sqLiteConnection.Table<MEDfollowup>().Where(x => x.flag == 0).ToList();
                            _sqLiteConnection.DropTable<MEDfollowup>();
                            _sqLiteConnection.CreateTable<MEDfollowup>();
                            for (int i = 0; i < ScStds.Count(); i++)
                            {
                                var serverFollowUp = ScStds.ElementAt(i);
                                _sqLiteConnection.Insert(new MEDfollowup
                                {

                                    flag = 1,
                                    FollowUpName = serverFollowUp.FollowUpName,
                                    MothlyReqAmt = serverFollowUp.MothlyReqAmt,
                                    FromDate = serverFollowUp.FromDate,
                                    ToDate = serverFollowUp.ToDate,
                                    StudID = signedInUser.ID_Increment,
                                    FollowUpID = serverFollowUp.FollowUpID,
                                    
                                });

                            }
                            _sqLiteConnection.InsertAll(unsynced);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    FollowUpList.IsVisible = true;
                }
                catch (Exception ex)
                {
                    // Reached when the download or JSON parse throws: the list then shows
                    // MEDfollowup rows, not GETfollowup, which is why the selection handler has
                    // two branches.
                    try
                    {
                        var data = _sqLiteConnection.Table<MEDfollowup>();
                        FollowUpList.ItemsSource = data;
                        FollowUpList.IsVisible = true;
                    }
                    catch (Exception ex1)
                    {
                       DisplayAlert("Error", "Something went wrong", "Ok");
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the page appears: it unlocks the form and pushes every locally saved,
        /// unsent entry to the server behind a loading popup.
        /// </summary>
        private async void FollowUpMed_OnAppearing(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);
            SaveButton.IsEnabled = true;
            NameOfFollowUp.IsEnabled = true;
            MonthlyReqAmount.IsEnabled = true;
            FromDate.IsEnabled = true;
            ToDate.IsEnabled = true;
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);

            try
            {
                var storedFollowUps = _sqLiteConnection.Table<MEDfollowup>().ToList();
                // Rows are fetched by primary key i + 1, so with three listed rows the keys read
                // are 1, 2 and 3; Get throws for a missing key, which ends the loop in the outer
                // catch.
                for (int i = 0; i < storedFollowUps.Count(); i++)
                {
                    int j = i;
                    var storedFollowUp = _sqLiteConnection.Get<MEDfollowup>(++j);

                   

                    if (storedFollowUp.flag == 0)
                    {
                        // Only the date part is formatted, month first, matching the format
                        // SaveButton_OnClicked uses.
                        var storedFromDateText = storedFollowUp.FromDate.Date.ToString("MM-dd-yyyy");
                        var storedToDateText = storedFollowUp.ToDate.Date.ToString("MM-dd-yyyy");
                        var uri = new Uri("http://203.0.113.10/Mediclaim_Api/FollowUP/" + PathSegment(storedFollowUp.FollowUpName) + "/" + PathSegment(storedFollowUp.MothlyReqAmt.ToString()) + "/" + storedFromDateText + "/" + storedToDateText + "/" + PathSegment(signedInUser.ID_Increment.ToString()) + "");

                        // The body is an empty JSON object "{}"; all data travels in the URL path.
                        dynamic element = new ExpandoObject();
                        string requestJson = JsonConvert.SerializeObject(element);

                        var httpClient = new HttpClient();

                        var response = await httpClient.PostAsync(uri, new StringContent(requestJson, Encoding.UTF8, "application/json"));

                        var res = await response.Content.ReadAsStringAsync();

                        // The reply is a JSON string, so the match includes the surrounding quote
                        // characters.
                        if (res == "\"Updated Successfully\"")
                        {
                            storedFollowUp.flag = 1;
                            _sqLiteConnection.Update(storedFollowUp);
                        }
                    
                }
                }
                await Navigation.RemovePopupPageAsync(loadingPage, true);
            }
            catch (Exception ex)
            {
                // The popup is removed on both paths so it does not stay over the page.
                await Navigation.RemovePopupPageAsync(loadingPage, true);
            }
        }

        /// <summary>
        /// Shows the tapped entry in the form with every input disabled, making the form read-only.
        /// </summary>
        private void FollowUpList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            SaveButton.IsEnabled = false;
            NameOfFollowUp.IsEnabled = false;
            MonthlyReqAmount.IsEnabled = false;
            FromDate.IsEnabled = false;
            ToDate.IsEnabled = false;

            FollowUpFormLayout.IsVisible = true;
            FollowUpList.IsVisible = false;
            // The form is shown before this check, so a cleared selection still switches to the
            // form view.
            if (e == null || e.SelectedItem == null) return;
            // For MEDfollowup items from the local fallback, the GETfollowup cast yields null and
            // the property read throws, so the catch reads the same fields as MEDfollowup.
            try
            {
                NameOfFollowUp.Text = (e.SelectedItem as GETfollowup).FollowUpName;
                MonthlyReqAmount.Text = (e.SelectedItem as GETfollowup).MothlyReqAmt.ToString();
                FromDate.Date = (e.SelectedItem as GETfollowup).FromDate;
                ToDate.Date = (e.SelectedItem as GETfollowup).ToDate;

            }
            catch (Exception storedRowTapped)
            {
                NameOfFollowUp.Text = (e.SelectedItem as MEDfollowup).FollowUpName;
                MonthlyReqAmount.Text = (e.SelectedItem as MEDfollowup).MothlyReqAmt.ToString();
                FromDate.Date = (e.SelectedItem as MEDfollowup).FromDate;
                ToDate.Date = (e.SelectedItem as MEDfollowup).ToDate;
            }
        }


        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);
            var signedInUser = _sqLiteConnection.Get<SqlMediclaim>(1);


            var followUpName = NameOfFollowUp.Text;
            // Empty inputs are written back into the fields as "NULL" and "0", so neither URL
            // segment below is empty.
            if (followUpName == "" || followUpName == null) { NameOfFollowUp.Text = "NULL"; }
            var monthlyAmount = MonthlyReqAmount.Text;
            if (monthlyAmount == "" || monthlyAmount == null) { MonthlyReqAmount.Text = 0.ToString(); }
            
            fromDateText = FromDate.Date.ToString("MM-dd-yyyy");
            toDateText = ToDate.Date.ToString("MM-dd-yyyy");
            try
            {
                // The trimmed field text is sent, while the stored row below keeps the untrimmed
                // name.
                var uri = new Uri("http://203.0.113.10/Mediclaim_Api/FollowUP/" + PathSegment(NameOfFollowUp.Text.Trim()) + "/" + PathSegment(MonthlyReqAmount.Text.Trim()) + "/" + fromDateText + "/" + toDateText + "/" + PathSegment(signedInUser.ID_Increment.ToString()) + "");

                dynamic element = new ExpandoObject();
                string replyText = "";
                string requestJson = JsonConvert.SerializeObject(element);

                var httpClient = new HttpClient();

                var response = await httpClient.PostAsync(uri, new StringContent(requestJson, Encoding.UTF8, "application/json"));

                var res = await response.Content.ReadAsStringAsync();
                replyText = res;
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                // Only this exact reply stores the entry as sent (flag 1).
                if (replyText == "\"Updated Successfully\"")
                {
                    _sqLiteConnection.Insert(new MEDfollowup
                    {
                        flag = 1,
                        StudID = signedInUser.ID_Increment,
                        FollowUpName = NameOfFollowUp.Text,
                        MothlyReqAmt = double.TryParse(MonthlyReqAmount.Text, out var amount) ? amount : 0,
                        FromDate = FromDate.Date,
                        ToDate = ToDate.Date,
                    });
                    // Choosing OK closes the page; CANCEL keeps the filled form open.
                    var answer = await DisplayAlert("Notification", "" + replyText + "", "OK", "CANCEL");
                    if (answer)
                    {
                        Navigation.RemovePage(this);
                    }
                }
                else
                {
                    // Any other reply stores nothing, so the entry is neither kept locally nor
                    // resent later.
                    DisplayAlert("Notification", "please fill all the fields AND check your Internet", "ok");
                 
                }
            }
            catch (Exception ex)
            {
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                _sqLiteConnection.Insert(new MEDfollowup
                {
                    flag = 0,
                    StudID = signedInUser.ID_Increment,
                    FollowUpName = NameOfFollowUp.Text,
                    MothlyReqAmt = double.TryParse(MonthlyReqAmount.Text, out var amount) ? amount : 0,
                    FromDate = FromDate.Date,
                    ToDate = ToDate.Date,
                });
                var answer = await DisplayAlert("Notification", "Updated Successfully" , "OK", "CANCEL");
                if (answer)
                {
                    Navigation.RemovePage(this);
                }
            }
        }

        /// <summary>
        /// Hides the form and reloads the list with the indicator shown; RefreshItems makes the
        /// list visible.
        /// </summary>
        private async void VIEW_OnClicked(object sender, EventArgs e)
        {
            FollowUpFormLayout.IsVisible = false;
            await RefreshItems(true);
        }

        /// <summary>
        /// Unlocks and shows the form for a new entry; the fields keep whatever text they last
        /// held.
        /// </summary>
        private void ADD_OnClicked(object sender, EventArgs e)
        {
            SaveButton.IsEnabled = true;
            NameOfFollowUp.IsEnabled = true;
            MonthlyReqAmount.IsEnabled = true;
            FromDate.IsEnabled = true;
            ToDate.IsEnabled = true;
            FollowUpFormLayout.IsVisible = true;
            FollowUpList.IsVisible = false;
        }

        /// <summary>
        /// Pull-to-refresh handler; the sender is cast to ListView and must be one.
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
                // EndRefresh runs in finally so the pull spinner stops whether or not RefreshItems
                // throws.
                list.EndRefresh();
            }

            if (error != null)
            {
                // The alert is shown only after the spinner has stopped, and includes the
                // exception message.
                await DisplayAlert("Refresh Error", "Couldn't refresh data (" + error.Message + ")", "OK");
            }
        }
    }
}
