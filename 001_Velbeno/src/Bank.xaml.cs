/*
 * Lets the user choose a bank, then a city, then a branch from lists the server returns, fills in
 * the IFSC code for the chosen branch, and saves the bank details to a local SQLite row with ID 1
 * and to a server endpoint by PUT. The constructor reads the stored profile and confirm flag,
 * starts loading bank names, and wires the three search boxes to their filter methods. The
 * selection handlers form a chain: picking a bank fetches its cities, picking a city fetches
 * branches using the remembered bank name, and picking a branch fetches the IFSC code using all
 * three names. Each selection hides its own list and shows the next one. On appearing, the page
 * first re-sends the locally stored bank row, then fills the fields from the server record and
 * stores them locally, using the local row instead if the server load fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;
using SQLite;

namespace Velbeno
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Bank : ContentPage
    {
        /// <summary>
        /// Local database connection; every read and update here addresses rows by primary key 1.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;
        /// <summary>
        /// Full lists from the server are kept here, and the matching lists hold the filtered
        /// subsets shown while the user types.
        /// </summary>
        List<BankName1> bankNames;
        List<BankName1> matchingBankNames;
        List<BankCity> bankCities;
        List<BankCity> matchingBankCities;
        List<BankBranch> bankBranches;
        List<BankIFSC> ifscCodes;
        List<BankBranch> matchingBankBranches;
        /// <summary>
        /// The selected names carry each choice into the next handler's request path, so a city
        /// request sent before any bank was picked has a null bank segment.
        /// </summary>
        public string selectedBankName, selectedCityName, selectedBranchName, enteredBankName, enteredBankCity, enteredBranchName;
        public ObservableCollection<GetBank> GetBanks { get; set; }
        /// <summary>
        /// The first text change of each search box only clears its flag, so that change neither
        /// opens nor filters a list.
        /// </summary>
        bool isFirstBankSearch = true;
        bool isFirstBankCitySearch = true;
        bool isFirstBranchSearch = true;
        public Bank()
        {
            InitializeComponent();

            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            // SQLite-net's Get throws if no row with key 1 exists, so the profile row must already
            // be stored before this page is built.
            var trustProfile = _sqLiteConnection.Get<XamarinForms.SQLite.TrustProfile>(1);

            StudentIdLabel.Text = trustProfile.Stud_Id;

            // Creates the bank table if it is missing, so the Get, Insert and Update calls on bank
            // rows below can run.
            _sqLiteConnection.CreateTable<bank>();

            // LoadBank is async void and is not awaited, so bankNames stays null until the reply
            // arrives; BankName skips filtering while it is null.
            LoadBank();

            GetBanks = new ObservableCollection<GetBank>();

            // When the stored confirm value is 1 the Save button is hidden, so the details can no
            // longer be saved from this page.
            if (_sqLiteConnection.Get<ISCONFIRM>(1).value == 1)
            {
                SaveButton.IsVisible = false;
            }

            BankSearch.TextChanged += (sender, e) =>
            {
                BankName(BankSearch.Text);
            };

            BankCitySearch.TextChanged += (sender, e) =>
            {
                BankCityName(BankCitySearch.Text);
            };

            BranchSearch.TextChanged += (sender, e) =>
            {
                BranchName(BranchSearch.Text);
            };
        }

        /// <summary>
        /// Fetches all bank names once and binds them to the bank list, showing a loading popup for
        /// the length of the request.
        /// </summary>
        private async void LoadBank()
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            String listJson;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetBankName");
                var response = await client.GetAsync(uri);
                listJson = response.Content.ReadAsStringAsync().Result;
                bankNames = JsonConvert.DeserializeObject<List<BankName1>>(listJson);
                BankList.ItemsSource = bankNames;
                await Navigation.RemovePopupPageAsync(loadingPage);
            }
            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "No Internet", "OK");
            }
        }

        private async void Bank_OnAppearing(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            var todoItem = _sqLiteConnection.Get<TodoItem>(1);

            string accountNo = todoItem.Text;

            AccountNoEntry.Text = accountNo;

            try
            {
                // Pushes the stored bank row to the server before loading; a missing row or a
                // failed request is swallowed, and the reply is not used.
                var storedBank = _sqLiteConnection.Get<bank>(1);
                
                // Each value is escaped as one path segment, so a name such as "A/B" becomes
                // "A%2FB" and cannot add an extra segment.
                var storedBankUri = new Uri("http://203.0.113.10/velbeno_testing1/Bank/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(storedBank.BankNameee1) + "/" + PathSegment(storedBank.City111) + "/" + PathSegment(storedBank.Bracnch1) + "/" + PathSegment(storedBank.IFSCCODE1) + "/" + PathSegment(storedBank.Bank_Account_Name1));

                // The request body is an empty JSON object ("{}"); all the data travels in the URL
                // path.
                dynamic emptyBody = new ExpandoObject();

                string emptyJson = JsonConvert.SerializeObject(emptyBody);

                var storedBankResponse = await new HttpClient().PutAsync(storedBankUri, new StringContent(emptyJson, Encoding.UTF8, "application/json"));
                string storedBankReply = await storedBankResponse.Content.ReadAsStringAsync();
            }
            catch
            {
            }

            //check data network conection
            var current = DependencyService.Get<INetworkConnection>();
            current.CheckNetworkConnection();
            var message = current.IsConnected;
            var connectionText = message ? "You are Connected" : "You are Not Connected";

            // Only the connected case tries the server; otherwise the popup is removed and a
            // no-internet alert is shown.
            if (connectionText == "You are Connected")
            {
                // check is set to 1 when the server load fails, which selects the fallback that
                // reads the local row.
                int check = 0;

                {
                    try
                    {
                        var uri = new Uri("http://203.0.113.10/velbeno_testing1/GetBank/" + StudentIdLabel.Text);
                        using (var client = new HttpClient())
                        {
                            String bankJson = await client.GetStringAsync(uri);

                            GetBank[] bankRecords = JsonConvert.DeserializeObject<GetBank[]>(bankJson);

                            // Each record overwrites the same fields, so with several records the
                            // last one wins; a null bank, city or branch is shown as "Select Any".
                            // Setting the search texts also raises their TextChanged handlers.
                            foreach (var ADD in bankRecords)
                            {
                                GetBanks.Add(ADD);
                                BankSearch.Text = ADD.Bank_Name;
                                if (BankSearch.Text == null)
                                {
                                    BankSearch.Text = "Select Any";
                                }

                                BankCitySearch.Text = ADD.BankCity;
                                if (BankCitySearch.Text == null)
                                {
                                    BankCitySearch.Text = "Select Any";
                                }

                                BranchSearch.Text = ADD.Branch_Name;
                                if (BranchSearch.Text == null)
                                {
                                    BranchSearch.Text = "Select Any";
                                }
                                IFSCCODE.Text = ADD.Bank_IFSC_Code;
                                AccountNoEntry.Text = ADD.BankAccNo;
                                AccountNameEntry.Text = ADD.BankAccountName;
                            }
                        }
                        _sqLiteConnection.Insert(new bank
                        {
                            BankNameee1 = BankSearch.Text,
                            City111 = BankCitySearch.Text,
                            Bracnch1 = BranchSearch.Text,
                            IFSCCODE1 = IFSCCODE.Text,
                            Bank_Account_Name1 = AccountNameEntry.Text,
                            Bank_Account_No1 = accountNo,
                        });

                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                    catch (Exception)
                    {
                        check = 1;
                    }

                    // Fallback: fills the fields from local bank row 1; if that read also throws,
                    // an error alert is shown.
                    if (check == 1)
                    {
                        check = 0;
                        try
                        {
                            var bank = _sqLiteConnection.Get<bank>(1);
                            BankSearch.Text = bank.BankNameee1;
                            BankCitySearch.Text = bank.City111;
                            BranchSearch.Text = bank.Bracnch1;
                            IFSCCODE.Text = bank.IFSCCODE1;
                            AccountNameEntry.Text = bank.Bank_Account_Name1;
                        }
                        catch (Exception)
                        {
                            check = 1;
                        }

                        if (check == 1)
                        {
                            await Navigation.RemovePopupPageAsync(loadingPage);
                            await DisplayAlert("Error", "Something went wrong", "Ok");
                        }
                        else
                        {
                            await Navigation.RemovePopupPageAsync(loadingPage);
                        }
                    }
                }

            }
            else
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                await DisplayAlert("Notification", "No Internet", "OK");
            }
        }

        /// <summary>
        /// Handles a bank pick by clearing the old city and branch lists, fetching the cities for
        /// that bank and switching from the bank list to the city list.
        /// </summary>
        private async void BankList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null) return;

            // Clearing the cached lists makes the city and branch filters skip them until new data
            // arrives, since both filters require a non-empty list.
            if (bankCities != null)
            {
                bankCities.Clear();
            }

            if (bankBranches != null)
            {
                bankBranches.Clear();
            }

            var selectedBank = (BankName1)e.SelectedItem;
            selectedBankName = selectedBank.BankName;
            // A null bank name is replaced by "XYZ", which is then sent in the city request path;
            // the search text is left unchanged in that case.
            if (selectedBankName == null)
            {
                selectedBankName = "XYZ";
            }
            else
            {
                BankSearch.Text = selectedBankName;
            }
            string listJson = null;

            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                // The bank name is appended without escaping, unlike the PUT paths built with
                // PathSegment.
                var uri = string.Format($"/velbeno_testing1/GetBankCityName/" + selectedBankName);
                var response = await client.GetAsync(uri);
                listJson = response.Content.ReadAsStringAsync().Result;
                bankCities = JsonConvert.DeserializeObject<List<BankCity>>(listJson);
                BankCityList.ItemsSource = bankCities;

                // The downstream fields are cleared only after the city list loads; clearing them
                // also raises their TextChanged handlers.
                IFSCCODE.Text = "";
                BranchSearch.Text = "";
                BankCitySearch.Text = "";
            }
            catch (Exception)
            {
            }
            // The lists are switched even when the request failed, leaving the city list visible
            // with the old or an empty source.
            BankScroll.IsVisible = false;
            CityScroll.IsVisible = true;
        }

        /// <summary>
        /// Handles a city pick by fetching the branches for the remembered bank and the chosen
        /// city, then showing the branch list.
        /// </summary>
        private async void BankCityList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (bankBranches != null)
            {
                bankBranches.Clear();
            }

            var selectedBankCity = (BankCity)e.SelectedItem;
            selectedCityName = selectedBankCity.City;

            string listJson = null;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                // The null check below runs after this request, so a null city goes out as an
                // empty segment; "XYZ" only reaches the later IFSC request.
                var uri = string.Format($"/velbeno_testing1/GetBranchName/" + selectedBankName + "/" + selectedCityName);
                var response = await client.GetAsync(uri);
                listJson = response.Content.ReadAsStringAsync().Result;
                bankBranches = JsonConvert.DeserializeObject<List<BankBranch>>(listJson);
                BranchList.ItemsSource = bankBranches;

                IFSCCODE.Text = "";

                if (selectedCityName == null)
                {
                    selectedCityName = "XYZ";
                }
                else
                {
                    BankCitySearch.Text = selectedCityName;
                    BranchSearch.Text = "";
                }
            }
            catch (Exception)
            {
            }
            CityScroll.IsVisible = false;
            BranchScroll.IsVisible = true;
        }

        /// <summary>
        /// Handles a branch pick by fetching the IFSC code for the bank, city and branch, then
        /// hiding the branch list.
        /// </summary>
        private async void BranchList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            IFSCCODE.Text = "";
            var selectedBranch = (BankBranch)e.SelectedItem;
            selectedBranchName = selectedBranch.Branch;

            if (selectedBranchName == null)
            {
                selectedBranchName = "XYZ";
            }
            else
            {
                BranchSearch.Text = selectedBranchName;
            }

            string listJson = null;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetIfsc/" + selectedBankName + "/" + selectedCityName + "/" + selectedBranchName);
                var response = await client.GetAsync(uri);
                listJson = response.Content.ReadAsStringAsync().Result;
                ifscCodes = JsonConvert.DeserializeObject<List<BankIFSC>>(listJson);
                // If several IFSC entries come back the last one is shown; with none the field
                // stays empty from the clear at the start of the method.
                foreach (var item in ifscCodes)
                {
                    IFSCCODE.Text = item.IFSC;
                }
            }
            catch (Exception)
            {
            }
            BranchScroll.IsVisible = false;
        }

        /// <summary>
        /// Saves the current fields: blanks are replaced with "NULL", local row 1 is updated, and
        /// the values are sent to the server as path segments.
        /// </summary>
        private async void SaveButton_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            string typedIfsc = IFSCCODE.Text;
            // Null or empty fields become the literal text "NULL", so every segment of the save
            // path has a value; for example an empty IFSC is sent as "NULL".
            if (typedIfsc == "" | typedIfsc == null)
            {
                IFSCCODE.Text = "NULL";
            }
            string typedAccountName = AccountNameEntry.Text;
            if (typedAccountName == "" | typedAccountName == null)
            {
                AccountNameEntry.Text = "NULL";
            }
            string typedBankName = BankSearch.Text;
            if (typedBankName == "" | typedBankName == null)
            {
                BankSearch.Text = "NULL";
            }
            string typedBankCity = BankCitySearch.Text;
            if (typedBankCity == "" | typedBankCity == null)
            {
                BankCitySearch.Text = "NULL";
            }
            string typedBranchName = BranchSearch.Text;
            if (typedBranchName == "" | typedBranchName == null)
            {
                BranchSearch.Text = "NULL";
            }

            enteredBankName = BankSearch.Text;
            enteredBankCity = BankCitySearch.Text;
            enteredBranchName = BranchSearch.Text;

            // SQLite-net's Update only changes an existing row with ID 1; if none exists, nothing
            // is written locally.
            _sqLiteConnection.Update(new bank { ID = 1, BankNameee1 = enteredBankName, City111 = enteredBankCity, Bracnch1 = enteredBranchName, IFSCCODE1 = IFSCCODE.Text, Bank_Account_No1 = AccountNoEntry.Text, Bank_Account_Name1 = AccountNameEntry.Text });

            try
            {
                var saveUri = new Uri("http://203.0.113.10/velbeno_testing1/Bank/" + PathSegment(StudentIdLabel.Text) + "/" + PathSegment(enteredBankName) + "/" + PathSegment(enteredBankCity) + "/" + PathSegment(enteredBranchName) + "/" + PathSegment(IFSCCODE.Text) + "/" + PathSegment(AccountNameEntry.Text));

                dynamic emptyBody = new ExpandoObject();

                string emptyJson = JsonConvert.SerializeObject(emptyBody);

                var response = await new HttpClient().PutAsync(saveUri, new StringContent(emptyJson, Encoding.UTF8, "application/json"));
                string result = await response.Content.ReadAsStringAsync();

                string replyText = result;

                await Navigation.RemovePopupPageAsync(loadingPage);

                // The server replies with a JSON string, so the comparison text includes the
                // surrounding quotes.
                if (replyText == "\"Updated Successfully\"")
                {
                    // OK removes this page from the navigation stack; CANCEL keeps it open for
                    // further edits.
                    var accepted = await this.DisplayAlert("Notification", replyText, "OK", "CANCEL");
                    if (accepted)
                    {
                        this.Navigation.RemovePage(this);
                    }
                }
                else
                {
                    // This alert is not awaited, so the method ends while it is still showing.
                    this.DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                }
            }

            catch (Exception)
            {
                // Any exception from the request removes the popup and shows the same confirmation
                // as a success.
                await Navigation.RemovePopupPageAsync(loadingPage);
                var accepted = await this.DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (accepted)
                {
                    this.Navigation.RemovePage(this);
                }
            }
        }

        /// <summary>
        /// Turns any value into one escaped path segment; Convert.ToString gives an empty string
        /// for null, and ?? also maps a null result to empty.
        /// </summary>
        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }

        /// <summary>
        /// Filters cached cities by a case-insensitive substring; for example "pun" matches "Pune".
        /// It runs only after a bank has loaded a non-empty city list.
        /// </summary>
        private void BankCityName(string filter)
        {
            try
            {
                if (bankCities != null && bankCities.Count != 0)
                {
                    if (!isFirstBankCitySearch)
                    {
                        CityScroll.IsVisible = true;
                        BankScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        BankCityList.BeginRefresh();
                        // Blank text restores the full city list and keeps it visible.
                        if (string.IsNullOrWhiteSpace(filter))
                        {
                            CityScroll.IsVisible = true;
                            BankScroll.IsVisible = false;
                            BranchScroll.IsVisible = false;
                            BankCityList.ItemsSource = bankCities;
                        }
                        else
                        {
                            matchingBankCities = bankCities.Where(x => x.City.ToLower().Contains(filter.ToLower())).ToList();
                            BankCityList.ItemsSource = matchingBankCities;
                        }
                    }
                    // EndRefresh runs on the first text change as well, even though BeginRefresh
                    // was skipped there.
                    BankCityList.EndRefresh();
                }
                isFirstBankCitySearch = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The Bank First", "OK");
            }
        }

        /// <summary>
        /// Filters bank names by a case-insensitive substring of the search text and shows the bank
        /// list while the user types.
        /// </summary>
        private void BankName(string text)
        {
            {
                if (!isFirstBankSearch && bankNames != null)
                {
                    BankScroll.IsVisible = true;
                    CityScroll.IsVisible = false;
                    BranchScroll.IsVisible = false;
                    BankList.BeginRefresh();
                    // Blank text hides all three lists and restores the full bank list for the
                    // next search.
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        BankScroll.IsVisible = false;
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        BankList.ItemsSource = bankNames;
                    }
                    else
                    {
                        matchingBankNames = bankNames.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                        BankList.ItemsSource = matchingBankNames;
                    }

                    BankList.EndRefresh();
                }
                isFirstBankSearch = false;
            }
        }

        /// <summary>
        /// Filters cached branches like the city filter; blank text keeps the branch list visible
        /// with every branch, unlike the bank filter, which hides its list.
        /// </summary>
        private void BranchName(string text)
        {
            try
            {
                if (bankBranches != null && bankBranches.Count != 0)
                {
                    if (!isFirstBranchSearch)
                    {
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = true;
                        BankScroll.IsVisible = false;
                        BranchList.BeginRefresh();
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            BankScroll.IsVisible = false;
                            CityScroll.IsVisible = false;
                            BranchScroll.IsVisible = true;
                            BranchList.ItemsSource = bankBranches;
                        }
                        else
                        {
                            matchingBankBranches = bankBranches.Where(x => x.Branch.ToLower().Contains(text.ToLower())).ToList();
                            BranchList.ItemsSource = matchingBankBranches;
                        }

                    }
                    BranchList.EndRefresh();
                }
                isFirstBranchSearch = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The City First", "OK");
            }
        }
    }
}
