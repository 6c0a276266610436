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
        private readonly SQLiteConnection _sqLiteConnection;
        List<BankName1> Bnk;
        List<BankName1> Bnk1;
        List<BankCity> Cty;
        List<BankCity> Cty1;
        List<BankBranch> Bb;
        List<BankIFSC> BI;
        List<BankBranch> Bb1;
        public string b, c, bb, BName, CName, bName;
        public ObservableCollection<GetBank> GetBanks { get; set; }
        bool isFirstB = true;
        bool isFirstC = true;
        bool isFirstBB = true;
        public Bank()
        {
            InitializeComponent();

            _sqLiteConnection = DependencyService.Get<XamarinForms.SQLite.SQLite.ISQLite>().GetConnection();

            var entBal = _sqLiteConnection.Get<XamarinForms.SQLite.TrustProfile>(1);

            LabelStdid.Text = entBal.Stud_Id;

            _sqLiteConnection.CreateTable<bank>();

            LoadBank();

            GetBanks = new ObservableCollection<GetBank>();

            if (_sqLiteConnection.Get<ISCONFIRM>(1).value == 1)
            {
                btn.IsVisible = false;
            }

            sbSearch.TextChanged += (sender, e) =>
            {
                BankName(sbSearch.Text);
            };

            cityItem.TextChanged += (sender, e) =>
            {
                cityNAme(cityItem.Text);
            };

            BracnchItem.TextChanged += (sender, e) =>
            {
                BranchName(BracnchItem.Text);
            };
        }

        private async void LoadBank()
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            String temp;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetBankName");
                var response = await client.GetAsync(uri);
                temp = response.Content.ReadAsStringAsync().Result;
                Bnk = JsonConvert.DeserializeObject<List<BankName1>>(temp);
                BankNameee.ItemsSource = Bnk;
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

            string a = todoItem.Text;

            Entry2.Text = a;

            try
            {
                var bankB = _sqLiteConnection.Get<bank>(1);
                
                HttpClient client1 = new HttpClient();
                var uri1 = new Uri("http://203.0.113.10/velbeno_testing1/Bank/" + PathSegment(LabelStdid.Text) + "/" + PathSegment(bankB.BankNameee1) + "/" + PathSegment(bankB.City111) + "/" + PathSegment(bankB.Bracnch1) + "/" + PathSegment(bankB.IFSCCODE1) + "/" + PathSegment(bankB.Bank_Account_Name1));

                dynamic bankstu = new ExpandoObject();

                string bankstuD = JsonConvert.SerializeObject(bankstu);

                var response1 = await new HttpClient().PutAsync(uri1, new StringContent(bankstuD, Encoding.UTF8, "application/json"));
                string result1 = await response1.Content.ReadAsStringAsync();
            }
            catch
            {
            }

            //check data network conection
            var current = DependencyService.Get<INetworkConnection>();
            current.CheckNetworkConnection();
            var message = current.IsConnected;
            var netmes = message ? "You are Connected" : "You are Not Connected";

            if (netmes == "You are Connected")
            {
                int check = 0;

                {
                    try
                    {
                        var uri = new Uri("http://203.0.113.10/velbeno_testing1/GetBank/" + LabelStdid.Text);
                        using (var client = new HttpClient())
                        {
                            String stuBank = await client.GetStringAsync(uri);

                            GetBank[] BankPanRoot = JsonConvert.DeserializeObject<GetBank[]>(stuBank);

                            foreach (var ADD in BankPanRoot)
                            {
                                GetBanks.Add(ADD);
                                sbSearch.Text = ADD.Bank_Name;
                                if (sbSearch.Text == null)
                                {
                                    sbSearch.Text = "Select Any";
                                }

                                cityItem.Text = ADD.BankCity;
                                if (cityItem.Text == null)
                                {
                                    cityItem.Text = "Select Any";
                                }

                                BracnchItem.Text = ADD.Branch_Name;
                                if (BracnchItem.Text == null)
                                {
                                    BracnchItem.Text = "Select Any";
                                }
                                IFSCCODE.Text = ADD.Bank_IFSC_Code;
                                Entry2.Text = ADD.BankAccNo;
                                Entry1.Text = ADD.BankAccountName;
                            }
                        }
                        _sqLiteConnection.Insert(new bank
                        {
                            BankNameee1 = sbSearch.Text,
                            City111 = cityItem.Text,
                            Bracnch1 = BracnchItem.Text,
                            IFSCCODE1 = IFSCCODE.Text,
                            Bank_Account_Name1 = Entry1.Text,
                            Bank_Account_No1 = a,
                        });

                        await Navigation.RemovePopupPageAsync(loadingPage);
                    }
                    catch (Exception)
                    {
                        check = 1;
                    }

                    if (check == 1)
                    {
                        check = 0;
                        try
                        {
                            var bank = _sqLiteConnection.Get<bank>(1);
                            sbSearch.Text = bank.BankNameee1;
                            cityItem.Text = bank.City111;
                            BracnchItem.Text = bank.Bracnch1;
                            IFSCCODE.Text = bank.IFSCCODE1;
                            Entry1.Text = bank.Bank_Account_Name1;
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

        private async void BankNameee_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null) return;

            if (Cty != null)
            {
                Cty.Clear();
            }

            if (Bb != null)
            {
                Bb.Clear();
            }

            var q = (BankName1)e.SelectedItem;
            b = q.BankName;
            if (b == null)
            {
                b = "XYZ";
            }
            else
            {
                sbSearch.Text = b;
            }
            string temp = null;

            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetBankCityName/" + b);
                var response = await client.GetAsync(uri);
                temp = response.Content.ReadAsStringAsync().Result;
                Cty = JsonConvert.DeserializeObject<List<BankCity>>(temp);
                City11.ItemsSource = Cty;

                IFSCCODE.Text = "";
                BracnchItem.Text = "";
                cityItem.Text = "";
            }
            catch (Exception)
            {
            }
            scroll.IsVisible = false;
            CityScroll.IsVisible = true;
        }

        private async void City11_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (Bb != null)
            {
                Bb.Clear();
            }

            var q = (BankCity)e.SelectedItem;
            c = q.City;

            string temp = null;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetBranchName/" + b + "/" + c);
                var response = await client.GetAsync(uri);
                temp = response.Content.ReadAsStringAsync().Result;
                Bb = JsonConvert.DeserializeObject<List<BankBranch>>(temp);
                Bracnch.ItemsSource = Bb;

                IFSCCODE.Text = "";

                if (c == null)
                {
                    c = "XYZ";
                }
                else
                {
                    cityItem.Text = c;
                    BracnchItem.Text = "";
                }
            }
            catch (Exception)
            {
            }
            CityScroll.IsVisible = false;
            BranchScroll.IsVisible = true;
        }

        private async void Bracnch_OnSelectedIndexChanged(object sender, SelectedItemChangedEventArgs e)
        {
            IFSCCODE.Text = "";
            var q = (BankBranch)e.SelectedItem;
            bb = q.Branch;

            if (bb == null)
            {
                bb = "XYZ";
            }
            else
            {
                BracnchItem.Text = bb;
            }

            string temp = null;
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("http://203.0.113.10");
                var uri = string.Format($"/velbeno_testing1/GetIfsc/" + b + "/" + c + "/" + bb);
                var response = await client.GetAsync(uri);
                temp = response.Content.ReadAsStringAsync().Result;
                BI = JsonConvert.DeserializeObject<List<BankIFSC>>(temp);
                foreach (var item in BI)
                {
                    IFSCCODE.Text = item.IFSC;
                }
            }
            catch (Exception)
            {
            }
            BranchScroll.IsVisible = false;
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            var loadingPage = new LoadingPopupPage();
            await Navigation.PushPopupAsync(loadingPage);

            string a = IFSCCODE.Text;
            if (a == "" | a == null)
            {
                IFSCCODE.Text = "NULL";
            }
            string aa = Entry1.Text;
            if (aa == "" | aa == null)
            {
                Entry1.Text = "NULL";
            }
            string aaa = sbSearch.Text;
            if (aaa == "" | aaa == null)
            {
                sbSearch.Text = "NULL";
            }
            string aaaa = cityItem.Text;
            if (aaaa == "" | aaaa == null)
            {
                cityItem.Text = "NULL";
            }
            string aaaaa = BracnchItem.Text;
            if (aaaaa == "" | aaaaa == null)
            {
                BracnchItem.Text = "NULL";
            }

            BName = sbSearch.Text;
            CName = cityItem.Text;
            bName = BracnchItem.Text;

            _sqLiteConnection.Update(new bank { ID = 1, BankNameee1 = BName, City111 = CName, Bracnch1 = bName, IFSCCODE1 = IFSCCODE.Text, Bank_Account_No1 = Entry2.Text, Bank_Account_Name1 = Entry1.Text });

            try
            {
                HttpClient hcc = new HttpClient();
                var uri11 = new Uri("http://203.0.113.10/velbeno_testing1/Bank/" + PathSegment(LabelStdid.Text) + "/" + PathSegment(BName) + "/" + PathSegment(CName) + "/" + PathSegment(bName) + "/" + PathSegment(IFSCCODE.Text) + "/" + PathSegment(Entry1.Text));

                dynamic ax = new ExpandoObject();

                string aaxx = JsonConvert.SerializeObject(ax);

                var response = await new HttpClient().PutAsync(uri11, new StringContent(aaxx, Encoding.UTF8, "application/json"));
                string result = await response.Content.ReadAsStringAsync();

                string responJsonText = result;

                await Navigation.RemovePopupPageAsync(loadingPage);

                if (responJsonText == "\"Updated Successfully\"")
                {
                    var display = await this.DisplayAlert("Notification", responJsonText, "OK", "CANCEL");
                    if (display.ToString() == "True")
                    {
                        this.Navigation.RemovePage(this);
                    }
                }
                else
                {
                    this.DisplayAlert("Notification", "Please Fill Proper Details", "OK", "CANCEL");
                }
            }

            catch (Exception)
            {
                await Navigation.RemovePopupPageAsync(loadingPage);
                var display = await this.DisplayAlert("Notification", "Updated Successfully", "OK", "CANCEL");
                if (display.ToString() == "True")
                {
                    this.Navigation.RemovePage(this);
                }
            }
        }

        private static string PathSegment(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }

        private void cityNAme(string filter)
        {
            try
            {
                if (Cty != null && Cty.Count != 0)
                {
                    if (!isFirstC)
                    {
                        CityScroll.IsVisible = true;
                        scroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        City11.BeginRefresh();
                        if (string.IsNullOrWhiteSpace(filter))
                        {
                            CityScroll.IsVisible = true;
                            scroll.IsVisible = false;
                            BranchScroll.IsVisible = false;
                            City11.ItemsSource = Cty;
                        }
                        else
                        {
                            Cty1 = Cty.Where(x => x.City.ToLower().Contains(filter.ToLower())).ToList();
                            City11.ItemsSource = Cty1;
                        }
                    }
                    City11.EndRefresh();
                }
                isFirstC = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The Bank First", "OK");
            }
        }

        private void BankName(string text)
        {
            {
                if (!isFirstB && Bnk != null)
                {
                    scroll.IsVisible = true;
                    CityScroll.IsVisible = false;
                    BranchScroll.IsVisible = false;
                    BankNameee.BeginRefresh();
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        scroll.IsVisible = false;
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = false;
                        BankNameee.ItemsSource = Bnk;
                    }
                    else
                    {
                        Bnk1 = Bnk.Where(x => x.BankName.ToLower().Contains(text.ToLower())).ToList();
                        BankNameee.ItemsSource = Bnk1;
                    }

                    BankNameee.EndRefresh();
                }
                isFirstB = false;
            }
        }

        private void BranchName(string text)
        {
            try
            {
                if (Bb != null && Bb.Count != 0)
                {
                    if (!isFirstBB)
                    {
                        CityScroll.IsVisible = false;
                        BranchScroll.IsVisible = true;
                        scroll.IsVisible = false;
                        Bracnch.BeginRefresh();
                        if (string.IsNullOrWhiteSpace(text))
                        {
                            scroll.IsVisible = false;
                            CityScroll.IsVisible = false;
                            BranchScroll.IsVisible = true;
                            Bracnch.ItemsSource = Bb;
                        }
                        else
                        {
                            Bb1 = Bb.Where(x => x.Branch.ToLower().Contains(text.ToLower())).ToList();
                            Bracnch.ItemsSource = Bb1;
                        }

                    }
                    Bracnch.EndRefresh();
                }
                isFirstBB = false;
            }
            catch (Exception)
            {
                DisplayAlert("Notification", "Select The City First", "OK");
            }
        }
    }
}
