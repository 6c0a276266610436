/*
 * Collects personal details on a tabbed page, filling a state, district and city chain of pickers
 * and a bank, city, branch and IFSC chain of lists from a remote HTTP service that returns JSON
 * arrays. The constructor sets text templates for the three bank lists, opens the local SQLite
 * connection, makes sure a MEDpersonal table exists, and starts the state and bank loads without
 * awaiting them. Each selection handler uses the previous selection to build the next request
 * path, so the order matters: state before district, and bank before city before branch. The
 * chosen bank, city and branch names are kept in public fields and joined into later requests.
 * Errors show an alert in the picker handlers and the bank-name load, but are dropped silently in
 * the bank list handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinForms.SQLite;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;

namespace Velbeno.Mediclaim
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PersonalMed : TabbedPage
    {
        /// <summary>
        /// Obtained from the platform's ISQLite service and used in the constructor to check for
        /// the MEDpersonal table and create it.
        /// </summary>
        private readonly SQLiteConnection _sqLiteConnection;

        public ObservableCollection<GETpersonal> GetPersonals { get; set; }
        /// <summary>
        /// Each of these lists is replaced by the latest response of its kind from the service.
        /// </summary>
        private List<states> stateList;
        private List<District> districtList;
        private List<City> cityList;
        private List<BankName1> bankNames;
        private List<BankName1> matchingBankNames;
        private List<BankCity> bankCities;
        private List<BankCity> matchingBankCities;
        private List<BankBranch> bankBranches;
        private List<BankIFSC> ifscCodes;
        private List<BankBranch> matchingBankBranches;
        private List<BankIFSC> matchingIfscCodes;
        private bool isFirstBankSearch = true;
        private bool isFirstBankCitySearch = true;
        private bool isFirstBranchSearch = true;
        /// <summary>
        /// Set by the bank list handlers and reused in later request paths. A name becomes "XYZ"
        /// when the selected item's own name is null.
        /// </summary>
        public string selectedBankName, selectedCityName, selectedBranchName;
        public string gender, state, city, dist, doc, enteredBankName, enteredBankCity, enteredBranchName;

        public PersonalMed()
        {
            InitializeComponent();
            // Each list shows one property of its items through a TextCell, so these binding names
            // must match the model properties filled from the JSON.
            BankList.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("BankName"));
                return textCell;
            });

            BankCityList.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("City"));
                return textCell;
            });
            BranchList.ItemTemplate = new DataTemplate(() =>
            {
                TextCell textCell = new TextCell();
                textCell.SetBinding(TextCell.TextProperty, new Binding("Branch"));
                return textCell;
            });
            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();
            GetPersonals = new ObservableCollection<GETpersonal>();
            // LoadState and LoadBank are async void, so the constructor goes on while their
            // requests run, and the picker and bank list fill in later.
            LoadState();
            LoadBank();

            var personalTableName = "MEDpersonal"; //Or query through sqlite_master.  
            var info = _sqLiteConnection.GetTableInfo(personalTableName);
            // An empty column list from GetTableInfo means the table does not exist yet.
            var exists = info.Any();
            if (!exists)
            {
                _sqLiteConnection.CreateTable<MEDpersonal>();
                // The seed row is inserted only when the table is created here, so it is added
                // once per database.
                _sqLiteConnection.Insert(new MEDpersonal() { Fname = "hello" });
            }

            // TextChanged fires for typing and also when code sets Text, as the selection handlers
            // do, so these calls also run after each selection.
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

        private async void LoadState()
        {
            // The loading popup is removed on both the success path and the error path, so it does
            // not stay on screen after either outcome.
            LoadingPopupPage loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage, true);
            string jsonString = "";
            try
            {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new System.Uri(URI);
                

                string Path;
                Path = string.Format("/velbeno_testing1/states");
                HttpResponseMessage response = await client.GetAsync(Path);
                // The status code is not checked. A body that does not deserialize into a list, or
                // a null result reaching the foreach, throws and goes to the catch.
                jsonString = response.Content.ReadAsStringAsync().Result;

                stateList = JsonConvert.DeserializeObject<List<states>>(jsonString);

                // States are added in server order, so picker index i matches stateList[i].
                foreach (var names in stateList)
                {
                    StatePicker.Items.Add(names.StateName);
                }
                await Navigation.RemovePopupPageAsync(loadingPage, true);
            }
            catch (Exception e)
            {
                await Navigation.RemovePopupPageAsync(loadingPage, true);
                DisplayAlert("Notification", 
                                            ("Error while Fatching"), "OK");
            }
        }

        private async void StatePicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker is disabled on the first selection, and nothing in this handler enables
            // it again.
            StatePicker.IsEnabled = false;
            var stateId = StatePicker.SelectedIndex;
            // The state id comes from the picker position plus one. For example, the third state
            // (index 2) requests district/3, which relies on the server's ids being 1-based and in
            // list order.
            stateId = stateId + 1;
            string jsonString = "";
            try
            {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new System.Uri(URI);
                

                string Path;
                Path = string.Format("/velbeno_testing1/district/" + stateId);
                HttpResponseMessage response = await client.GetAsync(Path);
                jsonString = response.Content.ReadAsStringAsync().Result;

                districtList = JsonConvert.DeserializeObject<List<District>>(jsonString);

                foreach (var names in districtList)
                {
                    // DistrictPicker is never cleared here, so choosing another state appends its
                    // districts after the ones already listed.
                    DistrictPicker.Items.Add(names.DistrictName + "- " + names.DistrictId);
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Notification", ("Error while Fatching"), "OK");
            }
        }

        private async void DistrictPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {

            // Entries have the form "Name- Id". Taking the text after the last '-' keeps names
            // that contain hyphens intact. For "Pune- 521", LastIndexOf gives 4, so the substring
            // from index 5 is " 521", including its leading space.
            var districtItem = DistrictPicker.Items[DistrictPicker.SelectedIndex];
            var districtId = districtItem.Substring(districtItem.LastIndexOf('-') + 1);

            string jsonString = "";
            try
            {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new Uri(URI);
                

                string Path;
                Path = string.Format("/velbeno_testing1/city/" + districtId);
                HttpResponseMessage response = await client.GetAsync(Path);
                jsonString = response.Content.ReadAsStringAsync().Result;

                cityList = JsonConvert.DeserializeObject<List<City>>(jsonString);
                // The picker is cleared before refilling, so only the cities of the selected
                // district remain.
                CityPicker.Items.Clear();
                foreach (var names in cityList)
                {
                    CityPicker.Items.Add(names.SubDistrictsName);
                }
            }catch(Exception ex)
            {
                DisplayAlert("Notification", ("Error while Fatching"), "OK");
            }
        }

        private async void LoadBank()
        {
            string jsonString = "";
            try
            {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new Uri(URI);


                string Path;
                Path = string.Format("/velbeno_testing1/GetBankName");
                HttpResponseMessage response = await client.GetAsync(Path);
                jsonString = response.Content.ReadAsStringAsync().Result;

                bankNames = JsonConvert.DeserializeObject<List<BankName1>>(jsonString);
                // The bank list shows the deserialized list directly, and BankList_OnItemSelected
                // casts its items back to BankName1.
                BankList.ItemsSource = bankNames;
            }
            catch(Exception e)
            {
                DisplayAlert("Notification", ("Error while Fatching"), "OK");
            }
        }

        private async void BankList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Returns early when the event data is null, so no request is made.
            if (e == null)
            {
                return;
            }
            // Results for the previous bank are emptied before the new bank's cities are
            // requested.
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
            // A null bank name is replaced so the request path still has a segment. Otherwise the
            // search box shows the chosen name, which also fires its TextChanged handler.
            if (selectedBankName == null)
            {
                selectedBankName = "XYZ";

            }
            else
            {
                BankSearch.Text = selectedBankName;
            }

            string jsonString = "";
            try 
            {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new Uri(URI);


                string Path;
                // The path has the form GetBankCityName/<bank name>, using the name set just
                // above.
                Path = string.Format("/velbeno_testing1/GetBankCityName/" + selectedBankName);
                HttpResponseMessage response = await client.GetAsync(Path);
                jsonString = response.Content.ReadAsStringAsync().Result;

                bankCities = JsonConvert.DeserializeObject<List<BankCity>>(jsonString);
                BankCityList.ItemsSource = bankCities;
                // The IFSC and branch text belonged to the previous bank, so they are reset.
                IFSCCODE.Text = "";
                BranchSearch.Text = "";
                // Clearing these fields also fires their TextChanged handlers, so BankCityName and
                // BranchName run with an empty string.
                BankCitySearch.Text = "";
            }
            catch
            {

            }
            // The list panes act as steps: bank list, then city list, then branch list. Each
            // selection hides the current step and shows the next, even when the request failed.
            BankScroll.IsVisible = false;
            CityScroll.IsVisible = true;
        }

        private async void BankCityList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Any previous branch results are emptied before the branches for the new city are
            // requested.
            if (bankBranches != null)
            {
                bankBranches.Clear();
            }
            
            // The cast relies on BankCityList showing the BankCity list set by the bank handler.
            var selectedBankCity = (BankCity)e.SelectedItem;
            selectedCityName = selectedBankCity.City;

            string jsonString = "";
            try {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new Uri(URI);


                string Path;
                // The branch lookup needs both the bank kept in selectedBankName and the city chosen
                // here, so selectedBankName must be set by a bank selection first.
                Path = string.Format("/velbeno_testing1/GetBranchName/" + selectedBankName + "/" + selectedCityName);
                HttpResponseMessage response = await client.GetAsync(Path);
                jsonString = response.Content.ReadAsStringAsync().Result;

                bankBranches = JsonConvert.DeserializeObject<List<BankBranch>>(jsonString);
                BranchList.ItemsSource = bankBranches;
                // A new city means a new branch must be chosen, so the previously shown IFSC is
                // cleared.
                IFSCCODE.Text = "";
                // This null check comes after selectedCityName has already been put into the request
                // path, so "XYZ" only affects later IFSC requests.
                if (selectedCityName == null)
                {
                    selectedCityName = "XYZ";
                }
                else
                {
                    // Setting the search box text fires its TextChanged handler with the city
                    // name.
                    BankCitySearch.Text = selectedCityName;
                    BranchSearch.Text = "";
                }
            }
            catch
            {

            }
            CityScroll.IsVisible = false;
            BranchScroll.IsVisible = true;
        }

        private async void BranchList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The old IFSC is cleared first, so it stays blank if the request fails or returns no
            // rows.
            IFSCCODE.Text = "";
            var selectedBranch = (BankBranch)e.SelectedItem;
            selectedBranchName = selectedBranch.Branch;
            if (selectedBranchName == null)
            {
                // Same placeholder as for bank and city, so the IFSC path keeps three segments.
                selectedBranchName = "XYZ";

            }
            else
            {
                BranchSearch.Text = selectedBranchName;
            }

            string jsonString = "";
            try {
                HttpClient client = new HttpClient();
                string URI = "http://203.0.113.10";               //Cloud Provided IP Address

                client.BaseAddress = new Uri(URI);


                string Path;
                // Combines the three names kept from the earlier handlers. For bank "A", city "B"
                // and branch "C", the path is GetIfsc/A/B/C.
                Path = string.Format("/velbeno_testing1/GetIfsc/" + selectedBankName + "/" + selectedCityName + "/" + selectedBranchName);
                HttpResponseMessage response = await client.GetAsync(Path);

                jsonString = response.Content.ReadAsStringAsync().Result;

                ifscCodes = JsonConvert.DeserializeObject<List<BankIFSC>>(jsonString);
                // Each row overwrites the text, so the field ends with the last row's IFSC. An
                // empty list leaves it blank.
                foreach(var ifscRow in ifscCodes)
                {
                    IFSCCODE.Text = ifscRow.IFSC;
                }
            }
            catch
            {

            }
            // Ends the step sequence: after a branch is picked, this handler shows no further list
            // pane.
            BranchScroll.IsVisible = false;

        }


    }

}
